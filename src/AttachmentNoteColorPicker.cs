/*
 * Shows the attachment note colour picker layout. It attaches no handlers and returns no result.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace RensaVan
{
	[Activity (Label = "AttachmentNoteColorPicker")]			
	public class AttachmentNoteColorPicker : Activity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

		    SetContentView(Resource.Layout.attachment_note_color_picker);
		}

	}
}
