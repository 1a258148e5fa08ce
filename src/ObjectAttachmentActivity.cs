/*
 * Shows one attachment-style record from a screenplay database and lets the user edit its
 * description, and sometimes its title, before returning to ProjectActionBarActivity. OnCreate
 * reads "Section", "ItemID" and "DatabasePath" from the launching intent, opens a SQLite
 * connection, and loads the record type that the Section string names. A description is saved when
 * its field loses focus; a title is saved on any focus change while the title field is enabled.
 * The Done button runs the pending save for whichever field still holds focus, then closes the
 * connection and finishes. One bitmap field holds the shown thumbnail and is recycled before it is
 * replaced.
 */
using System;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Mono.Data.Sqlite;

namespace RensaVan
{
	[Activity (Label = "Attachment", Icon = "@drawable/icon72")]			
	public class ObjectAttachmentActivity : Activity
	{
		Button cmdDone;

        /// <summary>
        /// The Section string from the intent; it decides which record field below is loaded, which
        /// Save runs in the focus handlers, and it is passed back when returning.
        /// </summary>
        string sourceType = "";
        int itemID = 0;
        string databasePath = "";

        /// <summary>
        /// Opened in OnCreate and closed in CmdDone_Click, after the forced save and before the
        /// next activity starts.
        /// </summary>
        SqliteConnection db;
        Screenplay screenplay = new Screenplay();
        LinearLayout llCardAttachment;


        ImageView imgAttachment;
        EditText tfTitle;
        TextView lblDescriptionTitle;
        EditText tfDescription;

        /// <summary>
        /// Only the fields matching sourceType are assigned; the rest stay null, and for
        /// SceneCardCharacter attachedObject also stays null.
        /// </summary>
        CharacterObject characterObject;
        SceneLocationObject sceneLocationObject;
        SceneCardObject sceneCardObject;
        AttachedObject attachedObject;
        SceneCardCharacter sceneCardCharacter;

        const int PHOTO_SAMPLE_WIDTH = 640;
        const int PHOTO_SAMPLE_HEIGHT = 480;

        /// <summary>
        /// Decoded thumbnail currently shown in imgAttachment; DisposeBitmapReference recycles it
        /// before a new decode is stored here, so the old bitmap's memory is released.
        /// </summary>
        Bitmap _BitmapReference;
        UtilityFunctions _utilityFunctions = new UtilityFunctions();

        protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
            SetContentView (Resource.Layout.AttachmentLayout);

            cmdDone = FindViewById<Button>(Resource.Id.cmdAttachmentDone);
            cmdDone.Click += CmdDone_Click;

            imgAttachment = FindViewById<ImageView>(Resource.Id.imgAttachment);
            llCardAttachment = FindViewById<LinearLayout>(Resource.Id.llCardAttachment);
            tfTitle = FindViewById<EditText>(Resource.Id.tfAttachmentTitle);
            tfTitle.FocusChange += TfTitle_FocusChange;

            lblDescriptionTitle = FindViewById<TextView>(Resource.Id.lblDescriptionTitle);
            tfDescription = FindViewById<EditText>(Resource.Id.tfAttachmentDescription);
            tfDescription.FocusChange += TfDescription_FocusChange;

            // Section must be present, since a null value would make the Equals checks below
            // throw; ItemID defaults to 0 when absent.
            sourceType = Intent.GetStringExtra("Section");
            itemID = Intent.GetIntExtra ("ItemID", 0);
            databasePath = Intent.GetStringExtra("DatabasePath");

            db = new SqliteConnection(databasePath);
            db.Open();
            screenplay.InitWithDatabase(db);


            // For the three object sections, the link record is loaded by itemID and the
            // AttachedObject it points to is loaded by its AttachedObjectID; the code after this
            // chain then uses attachedObject for title, colour and thumbnail.
            if (sourceType.Equals("CharacterObject"))
            {
                lblDescriptionTitle.Text = "How does this attachment apply to this character?";
                characterObject = new CharacterObject();
                characterObject.InitWithID(itemID, db);
                attachedObject = new AttachedObject();
                attachedObject.InitWithID(characterObject.AttachedObjectID, db);

                tfTitle.Text = attachedObject.Title;
                // Disabling the title makes TfTitle_FocusChange skip saving, so a character link
                // cannot rename the shared attachment; the location and scene branches leave the
                // title editable.
                tfTitle.Enabled = false;
                tfDescription.Text = characterObject.Description;
            }
            else if (sourceType.Equals("SceneLocationObject"))
            {
                lblDescriptionTitle.Text = "How does this attachment apply to this location?";
                sceneLocationObject = new SceneLocationObject();
                sceneLocationObject.InitWithID(itemID, db);
                attachedObject = new AttachedObject();
                attachedObject.InitWithID(sceneLocationObject.AttachedObjectID, db);

                tfDescription.Text = sceneLocationObject.Description;
            }
            else if (sourceType.Equals("SceneCardObject"))
            {
                lblDescriptionTitle.Text = "How does this attachment apply to this scene?";
                sceneCardObject = new SceneCardObject();
                sceneCardObject.InitWithID(itemID, db);
                attachedObject = new AttachedObject();
                attachedObject.InitWithID(sceneCardObject.AttachedObjectID, db);

                tfDescription.Text = sceneCardObject.Description;
            }
            else if (sourceType.Equals("SceneCardCharacter"))
            {
                // This case shows a character rather than an attachment: the title is the
                // read-only character name, the picture comes from the character's image object,
                // and the card is white.
                lblDescriptionTitle.Text = "What happens to this character in this scene?";

                sceneCardCharacter = new SceneCardCharacter();
                sceneCardCharacter.InitWithID(itemID, db);

                Character character = new Character();
                character.InitWithID(sceneCardCharacter.CharacterID, db);

                tfTitle.Text = character.CharacterName;
                tfTitle.Enabled = false;
                tfDescription.Text = sceneCardCharacter.Description;

                CharacterObject characterImageObject = character.CharacterImageObject;

                imgAttachment.SetScaleType(ImageView.ScaleType.FitCenter);
                imgAttachment.SetBackgroundColor(Color.White);

                // No image object shows the default person drawable; an image object with empty
                // thumbnail bytes shows the placeholder picture; otherwise the bytes are decoded
                // at 128 by 96, and a null decode leaves the view's image unchanged.
                if (characterImageObject == null)
                {
                    imgAttachment.SetImageResource(Resource.Drawable.guy);
                }
                else
                {
                    AttachedObject objectAttachedToCharacter = new AttachedObject();
                    objectAttachedToCharacter.InitWithID(characterImageObject.AttachedObjectID, db);
                    DisposeBitmapReference();
                    byte[] bytes = objectAttachedToCharacter.GetThumbNailImageBytes();

                    if (bytes.Length != 0)
                    {
                        _BitmapReference = _utilityFunctions.bytesToUIImage(bytes, 128, 96);

                        if (_BitmapReference != null)
                        {
                            imgAttachment.SetImageBitmap(_BitmapReference);
                        }
                    }
                    else
                    {
                        imgAttachment.SetImageResource(Resource.Drawable.picture);
                    }
                }
                
                tfDescription.Text = sceneCardCharacter.Description;

                ((Android.Graphics.Drawables.GradientDrawable)llCardAttachment.Background).SetColor((int)Color.White);

                // Returning here skips the shared attachment colouring and thumbnail code below.
                return;
            }

