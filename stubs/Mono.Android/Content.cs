// Android stand-in: Android.Content — contexts, intents, resources and assets read from the app's own files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
	public enum FileCreationMode { Private = 0, Append = 32768 }

	[Flags]
	public enum ActivityFlags { ClearTop = 0x04000000, ReorderToFront = 0x00020000 }

	public abstract class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";
		public const string LayoutInflaterService = "layout_inflater";

		public virtual Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.Instance; } }
		public virtual Android.Content.Res.AssetManager Assets { get { return Android.Content.Res.AssetManager.Instance; } }
		public virtual ContentResolver ContentResolver { get { return ContentResolver.Instance; } }

		public string GetString (int resId) { return Resources.GetString (resId); }

		public virtual Java.Lang.Object GetSystemService (string name)
		{
			if (name == LayoutInflaterService)
				return new Android.Views.LayoutInflater (this);
			if (name == InputMethodService)
				return new Android.Views.InputMethods.InputMethodManager ();
			// Any other service gives null here, while Android returns the matching system
			// service.
			return null;
		}

		public virtual Stream OpenFileOutput (string name, FileCreationMode mode)
		{
			Directory.CreateDirectory (Host.PersonalFolder);
			var path = Path.Combine (Host.PersonalFolder, name);
			return new FileStream (path, mode == FileCreationMode.Append ? FileMode.Append : FileMode.Create);
		}

		public virtual void StartActivity (Intent intent) { Host.StartActivity (null, intent, -1, null); }
		public virtual void SendBroadcast (Intent intent) { Host.Broadcasts.Add (intent); }
	}

	public class ContextWrapper : Context { }

	public class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Instance = new ContentResolver ();
		/// <summary>
		/// The URI's path is opened as a local file whatever its scheme. Android resolves content
		/// URIs through their provider.
		/// </summary>
		public Stream OpenInputStream (Android.Net.Uri uri) { return File.OpenRead (uri.Path); }
		/// <summary>
		/// This is always null here. Android gives the MIME type that a content URI's provider
		/// reports.
		/// </summary>
		public string GetType (Android.Net.Uri uri) { return null; }
		/// <summary>One row whose column 0 is the file's path.</summary>
		public Android.Database.ICursor Query (Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			// The projection, selection, arguments and sort order are ignored. On Android the
			// provider answers the query with them.
			return new Android.Database.ListCursor (new [] { uri.Path });
		}
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraTitle = "android.intent.extra.TITLE";
		public const string ExtraIntent = "android.intent.extra.INTENT";

		readonly Bundle extras = new Bundle ();

		public Intent () { }
		public Intent (string action) { Action = action; }
		public Intent (Context context, Type type) { Component = type; }

		public string Action { get; set; }
		public string Type { get; set; }
		public Android.Net.Uri Data { get; set; }
		public ClipData ClipData { get; set; }
		public Type Component { get; set; }
		public ActivityFlags Flags { get; set; }

		public Intent SetClass (Context context, Type type) { Component = type; return this; }
		public Intent SetAction (string action) { Action = action; return this; }
		public Intent SetType (string type) { Type = type; return this; }
		public Intent SetData (Android.Net.Uri data) { Data = data; return this; }
		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }

		public Intent PutExtra (string name, string value) { extras.Put (name, value); return this; }
		public Intent PutExtra (string name, int value) { extras.Put (name, value); return this; }
		public Intent PutExtra (string name, bool value) { extras.Put (name, value); return this; }
		public Intent PutExtra (string name, IParcelable value) { extras.Put (name, value); return this; }

		public string GetStringExtra (string name) { return extras.Get (name) as string; }
		public int GetIntExtra (string name, int defaultValue) { return extras.Get (name) is int i ? i : defaultValue; }
		public bool GetBooleanExtra (string name, bool defaultValue) { return extras.Get (name) is bool b ? b : defaultValue; }
		public IList<IParcelable> GetParcelableArrayListExtra (string name) { return extras.Get (name) as IList<IParcelable>; }

		public static Intent CreateChooser (Intent target, string title)
		{
			var chooser = new Intent (ActionChooser);
			chooser.extras.Put (ExtraIntent, target);
			chooser.extras.Put (ExtraTitle, title);
			return chooser;
		}

		/// <summary>The intent that a chooser carries, or this one.</summary>
		public Intent Target { get { return extras.Get (ExtraIntent) as Intent ?? this; } }

		/// <summary>
		/// This format is the stub's own. It lists the chooser target's action or class name, its
		/// type and data, and three of its extras. Android's ToString prints a different form.
		/// </summary>
		public override string ToString ()
		{
			var t = Target;
			var parts = new List<string> { t.Action ?? t.Component?.Name };
			if (t.Type != null) parts.Add ("type=" + t.Type);
			if (t.Data != null) parts.Add ("data=" + t.Data);
			foreach (var key in new [] { ExtraStream, ExtraSubject, ExtraText })
				if (t.extras.Get (key) != null) parts.Add (key.Substring (key.LastIndexOf ('.') + 1).ToLowerInvariant () + "=" + t.extras.Get (key));
			return string.Join (" ", parts);
		}
	}

	public class ClipData : Java.Lang.Object
	{
		readonly List<Item> items = new List<Item> ();
		public ClipData (Android.Net.Uri uri) { items.Add (new Item (uri)); }
		public int ItemCount { get { return items.Count; } }
		public Item GetItemAt (int index) { return items [index]; }
		public class Item : Java.Lang.Object
		{
			public Item (Android.Net.Uri uri) { Uri = uri; }
			public Android.Net.Uri Uri { get; private set; }
		}
	}

	public interface IDialogInterface : Android.Runtime.IJavaObject { }

	public interface IDialogInterfaceOnDismissListener : Android.Runtime.IJavaObject { void OnDismiss (IDialogInterface dialog); }

	public static class DialogInterface
	{
		public const int ButtonPositive = -1;
		public const int ButtonNegative = -2;
		public const int ButtonNeutral = -3;
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string[] actions) { Actions = actions; }
		public string[] Actions { get; private set; }
		public string[] Categories { get; set; }
		public string DataMimeType { get; set; }
		public string DataScheme { get; set; }
		public string DataPathPattern { get; set; }
	}
}

