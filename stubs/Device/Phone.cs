// The phone: the host's part. It starts the app at its MainLauncher activity, passes a user's taps and typing to
// it, and shows the screen as text. Tests drive the app through this same API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ViewPager = Android.Support.V4.View.ViewPager;

namespace Device
{
	public class Phone
	{
		int shownToasts, shownIntents;

		/// <summary>Boots the app as the launcher does and runs it until idle.</summary>
		public static Phone Start ()
		{
			var phone = new Phone ();
			Host.Boot (Assembly.Load ("RensaVan"));
			phone.Idle ();
			return phone;
		}

		public Activity Activity { get { return Host.Current; } }
		public IReadOnlyList<string> Toasts { get { return Host.Toasts; } }
		public IReadOnlyList<Intent> SentIntents { get { return Host.SentIntents; } }
		public object TopWindow { get { return Host.Windows.LastOrDefault (); } }
		public Dialog Dialog { get { return Host.Windows.OfType<Dialog> ().LastOrDefault (); } }

		/// <summary>Runs the UI queue until idle; a showing progress dialog means work goes on elsewhere, and is waited for.</summary>
		public void Idle ()
		{
			Looper.MainLooper.RunUntilIdle (() => Host.Windows.OfType<ProgressDialog> ().Any (d => d.IsShowing));
		}

		/// <summary>A test alone may start an activity with its own intent.</summary>
		public void StartActivity (Intent intent)
		{
			Activity.StartActivity (intent);
			Idle ();
		}

		// ---- finding views ----

		static bool Visible (View v) { return v.Visibility == ViewStates.Visible; }

		static IEnumerable<View> Shown (View v)
		{
			if (v == null || !Visible (v)) yield break;
			yield return v;
			if (v is ViewPager pager) {
				foreach (var x in Shown (pager.CurrentPageView)) yield return x;
				yield break;
			}
			if (v is ViewGroup g)
				foreach (var c in g.Children.ToList ())
					foreach (var x in Shown (c)) yield return x;
		}

		/// <summary>The views on screen now: the newest dialog or popup if one is open, else the activity.</summary>
		public View Root
		{
			get {
				var top = TopWindow;
				if (top is Dialog d) return d.ContentView;
				if (top is PopupWindow p) return p.ContentView;
				return Activity?.ContentView;
			}
		}

		public View Find (string idName) { return Find (Root, idName); }

		public View Find (View root, string idName)
		{
			int id = Host.ResourceId ("id", idName);
			var v = Shown (root).FirstOrDefault (x => x.Id == id);
			if (v == null) throw new InvalidOperationException ("No view " + idName + " on the screen");
			return v;
		}

		public T Find<T> (string idName) where T : View { return (T)Find (idName); }

		public bool Shows (string idName)
		{
			int id = Host.ResourceId ("id", idName);
			return Shown (Root).Any (x => x.Id == id);
		}

		public string Text (string idName) { return ((TextView)Find (idName)).Text; }

		AdapterView List (string idName) { return (AdapterView)Find (idName); }

		// ---- commands ----

		public void Tap (string id) { Act (Find (id).PerformClick ); }
		public void LongTap (string id) { Act (() => Find (id).PerformLongClick ()); }
		public void Tap (string list, int row, string id) { Act (() => Find (List (list).GetChildAt (row), id).PerformClick ()); }

		public void Type (string id, string text)
		{
			var v = Find<TextView> (id);
			Act (() => {
				v.RequestFocus ();
				v.Text = text;
				v.ClearFocus ();
			});
		}

