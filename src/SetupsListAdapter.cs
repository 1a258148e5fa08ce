/*
 * Lists setups in attachment cells, with a selection mark. Each row shows the setup's description
 * and, when a payoff is linked, that payoff's description loaded from the database. The row whose
 * SceneSetupID equals SelectedSetupID gets the mark. The go-to buttons and icon are hidden on
 * every bind. Any exception during binding is caught, and GetView then returns null.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace RensaVan
{
	public class SetupsListAdapter : BaseAdapter
	{
		Activity activity;
		/// <summary>
		/// Public field behind SelectedSetupID. Writing either one changes which row GetView marks.
		/// </summary>
		public int _selectedSetupID;

		public List<SceneSetup> sceneSetups;

		public SetupsListAdapter (Activity activity, List<SceneSetup> setups, int selectedSetupID)
		{
			this.activity = activity;
			sceneSetups = setups;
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
			try {
				View view = convertView; 

				if (view == null)
					view = activity.LayoutInflater.Inflate (Resource.Layout._BoardCardAttachmentCell, null);

				ImageView thumbNail = view.FindViewById<ImageView> (Resource.Id._BoardCardAttachmentCellImageView);
				// The thumbnail, buttons and icon are hidden on each bind, because this list shows
				// only text and the mark.
				thumbNail.Visibility = ViewStates.Gone;

				TextView txtDescription = view.FindViewById<TextView> (Resource.Id._BoardCardAttachmentCellTitleText);
				TextView txtLinkedPayoff = view.FindViewById<TextView> (Resource.Id._BoardCardAttachmentCellDescriptionLabel);

				ImageButton imgMainGoTo = view.FindViewById<ImageButton>(Resource.Id._BoardCardAttachmentCellMainTextGoToButton);
				imgMainGoTo.Visibility = ViewStates.Gone;

				ImageButton imgDescriptionText = view.FindViewById<ImageButton>(Resource.Id._BoardCardAttachmentCellDescriptionTextGoToButton);
				imgDescriptionText.Visibility = ViewStates.Gone;

				TextView imgDescription = view.FindViewById<TextView>(Resource.Id._BoardCardAttachmentCellDescriptionImageView);
				imgDescription.Visibility = ViewStates.Gone;

				ImageView imgSceneSelected = view.FindViewById<ImageView>(Resource.Id._BoardCardAttachmentCellLinkedAttachmentImageView);

				SceneSetup o = sceneSetups[position];
				txtDescription.Text = o.Description;

				// The payoff is loaded only when one is linked. Otherwise the label is cleared,
				// so a recycled cell never shows another row's payoff.
				if (o.ScenePayoffID > 0) {
					ScenePayoff payoff = new ScenePayoff ();
					payoff.InitWithID (o.ScenePayoffID, o.database);
					txtLinkedPayoff.Text = payoff.Description;
				} else {
					txtLinkedPayoff.Text = "";
				}

				// Example: with SelectedSetupID 4, only a setup whose SceneSetupID is 4 is marked.
				// The else branch hides the mark, so a recycled cell loses it.
				if (o.SceneSetupID == this.SelectedSetupID) {
					imgSceneSelected.Visibility = ViewStates.Visible;
				} else {
					imgSceneSelected.Visibility = ViewStates.Gone;
				}

				return view;
			} catch (System.Exception ex) {
			}
			return null;
		}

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
