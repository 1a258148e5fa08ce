// Android stand-in: namespaces the app imports but whose types it never names, each given a holder so that it exists.
namespace Android.Gestures { static class NamespaceHolder { } }
namespace Android.Locations { static class NamespaceHolder { } }
namespace Android.Service.Textservice { static class NamespaceHolder { } }
namespace Android.Support.V4 { static class NamespaceHolder { } }
namespace Android.Support.V4.Content { static class NamespaceHolder { } }
namespace Android.Support.V4.Util { static class NamespaceHolder { } }
namespace Android.Support.V4.Widget { static class NamespaceHolder { } }
namespace Android.Text.Format { static class NamespaceHolder { } }
namespace Android.Text.Method { static class NamespaceHolder { } }
namespace Android.Text.Style { static class NamespaceHolder { } }
namespace Android.Animation { static class NamespaceHolder { } }
namespace Android.Views.Animations { static class NamespaceHolder { } }
namespace Android.Database.Sqlite { static class NamespaceHolder { } }
namespace Java.Math { static class NamespaceHolder { } }
namespace Java.Sql { static class NamespaceHolder { } }
namespace Java.Util.Zip { static class NamespaceHolder { } }
