// RensaVan.Model, RensaVan.Adapters and RensaVan.DialogFragment are imported by some files but
// hold none of the app's classes, which all sit in RensaVan. A namespace exists in an assembly
// only through a type in it, so each has one empty holder.

namespace RensaVan.Model
{
	internal static class ModelNamespace
	{
	}
}

namespace RensaVan.Adapters
{
	internal static class AdaptersNamespace
	{
	}
}

namespace RensaVan.DialogFragment
{
	internal static class DialogFragmentNamespace
	{
	}
}
