/*
 * Hosts a horizontally paged list of attachments. OnCreateView builds an
 * AttachmentsFragmentPagerAdapter on the child fragment manager and returns that adapter's
 * ViewPager as the fragment's whole view. ResetAttachments and PageToCurrentAttachedObject only
 * forward to the adapter, so they need OnCreateView to have run first.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Service.Textservice;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ProgressDialog = Android.App.ProgressDialog;
using Android.Support.V4.View;

namespace RensaVan
{
    public class AttachmentsViewPagerFragment : Android.Support.V4.App.Fragment
    {
        ProjectActionBarActivity myActionBarActivity;
        AttachmentsFragmentPagerAdapter attachmentsFragmentPagerAdapter;
        Context thisContext;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            thisContext = container.Context;
            myActionBarActivity = (ProjectActionBarActivity)Activity;
            attachmentsFragmentPagerAdapter = new AttachmentsFragmentPagerAdapter(this.ChildFragmentManager, myActionBarActivity, thisContext);
            attachmentsFragmentPagerAdapter.viewPager.SetBackgroundResource(Resource.Drawable.bk_beat);
            // Side padding is 5% of App.ScreenWidth, rounded, so a width of 1080 gives 54 on each
            // side. Turning off clip-to-padding lets the neighbouring pages show inside that
            // padding, with a 1-pixel gap between pages.
            int padding = (int)System.Math.Round((App.ScreenWidth) * 0.05);
            attachmentsFragmentPagerAdapter.viewPager.SetPadding(padding, 0, padding, 0);
            attachmentsFragmentPagerAdapter.viewPager.SetClipToPadding(false);
            attachmentsFragmentPagerAdapter.viewPager.PageMargin = 1;
            return attachmentsFragmentPagerAdapter.viewPager; 
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        public void ResetAttachments()
        {
            attachmentsFragmentPagerAdapter.ResetAttachments();

        }

        public void PageToCurrentAttachedObject()
        {

            attachmentsFragmentPagerAdapter.PageToCurrentAttachedObject();
        }
    }
}
