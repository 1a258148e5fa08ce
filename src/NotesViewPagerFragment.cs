/*
 * Hosts a notes pager. OnCreateView builds a NotesFragmentPagerAdapter on the child fragment
 * manager and returns its ViewPager as this fragment's whole view. ResetNotes and
 * PageToCurrentNote forward to that adapter and need OnCreateView to have run first.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using SupportFragment = Android.Support.V4.App.Fragment;

namespace RensaVan
{
	public class NotesViewPagerFragment: SupportFragment
	{
		ProjectActionBarActivity myActionBarActivity;
		NotesFragmentPagerAdapter notesFragmentPagerAdapter;

		Context thisContext;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			thisContext = container.Context;

			myActionBarActivity = (ProjectActionBarActivity)Activity;
			notesFragmentPagerAdapter = new NotesFragmentPagerAdapter(this.ChildFragmentManager, myActionBarActivity, thisContext);

			notesFragmentPagerAdapter.viewPager.SetBackgroundResource (Resource.Drawable.background_list_view);

			// Five percent of the screen width is used as padding on each side, with clipping off,
			// so neighbouring pages show at the edges; a width of 1080 gives 54.
			int pageMargin = (int)System.Math.Round(App.ScreenWidth * 0.05);
			notesFragmentPagerAdapter.viewPager.SetPadding (pageMargin,0,pageMargin,0);
			notesFragmentPagerAdapter.viewPager.SetClipToPadding (false);

			notesFragmentPagerAdapter.viewPager.PageMargin = 1;

			return notesFragmentPagerAdapter.viewPager;
		}

		public void ResetNotes()
		{
			notesFragmentPagerAdapter.ResetNotes ();
		}

		public void PageToCurrentNote()
		{
			notesFragmentPagerAdapter.PageToCurrentNote ();
		}

		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
		
		}
	}
}