            // Shared display path for the three attachment sections.
            tfTitle.Text = attachedObject.Title;

            imgAttachment.SetScaleType(ImageView.ScaleType.FitCenter);
            // The colour index stored on the attachment is mapped to one colour, used for both the
            // image background and the card; the card cast assumes the layout's background is a
            // GradientDrawable.
            imgAttachment.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(attachedObject.Color));

            ((Android.Graphics.Drawables.GradientDrawable)llCardAttachment.Background).SetColor((int)_utilityFunctions.AttachmentColorForIndex(attachedObject.Color));
            DisposeBitmapReference();
            byte[] thumbNailImageBytes = attachedObject.GetThumbNailImageBytes();

            if (thumbNailImageBytes.Length != 0)
            {
                _BitmapReference = _utilityFunctions.bytesToUIImage(thumbNailImageBytes, 128, 96);

                if (_BitmapReference != null)
                {
                    imgAttachment.SetImageBitmap(_BitmapReference);
                }
            }
            else
            {
                imgAttachment.SetImageResource(Resource.Drawable.picture);
            }
        }

        /// <summary>
        /// Acts only on loss of focus and writes the text into the record matching sourceType; each
        /// branch returns, so at most one Save runs.
        /// </summary>
        void TfDescription_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                if (sourceType.Equals("CharacterObject"))
                {
                    characterObject.Description = tfDescription.Text;
                    characterObject.Save();

                    return;
                }

                if (sourceType.Equals("SceneLocationObject"))
                {
                    sceneLocationObject.Description = tfDescription.Text;
                    sceneLocationObject.Save();

                    return;
                }

                if (sourceType.Equals("SceneCardObject"))
                {
                    sceneCardObject.Description = tfDescription.Text;
                    sceneCardObject.Save();

                    return;
                }

                if (sourceType.Equals("SceneCardCharacter"))
                {
                    sceneCardCharacter.Description = tfDescription.Text;
                    sceneCardCharacter.Save();

                    return;
                }
            }
        }

        /// <summary>
        /// There is no HasFocus check, so this saves on both gaining and losing focus; the Enabled
        /// guard also keeps it from touching attachedObject when that is null for
        /// SceneCardCharacter.
        /// </summary>
        void TfTitle_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (tfTitle.Enabled)
            {
                attachedObject.Title = tfTitle.Text;
                attachedObject.Save();
            }
        }

        /// <summary>
        /// Tapping Done does not necessarily take focus away from a field, so its save is triggered
        /// here by calling the handler directly with HasFocus false; only one field can hold focus,
        /// so at most one save runs.
        /// </summary>
        void ForceFocusChangeOnEditTextWithFocus()
        {
            if (tfTitle.HasFocus && tfTitle.Enabled)
            {
                TfTitle_FocusChange(tfTitle, new View.FocusChangeEventArgs(false));
            }
            else if (tfDescription.HasFocus)
            {
                TfDescription_FocusChange(tfDescription, new View.FocusChangeEventArgs(false));
            }
        }

        /// <summary>
        /// A failing Recycle is ignored; the reference is cleared either way, so the next caller
        /// sees null.
        /// </summary>
        void DisposeBitmapReference()
        {
            if (_BitmapReference != null)
            {
                try
                {
                    _BitmapReference.Recycle();
                    _BitmapReference = null;
                }
                catch (Exception)
                {
                    _BitmapReference = null;
                }
            }
        }

        /// <summary>
        /// The forced save runs first while the connection is still open; ReorderToFront brings an
        /// existing ProjectActionBarActivity forward, with Section and ItemID telling it which item
        /// was edited.
        /// </summary>
        void CmdDone_Click(object sender, EventArgs e)
        {
            ForceFocusChangeOnEditTextWithFocus();

            Intent intent = new Intent(this, typeof(ProjectActionBarActivity)).SetFlags(ActivityFlags.ReorderToFront);
            intent.PutExtra("Section", sourceType);
            intent.PutExtra("ItemID", itemID);
            db.Close();
            StartActivity(intent);
            Finish();
        }
    }
}
