// Android stand-in: Android.Support.V4 — fragments, their manager and transactions, DialogFragment, ViewPager with
// FragmentPagerAdapter.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using View = Android.Views.View;
using Android.Widget;

namespace Android.Support.V4.App
{
	public class FragmentActivity : Activity
	{
		FragmentManager fragments;
		public override FragmentManager SupportFragmentManager { get { return fragments ?? (fragments = new FragmentManager (this, null)); } }

		internal override void PerformResume (bool restart)
		{
			bool was = Resumed;
			base.PerformResume (restart);
			if (!was) SupportFragmentManager.DispatchResume ();
		}

		internal override void PerformPause ()
		{
			if (Resumed) SupportFragmentManager.DispatchPause ();
			base.PerformPause ();
		}

		internal override void PerformDestroy ()
		{
			base.PerformDestroy ();
			SupportFragmentManager.DispatchDestroy ();
		}

		internal override void DeliverActivityResult (int requestCode, Result resultCode, Intent data) { OnActivityResult (requestCode, resultCode, data); }
	}

	public class Fragment : Java.Lang.Object
	{
		internal FragmentManager Manager;
		internal FragmentManager Children;
		internal bool Added, Detached, Created, Started, ResumedState;

		public Fragment () { }

		public FragmentActivity Activity { get { return Manager?.Activity; } }
		public Context Context { get { return Activity; } }
		public Android.Views.View View { get; private set; }
		public string Tag { get; internal set; }
		public int Id { get; internal set; }
		public FragmentManager FragmentManager { get { return Manager; } }
		public FragmentManager ChildFragmentManager { get { return Children ?? (Children = new FragmentManager (Manager?.Activity, this)); } }
		/// <summary>
		/// Gives one shared resource set even before the fragment is attached, unlike Android,
		/// where Resources on a fragment that has no activity throws IllegalStateException.
		/// </summary>
		public Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.Instance; } }

		public virtual void OnAttach (Activity activity) { }
		public virtual void OnAttach (Context context) { }
		public virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual Android.Views.View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
		public virtual void OnViewCreated (Android.Views.View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated (Bundle savedInstanceState) { }
		public virtual void OnStart () { }
		public virtual void OnResume () { }
		public virtual void OnPause () { }
		public virtual void OnStop () { }
		public virtual void OnDestroyView () { }
		public virtual void OnDestroy () { }
		public virtual void OnDetach () { }
		public virtual void OnSaveInstanceState (Bundle outState) { }
		public virtual void OnConfigurationChanged (Android.Content.Res.Configuration newConfig) { }
		public virtual void OnActivityResult (int requestCode, int resultCode, Intent data) { }

		public void StartActivity (Intent intent) { Host.StartActivity (Activity, intent, -1, null); }
		public void StartActivityForResult (Intent intent, int requestCode) { Host.StartActivity (Activity, intent, requestCode, this); }

		internal void PerformCreate ()
		{
			if (Created) return;
			Created = true;
			OnAttach ((Activity)Activity);
			OnAttach ((Context)Activity);
			OnCreate (null);
		}

		internal void PerformCreateView (ViewGroup container)
		{
			var view = OnCreateView (new LayoutInflater (Activity), container, null);
			View = view;
			if (view != null) {
				if (view.ParentGroup != null) view.ParentGroup.RemoveView (view);
				container?.AddView (view);
				OnViewCreated (view, null);
			}
			OnActivityCreated (null);
			Children?.DispatchViewCreated ();
		}

		internal void PerformStart ()
		{
			if (Started) return;
			Started = true;
			OnStart ();
			Children?.DispatchStart ();
		}

		internal void PerformResume ()
		{
			if (ResumedState) return;
			PerformStart ();
			ResumedState = true;
			OnResume ();
			Children?.DispatchResume ();
		}

		internal void PerformPause ()
		{
			if (!ResumedState) return;
			Children?.DispatchPause ();
			ResumedState = false;
			OnPause ();
			// Pausing also stops the fragment here, with OnStop right after OnPause; Android calls
			// OnStop only when the fragment's activity stops.
			Started = false;
			OnStop ();
		}

		internal void PerformDestroyView ()
		{
			PerformPause ();
			Children?.DispatchDestroy ();
			Children = null;
			OnDestroyView ();
			if (View != null && View.ParentGroup != null)
				View.ParentGroup.RemoveView (View);
			View = null;
		}

		internal void PerformDestroy ()
		{
			PerformDestroyView ();
			if (!Created) return;
			Created = false;
			OnDestroy ();
			OnDetach ();
		}
	}

	public class DialogFragment : Fragment, IDialogInterfaceOnDismissListener
	{
		public Dialog Dialog { get; private set; }

		public virtual Dialog OnCreateDialog (Bundle savedInstanceState) { return new Dialog (Activity); }

		public void Show (FragmentManager manager, string tag) { manager.BeginTransaction ().Add (this, tag).Commit (); }
		public int Show (FragmentTransaction transaction, string tag) { transaction.Add (this, tag); return transaction.Commit (); }
		public virtual void Dismiss ()
		{
			Dialog?.Dismiss ();
			if (Added) Manager.BeginTransaction ().Remove (this).Commit ();
		}
		public virtual void OnDismiss (IDialogInterface dialog)
		{
			if (Added) Manager.BeginTransaction ().Remove (this).Commit ();
		}

		internal void ShowDialog ()
		{
			Dialog = OnCreateDialog (null);
			var view = OnCreateView (new LayoutInflater (Activity), null, null);
			if (view != null) {
				Dialog.SetContentView (view);
				OnViewCreated (view, null);
			}
			OnActivityCreated (null);
			Dialog.SetOnDismissListener (this);
			Dialog.Show ();
		}

		internal void DestroyDialog ()
		{
			var d = Dialog;
			Dialog = null;
			if (d != null && d.IsShowing) { d.SetOnDismissListener (null); d.Dismiss (); }
		}
	}

	/// <summary>Holds fragments; each transaction runs at Commit, with the whole lifecycle, as Android runs it on the UI thread.</summary>
	public class FragmentManager : Java.Lang.Object
	{
		internal readonly FragmentActivity Activity;
		internal readonly Fragment Parent;
		internal readonly List<Fragment> Fragments = new List<Fragment> ();

		internal FragmentManager (FragmentActivity activity, Fragment parent) { Activity = activity; Parent = parent; }

		public FragmentTransaction BeginTransaction () { return new FragmentTransaction (this); }
		public Fragment FindFragmentByTag (string tag) { return Fragments.LastOrDefault (f => f.Tag == tag); }

		bool HostResumed { get { return Parent != null ? Parent.ResumedState : Activity != null && Activity.Resumed; } }
		bool HostHasView { get { return Parent == null || Parent.View != null; } }

		ViewGroup FindContainer (int id)
		{
			if (id == 0) return null;
			Android.Views.View found = Parent?.View?.FindViewById (id) ?? Activity?.FindViewById (id);
			if (found == null)
				foreach (var f in Fragments)
					if ((found = f.View?.FindViewById (id)) != null) break;
			if (found == null)
				throw new InvalidOperationException ("No view found for id " + Host.IdName (id) + " for fragment");
			return (ViewGroup)found;
		}

		internal void AddFragment (Fragment f, int containerId, string tag)
		{
			if (f.Added && !f.Detached && Fragments.Contains (f))
				throw new InvalidOperationException ("Fragment already added: " + f);
			if (f.Manager != null && f.Manager != this) f.Manager.Fragments.Remove (f);
			f.Manager = this;
			f.Tag = tag;
			f.Id = containerId;
			f.Added = true;
			f.Detached = false;
			Fragments.Add (f);
			BringUp (f);
		}

		void BringUp (Fragment f)
		{
			f.PerformCreate ();
			if (f is DialogFragment d && f.Id == 0) {
				d.ShowDialog ();
			} else if (HostHasView && f.View == null) {
				f.PerformCreateView (FindContainer (f.Id));
			}
			if (HostResumed) f.PerformResume ();
		}

		internal void RemoveFragment (Fragment f)
		{
			if (!Fragments.Remove (f)) return;
			(f as DialogFragment)?.DestroyDialog ();
			f.PerformDestroy ();
			f.Added = false;
		}

		internal void DetachFragment (Fragment f)
		{
			if (f.Detached) return;
			f.Detached = true;
			f.PerformDestroyView ();
		}

		internal void AttachFragment (Fragment f)
		{
			if (!f.Detached) return;
			f.Detached = false;
			if (!Fragments.Contains (f)) Fragments.Add (f);
			f.Manager = this;
			BringUp (f);
		}

		internal void DispatchViewCreated ()
		{
			foreach (var f in Fragments.ToList ())
				if (!f.Detached && f.View == null && !(f is DialogFragment && f.Id == 0))
					f.PerformCreateView (FindContainer (f.Id));
		}
		internal void DispatchStart () { foreach (var f in Fragments.ToList ()) if (!f.Detached) f.PerformStart (); }
		internal void DispatchResume () { foreach (var f in Fragments.ToList ()) if (!f.Detached) f.PerformResume (); }
		internal void DispatchPause () { foreach (var f in Fragments.ToList ()) f.PerformPause (); }
		internal void DispatchDestroy () { foreach (var f in Fragments.ToList ()) { (f as DialogFragment)?.DestroyDialog (); f.PerformDestroy (); } Fragments.Clear (); }
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		readonly List<Action> ops = new List<Action> ();
		bool committed;
		internal FragmentTransaction (FragmentManager manager) { this.manager = manager; }

		public FragmentTransaction Add (int containerViewId, Fragment fragment, string tag) { ops.Add (() => manager.AddFragment (fragment, containerViewId, tag)); return this; }
		public FragmentTransaction Add (Fragment fragment, string tag) { return Add (0, fragment, tag); }
		public FragmentTransaction Replace (int containerViewId, Fragment fragment, string tag)
		{
			ops.Add (() => {
				foreach (var f in manager.Fragments.Where (x => x.Id == containerViewId && x != fragment).ToList ())
					manager.RemoveFragment (f);
				manager.AddFragment (fragment, containerViewId, tag);
			});
			return this;
		}
		public FragmentTransaction Remove (Fragment fragment) { ops.Add (() => manager.RemoveFragment (fragment)); return this; }
		public FragmentTransaction Detach (Fragment fragment) { ops.Add (() => (fragment.Manager ?? manager).DetachFragment (fragment)); return this; }
		public FragmentTransaction Attach (Fragment fragment) { ops.Add (() => manager.AttachFragment (fragment)); return this; }

		public int Commit ()
		{
			if (committed) throw new InvalidOperationException ("commit already called");
			committed = true;
			foreach (var op in ops) op ();
			// Always 0 here; Android returns the back stack entry's id, or a negative number when
			// the transaction was not added to the back stack.
			return 0;
		}
	}

	public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
	{
		readonly FragmentManager manager;
		protected FragmentPagerAdapter (FragmentManager fm) { manager = fm; }
		public abstract Fragment GetItem (int position);
		public virtual long GetItemId (int position) { return position; }

		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			string name = "android:switcher:" + container.Id + ":" + GetItemId (position);
			var fragment = manager.FindFragmentByTag (name);
			if (fragment != null) {
				// Each Attach, Add and Detach commits on its own, right away, here. Android's
				// FragmentPagerAdapter gathers them into one transaction that it commits in
				// FinishUpdate. It also uses SetPrimaryItem to set the current page's menu
				// visibility and user-visible hint, which this stub does not override.
				manager.BeginTransaction ().Attach (fragment).Commit ();
			} else {
				fragment = GetItem (position);
				manager.BeginTransaction ().Add (container.Id, fragment, name).Commit ();
			}
			return fragment;
		}

		public override void DestroyItem (ViewGroup container, int position, Java.Lang.Object objectValue)
		{
			var f = (Fragment)objectValue;
			(f.Manager ?? manager).BeginTransaction ().Detach (f).Commit ();
		}

		public override bool IsViewFromObject (Android.Views.View view, Java.Lang.Object objectValue) { return ((Fragment)objectValue).View == view; }
	}
}

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public const int PositionUnchanged = -1;
		public const int PositionNone = -2;
		internal event EventHandler Changed;
		public abstract int Count { get; }
		public virtual Java.Lang.Object InstantiateItem (ViewGroup container, int position) { throw new NotSupportedException (); }
		public virtual void DestroyItem (ViewGroup container, int position, Java.Lang.Object objectValue) { throw new NotSupportedException (); }
		public abstract bool IsViewFromObject (Android.Views.View view, Java.Lang.Object objectValue);
		public virtual int GetItemPosition (Java.Lang.Object objectValue) { return PositionUnchanged; }
		public virtual void StartUpdate (ViewGroup container) { }
		public virtual void FinishUpdate (ViewGroup container) { }
		public virtual void SetPrimaryItem (ViewGroup container, int position, Java.Lang.Object objectValue) { }
		public virtual void NotifyDataSetChanged () { Changed?.Invoke (this, EventArgs.Empty); }
	}

	/// <summary>
	/// Pages through an adapter: makes the current page and its neighbours (InstantiateItem), destroys the
	/// others (DestroyItem), once it is on screen, as Android does at layout.
	/// </summary>
	public class ViewPager : ViewGroup
	{
		readonly List<Tuple<int, Java.Lang.Object>> items = new List<Tuple<int, Java.Lang.Object>> ();
		readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener> ();
		PagerAdapter adapter;
		int current;
		bool populatePending, firstLayout = true;

		public ViewPager (Context context) : base (context) { }

		public event EventHandler<PageSelectedEventArgs> PageSelected;
		/// <summary>
		/// Only stored: the margin has no effect on the pages here, unlike Android, which leaves
		/// that gap between them.
		/// </summary>
		public int PageMargin { get; set; }
		/// <summary>
		/// A plain property here. Android raises values below 1 to 1 and repopulates when the limit
		/// changes. This stub keeps any value and uses it only at the next Populate.
		/// </summary>
		public int OffscreenPageLimit { get; set; } = 1;
		public int CurrentItem { get { return current; } set { SetCurrentItem (value, false); } }

		public PagerAdapter Adapter
		{
			get { return adapter; }
			set {
				if (adapter != null) {
					adapter.Changed -= OnChanged;
					adapter.StartUpdate (this);
					foreach (var item in items.ToList ())
						adapter.DestroyItem (this, item.Item1, item.Item2);
					adapter.FinishUpdate (this);
					items.Clear ();
					RemoveAllViews ();
					current = 0;
				}
				adapter = value;
				firstLayout = true;
				if (adapter != null) {
					adapter.Changed += OnChanged;
					RequestPopulate ();
				}
			}
		}

		public void AddOnPageChangeListener (IOnPageChangeListener listener) { listeners.Add (listener); }
		public void RemoveOnPageChangeListener (IOnPageChangeListener listener) { listeners.Remove (listener); }

		/// <summary>
		/// smoothScroll is ignored and the switch is always immediate, where Android animates it
		/// when the flag is true.
		/// </summary>
		public void SetCurrentItem (int item, bool smoothScroll)
		{
			if (adapter == null || adapter.Count <= 0) return;
			item = Math.Max (0, Math.Min (adapter.Count - 1, item));
			bool changed = item != current;
			if (firstLayout) {
				current = item;
				if (changed) DispatchSelected (item);
				RequestPopulate ();
				return;
			}
			current = item;
			Populate ();
			if (changed) {
				foreach (var l in listeners.ToList ()) l.OnPageScrolled (item, 0, 0);
				DispatchSelected (item);
				foreach (var l in listeners.ToList ()) l.OnPageScrollStateChanged (0);
			}
		}

		void DispatchSelected (int item)
		{
			foreach (var l in listeners.ToList ()) l.OnPageSelected (item);
			PageSelected?.Invoke (this, new PageSelectedEventArgs (item));
		}

		void OnChanged (object sender, EventArgs e)
		{
			adapter.StartUpdate (this);
			foreach (var item in items.ToList ()) {
				int pos = adapter.GetItemPosition (item.Item2);
				if (pos == PagerAdapter.PositionUnchanged) continue;
				if (pos == PagerAdapter.PositionNone) {
					items.Remove (item);
					adapter.DestroyItem (this, item.Item1, item.Item2);
				}
			}
			adapter.FinishUpdate (this);
			if (current >= adapter.Count) current = Math.Max (0, adapter.Count - 1);
			RequestPopulate ();
		}

		void RequestPopulate ()
		{
			if (populatePending) return;
			populatePending = true;
			if (Attached) Post (RunPopulate);
		}

		void RunPopulate ()
		{
			if (!populatePending) return;
			if (!Attached) return;
			populatePending = false;
			Populate ();
		}

		protected override void OnAttachedToWindow ()
		{
			if (populatePending) Post (RunPopulate);
		}

		/// <summary>Makes pages current-1 .. current+1 and destroys the rest.</summary>
		public void Populate ()
		{
			if (adapter == null) return;
			populatePending = false;
			int count = adapter.Count;
			if (count == 0) { firstLayout = false; return; }
			if (current >= count) current = count - 1;
			int from = Math.Max (0, current - OffscreenPageLimit), to = Math.Min (count - 1, current + OffscreenPageLimit);
			adapter.StartUpdate (this);
			foreach (var item in items.ToList ())
				if (item.Item1 < from || item.Item1 > to || item.Item1 >= count) {
					items.Remove (item);
					adapter.DestroyItem (this, item.Item1, item.Item2);
				}
			for (int p = from; p <= to; p++)
				if (!items.Any (i => i.Item1 == p))
					items.Add (Tuple.Create (p, adapter.InstantiateItem (this, p)));
			var cur = items.FirstOrDefault (i => i.Item1 == current);
			if (cur != null) adapter.SetPrimaryItem (this, current, cur.Item2);
			adapter.FinishUpdate (this);
			firstLayout = false;
		}

		/// <summary>The page view at a position, once made.</summary>
		public Android.Views.View PageView (int position)
		{
			var item = items.FirstOrDefault (i => i.Item1 == position);
			if (item == null) return null;
			return children.FirstOrDefault (c => adapter.IsViewFromObject (c, item.Item2));
		}

		public Android.Views.View CurrentPageView { get { return PageView (current); } }

		internal override IEnumerable<Android.Views.View> SearchOrder ()
		{
			// Android's ViewPager has no such ordering: a look-up goes through children in index
			// order, so a neighbouring page holding the same id can be found first.
			var cur = CurrentPageView;
			var list = children.ToList ();
			if (cur != null) { list.Remove (cur); list.Insert (0, cur); }
			return list;
		}

		public interface IOnPageChangeListener : Android.Runtime.IJavaObject
		{
			void OnPageScrolled (int position, float positionOffset, int positionOffsetPixels);
			void OnPageScrollStateChanged (int state);
			void OnPageSelected (int position);
		}

		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs (int position) { Position = position; }
			public int Position { get; private set; }
		}
	}
}
