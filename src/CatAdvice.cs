/*
 * Shows an HTML help page from the app's assets in a WebView, picking the page by the "Topic"
 * string in the starting Intent, and closes itself when Done is tapped.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;


namespace RensaVan
{
	[Activity (Label = "Advice from the Cat!", Icon = "@drawable/icon72")]
	public class CatAdvice : Activity
	{
		private WebView		wvAdvice;
		private Button 		cmdDone;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView(Resource.Layout.CatAdvice);

			this.wvAdvice = FindViewById<WebView> (Resource.Id.wvAdvice);
			String topic = Intent.GetStringExtra ("Topic");

			// The topic is the file name, so a topic of "Litter" loads Content/Litter.htm; a
			// missing extra joins as an empty string, giving Content/.htm.
			this.wvAdvice.LoadUrl ("file:///android_asset/Content/" + topic + ".htm");

			this.cmdDone = FindViewById<Button> (Resource.Id.cmdDone);
			this.cmdDone.Click += new EventHandler (this.cmdDone_Click);

		}

		void cmdDone_Click (object sender, EventArgs e)
		{
			Finish ();
		}
	}
}
