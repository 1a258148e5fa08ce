/*
 * Asks the touched view's parent to stop intercepting touch events, so the view itself keeps the
 * gesture; returning false lets the view's own handling still run.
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


namespace RensaVan
{
	public class TheBoardListTouchListener : Java.Lang.Object, View.IOnTouchListener
	{
		#region IOnTouchListener Members

		public bool OnTouch(View v, MotionEvent e)
		{
			v.Parent.RequestDisallowInterceptTouchEvent (true);

			return false;
		}

		#endregion
	}
}
