/*
 * Shows the screenplay's beats one at a time on a card, using the hosting activity's database.
 * Previous and next buttons, or a horizontal fling, step through the beats in BeatNumber order. If
 * the title, logline or genre is empty, the card is hidden and a methodology panel is shown
 * instead. Otherwise every Beat is loaded and the card opens on the one stored under the
 * LastVisibleBeatID setting. viewingBeatID links the parts: navigation changes it,
 * FillCardForCurrentlyViewingBeat draws that beat and stores the ID, and edited beat text is saved
 * on focus loss, before navigation or advice, and on pause and stop.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;

using Android.Support.V4.App;

using Mono.Data.Sqlite;
using System.Data;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text.Format;
using Android.Animation;
using Android.Media;

namespace RensaVan
{
	public class BeatsFragment : Android.Support.V4.App.Fragment, Android.Views.View.IOnTouchListener, Android.Views.GestureDetector.IOnGestureListener
	{
		private Context thisContext;
		private ProjectActionBarActivity myActionBarActivity;
		private UtilityFunctions utilityFunctions;
		private Screenplay screenplay;
		private RelativeLayout llMainCard;
		private ImageButton cmdAdvice;
		private RelativeLayout rlBeatsMethodology;
		private Button cmdPrevious;
		private Button cmdNext;
		private TextView lblBeat;
		private TextView lblPages;
		private EditText tfBeat;
		private EditText tfLogline;
		int mShortAnimationDuration;
		int mLongAnimationDuration;
		private List<Beat> beats = new List<Beat> ();
		/// <summary>
		/// BeatID of the beat on the card. Zero means no beat is chosen, and
		/// SaveCurrentlyEditingBeat then has nothing to save.
		/// </summary>
		private int viewingBeatID;
		/// <summary>
		/// Set by every text change in tfBeat and cleared after a fill or a save, so pause and stop
		/// write the beat only when its text was edited.
		/// </summary>
		private bool currentBeatChanged;
		private GestureDetector _gestureDetector;
		private Logline currentLogline;

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			thisContext = container.Context;
			View view = inflater.Inflate (Resource.Layout.beats_fragment, container, false);
			mShortAnimationDuration = Resources.GetInteger (Android.Resource.Integer.ConfigMediumAnimTime);
			mLongAnimationDuration = Resources.GetInteger (Android.Resource.Integer.ConfigLongAnimTime);
			return view;
		}

		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			this.utilityFunctions = new UtilityFunctions ();

			// Set up the mainCard
			llMainCard = view.FindViewById <RelativeLayout> (Resource.Id.llMainCard);
			// The card and both labels pass their touches to OnTouch, which feeds the gesture
			// detector, so a fling on any of them can change the beat.
			llMainCard.SetOnTouchListener (this);

			rlBeatsMethodology = view.FindViewById <RelativeLayout> (Resource.Id.rlBeatsMethodology);
			rlBeatsMethodology.Visibility = ViewStates.Gone;

			lblBeat = view.FindViewById <TextView> (Resource.Id.lblBeat);
			lblBeat.SetOnTouchListener (this);

			lblPages = view.FindViewById <TextView> (Resource.Id.lblPages);
			lblPages.SetOnTouchListener (this);

			cmdAdvice = view.FindViewById <ImageButton> (Resource.Id.cmdAdvice);
			cmdAdvice.Click += new EventHandler (cmdAdvice_Click);

			cmdPrevious = view.FindViewById <Button> (Resource.Id.cmdPrevious);
			cmdPrevious.Click += new EventHandler (cmdPrevious_Click);

			cmdNext = view.FindViewById <Button> (Resource.Id.cmdNext);
			cmdNext.Click += new EventHandler (cmdNext_Click);

			tfBeat = view.FindViewById<EditText>(Resource.Id.tfBeat);
			tfBeat.FocusChange += new EventHandler<View.FocusChangeEventArgs>(tfBeat_FocusChange);
			tfBeat.TextChanged += (sender, e) => { this.currentBeatChanged = true; };

			tfLogline = view.FindViewById<EditText> (Resource.Id.tfLogline);
			tfLogline.Enabled = false;

			// The host activity must be a ProjectActionBarActivity, because its db connection
			// serves every query here; otherwise the cast throws.
			myActionBarActivity = (ProjectActionBarActivity)Activity;
			screenplay = new Screenplay ();
			screenplay.InitWithDatabase (myActionBarActivity.db);
			this.utilityFunctions.PageCount = screenplay.PageCount;
			// Initialize the Beats Cards
			beats.Clear ();
			currentLogline = screenplay.CurrentLogline;
			// If any of the three values is empty, the card and both navigation buttons are hidden
			// and only the methodology panel is shown.
			if ((screenplay.ScreenplayTitle.Length == 0) || (currentLogline.LogLine.Length == 0) || (screenplay.Genre.Length == 0)) {
				llMainCard.Visibility = ViewStates.Gone;
				cmdNext.Visibility = ViewStates.Gone;
				cmdPrevious.Visibility = ViewStates.Gone;
				rlBeatsMethodology.Visibility = ViewStates.Visible;
			} else {
				llMainCard.Visibility = ViewStates.Visible;
				rlBeatsMethodology.Visibility = ViewStates.Gone;
				// Loading in BeatNumber order makes the list index match the navigation order, so
				// previous and next move by exactly one index.
				SqliteCommand query = new SqliteCommand ("SELECT BeatID FROM Beat ORDER BY BeatNumber", myActionBarActivity.db);
				query.CommandType = CommandType.Text;
				try{
					SqliteDataReader r = query.ExecuteReader ();

					while (r.Read()) {
						Beat beat = new Beat ();
						beat.InitWithID (Convert.ToInt32 (r ["BeatID"]), myActionBarActivity.db);
						beats.Add (beat);
					}	// while
					r.Close();
					r.Dispose();

					SqliteCommand settingQuery = new SqliteCommand ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleBeatID'", myActionBarActivity.db);
					// When no matching row exists, ExecuteScalar gives null, and Convert.ToInt32
					// turns that into zero.
					this.viewingBeatID = Convert.ToInt32 (settingQuery.ExecuteScalar ());
					settingQuery.Dispose ();
					// With no stored beat, the first beat is shown and its ID is written back, so
					// the next visit opens the same beat.
					if (this.viewingBeatID == 0) {
						Beat beat = beats [0];
						this.viewingBeatID = beat.BeatID;
						settingQuery = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleBeatID'", myActionBarActivity.db);
						settingQuery.Parameters.Add ("@SettingValue", DbType.String);
						settingQuery.Parameters ["@SettingValue"].Value = this.viewingBeatID.ToString ();
						settingQuery.ExecuteNonQuery ();
						settingQuery.Dispose ();
					}
					if (this.viewingBeatID > 0) {
						this.FillCardForCurrentlyViewingBeat();
					}
				}
				catch(Exception e) {
				}
				finally{
					query.Dispose ();
				}	// try/catch
			}
			this._gestureDetector = new GestureDetector (this);
		}

		/// <summary>
		/// Writes the tfBeat text to the current beat when the field loses focus, and skips the
		/// save if the text already equals the stored description. The navigation and advice
		/// handlers call this directly with a lost-focus argument, so the same save happens before
		/// the card changes.
		/// </summary>
		void tfBeat_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			if (e.HasFocus == false) {
				Beat b = this.BeatForCurrentlyViewingBeatID ();
				if (string.Compare (b.Description, tfBeat.Text) == 0) {
					return;
				}
				else {
					b.Description = tfBeat.Text;
					b.Save ();
				}
			}
		}

		public override void OnPause ()
		{
			base.OnPause ();
			// Calling this from both OnPause and OnStop costs little, because the first save
			// clears currentBeatChanged and the second call returns early.
			SaveCurrentlyEditingBeat ();
		}

		public override void OnStop ()
		{
			base.OnStop ();
			SaveCurrentlyEditingBeat ();
		}

		#region TouchHandler

		public bool OnTouch (View v, MotionEvent e)
		{
			// Always reports the touch as handled, so the gesture detector receives the whole
			// gesture from down to up.
			this._gestureDetector.OnTouchEvent (e);
			return true;
		}

		public bool OnDown (MotionEvent e)
		{
			return false;
		}

		public bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// velocityX is in pixels per second. A fling left faster than 500 moves to the next
			// beat, and a fling right moves to the previous one, but only while the matching
			// button is visible. For example, a velocityX of -800 on the last beat does nothing,
			// because cmdNext is invisible.
			if ((velocityX < -500) && (cmdNext.Visibility == ViewStates.Visible)) {
				this.cmdNext_Click(this, new EventArgs());
				return true;
			}
			else if ((velocityX > 500) && (cmdPrevious.Visibility == ViewStates.Visible)) {
				this.cmdPrevious_Click(this, new EventArgs());
				return true;
			}
			return false;
		}

		public void OnLongPress (MotionEvent e)
		{
		}

		public bool OnScroll (MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return false;
		}

		public void OnShowPress (MotionEvent e)
		{
		}

		public bool OnSingleTapUp (MotionEvent e)
		{
			return true;
		}
		#endregion

		/// <summary>
		/// Moves to the beat after the current one. It relies on cmdNext, and the fling, being
		/// offered only when a next beat exists.
		/// </summary>
		void cmdNext_Click (object sender, EventArgs e)
		{
			this.tfBeat_FocusChange (this.tfBeat, new View.FocusChangeEventArgs (false));
			foreach (Beat b in this.beats) {
				if (b.BeatID == this.viewingBeatID) {
					this.viewingBeatID = this.beats [this.beats.IndexOf (b) +1].BeatID;
					this.FillCardForCurrentlyViewingBeat ();
					break;
				}
			}
		}

		/// <summary>
		/// Moves to the beat before the current one. It relies on cmdPrevious being visible only
		/// when the current index is above zero.
		/// </summary>
		void cmdPrevious_Click (object sender, EventArgs e)
		{
			this.tfBeat_FocusChange (this.tfBeat, new View.FocusChangeEventArgs (false));
			foreach (Beat b in this.beats) {
				if (b.BeatID == this.viewingBeatID) {
					this.viewingBeatID = this.beats [this.beats.IndexOf (b) - 1].BeatID;
					this.FillCardForCurrentlyViewingBeat ();
					break;
				}
			}
		}

		void cmdAdvice_Click (object sender, EventArgs e)
		{
			this.tfBeat_FocusChange (this.tfBeat, new View.FocusChangeEventArgs (false));
			var intent = new Intent (this.thisContext, typeof(CatAdvice));
			Beat b = this.BeatForCurrentlyViewingBeatID ();
			// The advice topic is built from the beat number; for example, beat number 3 gives
			// "BEAT3".
			string topic = "BEAT" + b.BeatNumber.ToString ();
			intent.PutExtra ("Topic", topic);
			StartActivity(intent);
		}

		/// <summary>
		/// Draws the beat matching viewingBeatID. Both navigation buttons are first made invisible
		/// and recoloured, then shown only where a neighbouring beat exists, and the beat ID is
		/// stored as LastVisibleBeatID.
		/// </summary>
		private void FillCardForCurrentlyViewingBeat()
		{
			// Hide the beat cycle nav buttons
			((GradientDrawable)this.llMainCard.Background).SetColor ((int)this.Resources.GetColor (Resource.Color.darkGray));
			// Invisible, rather than Gone, keeps the buttons' layout space, so the card does not
			// shift when they reappear.
			cmdPrevious.Visibility = ViewStates.Invisible;
			((GradientDrawable)this.cmdPrevious.Background).SetColor ((int)this.Resources.GetColor (Resource.Color.darkGray));
			cmdNext.Visibility = ViewStates.Invisible;
			((GradientDrawable)this.cmdNext.Background).SetColor ((int)this.Resources.GetColor (Resource.Color.darkGray));
			Beat b = this.BeatForCurrentlyViewingBeatID ();
			// If viewingBeatID matches no loaded beat, the method stops here with both buttons
			// invisible.
			if (b == null) {
				return;
			}
			// Assigning Text raises TextChanged and sets currentBeatChanged, which is why the flag
			// is reset at the end of this method and not at the start.
			tfBeat.Text = b.Description;
			lblBeat.Text = this.utilityFunctions.BeatTitleForBeat (b.BeatNumber, this.thisContext);
			lblPages.Text = this.utilityFunctions.PageRangeForBeat (b.BeatNumber, this.thisContext);
			// Set the logline
			tfLogline.Text = this.currentLogline.LogLine;
			// Save a reference to which beat is being viewed by default
			SqliteCommand query = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleBeatID'", myActionBarActivity.db);
			query.Parameters.Add ("@SettingValue", DbType.String);
			query.Parameters ["@SettingValue"].Value = b.BeatID.ToString ();
			query.ExecuteNonQuery ();
			query.Dispose ();
			// The index decides which buttons appear. With 5 beats, index 0 shows only Next, index
			// 4 shows only Previous, and indexes 1 to 3 show both.
			if (this.beats.IndexOf (b) > 0) {
				cmdPrevious.Visibility = ViewStates.Visible;
			}
			if (this.beats.IndexOf (b) < (this.beats.Count - 1)) {
				cmdNext.Visibility = ViewStates.Visible;
			}
			// Editing the beat text sets this flag to true again, so SaveCurrentlyEditingBeat saves
			// only after an edit.
			this.currentBeatChanged = false;
		}
		
		/// <summary>
		/// A linear search by ID that returns null when no loaded beat matches.
		/// </summary>
		private Beat BeatForCurrentlyViewingBeatID()
		{
			foreach (Beat b in beats) {
				if (b.BeatID == this.viewingBeatID) {
					return b;
				}
			}
			return null;
		}

		private void SaveCurrentlyEditingBeat()
		{
			// Returns early when the text has not been edited since the last fill or save, or when
			// no beat is chosen.
			if ((this.currentBeatChanged == false) || (this.viewingBeatID == 0)) {
				return;
			}
			Beat b = this.BeatForCurrentlyViewingBeatID ();
			if (b == null) {
				return;
			}
			b.Description = tfBeat.Text;
			b.Save ();
			this.currentBeatChanged = false;
		}
	}
}
