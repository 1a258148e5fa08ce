/*
 * Fills a pick list of setups. Each cell shows the setup's description and, for a setup tied to a
 * scene card, the card's heading as a subtitle. The current choice is kept on the adapter as
 * SelectedSetupID.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace RensaVan
{
	public class SelectSetupListAdapter : BaseAdapter
	{
		Activity activity;
		private int _selectedSetupID;

		public List<SceneSetup> sceneSetups;

		public SelectSetupListAdapter (Activity activity, List<SceneSetup> sceneSetups, int selectedSetupID)
		{
			this.activity = activity;
			this.sceneSetups = sceneSetups;
			_selectedSetupID = selectedSetupID;
		}

		public override int Count
		{
			get {
				return sceneSetups.Count; 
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

		public override View GetView (int position, View convertView, ViewGroup parent)
		{

			View view = convertView;
			if (view == null) {
				view = activity.LayoutInflater.Inflate (Resource.Layout._SceneToChangeListCell, null);
			}

			ImageView imgDescriptionIcon = view.FindViewById<ImageView> (Resource.Id._BoardCardAttachmentCellImageView);
			// Hidden on every bind, because this list shows text only.
			imgDescriptionIcon.Visibility = ViewStates.Gone;

			TextView txtDescription = view.FindViewById<TextView> (Resource.Id._BoardCardAttachmentCellTitleText);
			TextView txtDescriptionSubText = view.FindViewById<TextView> (Resource.Id._BoardCardAttachmentCellDescriptionLabel);

			// A position outside the list makes the indexer throw ArgumentOutOfRangeException.
			// GetView has no handler, so the exception reaches the caller.
			SceneSetup s = sceneSetups [position];
			txtDescription.Text = s.Description;
			// The subtitle shows the linked card's heading and is cleared when no card is linked.
			// The card is loaded from the database on each bind.
			if (s.SceneCardID > 0) {
				SceneCard sceneCard = new SceneCard ();
				sceneCard.InitWithID (s.SceneCardID, s.database);
				txtDescriptionSubText.Text = sceneCard.Heading;
			} else {
				txtDescriptionSubText.Text = "";
			}

			return view;
		}

		/// <summary>
		/// Returns the setup object for a tapped row, whereas GetItem returns only the position.
		/// </summary>
		public SceneSetup GetItemAtPosition (int position)
		{
			return sceneSetups [position];
		}

		public int SelectedSetupID
		{
			get {
				return _selectedSetupID;
			}
			set
			{
				_selectedSetupID = value;
			}
		}
	}
}
