/*
 * Fills a pick list of payoffs, one cell per payoff. The cell shows the payoff's description as
 * its title and, when the payoff is linked to a scene card, the card's heading below it. Callers
 * can keep the current choice on the adapter through SelectedPayoffID.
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
	public class SelectPayoffListAdapter : BaseAdapter
	{
		Activity activity;
		private int _selectedPayoffID;

		public List<ScenePayoff> scenePayoffs;

		public SelectPayoffListAdapter (Activity activity, List<ScenePayoff> scenePayoffs, int selectedPayoffID)
		{
			this.activity = activity;
			this.scenePayoffs = scenePayoffs;
			_selectedPayoffID = selectedPayoffID;
		}

		public override int Count
		{
			get {
				return scenePayoffs.Count; 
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
			// The layout's image view is hidden on every bind, because this list shows text only.
			imgDescriptionIcon.Visibility = ViewStates.Gone;

			TextView txtDescription = view.FindViewById<TextView> (Resource.Id._BoardCardAttachmentCellTitleText);
			TextView txtDescriptionSubText = view.FindViewById<TextView> (Resource.Id._BoardCardAttachmentCellDescriptionLabel);

			ScenePayoff p = scenePayoffs [position];
			txtDescription.Text = p.Description;
			// Rows without a scene card clear the subtitle, so a recycled cell does not keep the
			// previous row's heading. The card is also read from the database on each bind.
			if (p.SceneCardID > 0) {
				SceneCard sceneCard = new SceneCard ();
				sceneCard.InitWithID (p.SceneCardID, p.database);
				txtDescriptionSubText.Text = sceneCard.Heading;
			} else {
				txtDescriptionSubText.Text = "";
			}

			return view;
		}

		/// <summary>
		/// Returns the payoff itself, whereas GetItem returns only the position.
		/// </summary>
		public ScenePayoff GetItemAtPosition (int position)
		{
			return scenePayoffs [position];
		}

		/// <summary>
		/// Set by the constructor and can be changed afterwards.
		/// </summary>
		public int SelectedPayoffID
		{
			get {
				return _selectedPayoffID;
			}
			set
			{
				_selectedPayoffID = value;
			}
		}
	}
}