namespace Android.Content.PM
{
	public enum LaunchMode { SingleTask = 2 }
	public class ApplicationInfo : Java.Lang.Object { }
}

namespace Android.Content.Res
{
	public class Configuration : Java.Lang.Object { }

	/// <summary>Reads the app's res/values files under the names that the app's Resource class gives the ids.</summary>
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Instance = new Resources ();
		Dictionary<string, XElement> values;

		public Android.Util.DisplayMetrics DisplayMetrics { get { return new Android.Util.DisplayMetrics (); } }

		XElement Value (string kind, int id)
		{
			var name = Host.ResourceName (kind, id);
			if (values == null) {
				values = new Dictionary<string, XElement> ();
				var dir = Path.Combine (Host.ResourcesFolder, "values");
				if (Directory.Exists (dir))
					foreach (var file in Directory.GetFiles (dir, "*.xml"))
						foreach (var e in XDocument.Load (file).Root.Elements ())
							values [TypeOf (e) + "/" + (string)e.Attribute ("name")] = e;
			}
			if (!values.TryGetValue (kind + "/" + name, out var found))
				throw new Resources.NotFoundException ("Resource " + kind + "/" + name + " (" + id + ") has no value");
			return found;
		}

		static string TypeOf (XElement e)
		{
			switch (e.Name.LocalName) {
			case "string-array": case "array": case "integer-array": return "array";
			case "item": return (string)e.Attribute ("type");
			default: return e.Name.LocalName;
			}
		}

		internal static string Unescape (string text) { return text.Replace ("\\'", "'").Replace ("\\\"", "\"").Replace ("\\n", "\n"); }

		public string GetString (int id) { return Unescape (Value ("string", id).Value); }
		public string[] GetStringArray (int id) { return Value ("array", id).Elements ("item").Select (i => Unescape (i.Value)).ToArray (); }
		public int GetInteger (int id)
		{
			if (id == Android.Resource.Integer.ConfigShortAnimTime) return 200;
			if (id == Android.Resource.Integer.ConfigMediumAnimTime) return 400;
			if (id == Android.Resource.Integer.ConfigLongAnimTime) return 500;
			return int.Parse (Value ("integer", id).Value.Trim ());
		}
		public int GetColor (int id) { return Android.Graphics.Color.ParseColor (Value ("color", id).Value.Trim ()).ToArgb (); }
		public Android.Graphics.Drawables.Drawable GetDrawable (int id) { return Android.Graphics.Drawables.Drawable.FromResource (id); }

		public class NotFoundException : Exception { public NotFoundException (string message) : base (message) { } }
	}

	public class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Instance = new AssetManager ();
		public Stream Open (string fileName) { return File.OpenRead (Path.Combine (Host.AssetsFolder, fileName)); }
	}
}
