/*
 * Defines attachment image formats and camera or gallery image sources.
 */
using Android.Support.V4.App;

namespace RensaVan
{
    public enum AttachmentType
    {
        PNG, JPG
    }

    public enum SourceChooserEnum
    {
        Camera, Gallery
    }
}
