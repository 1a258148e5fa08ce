/*
 * Turns a list of SceneLocationObject entries into Android list rows, each showing the thumbnail
 * and title of the attached object loaded by its ID. GetView inflates or reuses a row, writes
 * object IDs into the Tag of the row and its controls, and the event handlers read those Tags back
 * to route taps either to the owning LocationFragment or to the ProjectActionBarActivity.
 * ShowingAll switches every row between an editing layout (description and go-to buttons) and a
 * browse layout (camera overlay, no description). The list passed to the constructor is held by
 * reference, not copied.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace RensaVan
{
    public class LocationAttachmentsListAdapter : BaseAdapter
    {
        ProjectActionBarActivity activity;
        readonly LocationFragment parent;
        private bool _showingAll;
        UtilityFunctions _utilityFunctions;

		public List<SceneLocationObject> locationObjects;

        /// <summary>
        /// Both arguments are cast to concrete types here, so passing any other activity or
        /// fragment type throws InvalidCastException at construction.
        /// </summary>
        public LocationAttachmentsListAdapter(Activity activity, Android.Support.V4.App.Fragment parent, List<SceneLocationObject> locationObjects)
        {
            this.activity = (ProjectActionBarActivity)activity;
            this.locationObjects = locationObjects;
            this.parent = (LocationFragment)parent;
        }

        public override int Count
        {
            get
            {
                return locationObjects.Count;
            }
        }

        /// <summary>
        /// Returns the position itself, not the entry; callers that need the SceneLocationObject
        /// use GetItemAtPosition.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {

                View view = convertView; // re-use an existing view, if one is available
                if (view == null)
                {                    
                    view = activity.LayoutInflater.Inflate(Resource.Layout.LocationEditAttachmentLayout, null);
                }

                // A new helper is created on every call and is needed only for decoding the
                // thumbnail below.
                _utilityFunctions = new UtilityFunctions();

                ImageView imgAttachment = view.FindViewById<ImageView>(Resource.Id.imgLocationAttachment);
                // The handler is removed before being added, so a recycled convertView keeps
                // a single subscription and raises the selection once per touch.
                imgAttachment.Touch -= ImgAttachment_Touch;
                imgAttachment.Touch += ImgAttachment_Touch;
                TextView titleView = view.FindViewById<TextView>(Resource.Id.txtLocationAttachmentTitle);

                // The go-to buttons start Gone on every call so a recycled row never keeps the
                // previous mode; the non-ShowingAll branch makes them visible again.
                ImageButton cmdGoTo = view.FindViewById<ImageButton>(Resource.Id.cmdLocationGoTo);
                cmdGoTo.Visibility = ViewStates.Gone;
                cmdGoTo.Click -= CmdGoTo_Click;
                cmdGoTo.Click += CmdGoTo_Click;

                ImageButton cmdGoToDescription = view.FindViewById<ImageButton>(Resource.Id.cmdLocationGoToDescription);
                cmdGoToDescription.Visibility = ViewStates.Gone;
                cmdGoToDescription.Click -= CmdGoToDescription_Click;
                cmdGoToDescription.Click += CmdGoToDescription_Click;

                ImageButton cmdPrimaryImage = view.FindViewById<ImageButton>(Resource.Id.cmdLocationPrimaryImage);
                // The primary-image button stays Gone in both modes.
                cmdPrimaryImage.Visibility = ViewStates.Gone;

                TextView primaryDisplayView = view.FindViewById<TextView>(Resource.Id.txtLocationAttachmentPrimaryDisplay);
                primaryDisplayView.Visibility = ViewStates.Gone;

                TextView txtLocationDescription = view.FindViewById<TextView>(Resource.Id.txtLocationAttachmentDescription);

                ImageView imgSnap = view.FindViewById<ImageView>(Resource.Id.imgCameraIconOverlay);

                // Normally use a viewholder
                SceneLocationObject locationObject = locationObjects[position];

                // Only cmdGoTo carries the AttachedObjectID; the other Tags hold the
                // SceneLocationObjectID, and the handlers read them back with Convert.ToInt32.
                cmdGoTo.Tag = locationObject.AttachedObjectID;
                cmdGoToDescription.Tag = locationObject.SceneLocationObjectID;
                cmdPrimaryImage.Tag = locationObject.SceneLocationObjectID;
                imgAttachment.Tag = locationObject.SceneLocationObjectID;
                view.Tag = locationObject.SceneLocationObjectID;
                

                txtLocationDescription.Text = "";
                // A flag of 0 uses Invisible rather than Gone, so the row keeps the same layout
                // width; any other value, such as 1, shows the marker.
                if (locationObject.PrimaryDisplayFlag == 0)
                {
                    primaryDisplayView.Visibility = ViewStates.Invisible;
                } else
                {
                    primaryDisplayView.Visibility = ViewStates.Visible;
                }


                // In the browse mode the description stays empty from the reset above and the
                // buttons stay Gone; the camera overlay shows only for a positive ID, so an entry
                // with ID 0 gets an invisible overlay.
                if (!ShowingAll)
                {
                    imgSnap.Visibility = ViewStates.Gone;
                    cmdGoTo.Visibility = ViewStates.Visible;
                    cmdGoToDescription.Visibility = ViewStates.Visible;
                    txtLocationDescription.Text = locationObject.Description;
                } else
                {

                    if (locationObject.SceneLocationObjectID > 0)
                    {
                        imgSnap.Visibility = ViewStates.Visible;
                    } else
                    {
                        imgSnap.Visibility = ViewStates.Invisible;
                    }
                }


                AttachedObject attachedObject = new AttachedObject();
                // The attached object is loaded from the entry's database each time a row is
                // bound, including on every scroll back into view.
                attachedObject.InitWithID(locationObject.AttachedObjectID, locationObject.database);

                byte[] imageByteData = attachedObject.GetThumbNailImageBytes();
                // An empty byte array means no thumbnail; the view is cleared first so a
                // recycled row does not show the previous item's image.
                imgAttachment.SetImageDrawable(null);
                if (imageByteData.Length > 0)
                {
                    // If decoding returns null, the image stays cleared from the step above.
                    Android.Graphics.Bitmap image = _utilityFunctions.bytesToUIImage(imageByteData, 128, 96);
                    if ((image != null))
                    {
                        imgAttachment.SetImageBitmap(image);
                    }
                }

                titleView.Text = attachedObject.Title;

                return view;
            }
            catch (System.Exception ex)
            {
                // The exception is logged under this adapter's tag.
                Android.Util.Log.Error("LocationAttachmentsListAdapter", ex.ToString());
                // A plain row view is returned instead.
                return convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.LocationEditAttachmentLayout, null);
            }
        }

        /// <summary>
        /// Acts only on the finger-up action and only outside the browse mode; the first entry
        /// whose SceneLocationObjectID equals the image's Tag goes to the parent fragment, and
        /// nothing happens if none matches.
        /// </summary>
        void ImgAttachment_Touch(object sender, View.TouchEventArgs e)
        {
            if (!ShowingAll && e.Event.Action == MotionEventActions.Up)
            {
                ImageView imgView = (ImageView)sender;

                foreach (SceneLocationObject attachedObject in this.locationObjects)
                {
                    if (attachedObject.SceneLocationObjectID == Convert.ToInt32(imgView.Tag))
                    {
                        this.parent.SceneLocationObjectSelected(attachedObject);
                        break;
                    }
                }
            }

        }

        void CmdGoToDescription_Click(object sender, EventArgs e)
        {
            ImageButton cmdGo = (ImageButton)sender;
            // Opens the editor for the SceneLocationObjectID stored in the button's Tag.
            this.activity.EditSceneLocationObjectWithID(Convert.ToInt32(cmdGo.Tag));
        }

        /// <summary>
        /// Uses the same lookup as the image touch, but does not check the mode or the touch
        /// action.
        /// </summary>
        void cmdPrimaryImage_Click(object sender, EventArgs e)
        {
            ImageButton cmdGo = (ImageButton)sender;

            foreach (SceneLocationObject locationObject in this.locationObjects)
            {
                if (locationObject.SceneLocationObjectID == Convert.ToInt32(cmdGo.Tag))
                {
                    this.parent.SceneLocationObjectSelected(locationObject);
                    break;
                }
            }
        }



        void CmdGoTo_Click(object sender, EventArgs e)
        {
            ImageButton cmdGo = (ImageButton)sender;            
            // Navigates by the AttachedObjectID stored in the Tag, not by the location entry's own
            // ID.
            this.activity.GoToAttachmentID(Convert.ToInt32(cmdGo.Tag));
        }

        public SceneLocationObject GetItemAtPosition(int position)
        {
            // Indexes the shared list directly, so an out-of-range position throws
            // ArgumentOutOfRangeException.
            return this.locationObjects[position];
        }

        /// <summary>
        /// The setter only stores the value and does not redraw anything; rows pick up the new mode
        /// the next time GetView binds them.
        /// </summary>
        public bool ShowingAll
        {
            get
            {
                return this._showingAll;
            }
            set
            {
                this._showingAll = value;
            }
        }

    }
}
