/*
 * Hosts the setups pager as a fragment's whole view and forwards reset and paging requests to its
 * adapter, with a touch listener for children that scroll inside the pager.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using System;

namespace RensaVan
{
	public class LocationListTouchListener : Java.Lang.Object, View.IOnTouchListener
	{
		public bool OnTouch(View v, MotionEvent e)
		{
			// Asks only the direct parent not to intercept this gesture, so an enclosing pager
			// does not take the drag; returning false leaves the event to the view's own handling.
			v.Parent.RequestDisallowInterceptTouchEvent (true);
			return false;
		}
	}

	public class SetupsViewPagerFragment : Android.Support.V4.App.Fragment
	{
		ProjectActionBarActivity myActionBarActivity;
		SetupsFragmentPagerAdapter setupsFragmentPagerAdapter;
		Context thisContext;

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			thisContext = container.Context;

			myActionBarActivity = (ProjectActionBarActivity)this.Activity;

			// ChildFragmentManager is passed because the page fragments are nested inside this
			// fragment.
			setupsFragmentPagerAdapter = new SetupsFragmentPagerAdapter (ChildFragmentManager, myActionBarActivity, thisContext);
			setupsFragmentPagerAdapter.viewPager.SetBackgroundResource (Resource.Drawable.cork_repeating_02);
			// Padding is 5% of the screen width on each side, e.g. 54 px at 1080 px, with
			// ClipToPadding off so neighbouring pages show at the edges.
			int padding = (int)Math.Round (App.ScreenWidth * 0.05);
			setupsFragmentPagerAdapter.viewPager.SetPadding (padding, 0, padding, 0);
			setupsFragmentPagerAdapter.viewPager.SetClipToPadding (false);
			setupsFragmentPagerAdapter.viewPager.PageMargin = 1;
			return setupsFragmentPagerAdapter.viewPager;
		}

		public void ResetSetups()
		{
			setupsFragmentPagerAdapter.ResetSetups ();
		}

		public void PageToCurrentSetup()
		{
			setupsFragmentPagerAdapter.PageToCurrentSetup ();
		}

		public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged (newConfig);
		}
	}
}
