/*
 * Shows one flat list that mixes three kinds of row: acts, scene sequences and scene cards. The
 * kind is chosen per row by the item's ObjectType. Each kind has its own layout, so GetView checks
 * that a recycled view has that layout before reusing it. Sequence rows take their colors from the
 * board beat number. Card rows can show a selection mark, controlled by Use and
 * SelectedSceneCardID, which callers can change through properties.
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

namespace RensaVan
{
	public class SceneCardsListAdapter : BaseAdapter
	{
		Activity activity;
		/// <summary>
		/// Id of the card to mark as selected. It is compared with each card row's SceneCardID.
		/// </summary>
		private int _selectedSceneCardID;
		UtilityFunctions _utilityFunctions;

		public List<SceneCardListObject> sceneCardObjects;

		/// <summary>
		/// Controls whether card rows show the selection mark. Only the values 1 and 2 turn it on.
		/// </summary>
		private int _use;

		public SceneCardsListAdapter (Activity activity, List<SceneCardListObject> sceneCardObjects, int selectedSceneCardID)
		{
			this.activity = activity;
			this.sceneCardObjects = sceneCardObjects;
			_selectedSceneCardID = selectedSceneCardID;
			_utilityFunctions = new UtilityFunctions ();

		}

		public override int Count
		{
			get {
				return sceneCardObjects.Count; 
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

			SceneCardListObject sceneCardObject = sceneCardObjects [position];

			int type = sceneCardObject.ObjectType;

			View view;

			switch (type) {

			case 1://Act 
				view = convertView;
				if (view == null) {
					view = activity.LayoutInflater.Inflate (Resource.Layout._StructureActsListCell, null);
				} else {
					// The recycled view may come from a row of another kind. If it lacks this
					// layout's title view, a fresh act cell is inflated instead of reusing it.
					TextView myTitleText = view.FindViewById<TextView> (Resource.Id._StructureActsListCellTitleText);

					if (myTitleText == null)
						view = activity.LayoutInflater.Inflate (Resource.Layout._StructureActsListCell, null);
				}
				try {
					var titleLabel = (TextView)view.FindViewById (Resource.Id._StructureActsListCellTitleText);
					titleLabel.Text = sceneCardObject.ObjectTitle;

					return view;
				} catch (System.Exception ex) {
					// Each branch logs the exception under the adapter's tag and then rethrows it.
					Android.Util.Log.Error ("SceneCardsListAdapter", ex.ToString ());
					throw;
				}

			case 2://SCENESEQUENCE
				View view2 = convertView;
				if (view2 == null) {
					view2 = activity.LayoutInflater.Inflate (Resource.Layout._StructureScenesSequencesCell, null);
				} else {
					TextView myTitleText = view2.FindViewById<TextView> (Resource.Id._StructureScenesSequencesCellTitleText);

					if (myTitleText == null)
						view2 = activity.LayoutInflater.Inflate (Resource.Layout._StructureScenesSequencesCell, null);
				}

				try {
					var titleLabel = (TextView)view2.FindViewById (Resource.Id._StructureScenesSequencesCellTitleText);
					titleLabel.Text = sceneCardObject.ObjectTitle;
                    // UtilityFunctions picks both the background color and the text color from the
                    // row's board beat number.
                    titleLabel.SetBackgroundColor(_utilityFunctions.BackgroundColorForBoardBeat(sceneCardObject.BoardBeatNumber));
                    titleLabel.SetTextColor(_utilityFunctions.TextColorForBoardBeat(sceneCardObject.BoardBeatNumber));

					return view2;
				} catch (System.Exception ex) {
					Android.Util.Log.Error ("SceneCardsListAdapter", ex.ToString ());
					throw;
				}

			case 3://SCENECARD
				View view3 = convertView;
				if (view3 == null) {
					view3 = activity.LayoutInflater.Inflate (Resource.Layout._BoardCardAttachmentCell, null);
				} else {
					// Card rows recognise their layout by the link image view. If that view is
					// missing, a new attachment cell is inflated.
					ImageView myImageView = view3.FindViewById<ImageView> (Resource.Id._BoardCardAttachmentCellLinkedAttachmentImageView);

					if (myImageView == null)
						view3 = activity.LayoutInflater.Inflate (Resource.Layout._BoardCardAttachmentCell, null);
				}
				try {
					ImageView thumbNail = view3.FindViewById<ImageView> (Resource.Id._BoardCardAttachmentCellImageView);
					// The thumbnail, go-to buttons, icon and mark are hidden before binding, so a
					// reused card cell never keeps a mark from an earlier row.
					thumbNail.Visibility = ViewStates.Gone;
				
					TextView txtTitle = view3.FindViewById<TextView> (Resource.Id._BoardCardAttachmentCellTitleText);
					TextView txtDescription = view3.FindViewById<TextView> (Resource.Id._BoardCardAttachmentCellDescriptionLabel);
				
					ImageButton imgMainText = view3.FindViewById<ImageButton> (Resource.Id._BoardCardAttachmentCellMainTextGoToButton);
					imgMainText.Visibility = ViewStates.Gone;
				
					ImageButton imgDescriptionText = view3.FindViewById<ImageButton> (Resource.Id._BoardCardAttachmentCellDescriptionTextGoToButton);
					imgDescriptionText.Visibility = ViewStates.Gone;
				
					TextView imgDescription = view3.FindViewById<TextView> (Resource.Id._BoardCardAttachmentCellDescriptionImageView);
					imgDescription.Visibility = ViewStates.Gone;
				
					ImageView imgSceneSelected = view3.FindViewById<ImageView> (Resource.Id._BoardCardAttachmentCellLinkedAttachmentImageView);
					imgSceneSelected.Visibility = ViewStates.Gone;

					txtTitle.Text = sceneCardObject.SceneCard.Heading;
					txtDescription.Text = sceneCardObject.SceneCard.Description;

					int use = this.Use;
					// Example: with Use 2 and SelectedSceneCardID 7, only the card whose
					// SceneCardID is 7 shows the mark. With Use 0, no card shows it.
					switch (use) {
					case 1://Payoff
					case 2://Setup
						if (sceneCardObject.SceneCard.SceneCardID == _selectedSceneCardID) {
							imgSceneSelected.Visibility = ViewStates.Visible;
						}
						break;

					default:
						break;
					}
				
					return view3;
				} catch (System.Exception ex) {
					Android.Util.Log.Error ("SceneCardsListAdapter", ex.ToString ());
					throw;
				}
			// An unknown ObjectType returns null.
			default:
				return null;
			}

			return null;
		}

		public SceneCardListObject GetItemAtPosition (int position)
		{
			return sceneCardObjects [position];
		}

		/// <summary>
		/// A new value affects only rows bound afterwards. Rows already on screen keep their mark
		/// until they are rebound.
		/// </summary>
		public int SelectedSceneCardID
		{
			get {
				return _selectedSceneCardID;
			}
			set
			{
				_selectedSceneCardID = value;
			}
		}

		public int Use
		{
			get {
				return _use;
			}
			set
			{
				_use = value;
			}
		}
	}
}
