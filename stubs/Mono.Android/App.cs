// Android stand-in: Android.App — the application, activities and their lifecycle, the action bar with tabs, dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public class Application : ContextWrapper
	{
		/// <summary>
		/// Both arguments are ignored here, whereas Xamarin's Application hands them to its Java
		/// peer.
		/// </summary>
		public Application (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
		public virtual void OnCreate () { }
	}

	public class Activity : ContextWrapper
	{
		View content;
		ActionBar actionBar;
		internal Activity Caller;
		internal Android.Support.V4.App.Fragment CallerFragment;
		internal int RequestCode = -1;
		internal bool Resumed;
		internal bool Creating;

		public Intent Intent { get; set; }
		public bool IsFinishing { get; private set; }
		public string Title { get; set; }
		public LayoutInflater LayoutInflater { get { return new LayoutInflater (this); } }
		public virtual ActionBar ActionBar { get { return actionBar ?? (actionBar = new ActionBar (this)); } }
		public View ContentView { get { return content; } }
		public virtual Android.Support.V4.App.FragmentManager SupportFragmentManager { get { return null; } }

		public void SetContentView (int layoutResId) { SetContentView (LayoutInflater.Inflate (layoutResId, null)); }
		public virtual void SetContentView (View view)
		{
			var old = content;
			content = view;
			old?.DispatchDetached ();
			view.DispatchAttached ();
		}

		public View FindViewById (int id) { return content?.FindViewById (id); }
		public T FindViewById<T> (int id) where T : View { return (T)content?.FindViewById (id); }

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnRestart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPostResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnNewIntent (Intent intent) { }
		protected virtual void OnSaveInstanceState (Bundle outState) { }
		protected virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }
		public virtual bool OnOptionsItemSelected (IMenuItem item) { return false; }
		public virtual bool OnMenuItemSelected (int featureId, IMenuItem item) { return OnOptionsItemSelected (item); }
		public virtual bool OnTouchEvent (MotionEvent e) { return false; }
		public virtual void OnBackPressed () { Finish (); }

		/// <summary>
		/// The saved state is always null here, while Android passes the bundle saved by
		/// OnSaveInstanceState when it recreates an activity.
		/// </summary>
		internal virtual void PerformCreate () { OnCreate (null); }
		internal virtual void PerformResume (bool restart)
		{
			if (Resumed) return;
			if (restart) OnRestart ();
			// OnStart and OnResume always run together here, as do OnPause and OnStop in
			// PerformPause. Android calls OnStop only once the activity is no longer visible, so
			// on Android a pause need not be followed by a stop.
			OnStart ();
			OnResume ();
			OnPostResume ();
			Resumed = true;
		}
		internal virtual void PerformPause ()
		{
			if (!Resumed) return;
			Resumed = false;
			OnPause ();
			OnStop ();
		}
		internal virtual void PerformDestroy ()
		{
			PerformPause ();
			OnDestroy ();
			content?.DispatchDetached ();
		}
		internal void PerformNewIntent (Intent intent) { OnNewIntent (intent); }
		internal virtual void DeliverActivityResult (int requestCode, Result resultCode, Intent data) { OnActivityResult (requestCode, resultCode, data); }

		public virtual void Finish ()
		{
			IsFinishing = true;
			if (!Creating)
				Host.Finish (this);
		}

		public override void StartActivity (Intent intent) { Host.StartActivity (this, intent, -1, null); }

		public void RunOnUiThread (Action action)
		{
			if (Looper.IsUiThread) action ();
			else Looper.MainLooper.Enqueue (action, 0);
		}
	}

	public enum ActionBarNavigationMode { Tabs = 2 }

	/// <summary>The action bar: title, home (up) and tabs; the first tab added is selected, as Android does.</summary>
	public class ActionBar : Java.Lang.Object
	{
		readonly Activity activity;
		readonly List<Tab> tabs = new List<Tab> ();
		Tab selected;

		internal ActionBar (Activity activity) { this.activity = activity; }

		public ActionBarNavigationMode NavigationMode { get; set; }
		public string Title { get; set; }
		public int TabCount { get { return tabs.Count; } }
		public Tab SelectedTab { get { return selected; } }
		public int SelectedNavigationIndex { get { return selected == null ? -1 : selected.Position; } }
		public IReadOnlyList<Tab> Tabs { get { return tabs; } }

		public Tab NewTab () { return new Tab (this); }
		public Tab GetTabAt (int index) { return tabs [index]; }

		public void AddTab (Tab tab)
		{
			tab.Position = tabs.Count;
			tabs.Add (tab);
			if (tabs.Count == 1)
				SelectTab (tab);
		}

		public void SetSelectedNavigationItem (int position) { SelectTab (tabs [position]); }

		public void SelectTab (Tab tab)
		{
			// Reselecting the current tab raises nothing here, and the tab left behind gets no
			// unselected event. Android reports both through the tab's TabReselected and
			// TabUnselected events.
			if (selected == tab) return;
			selected = tab;
			tab.RaiseSelected ();
		}

		public class Tab : Java.Lang.Object
		{
			readonly ActionBar bar;
			internal Tab (ActionBar bar) { this.bar = bar; }
			public int Position { get; internal set; }
			public string Text { get; private set; }
			public event EventHandler<TabEventArgs> TabSelected;
			public Tab SetText (int resId) { Text = bar.activity.Resources.GetString (resId); return this; }
			/// <summary>
			/// The icon is loaded and then dropped, so the tab keeps no icon, unlike on Android.
			/// </summary>
			public Tab SetIcon (int resId) { bar.activity.Resources.GetDrawable (resId); return this; }
			internal void RaiseSelected () { TabSelected?.Invoke (this, new TabEventArgs ()); }
		}

		public class TabEventArgs : EventArgs { }
	}

	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		View content;
		IDialogInterfaceOnDismissListener dismissListener;
		public Dialog (Context context) { }
		public bool IsShowing { get; private set; }
		public string Title { get; protected set; }
		public virtual View ContentView { get { return content; } }
		public Window Window { get; } = new Window ();
		public bool Cancelable { get; private set; } = true;

		/// <summary>
		/// This always returns true, whatever the feature. Android returns false when the window
		/// cannot take the feature.
		/// </summary>
		public bool RequestWindowFeature (int feature) { return true; }
		public void SetTitle (string title) { Title = title; }
		public void SetContentView (View view) { content = view; }
		public View FindViewById (int id) { return ContentView?.FindViewById (id); }
		public T FindViewById<T> (int id) where T : View { return (T)FindViewById (id); }
		/// <summary>
		/// This is ignored, because this stub has no touches outside a dialog. Android cancels the
		/// dialog on such a touch when this is set.
		/// </summary>
		public void SetCanceledOnTouchOutside (bool cancel) { }
		public void SetCancelable (bool cancelable) { Cancelable = cancelable; }
		public void SetOnDismissListener (IDialogInterfaceOnDismissListener listener) { dismissListener = listener; }

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		bool created;
		public virtual void Show ()
		{
			if (IsShowing) return;
			if (!created) { created = true; OnCreate (null); }
			IsShowing = true;
			Host.Windows.Add (this);
			ContentView?.DispatchAttached ();
		}
		public virtual void Dismiss ()
		{
			if (!IsShowing) return;
			IsShowing = false;
			Host.Windows.Remove (this);
			// As on Android, the dismiss listeners run from a message posted to the UI thread, after the caller's code.
			Looper.MainLooper.Enqueue (() => dismissListener?.OnDismiss (this), 0);
		}
		/// <summary>
		/// Hide dismisses the dialog here and so runs the dismiss listener. On Android it only
		/// hides the window, and the dialog can be shown again without being dismissed.
		/// </summary>
		public void Hide () { Dismiss (); }
		public virtual void Cancel ()
		{
			// A dialog made not cancelable ignores Cancel here. On Android that flag guards only
			// the back key and outside touches, and Cancel always dismisses.
			if (!Cancelable) return;
			Dismiss ();
		}
		/// <summary>The buttons that the phone can press, by their text.</summary>
		public virtual IEnumerable<string> Buttons { get { yield break; } }
		public virtual void Press (string button) { throw new InvalidOperationException ("The dialog has no button " + button); }
		public virtual IList<string> Items { get { return new string[0]; } }
		public virtual string Message { get { return null; } }
		public virtual void PressItem (int index) { throw new InvalidOperationException ("The dialog has no items"); }
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; private set; }
	}

	public class AlertDialog : Dialog
	{
		internal string message;
		internal string[] items;
		internal EventHandler<DialogClickEventArgs> itemHandler;
		internal readonly List<Tuple<string, int, EventHandler<DialogClickEventArgs>>> buttons = new List<Tuple<string, int, EventHandler<DialogClickEventArgs>>> ();

		protected AlertDialog (Context context) : base (context) { }
		public override string Message { get { return message; } }
		public override IList<string> Items { get { return items ?? new string[0]; } }
		public override IEnumerable<string> Buttons { get { return buttons.Select (b => b.Item1); } }
		public void SetMessage (string text) { message = text; }
		public void SetButton (int which, string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add (Tuple.Create (text, which, handler)); }

		public override void Press (string button)
		{
			var b = buttons.FirstOrDefault (x => string.Equals (x.Item1, button, StringComparison.OrdinalIgnoreCase));
			if (b == null) base.Press (button);
			b.Item3?.Invoke (this, new DialogClickEventArgs (b.Item2));
			Dismiss ();
		}

		public override void PressItem (int index)
		{
			if (items == null) base.PressItem (index);
			itemHandler?.Invoke (this, new DialogClickEventArgs (index));
			Dismiss ();
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;
			public Builder (Context context) { dialog = new AlertDialog (context); }
			public Builder SetTitle (string title) { dialog.SetTitle (title); return this; }
			public Builder SetCancelable (bool cancelable) { dialog.SetCancelable (cancelable); return this; }
			public Builder SetItems (string[] items, EventHandler<DialogClickEventArgs> handler) { dialog.items = items; dialog.itemHandler = handler; return this; }
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton (DialogInterface.ButtonPositive, text, handler); return this; }
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton (DialogInterface.ButtonNegative, text, handler); return this; }
			public Builder SetNeutralButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton (DialogInterface.ButtonNeutral, text, handler); return this; }
			public AlertDialog Show () { dialog.Show (); return dialog; }
		}
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog (Context context) : base (context) { }
		public static ProgressDialog Show (Context context, string title, string message)
		{
			var d = new ProgressDialog (context);
			d.SetTitle (title);
			d.SetMessage (message);
			d.Show ();
			return d;
		}
		public override void Dismiss ()
		{
			if (!Looper.IsUiThread) { Looper.MainLooper.Enqueue (Dismiss, 0); return; }
			base.Dismiss ();
		}
	}

	public class DatePickerDialog : AlertDialog
	{
		readonly IOnDateSetListener listener;
		public DatePickerDialog (Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base (context)
		{
			this.listener = listener;
			DatePicker = new DatePicker (context);
			DatePicker.UpdateDate (year, monthOfYear, dayOfMonth);
		}
		public DatePicker DatePicker { get; private set; }
		public override IEnumerable<string> Buttons { get { return new [] { "Done" }; } }
		public override void Press (string button)
		{
			if (!string.Equals (button, "Done", StringComparison.OrdinalIgnoreCase)) base.Press (button);
			Dismiss ();
			listener?.OnDateSet (DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth);
		}
		/// <summary>The phone's "date Y M D": the month as a person counts it, 1 to 12.</summary>
		public void SetDate (int year, int month, int day) { DatePicker.UpdateDate (year, month - 1, day); Press ("Done"); }
		public interface IOnDateSetListener : Android.Runtime.IJavaObject { void OnDateSet (DatePicker view, int year, int monthOfYear, int dayOfMonth); }
	}

	public class TimePickerDialog : AlertDialog
	{
		readonly IOnTimeSetListener listener;
		/// <summary>
		/// is24HourView is ignored here, whereas Android uses it to choose the picker's clock
		/// format.
		/// </summary>
		public TimePickerDialog (Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base (context)
		{
			this.listener = listener;
			TimePicker = new TimePicker (context) { CurrentHour = new Java.Lang.Boxed (hourOfDay), CurrentMinute = new Java.Lang.Boxed (minute) };
		}
		public TimePicker TimePicker { get; private set; }
		public override IEnumerable<string> Buttons { get { return new [] { "Done" }; } }
		public override void Press (string button)
		{
			if (!string.Equals (button, "Done", StringComparison.OrdinalIgnoreCase)) base.Press (button);
			Dismiss ();
			listener?.OnTimeSet (TimePicker, (int)TimePicker.CurrentHour, (int)TimePicker.CurrentMinute);
		}
		public void SetTime (int hour, int minute) { TimePicker.CurrentHour = new Java.Lang.Boxed (hour); TimePicker.CurrentMinute = new Java.Lang.Boxed (minute); Press ("Done"); }
		public interface IOnTimeSetListener : Android.Runtime.IJavaObject { void OnTimeSet (TimePicker view, int hourOfDay, int minute); }
	}
}
