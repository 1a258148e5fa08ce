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
	public enum Orientation { Horizontal = 0, Vertical = 1 }
	public enum ToastLength { Short = 0, Long = 1 }
	public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }
	public enum TextAlignment { Center = 4, TextStart = 2 }

	public interface ICheckable : Android.Runtime.IJavaObject { bool Checked { get; set; } void Toggle (); }

	public class TextView : View
	{
		string text = "";
		public TextView (Context context) : base (context) { }
		public TextView (Context context, Android.Util.IAttributeSet attrs) : base (context) { }

		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		public virtual string Text
		{
			get { return text; }
			set {
				var old = text;
				var now = value ?? "";
				BeforeTextChanged?.Invoke (this, new TextChangedEventArgs (old, 0, old.Length, now.Length));
				text = now;
				TextChanged?.Invoke (this, new TextChangedEventArgs (now, 0, old.Length, now.Length));
				AfterTextChanged?.Invoke (this, new AfterTextChangedEventArgs (new Editable (now)));
			}
		}
		public Java.Lang.ICharSequence TextFormatted { get { return new Java.Lang.String (text); } set { Text = value?.ToString (); } }
		public IEditable EditableText { get { return new Editable (text); } }
		public string Hint { get; set; }
		public Color CurrentTextColor { get; private set; } = Color.Black;
		public float TextSize { get; set; } = 14;
		public Typeface Typeface { get; set; }
		public GravityFlags Gravity { get; set; }
		public InputTypes InputType { get; set; }
		public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
		public int LineCount { get { return text.Split ('\n').Length; } }
		public int MaxLines { get; set; }
		public int Length () { return text.Length; }

		public void SetText (string value, BufferType type) { Text = value; }
		public void SetText (int resId) { Text = Resources.GetString (resId); }
		public void SetTextColor (Color color) { CurrentTextColor = color; }
		public void SetTextSize (Android.Util.ComplexUnitType unit, float size) { TextSize = size; }
		public void SetTypeface (Typeface typeface, TypefaceStyle style) { Typeface = typeface; }
		public void SetSingleLine (bool single) { }
		public void SetLines (int lines) { }
		public void SetMaxLines (int lines) { MaxLines = lines; }
		public void SetHorizontallyScrolling (bool value) { }
		public void SetSelection (int index) { }
		public void SetCursorVisible (bool visible) { }
		public void Append (string value) { Text = text + value; }
		public void SetCompoundDrawablesWithIntrinsicBounds (int left, int top, int right, int bottom) { }

		public override string Describe () { return "\"" + text.Replace ("\n", "\\n") + "\""; }
	}

	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { FocusableInTouchMode = true; }
		public EditText (Context context, Android.Util.IAttributeSet attrs) : this (context) { }
		public void SelectAll () { }
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) { }
		public Button (Context context, Android.Util.IAttributeSet attrs) : base (context) { }
	}

	public class CompoundButton : Button, ICheckable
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
	public class Switch : CompoundButton { public Switch (Context context) : base (context) { } }
	public class ToggleButton : CompoundButton { public ToggleButton (Context context) : base (context) { } }

	public class RadioButton : CompoundButton
	{
		public RadioButton (Context context) : base (context) { }
		public override void Toggle () { if (!Checked) Checked = true; }
	}

	public class ImageView : View
	{
		public ImageView (Context context) : base (context) { }
		public ImageView (Context context, Android.Util.IAttributeSet attrs) : base (context) { }
		public Drawable Drawable { get; private set; }
		public Bitmap ImageBitmap { get; private set; }
		public int ImageResource { get; private set; }
		public void SetImageResource (int resId) { ImageResource = resId; ImageBitmap = null; Drawable = resId == 0 ? null : Drawable.FromResource (resId); }
		public void SetImageBitmap (Bitmap bitmap) { ImageBitmap = bitmap; Drawable = bitmap == null ? null : new BitmapDrawable (bitmap); }
		public void SetImageDrawable (Drawable drawable) { Drawable = drawable; }
		public void SetImageURI (Android.Net.Uri uri) { }
		public void SetScaleType (ScaleType type) { }
		public void SetAdjustViewBounds (bool adjust) { }
		public void SetColorFilter (Color color) { }
		public override string Describe ()
		{
			if (ImageBitmap != null) return "[image " + ImageBitmap.Width + "x" + ImageBitmap.Height + "]";
			return ImageResource != 0 ? "[" + Host.ResourceName ("drawable", ImageResource) + "]" : null;
		}

		public sealed class ScaleType : Java.Lang.Object
		{
			ScaleType () { }
			public static readonly ScaleType FitCenter = new ScaleType ();
			public static readonly ScaleType FitXy = new ScaleType ();
			public static readonly ScaleType CenterCrop = new ScaleType ();
			public static readonly ScaleType CenterInside = new ScaleType ();
			public static readonly ScaleType Center = new ScaleType ();
			public static readonly ScaleType Matrix = new ScaleType ();
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton (Context context) : base (context) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (int width, int height, GravityFlags gravity) : base (width, height) { Gravity = gravity; }
			public GravityFlags Gravity { get; set; }
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (Context context, Android.Util.IAttributeSet attrs) : base (context) { }
		public Orientation Orientation { get; set; }
		public int WeightSum { get; set; }
		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (int width, int height, float weight) : base (width, height) { Weight = weight; }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; }
		}
	}

	public enum LayoutRules { LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8, AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15 }

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }
		public RelativeLayout (Context context, Android.Util.IAttributeSet attrs) : base (context) { }
		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int> ();
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
			public void AddRule (LayoutRules verb) { rules [verb] = -1; }
			public void AddRule (LayoutRules verb, int anchor) { rules [verb] = anchor; }
			public void RemoveRule (LayoutRules verb) { rules.Remove (verb); }
		}
	}

	public class AbsoluteLayout : ViewGroup { public AbsoluteLayout (Context context) : base (context) { } }

	public class ScrollView : FrameLayout
	{
		public ScrollView (Context context) : base (context) { }
		public int ScrollY { get; private set; }
		public void ScrollTo (int x, int y) { ScrollY = y; }
		public void SmoothScrollTo (int x, int y) { ScrollY = y; }
		public bool FullScroll (FocusSearchDirection direction) { return true; }
	}

	public class HorizontalScrollView : FrameLayout { public HorizontalScrollView (Context context) : base (context) { } public void ScrollTo (int x, int y) { } }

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
		public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;
		public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;
		internal override void SetProgressInternal (int value, bool fromUser)
		{
			var old = Progress;
			base.SetProgressInternal (value, fromUser);
			if (old != Progress)
				ProgressChanged?.Invoke (this, new ProgressChangedEventArgs (this, Progress, fromUser));
		}
		/// <summary>The phone's "seek": the user drags the thumb.</summary>
		public void Seek (int value)
		{
			StartTrackingTouch?.Invoke (this, new StartTrackingTouchEventArgs (this));
			SetProgressInternal (value, true);
			StopTrackingTouch?.Invoke (this, new StopTrackingTouchEventArgs (this));
		}
		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs (SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
			public SeekBar SeekBar { get; private set; }
			public int Progress { get; private set; }
			public bool FromUser { get; private set; }
		}
		public class StartTrackingTouchEventArgs : EventArgs { public StartTrackingTouchEventArgs (SeekBar s) { SeekBar = s; } public SeekBar SeekBar { get; private set; } }
		public class StopTrackingTouchEventArgs : EventArgs { public StopTrackingTouchEventArgs (SeekBar s) { SeekBar = s; } public SeekBar SeekBar { get; private set; } }
	}

	public class RadioGroup : LinearLayout
	{
		public RadioGroup (Context context) : base (context) { }
		public int CheckedRadioButtonId { get { return children.OfType<RadioButton> ().FirstOrDefault (r => r.Checked)?.Id ?? -1; } }
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public void Check (int id) { var r = FindViewById (id) as RadioButton; if (r != null) r.Checked = true; }
		public void ClearCheck () { foreach (var r in children.OfType<RadioButton> ()) r.Checked = false; }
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
		public DateTime DateTime { get { return new DateTime (Year, Month + 1, DayOfMonth); } }
		public void UpdateDate (int year, int month, int day) { Year = year; Month = month; DayOfMonth = day; }
	}

	public class TimePicker : FrameLayout
	{
		public TimePicker (Context context) : base (context) { }
		public Java.Lang.Object CurrentHour { get; set; }
		public Java.Lang.Object CurrentMinute { get; set; }
		public int Hour { get { return (int)CurrentHour; } }
		public int Minute { get { return (int)CurrentMinute; } }
	}

	public class Toast : Java.Lang.Object
	{
		readonly string text;
		Toast (string text) { this.text = text; }
		public static Toast MakeText (Context context, string text, ToastLength duration) { return new Toast (text); }
		public static Toast MakeText (Context context, int resId, ToastLength duration) { return new Toast (context.Resources.GetString (resId)); }
		public void Show ()
		{
			lock (Host.Toasts) Host.Toasts.Add (text);
		}
		public void SetGravity (GravityFlags gravity, int x, int y) { }
	}

	public class PopupWindow : Java.Lang.Object
	{
		View content;
		public PopupWindow (Context context) { }
		public PopupWindow (View content, int width, int height) { ContentView = content; Width = width; Height = height; }
		public PopupWindow (View content, int width, int height, bool focusable) : this (content, width, height) { Focusable = focusable; }
		public View ContentView { get { return content; } set { content = value; } }
		public int Width { get; set; }
		public int Height { get; set; }
		public bool Focusable { get; set; }
		public bool OutsideTouchable { get; set; }
		public bool IsShowing { get; private set; }
		public event EventHandler DismissEvent;
		public void SetBackgroundDrawable (Drawable drawable) { }
		public void ShowAtLocation (View parent, GravityFlags gravity, int x, int y) { Show (); }
		public void ShowAsDropDown (View anchor) { Show (); }
		public void ShowAsDropDown (View anchor, int x, int y) { Show (); }
		public void Update () { }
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
			DismissEvent?.Invoke (this, EventArgs.Empty);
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
	public interface ISpinnerAdapter : IAdapter { View GetDropDownView (int position, View convertView, ViewGroup parent); }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		internal event EventHandler Changed;
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem (int position);
		public abstract long GetItemId (int position);
		public abstract View GetView (int position, View convertView, ViewGroup parent);
		public virtual View GetDropDownView (int position, View convertView, ViewGroup parent) { return GetView (position, convertView, parent); }
		public virtual bool HasStableIds { get { return false; } }
		public virtual bool IsEmpty { get { return Count == 0; } }
		public virtual int ViewTypeCount { get { return 1; } }
		public virtual int GetItemViewType (int position) { return 0; }
		public virtual bool IsEnabled (int position) { return true; }
		public virtual bool AreAllItemsEnabled () { return true; }
		public virtual void NotifyDataSetChanged () { Changed?.Invoke (this, EventArgs.Empty); }
		public virtual void NotifyDataSetInvalidated () { NotifyDataSetChanged (); }
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this [int position] { get; }
		public override Java.Lang.Object GetItem (int position) { return Java.Lang.Object.FromObject (this [position]); }
	}

	public class ArrayAdapter : BaseAdapter
	{
		readonly Context context;
		readonly int resource;
		int dropDownResource;
		protected readonly List<object> items;
		public ArrayAdapter (Context context, int resource) : this (context, resource, new object[0]) { }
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
		public Context Context { get { return context; } }
		public override int Count { get { return items.Count; } }
		public override Java.Lang.Object GetItem (int position) { return Java.Lang.Object.FromObject (items [position]); }
		public override long GetItemId (int position) { return position; }
		public void SetDropDownViewResource (int resource) { dropDownResource = resource; }
		public void Add (Java.Lang.Object item) { items.Add (item); NotifyDataSetChanged (); }
		public void Clear () { items.Clear (); NotifyDataSetChanged (); }
		public int GetPosition (Java.Lang.Object item) { return items.FindIndex (i => Equals (i?.ToString (), item?.ToString ())); }
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var view = convertView as TextView ?? (TextView)new LayoutInflater (context).Inflate (resource, parent, false);
			view.Text = items [position]?.ToString ();
			return view;
		}
	}

	public class ArrayAdapter<T> : ArrayAdapter
	{
		public ArrayAdapter (Context context, int resource) : base (context, resource) { }
		public ArrayAdapter (Context context, int resource, IList<T> objects) : base (context, resource, (System.Collections.IList)objects.ToList ()) { }
		public ArrayAdapter (Context context, int resource, T[] objects) : base (context, resource, objects) { }
		public void Add (T item) { items.Add (item); NotifyDataSetChanged (); }
		public new T GetItem (int position) { return (T)items [position]; }
	}

	/// <summary>
	/// A view fed by an adapter: it calls GetView for every position when the adapter is set and on
	/// NotifyDataSetChanged, and keeps the row views as its children.
	/// </summary>
	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView (Context context) : base (context) { }
		public const int InvalidPosition = -1;
		internal IAdapter RawAdapter;
		int selected = -1;

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;
		public event EventHandler<NothingSelectedEventArgs> NothingSelected;
		IOnItemClickListener itemClickListener;
		public IOnItemClickListener OnItemClickListener { get { return itemClickListener; } set { itemClickListener = value; } }

		public int Count { get { return RawAdapter?.Count ?? 0; } }
		public int SelectedItemPosition { get { return selected; } }
		public long SelectedItemId { get { return selected; } }
		public Java.Lang.Object SelectedItem { get { return selected >= 0 && selected < Count ? RawAdapter.GetItem (selected) : null; } }
		public View SelectedView { get { return GetChildAt (selected); } }
		public int FirstVisiblePosition { get { return 0; } }
		public int LastVisiblePosition { get { return Count - 1; } }
		public Java.Lang.Object GetItemAtPosition (int position) { return RawAdapter?.GetItem (position); }
		public long GetItemIdAtPosition (int position) { return RawAdapter?.GetItemId (position) ?? -1; }
		public int GetPositionForView (View view)
		{
			for (var v = view; v != null; v = v.ParentGroup)
				if (v.ParentGroup == this) return children.IndexOf (v);
			return InvalidPosition;
		}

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
			bool handled = ItemClick != null || itemClickListener != null;
			ItemClick?.Invoke (this, new ItemClickEventArgs (this, row, position, RawAdapter?.GetItemId (position) ?? position));
			itemClickListener?.OnItemClick (this, row, position, position);
			return handled;
		}

		public bool PerformItemLongClick (int position)
		{
			var row = GetChildAt (position);
			if (ItemLongClick == null) return false;
			var e = new ItemLongClickEventArgs (true, this, row, position, RawAdapter?.GetItemId (position) ?? position);
			ItemLongClick (this, e);
			return e.Handled;
		}

		public virtual void SetSelection (int position)
		{
			if (position == selected) return;
			selected = position;
			if (position >= 0 && position < Count)
				ItemSelected?.Invoke (this, new ItemSelectedEventArgs (this, GetChildAt (position), position, position));
			else
				NothingSelected?.Invoke (this, new NothingSelectedEventArgs (this));
		}

		internal void SelectQuietly (int position) { selected = position; }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public class ItemLongClickEventArgs : EventArgs
		{
			public ItemLongClickEventArgs (bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
			public bool Handled { get; set; }
			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public class NothingSelectedEventArgs : EventArgs
		{
			public NothingSelectedEventArgs (AdapterView parent) { Parent = parent; }
			public AdapterView Parent { get; private set; }
		}

		public interface IOnItemClickListener : Android.Runtime.IJavaObject { void OnItemClick (AdapterView parent, View view, int position, long id); }
	}

	public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
	{
		protected AdapterView (Context context) : base (context) { }
		public virtual T Adapter { get { return (T)RawAdapter; } set { SetRawAdapter (value); } }
	}

	public abstract class AbsListView : AdapterView<IListAdapter>
	{
		protected AbsListView (Context context) : base (context) { }
		public ChoiceMode ChoiceMode { get; set; }
		public bool FastScrollEnabled { get; set; }
		public bool ScrollingCacheEnabled { get; set; }
		public void SmoothScrollToPosition (int position) { }
		public void SmoothScrollToPositionFromTop (int position, int offset) { }
		public void SmoothScrollToPositionFromTop (int position, int offset, int duration) { }
		public void SetItemChecked (int position, bool value) { }
		public void SetSelector (int resId) { }
		public void SetSelector (Drawable drawable) { }
		public void InvalidateViews () { Rebuild (); }
	}

	public class ListView : AbsListView
	{
		public ListView (Context context) : base (context) { }
		public ListView (Context context, Android.Util.IAttributeSet attrs) : base (context) { }
		public Drawable Divider { get; set; }
		public int DividerHeight { get; set; }
		public void SetSelectionFromTop (int position, int y) { }
		public override void SetSelection (int position) { SelectQuietly (position); }
	}

	public class GridView : AbsListView
	{
		public GridView (Context context) : base (context) { }
		public int NumColumns { get; set; }
		public void SetNumColumns (int n) { NumColumns = n; }
	}

	public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
	{
		protected AbsSpinner (Context context) : base (context) { }
	}

	/// <summary>A spinner shows its selected item; a new adapter selects position 0, as Android does after layout.</summary>
	public class Spinner : AbsSpinner
	{
		public Spinner (Context context) : base (context) { }
		public string Prompt { get; set; }
		internal override void AdapterSet ()
		{
			if (Count > 0 && SelectedItemPosition < 0) {
				var self = this;
				// Android reports the first selection at the next layout pass, after the messages already queued,
				// and never while the spinner is hidden (a Gone parent is not laid out).
				Post (() => self.Post (() => { if (self.SelectedItemPosition < 0 && self.Count > 0 && self.IsShown) self.SetSelection (0); }));
			}
		}
		public void SetSelection (int position, bool animate) { SetSelection (position); }
		public override string Describe () { return SelectedItemPosition >= 0 && SelectedItemPosition < Count ? "\"" + SelectedItem + "\"" : null; }
	}
}
