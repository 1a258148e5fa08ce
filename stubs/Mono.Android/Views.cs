// Android stand-in: Android.Views — views as objects in a tree with Android's events, and the layout inflater
// that builds them from the app's layout XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum GravityFlags { NoGravity = 0 }

	public enum FocusSearchDirection { Down = 130 }
	public enum MotionEventActions { Down = 0, Up = 1 }

	public class MotionEvent : Java.Lang.Object
	{
		public MotionEvent (MotionEventActions action) { Action = action; }
		public MotionEventActions Action { get; private set; }
	}

	public interface IMenuItem : Android.Runtime.IJavaObject { int ItemId { get; } }

	public interface IViewParent : Android.Runtime.IJavaObject { void RequestDisallowInterceptTouchEvent (bool disallow); }

	public class Window : Java.Lang.Object
	{
		/// <summary>
		/// Does nothing in this stub; Android sets the window's background.
		/// </summary>
		public void SetBackgroundDrawable (Drawable drawable) { }
	}

	public class View : Java.Lang.Object
	{
		readonly Context context;
		ViewGroup parent;
		Drawable background;
		bool focused;
		internal bool Attached;

		public View (Context context) { this.context = context; }

		public Context Context { get { return context; } }
		public virtual int Id { get; set; } = -1;
		public virtual ViewStates Visibility { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public bool Focusable { get; set; } = true;
		public bool FocusableInTouchMode { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public Java.Lang.Object Tag { get; set; }
		public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
		public IViewParent Parent { get { return parent; } }
		internal ViewGroup ParentGroup { get { return parent; } set { parent = value; } }
		public View RootView { get { var v = this; while (v.parent != null) v = v.parent; return v; } }
		public IBinder WindowToken { get { return new IBinder (); } }
		public bool IsFocused { get { return focused; } }
		public bool HasFocus { get { return focused; } }
		/// <summary>
		/// Checks only visibility up the parent chain; Android also returns false for a view that
		/// is not attached to a window.
		/// </summary>
		public bool IsShown { get { for (var v = this; v != null; v = v.parent) if (v.Visibility != ViewStates.Visible) return false; return true; } }

		public virtual Drawable Background { get { return background; } set { background = value; } }
		public void SetBackgroundDrawable (Drawable drawable) { background = drawable; }
		public void SetBackgroundColor (Android.Graphics.Color color) { background = new ColorDrawable (color); }
		public void SetBackgroundResource (int resId) { background = resId == 0 ? null : Drawable.FromResource (resId); }
		/// <summary>
		/// The padding is dropped here; Android stores it and applies it at layout.
		/// </summary>
		public void SetPadding (int left, int top, int right, int bottom) { }

		public event EventHandler Click;
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public event EventHandler<TouchEventArgs> Touch;
		IOnTouchListener touchListener;

		public void SetOnTouchListener (IOnTouchListener listener) { touchListener = listener; }

		public bool HasClickHandler { get { return Click != null; } }

		/// <summary>A tap: touch down and up, then the click, as Android delivers them.</summary>
		public virtual bool PerformClick ()
		{
			// Android's PerformClick sends no touch events and calls the click listener even on a
			// disabled view. Here a disabled view does nothing, and a touch listener or handler
			// that takes the up event stops the click.
			if (!Enabled) return false;
			DispatchTouch (new MotionEvent (MotionEventActions.Down));
			if (DispatchTouch (new MotionEvent (MotionEventActions.Up)))
				return true;
			if (Focusable && FocusableInTouchMode) RequestFocus ();
			bool handled = Click != null;
			Click?.Invoke (this, EventArgs.Empty);
			return handled || OnClickDefault ();
		}

		internal virtual bool OnClickDefault () { return false; }

		/// <summary>A long press: no view of the app listens for one.</summary>
		public bool PerformLongClick () { return false; }

		internal bool DispatchTouch (MotionEvent e)
		{
			if (touchListener != null && touchListener.OnTouch (this, e))
				return true;
			if (Touch != null) {
				var args = new TouchEventArgs (true, e);
				Touch (this, args);
				if (args.Handled) return true;
			}
			return OnTouchEvent (e);
		}

		public virtual bool OnTouchEvent (MotionEvent e) { return false; }

		public bool RequestFocus () { return RequestFocus (FocusSearchDirection.Down); }
		public bool RequestFocus (FocusSearchDirection direction)
		{
			// Checks only Focusable; Android also refuses focus to a view that is hidden or
			// disabled, or that is not focusable in touch mode while in touch mode.
			if (!Focusable || focused) return focused;
			var root = RootView;
			var old = root.FindFocus ();
			if (old != null && old != this) old.SetFocus (false);
			SetFocus (true);
			return true;
		}
		public void ClearFocus () { if (focused) SetFocus (false); }
		internal void SetFocus (bool hasFocus)
		{
			focused = hasFocus;
			OnFocusChanged (hasFocus);
			FocusChange?.Invoke (this, new FocusChangeEventArgs (hasFocus));
		}
		internal virtual void OnFocusChanged (bool hasFocus) { }
		public virtual View FindFocus () { return focused ? this : null; }

		/// <summary>
		/// With the default Id of -1, a look-up for -1 matches any view without an id; Android
		/// returns null for View.NO_ID.
		/// </summary>
		public virtual View FindViewById (int id) { return id == Id ? this : null; }
		public T FindViewById<T> (int id) where T : View { return (T)FindViewById (id); }
		public virtual View FindViewWithTag (Java.Lang.Object tag) { return Equals (Tag, tag) ? this : null; }

		public bool Post (Action action) { Looper.MainLooper.Enqueue (action, 0); return true; }
		public void RefreshDrawableState () { }
		/// <summary>
		/// Gives the view's own Left and Top; Android adds the offsets of every parent and of the
		/// window.
		/// </summary>
		public void GetLocationOnScreen (int[] location) { location [0] = Left; location [1] = Top; }

		internal virtual void DispatchAttached () { if (!Attached) { Attached = true; OnAttachedToWindow (); } }
		internal virtual void DispatchDetached () { if (Attached) { Attached = false; OnDetachedFromWindow (); } }
		protected virtual void OnAttachedToWindow () { }
		protected virtual void OnDetachedFromWindow () { }

		/// <summary>What the phone's screen line says of this view beyond its type and id.</summary>
		public virtual string Describe () { return null; }

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs (bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; private set; }
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; private set; }
		}

		public interface IOnTouchListener : Android.Runtime.IJavaObject { bool OnTouch (View v, MotionEvent e); }
		public enum BufferType { Normal = 0 }
	}

	public class IBinder : Java.Lang.Object { }

	public class ViewGroup : View, IViewParent
	{
		protected readonly List<View> children = new List<View> ();
		public ViewGroup (Context context) : base (context) { }

		public int ChildCount { get { return children.Count; } }
		public View GetChildAt (int index) { return index >= 0 && index < children.Count ? children [index] : null; }
		public IReadOnlyList<View> Children { get { return children; } }

		public virtual void AddView (View child) { AddView (child, children.Count); }
		public virtual void AddView (View child, int index)
		{
			if (child.ParentGroup != null) throw new InvalidOperationException ("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.ParentGroup = this;
			// An index past the end appends the child here; Android throws
			// IndexOutOfBoundsException for it.
			if (index < 0 || index > children.Count) index = children.Count;
			children.Insert (index, child);
			if (Attached) child.DispatchAttached ();
		}
		public virtual void RemoveView (View child)
		{
			if (child == null || !children.Remove (child)) return;
			child.ParentGroup = null;
			child.DispatchDetached ();
		}
		public virtual void RemoveAllViews () { foreach (var c in children.ToList ()) RemoveView (c); }
		public virtual void RequestDisallowInterceptTouchEvent (bool disallow) { }
		public void SetClipToPadding (bool clip) { }

		public override View FindViewById (int id)
		{
			if (id == Id) return this;
			foreach (var c in SearchOrder ()) {
				var v = c.FindViewById (id);
				if (v != null) return v;
			}
			return null;
		}

		/// <summary>Children in the order a look-up searches them; a pager puts its current page first.</summary>
		internal virtual IEnumerable<View> SearchOrder () { return children.ToList (); }

		public override View FindViewWithTag (Java.Lang.Object tag)
		{
			if (Equals (Tag, tag)) return this;
			foreach (var c in children.ToList ()) {
				var v = c.FindViewWithTag (tag);
				if (v != null) return v;
			}
			return null;
		}

		public override View FindFocus ()
		{
			if (IsFocused) return this;
			foreach (var c in children.ToList ()) {
				var v = c.FindFocus ();
				if (v != null) return v;
			}
			return null;
		}

		internal override void DispatchAttached () { base.DispatchAttached (); foreach (var c in children.ToList ()) c.DispatchAttached (); }
		internal override void DispatchDetached () { base.DispatchDetached (); foreach (var c in children.ToList ()) c.DispatchDetached (); }

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;
			public LayoutParams (int width, int height) { Width = width; Height = height; }
			public LayoutParams (LayoutParams source) : this (source.Width, source.Height) { }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height) { }
			public MarginLayoutParams (LayoutParams source) : base (source) { }
			public int LeftMargin { get; set; }
			public int RightMargin { get; set; }
		}
	}

	/// <summary>Builds views from src/Resources/layout/NAME.axml; an unknown element or name fails loudly.</summary>
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		readonly Context context;
		public LayoutInflater (Context context) { this.context = context; }

		public View Inflate (int resource, ViewGroup root) { return Inflate (resource, root, root != null); }

		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			string name = Host.ResourceName ("layout", resource);
			string path = Path.Combine (Host.ResourcesFolder, "layout", name + ".axml");
			if (!File.Exists (path))
				throw new InflateException ("No layout file " + path);
			var view = Build (XDocument.Load (path).Root);
			if (root != null && attachToRoot) {
				root.AddView (view);
				return root;
			}
			return view;
		}

		static readonly string[] prefixes = { "Android.Widget.", "Android.Views.", "Android.Webkit.", "Android.Support.V4.View.", "Android.Support.V4.Widget." };

		static Type ViewType (string element)
		{
			var asm = typeof (View).Assembly;
			if (element.Contains ('.')) {
				foreach (var t in asm.GetTypes ())
					if (t.FullName.Equals (element, StringComparison.OrdinalIgnoreCase) && typeof (View).IsAssignableFrom (t))
						return t;
			} else {
				foreach (var p in prefixes) {
					var t = asm.GetType (p + element);
					if (t != null && typeof (View).IsAssignableFrom (t)) return t;
				}
			}
			throw new InflateException ("Unknown view element <" + element + ">");
		}

		View Build (XElement e)
		{
			// Only the attributes read below are applied; Android applies every attribute the view
			// class understands.
			var type = ViewType (e.Name.LocalName);
			var view = (View)Activator.CreateInstance (type, context);
			var id = (string)e.Attribute (android + "id");
			if (id != null) {
				var idName = id.Substring (id.IndexOf ('/') + 1);
				view.Id = Host.ResourceId ("id", idName);
			}
			var text = (string)e.Attribute (android + "text");
			if (text != null && view is Android.Widget.TextView tv)
				tv.Text = text.StartsWith ("@string/") ? context.Resources.GetString (Host.ResourceId ("string", text.Substring (8))) : text;
			var visibility = (string)e.Attribute (android + "visibility");
			if (visibility != null)
				view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			var background = (string)e.Attribute (android + "background");
			if (background != null)
				view.Background = background.StartsWith ("@drawable/") ? Drawable.FromResource (Host.ResourceId ("drawable", background.Substring (10)))
					: background.StartsWith ("#") ? new ColorDrawable (Android.Graphics.Color.ParseColor (background)) : null;
			var src = (string)e.Attribute (android + "src");
			if (src != null && src.StartsWith ("@drawable/") && view is Android.Widget.ImageView iv)
				iv.SetImageResource (Host.ResourceId ("drawable", src.Substring (10)));
			var isChecked = (string)e.Attribute (android + "checked");
			if (isChecked == "true" && view is Android.Widget.CompoundButton c)
				c.Checked = true;
			var enabled = (string)e.Attribute (android + "enabled");
			if (enabled == "false") view.Enabled = false;
			var max = (string)e.Attribute (android + "max");
			if (max != null && view is Android.Widget.ProgressBar pb)
				pb.Max = int.Parse (max);
			// Every inflated view gets match-parent width and wrap-content height. Android reads
			// layout_width and layout_height, and when attachToRoot is false it builds the params
			// from root.
			view.LayoutParameters = new ViewGroup.MarginLayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			foreach (var child in e.Elements ()) {
				if (!(view is ViewGroup group))
					throw new InflateException ("<" + e.Name.LocalName + "> cannot hold children");
				group.AddView (Build (child));
			}
			return view;
		}
	}

	public class InflateException : Exception { public InflateException (string message) : base (message) { } }
}

