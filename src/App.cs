using System;

using Android.App;
using Android.Runtime;

namespace RensaVan
{
	/// <summary>
	/// The application object. It keeps the screen width in pixels, from which the pager
	/// fragments take their page margins.
	/// </summary>
	[Application]
	public class App : Application
	{
		public static int ScreenWidth;

		public App (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public override void OnCreate ()
		{
			base.OnCreate ();
			ScreenWidth = Resources.DisplayMetrics.WidthPixels;
		}
	}
}
