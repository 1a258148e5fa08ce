/*
 * A dialog that edits one color code's description and ARGB components. The four sliders drive a
 * live preview on lblColor, and any slider or title change reveals Save. Save writes the controls
 * back into the ColorCode, persists it, calls the host's ColorCodeChanged, and dismisses. Close
 * dismisses without writing. Across re-creation only the ID survives, and the object is reloaded
 * from the host's database.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace RensaVan
{
	public class EditColorFragment : Android.Support.V4.App.DialogFragment
	{
		private ColorCode _colorCode;

		private TextView lblColor;
		private SeekBar sbRed;
		private SeekBar sbGreen;
		private SeekBar sbBlue;
		private SeekBar sbAlpha;

		private Button cmdSave;

		/// <summary>
		/// Used when Android re-creates the fragment; _colorCode stays null until OnCreateView
		/// reloads it from saved state.
		/// </summary>
		public EditColorFragment ()
		{
		}

		/// <summary>
		/// The code is held through this constructor; if Android re-creates the fragment, it is
		/// reloaded from the ID saved in OnSaveInstanceState.
		/// </summary>
		public EditColorFragment (ColorCode colorCode)
		{
			_colorCode = colorCode;
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			// Only the ID is stored; OnCreateView uses it to rebuild the object.
			outState.PutInt ("_ColorCodeID", _colorCode.ColorCodeID);
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {

			base.OnCreateView(inflater, container, savedInstanceState);

			// A non-null bundle means the fragment was re-created, so the code is reloaded by ID,
			// which requires a ProjectActionBarActivity host.
			if (savedInstanceState != null) {
				_colorCode = new ColorCode ();
				_colorCode.InitWithID (savedInstanceState.GetInt ("_ColorCodeID"), ((ProjectActionBarActivity)Activity).db);
			}

			View view = inflater.Inflate(Resource.Layout.editColor, container, false);

			EditText tfTitle = view.FindViewById<EditText> (Resource.Id.tfTitle);
			tfTitle.Text = _colorCode.Description;

			lblColor = view.FindViewById<TextView> (Resource.Id.lblColor);
			sbRed = view.FindViewById<SeekBar> (Resource.Id.sb1Red);
			sbGreen = view.FindViewById<SeekBar> (Resource.Id.sb1Green);
			sbBlue = view.FindViewById<SeekBar> (Resource.Id.sb1Blue);
			sbAlpha = view.FindViewById<SeekBar> (Resource.Id.sb1Alpha);

			Android.Graphics.Color fillColor = new Android.Graphics.Color ();
			fillColor = Color.Argb (_colorCode.AlphaValue, _colorCode.RedValue, _colorCode.GreenValue, _colorCode.BlueValue);
			lblColor.SetBackgroundColor (fillColor);

			// Progress values are set before the ProgressChanged handlers are attached, so loading
			// neither repaints nor reveals Save.
			sbRed.Progress = _colorCode.RedValue;
			sbGreen.Progress = _colorCode.GreenValue;
			sbBlue.Progress = _colorCode.BlueValue;
			sbAlpha.Progress = _colorCode.AlphaValue;

			Button cmdClose = view.FindViewById<Button>(Resource.Id.cmdClose);
			cmdClose.Click += delegate { 
				this.Dismiss();
			};

			cmdSave = view.FindViewById<Button> (Resource.Id.cmdSave);
			cmdSave.Click += delegate { 
				_colorCode.Description = tfTitle.Text;

				// Progress is narrowed to Int16; a value outside -32768 to 32767 would throw
				// OverflowException, so valid values depend on the SeekBar maximum.
				_colorCode.RedValue = Convert.ToInt16 (sbRed.Progress);
				_colorCode.GreenValue = Convert.ToInt16 (sbGreen.Progress);
				_colorCode.BlueValue = Convert.ToInt16 (sbBlue.Progress);
				_colorCode.AlphaValue = Convert.ToInt16 (sbAlpha.Progress);

				_colorCode.Save ();

				ProjectActionBarActivity pactivity = (ProjectActionBarActivity)this.Activity;
				// The host activity handles propagating the change, for example refreshing a list
				// that shows this code.
				pactivity.ColorCodeChanged (_colorCode);

				this.Dismiss();
			};

			sbRed.ProgressChanged += new EventHandler<SeekBar.ProgressChangedEventArgs> (colorSlider_ProgressChanged);
			sbGreen.ProgressChanged += new EventHandler<SeekBar.ProgressChangedEventArgs> (colorSlider_ProgressChanged);
			sbBlue.ProgressChanged += new EventHandler<SeekBar.ProgressChangedEventArgs> (colorSlider_ProgressChanged);
			sbAlpha.ProgressChanged += new EventHandler<SeekBar.ProgressChangedEventArgs> (colorSlider_ProgressChanged);

			// Attached after the title is filled in, so only user edits reveal Save.
			tfTitle.TextChanged += delegate {
				this.cmdSave.Visibility = ViewStates.Visible;
			};

			return view;
		}

		void colorSlider_ProgressChanged (object sender, SeekBar.ProgressChangedEventArgs e)
		{
			Android.Graphics.Color newColor = new Android.Graphics.Color ();

			// The handler is shared by all four bars and reads every bar rather than e.Progress,
			// so moving any one of them recomputes the whole color.
			newColor = Color.Argb (this.sbAlpha.Progress, this.sbRed.Progress, this.sbGreen.Progress, this.sbBlue.Progress);
			this.lblColor.SetBackgroundColor (newColor);

			this.cmdSave.Visibility = ViewStates.Visible;
		}

	}
}
