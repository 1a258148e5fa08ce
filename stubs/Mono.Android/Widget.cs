// Android stand-in: Android.Widget — text, buttons, checks, lists and spinners fed by adapters, popups and toasts.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
	public enum ToastLength { Short = 0, Long = 1 }

	public class TextView : View
	{
		string text = "";
		public TextView (Context context) : base (context) { }

		public event EventHandler<TextChangedEventArgs> TextChanged;

		public virtual string Text
		{
			get { return text; }
			set {
				var old = text;
				var now = value ?? "";
				text = now;
				TextChanged?.Invoke (this, new TextChangedEventArgs ());
			}
		}
		public Color CurrentTextColor { get; private set; } = Color.Black;
		public Typeface Typeface { get; set; }

		public void SetText (string value, BufferType type) { Text = value; }
		public void SetTextColor (Color color) { CurrentTextColor = color; }

		public override string Describe () { return "\"" + text.Replace ("\n", "\\n") + "\""; }
	}

	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { FocusableInTouchMode = true; }
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) { }
	}

	public class CompoundButton : Button
	{
		bool isChecked;
		public CompoundButton (Context context) : base (context) { }
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public virtual bool Checked
		{
			get { return isChecked; }
			set {
				if (isChecked == value) return;
				isChecked = value;
				CheckedChange?.Invoke (this, new CheckedChangeEventArgs (value));
				(ParentGroup as RadioGroup)?.ChildChecked (this);
			}
		}
		public virtual void Toggle () { Checked = !Checked; }
		internal override bool OnClickDefault () { return true; }
		public override bool PerformClick ()
		{
			if (!Enabled) return false;
			Toggle ();
			return base.PerformClick ();
		}
		public override string Describe () { return base.Describe () + (Checked ? " [x]" : " [ ]"); }

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; private set; }
		}
	}

	public class CheckBox : CompoundButton { public CheckBox (Context context) : base (context) { } }

	public class RadioButton : CompoundButton
	{
		public RadioButton (Context context) : base (context) { }
		public override void Toggle () { if (!Checked) Checked = true; }
	}

	public class ImageView : View
	{
		public ImageView (Context context) : base (context) { }
		public Bitmap ImageBitmap { get; private set; }
		public int ImageResource { get; private set; }
		public void SetImageResource (int resId) { ImageResource = resId; ImageBitmap = null; if (resId != 0) Drawable.FromResource (resId); }
		public void SetImageBitmap (Bitmap bitmap) { ImageBitmap = bitmap; }
		/// <summary>
		/// The drawable is not kept here, so the view then describes itself as showing nothing,
		/// whereas Android displays the drawable.
		/// </summary>
		public void SetImageDrawable (Drawable drawable) { ImageBitmap = null; ImageResource = 0; }
		/// <summary>
		/// The scale type is ignored in this stub, whereas Android applies it when it draws the
		/// image.
		/// </summary>
		public void SetScaleType (ScaleType type) { }
		public override string Describe ()
		{
			if (ImageBitmap != null) return "[image " + ImageBitmap.Width + "x" + ImageBitmap.Height + "]";
			return ImageResource != 0 ? "[" + Host.ResourceName ("drawable", ImageResource) + "]" : null;
		}

		public sealed class ScaleType : Java.Lang.Object
		{
			ScaleType () { }
			public static readonly ScaleType FitCenter = new ScaleType ();
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton (Context context) : base (context) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
	}

	public enum LayoutRules { AlignTop = 6, AlignParentRight = 11 }

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }
		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int> ();
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
			public void AddRule (LayoutRules verb) { rules [verb] = -1; }
			public void AddRule (LayoutRules verb, int anchor) { rules [verb] = anchor; }
		}
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView (Context context) : base (context) { }
		/// <summary>
		/// Neither method scrolls in this stub; FullScroll always returns true, whereas Android's
		/// result depends on whether the scroll happened.
		/// </summary>
		public void ScrollTo (int x, int y) { }
		public bool FullScroll (FocusSearchDirection direction) { return true; }
	}

	public class ProgressBar : View
	{
		int progress;
		public ProgressBar (Context context) : base (context) { }
		public int Max { get; set; } = 100;
		public virtual int Progress { get { return progress; } set { SetProgressInternal (value, false); } }
		internal virtual void SetProgressInternal (int value, bool fromUser) { progress = Math.Max (0, Math.Min (Max, value)); }
		public override string Describe () { return progress + "/" + Max; }
	}

	public class SeekBar : ProgressBar
	{
		public SeekBar (Context context) : base (context) { }
		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		internal override void SetProgressInternal (int value, bool fromUser)
		{
			var old = Progress;
			base.SetProgressInternal (value, fromUser);
			if (old != Progress)
				ProgressChanged?.Invoke (this, new ProgressChangedEventArgs ());
		}
		/// <summary>The phone's "seek": the user drags the thumb.</summary>
		public void Seek (int value) { SetProgressInternal (value, true); }
		public class ProgressChangedEventArgs : EventArgs { }
	}

	public class RadioGroup : LinearLayout
	{
		public RadioGroup (Context context) : base (context) { }
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public void Check (int id) { var r = FindViewById (id) as RadioButton; if (r != null) r.Checked = true; }
		internal void ChildChecked (CompoundButton button)
		{
			if (!button.Checked) return;
			foreach (var r in children.OfType<RadioButton> ())
				if (r != button) r.Checked = false;
			CheckedChange?.Invoke (this, new CheckedChangeEventArgs (button.Id));
		}
		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (int checkedId) { CheckedId = checkedId; }
			public int CheckedId { get; private set; }
		}
	}

	public class DatePicker : FrameLayout
	{
		public DatePicker (Context context) : base (context) { }
		public int Year { get; private set; }
		public int Month { get; private set; }
		public int DayOfMonth { get; private set; }
		/// <summary>
		/// Before UpdateDate is called, all three fields read 0 here, whereas an Android DatePicker
		/// starts at the current date.
		/// </summary>
		public void UpdateDate (int year, int month, int day) { Year = year; Month = month; DayOfMonth = day; }
	}

	public class TimePicker : FrameLayout
	{
		public TimePicker (Context context) : base (context) { }
		public Java.Lang.Object CurrentHour { get; set; }
		public Java.Lang.Object CurrentMinute { get; set; }
	}

	public class Toast : Java.Lang.Object
	{
		readonly string text;
		Toast (string text) { this.text = text; }
		/// <summary>
		/// The duration is ignored, and Show only appends the text to Host.Toasts rather than
		/// displaying a toast as Android does.
		/// </summary>
		public static Toast MakeText (Context context, string text, ToastLength duration) { return new Toast (text); }
		public void Show ()
		{
			lock (Host.Toasts) Host.Toasts.Add (text);
		}
	}

	public class PopupWindow : Java.Lang.Object
	{
		View content;
		public PopupWindow (Context context) { }
		public View ContentView { get { return content; } set { content = value; } }
		public int Width { get; set; }
		public int Height { get; set; }
		public bool Focusable { get; set; }
		public bool IsShowing { get; private set; }
		/// <summary>
		/// The parent, gravity and offsets are ignored, as are Width, Height and Focusable; showing
		/// only records the window in Host.Windows and attaches its content.
		/// </summary>
		public void ShowAtLocation (View parent, GravityFlags gravity, int x, int y) { Show (); }
		void Show ()
		{
			if (IsShowing) return;
			IsShowing = true;
			Host.Windows.Add (this);
			content?.DispatchAttached ();
		}
		public void Dismiss ()
		{
			if (!IsShowing) return;
			IsShowing = false;
			Host.Windows.Remove (this);
			content?.DispatchDetached ();
		}
	}

	// ---- Adapters and adapter views ----

	public interface IAdapter : Android.Runtime.IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem (int position);
		long GetItemId (int position);
		View GetView (int position, View convertView, ViewGroup parent);
	}
	public interface IListAdapter : IAdapter { }
	public interface ISpinnerAdapter : IAdapter { }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		internal event EventHandler Changed;
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem (int position);
		public abstract long GetItemId (int position);
		public abstract View GetView (int position, View convertView, ViewGroup parent);
		public virtual bool IsEnabled (int position) { return true; }
		public virtual void NotifyDataSetChanged () { Changed?.Invoke (this, EventArgs.Empty); }
	}

	public class ArrayAdapter : BaseAdapter
	{
		readonly Context context;
		readonly int resource;
		readonly List<object> items;
		public ArrayAdapter (Context context, int resource, System.Collections.IList objects)
		{
			this.context = context;
			this.resource = resource;
			items = objects.Cast<object> ().ToList ();
		}
		public static ArrayAdapter CreateFromResource (Context context, int textArrayResId, int textViewResId)
		{
			return new ArrayAdapter (context, textViewResId, context.Resources.GetStringArray (textArrayResId));
		}
		public override int Count { get { return items.Count; } }
		public override Java.Lang.Object GetItem (int position) { return Java.Lang.Object.FromObject (items [position]); }
		public override long GetItemId (int position) { return position; }
		/// <summary>
		/// The drop-down resource is ignored, so the rows of this stub's spinner always come from
		/// the resource given to the constructor.
		/// </summary>
		public void SetDropDownViewResource (int resource) { }
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var view = convertView as TextView ?? (TextView)new LayoutInflater (context).Inflate (resource, parent, false);
			view.Text = items [position]?.ToString ();
			return view;
		}
	}

	/// <summary>
	/// A view fed by an adapter: it calls GetView for every position when the adapter is set and on
	/// NotifyDataSetChanged, and keeps the row views as its children.
	/// </summary>
	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView (Context context) : base (context) { }
		internal IAdapter RawAdapter;
		int selected = -1;

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public int Count { get { return RawAdapter?.Count ?? 0; } }
		public int SelectedItemPosition { get { return selected; } }
		public Java.Lang.Object SelectedItem { get { return selected >= 0 && selected < Count ? RawAdapter.GetItem (selected) : null; } }
		public Java.Lang.Object GetItemAtPosition (int position) { return RawAdapter?.GetItem (position); }

		internal void SetRawAdapter (IAdapter adapter)
		{
			if (RawAdapter is BaseAdapter old) old.Changed -= OnChanged;
			RawAdapter = adapter;
			if (adapter is BaseAdapter b) b.Changed += OnChanged;
			Rebuild ();
			AdapterSet ();
		}

		internal virtual void AdapterSet () { }

		void OnChanged (object sender, EventArgs e) { Rebuild (); }

		internal virtual void Rebuild ()
		{
			var old = children.ToList ();
			RemoveAllViews ();
			if (RawAdapter == null) return;
			for (int i = 0; i < RawAdapter.Count; i++) {
				var convert = i < old.Count ? old [i] : null;
				if (convert != null && convert.ParentGroup != null) convert = null;
				var row = RawAdapter.GetView (i, convert, this) ?? new View (Context);
				if (row.ParentGroup != null) row.ParentGroup.RemoveView (row);
				AddView (row);
			}
		}

		/// <summary>A tap on the row at a position.</summary>
		public bool PerformItemClick (int position)
		{
			var row = GetChildAt (position);
			if (row != null && row.HasClickHandler) return row.PerformClick ();
			if (RawAdapter is BaseAdapter b && !b.IsEnabled (position)) return false;
			bool handled = ItemClick != null;
			ItemClick?.Invoke (this, new ItemClickEventArgs (position));
			return handled;
		}

		public bool PerformItemLongClick (int position)
		{
			if (ItemLongClick == null) return false;
			var e = new ItemLongClickEventArgs (true, position);
			ItemLongClick (this, e);
			return e.Handled;
		}

		public virtual void SetSelection (int position)
		{
			if (position == selected) return;
			selected = position;
			if (position >= 0 && position < Count)
				ItemSelected?.Invoke (this, new ItemSelectedEventArgs (position));
		}

		internal void SelectQuietly (int position) { selected = position; }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs (int position) { Position = position; }
			public int Position { get; private set; }
		}

		public class ItemLongClickEventArgs : EventArgs
		{
			public ItemLongClickEventArgs (bool handled, int position) { Handled = handled; Position = position; }
			public bool Handled { get; set; }
			public int Position { get; private set; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs (int position) { Position = position; }
			public int Position { get; private set; }
		}
	}

	public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
	{
		protected AdapterView (Context context) : base (context) { }
		public virtual T Adapter { get { return (T)RawAdapter; } set { SetRawAdapter (value); } }
	}

	public abstract class AbsListView : AdapterView<IListAdapter>
	{
		protected AbsListView (Context context) : base (context) { }
		/// <summary>
		/// No scrolling happens in this stub; Android scrolls the list to the position.
		/// </summary>
		public void SmoothScrollToPositionFromTop (int position, int offset) { }
	}

	public class ListView : AbsListView
	{
		public ListView (Context context) : base (context) { }
		public override void SetSelection (int position) { SelectQuietly (position); }
	}

	public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
	{
		protected AbsSpinner (Context context) : base (context) { }
	}

	/// <summary>A spinner shows its selected item; a new adapter selects position 0, as Android does after layout.</summary>
	public class Spinner : AbsSpinner
	{
		public Spinner (Context context) : base (context) { }
		internal override void AdapterSet ()
		{
			if (Count > 0 && SelectedItemPosition < 0) {
				var self = this;
				// Android reports the first selection at the next layout pass, after the messages already queued,
				// and never while the spinner is hidden (a Gone parent is not laid out).
				Post (() => self.Post (() => { if (self.SelectedItemPosition < 0 && self.Count > 0 && self.IsShown) self.SetSelection (0); }));
			}
		}
		public override string Describe () { return SelectedItemPosition >= 0 && SelectedItemPosition < Count ? "\"" + SelectedItem + "\"" : null; }
	}
}
