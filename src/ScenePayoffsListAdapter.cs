/*
 * Lists the payoffs of a scene in setup-style cells, each showing a shortened description. GetView
 * reuses or inflates the cell and wires both go-to buttons. It tags the main button with the
 * payoff id and sets the visibility of the buttons and the mark according to ShowingAll. Clicking
 * the main button passes that id to the activity to open the payoff. If anything throws during
 * binding, GetView returns null.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Text;
using Android.Text.Method;

namespace RensaVan
{
	public class ScenePayoffsListAdapter : BaseAdapter
	{
		ProjectActionBarActivity _activity;
		bool _showingAll;
		UtilityFunctions _utilityFunctions;
		/// <summary>
		/// Both buttons are reassigned on every bind, so after a GetView call these fields refer to
		/// the buttons of the row bound most recently.
		/// </summary>
		ImageButton imgMainGoTo;
		ImageButton imgSubGoTo;

		public List<ScenePayoff> sceneCardPayoffs;

		public ScenePayoffsListAdapter (Activity activity, List<ScenePayoff> scenePayoffs)
		{
			try 
			{
				_activity = (ProjectActionBarActivity)activity;
				sceneCardPayoffs = scenePayoffs;
				_utilityFunctions = new UtilityFunctions ();

			}
			catch (System.Exception ex) 
			{
				Toast.MakeText (activity, ex.ToString (), ToastLength.Long).Show ();
			}
		}

		public override int Count
		{
			get {
				return sceneCardPayoffs.Count; 
			}
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return position;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; 

            try {
                if (view == null)
						view = _activity.LayoutInflater.Inflate (Resource.Layout._BoardCardSetupCell, null);

                TextView txtDescription = view.FindViewById<TextView>(Resource.Id._BoardCardSetupCellMainTextTextView);
                TextView txtSubText = view.FindViewById<TextView>(Resource.Id._BoardCardSetupCellSubTextTextView);

                imgMainGoTo = view.FindViewById<ImageButton>(Resource.Id._BoardCardSetupCellMainTextGoToButton);
                // Removing the handler before adding it keeps one click handler per button across
                // recycled binds.
                imgMainGoTo.Click -= ImgMainGoTo_Click;
                imgMainGoTo.Click += ImgMainGoTo_Click;

                imgSubGoTo = view.FindViewById<ImageButton>(Resource.Id._BoardCardSetupCellSubTextGoToButton);
                imgSubGoTo.Click -= ImgSubGoTo_Click;
                imgSubGoTo.Click += ImgSubGoTo_Click;

                ImageView imgLinkedAttachment = view.FindViewById<ImageView>(Resource.Id._BoardCardAttachmentCellLinkedAttachmentImageView);

                ScenePayoff o = sceneCardPayoffs[position];
                imgMainGoTo.Tag = o.ScenePayoffID;
                // The sub button is hidden here for every row. Only ShowingAll mode changes it
                // afterwards, and then only to invisible.
                imgSubGoTo.Visibility = ViewStates.Gone;

                string _tempStr = o.Description;
                // Descriptions longer than 150 characters are cut. A 200-character text shows its
                // first 150 characters plus "...", 153 characters in all. A text of exactly 150
                // characters shows in full.
                if (_tempStr.Length > 150) {
                    txtDescription.Text = _tempStr.Substring(0, 150) + "...";
                }
                else {
                    txtDescription.Text = o.Description;  
                }

			// Normal mode shows the main button and hides the link mark. ShowingAll mode makes
			// both buttons invisible and shows the mark only for payoffs tied to a card, that is,
			// with SceneCardID above 0.
			if (!this.ShowingAll) {
				imgLinkedAttachment.Visibility = ViewStates.Gone;
				imgMainGoTo.Visibility = ViewStates.Visible;
			} else {
				if (o.SceneCardID > 0) {
					imgLinkedAttachment.Visibility = ViewStates.Visible;
					imgMainGoTo.Visibility = ViewStates.Invisible;
					imgSubGoTo.Visibility = ViewStates.Invisible;
				} else {
					imgLinkedAttachment.Visibility = ViewStates.Invisible;
					imgMainGoTo.Visibility = ViewStates.Invisible;
					imgSubGoTo.Visibility = ViewStates.Invisible;
				}
			}

				return view;
			} catch (System.Exception ex) {
				
			}
			return null;
		}

        private void ImgSubGoTo_Click(object sender, EventArgs e)
        {
            ImageButton __sender = (ImageButton)sender;

            _activity.GoToSceneSetupID(Convert.ToInt32(__sender.Tag));
        }

        private void ImgMainGoTo_Click(object sender, EventArgs e)
        {
            ImageButton __sender = (ImageButton)sender;

            // The tag holds the payoff id that GetView stored.
            _activity.GoToScenePayoffID(Convert.ToInt32(__sender.Tag));
        }

        public ScenePayoff GetItemAtPosition (int position)
		{
			return sceneCardPayoffs [position];
		}

		public bool ShowingAll
		{
			get {
				return _showingAll; 
			}
			set
			{
				_showingAll = value;
			}
		}
	}
}