namespace Android.Views.InputMethods
{
	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow (Android.Views.IBinder token, int flags) { return true; }
	}
}

namespace Android.Util
{
	public class DisplayMetrics : Java.Lang.Object
	{
		internal const int ScreenWidth = 1080, ScreenHeight = 1920;
		/// <summary>
		/// Fixed at 1080 here; Android fills it from the real display.
		/// </summary>
		public int WidthPixels { get; set; } = ScreenWidth;
	}

	[Flags]
	public enum Base64Flags { Default = 0 }

	public static class Base64
	{
		/// <summary>
		/// The flags are ignored and the output has no line breaks; Android's Default encoding
		/// wraps lines at 76 characters and ends with a newline.
		/// </summary>
		public static string EncodeToString (byte[] input, Base64Flags flags) { return Convert.ToBase64String (input); }
	}

	public static class Log
	{
		public static int Error (string tag, string msg) { Console.Error.WriteLine ("E/" + tag + ": " + msg); return 0; }
	}
}

namespace Android.Views
{
	/// <summary>Gestures from touches; the phone sends only taps, which never make a fling or scroll.</summary>
	public class GestureDetector : Java.Lang.Object
	{
		readonly IOnGestureListener listener;
		public GestureDetector (IOnGestureListener listener) { this.listener = listener; }
		public bool OnTouchEvent (MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down) return listener.OnDown (e);
			if (e.Action == MotionEventActions.Up) return listener.OnSingleTapUp (e);
			return false;
		}
		public interface IOnGestureListener : Android.Runtime.IJavaObject
		{
			bool OnDown (MotionEvent e);
			bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress (MotionEvent e);
			bool OnScroll (MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress (MotionEvent e);
			bool OnSingleTapUp (MotionEvent e);
		}
	}
}
