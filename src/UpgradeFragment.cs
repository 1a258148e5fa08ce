/*
 * Shows the fragment_Upgrade layout, keeping the inflated view in thisView; it does nothing beyond
 * inflating the layout.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;

namespace RensaVan
{
	public class UpgradeFragment : Android.Support.V4.App.Fragment
	{
		private View thisView;

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// attachToRoot is false because the fragment manager attaches the returned view.
			thisView = inflater.Inflate (Resource.Layout.fragment_Upgrade, container, false);

			return thisView;
		}
	}
}