		public void Check (string id) { Act (Find (id).PerformClick); }
		public void Select (string spinner, int position) { Act (() => List (spinner).SetSelection (position)); }
		public void Seek (string id, int value) { Act (() => Find<SeekBar> (id).Seek (value)); }
		public void Item (string list, int position) { Act (() => List (list).PerformItemClick (position)); }
		public void LongItem (string list, int position) { Act (() => List (list).PerformItemLongClick (position)); }
		public void Tab (int n) { Act (() => Activity.ActionBar.SetSelectedNavigationItem (n)); }
		public void Page (string pager, int n) { Act (() => Find<ViewPager> (pager).SetCurrentItem (n, true)); }
		public void PressDialog (string button) { Act (() => Dialog.Press (button)); }
		public void DialogItem (int n) { Act (() => Dialog.PressItem (n)); }
		public void Date (int y, int m, int d) { Act (() => ((DatePickerDialog)Dialog).SetDate (y, m, d)); }
		public void Time (int h, int m) { Act (() => ((TimePickerDialog)Dialog).SetTime (h, m)); }
		public void Photo (string file) { Host.NextPhoto = Path.GetFullPath (file); }
		public void Back () { Act (Host.Back); }
		public void Up () { Act (() => Activity.OnMenuItemSelected (0, new HomeItem ())); }

		/// <summary>Another app shares a file to this one: ACTION_SEND with the stream, to the activity whose filter takes it.</summary>
		public void Send (string file, string mime)
		{
			var uri = Android.Net.Uri.FromFile (new Java.IO.File (Path.GetFullPath (file)));
			var intent = new Intent (Intent.ActionSend);
			intent.SetType (mime);
			intent.PutExtra (Intent.ExtraStream, uri);
			intent.ClipData = new ClipData (uri);
			intent.Component = Host.AppAssembly.GetTypes ().FirstOrDefault (t => t.GetCustomAttributes<IntentFilterAttribute> ()
				.Any (f => f.Actions.Contains (Intent.ActionSend) && f.DataMimeType == mime));
			if (intent.Component == null) throw new InvalidOperationException ("No activity of the app takes " + mime);
			Act (() => Activity.StartActivity (intent));
		}

		sealed class HomeItem : Java.Lang.Object, IMenuItem { public int ItemId { get { return Android.Resource.Id.Home; } } }

		void Act (Action action)
		{
			Looper.MainLooper.Run (action);
			Idle ();
		}
		void Act (Func<bool> action) { Act (() => { action (); }); }

		/// <summary>Runs one typed command line, as the phone reads them.</summary>
		public void Run (string line)
		{
			var w = Split (line);
			if (w.Count == 0) return;
			switch (w [0]) {
			case "tap": if (w.Count >= 4) Tap (w [1], int.Parse (w [2]), w [3]); else Tap (w [1]); break;
			case "longtap": LongTap (w [1]); break;
			case "type": Type (w [1], string.Join (" ", w.Skip (2))); break;
			case "check": Check (w [1]); break;
			case "select": Select (w [1], int.Parse (w [2])); break;
			case "seek": Seek (w [1], int.Parse (w [2])); break;
			case "item": Item (w [1], int.Parse (w [2])); break;
			case "longitem": LongItem (w [1], int.Parse (w [2])); break;
			case "tab": Tab (int.Parse (w [1])); break;
			case "page": Page (w [1], int.Parse (w [2])); break;
			case "dialog":
				if (w.Count == 3 && w [1] == "item") DialogItem (int.Parse (w [2]));
				else PressDialog (string.Join (" ", w.Skip (1)));
				break;
			case "date": Date (int.Parse (w [1]), int.Parse (w [2]), int.Parse (w [3])); break;
			case "time": Time (int.Parse (w [1]), int.Parse (w [2])); break;
			case "photo": Photo (w [1]); break;
			case "send": Send (w [1], w [2]); break;
			case "back": Back (); break;
			case "up": Up (); break;
			case "screen": break;
			default: throw new InvalidOperationException ("Unknown command " + w [0]);
			}
		}

		static List<string> Split (string line)
		{
			var words = new List<string> ();
			var sb = new StringBuilder ();
			bool quoted = false;
			foreach (var c in line) {
				if (c == '"') { quoted = !quoted; continue; }
				if (char.IsWhiteSpace (c) && !quoted) {
					if (sb.Length > 0) { words.Add (sb.ToString ()); sb.Clear (); }
					continue;
				}
				sb.Append (c);
			}
			if (sb.Length > 0) words.Add (sb.ToString ());
			return words;
		}

		// ---- the screen ----

		public string Screen ()
		{
			var sb = new StringBuilder ();
			var a = Activity;
			if (a == null) {
				sb.AppendLine ("== (no activity: the app has closed) ==");
			} else {
				var title = a.ActionBar.Title ?? a.Title ?? a.GetType ().GetCustomAttribute<ActivityAttribute> ()?.Label;
				sb.AppendLine ("== " + a.GetType ().Name + " \"" + title + "\" ==");
				if (a.ActionBar.TabCount > 0)
					sb.AppendLine ("tabs: " + string.Join (" ", a.ActionBar.Tabs.Select (t => (t == a.ActionBar.SelectedTab ? "[" : "") + t.Position + " " + t.Text + (t == a.ActionBar.SelectedTab ? "]" : ""))));
				Render (sb, a.ContentView, 0);
			}
			foreach (var w in Host.Windows.ToList ()) {
				if (w is Dialog d) {
					sb.AppendLine ("-- " + d.GetType ().Name + (d.Title != null ? " \"" + d.Title + "\"" : "") + (d.Message != null ? ": " + d.Message : ""));
					for (int i = 0; i < d.Items.Count; i++) sb.AppendLine ("   item " + i + ": " + d.Items [i]);
					if (d is DatePickerDialog dp) sb.AppendLine ("   date " + dp.DatePicker.Year + "-" + (dp.DatePicker.Month + 1) + "-" + dp.DatePicker.DayOfMonth);
					if (d.ContentView != null) Render (sb, d.ContentView, 1);
					if (d.Buttons.Any ()) sb.AppendLine ("   buttons: " + string.Join (" ", d.Buttons.Select (b => "[" + b + "]")));
				} else if (w is PopupWindow p) {
					sb.AppendLine ("-- popup");
					Render (sb, p.ContentView, 1);
				}
			}
			lock (Host.Toasts) {
				for (; shownToasts < Host.Toasts.Count; shownToasts++) sb.AppendLine ("toast: " + Host.Toasts [shownToasts]);
			}
			for (; shownIntents < Host.SentIntents.Count; shownIntents++) sb.AppendLine ("sent: " + Host.SentIntents [shownIntents]);
			return sb.ToString ();
		}

		static void Render (StringBuilder sb, View v, int depth)
		{
			if (v == null || !Visible (v)) return;
			string name = v.Id > 0 ? Host.IdName (v.Id) : null;
			string state = v.Describe ();
			bool hasText = v is TextView t && t.Text.Length > 0;
			if (name != null || hasText || v is ImageView && state != null) {
				sb.Append (new string (' ', depth * 2)).Append (v.GetType ().Name);
				if (name != null) sb.Append (' ').Append (name);
				if (state != null) sb.Append (' ').Append (state);
				if (!v.Enabled) sb.Append (" (disabled)");
				if (v.Background is Android.Graphics.Drawables.GradientDrawable gd && gd.Color.HasValue) sb.Append (" bg=").Append (gd);
				else if (v.Background is Android.Graphics.Drawables.ColorDrawable cd) sb.Append (" bg=").Append (cd);
				sb.AppendLine ();
			}
			if (v is ViewPager pager) {
				if (pager.Adapter != null)
					sb.Append (new string (' ', depth * 2)).AppendLine ("page " + pager.CurrentItem + " of " + pager.Adapter.Count);
				Render (sb, pager.CurrentPageView, depth + 1);
				return;
			}
			if (v is AdapterView list && !(v is Spinner)) {
				for (int i = 0; i < list.ChildCount; i++) {
					sb.Append (new string (' ', (depth + 1) * 2)).AppendLine ("row " + i + ":");
					Render (sb, list.GetChildAt (i), depth + 2);
				}
				return;
			}
			if (v is ViewGroup g && !(v is Spinner))
				foreach (var c in g.Children.ToList ())
					Render (sb, c, name != null ? depth + 1 : depth);
		}
	}
}
