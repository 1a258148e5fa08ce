// Android stand-in: Android.Net, Android.Text, Android.Webkit and Android.Provider — the few members the app calls.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Net
{
	public class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		readonly string text;
		Uri (string text) { this.text = text; }
		public static Uri Parse (string text) { return new Uri (text); }
		public static Uri FromFile (Java.IO.File file) { return new Uri ("file://" + file.AbsolutePath); }
		public string Scheme { get { int i = text.IndexOf (':'); return i < 0 ? null : text.Substring (0, i); } }
		public string Path { get { return Scheme == null ? text : System.Uri.UnescapeDataString (text.Substring (text.IndexOf (':') + 1).TrimStart ('/').Insert (0, "/")); } }
		public string Authority { get { return Scheme == null ? null : new System.Uri (text).Authority; } }
		public string LastPathSegment { get { return System.IO.Path.GetFileName (Path); } }
		public override string ToString () { return text; }
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes { ClassText = 1, ClassNumber = 2, TextFlagCapCharacters = 4096, TextFlagCapSentences = 16384, TextFlagMultiLine = 131072, TextVariationPersonName = 96 }

	public interface IEditable : Java.Lang.ICharSequence { }

	sealed class Editable : Java.Lang.Object, IEditable
	{
		readonly string text;
		public Editable (string text) { this.text = text; }
		public int Length () { return text.Length; }
		public override string ToString () { return text; }
		public IEnumerator<char> GetEnumerator () { return text.GetEnumerator (); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () { return text.GetEnumerator (); }
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs (IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; private set; }
		public int Start { get; private set; }
		public int BeforeCount { get; private set; }
		public int AfterCount { get; private set; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs (IEditable editable) { Editable = editable; }
		public IEditable Editable { get; private set; }
	}
}

namespace Android.Webkit
{
	/// <summary>Loads a page; file:///android_asset/ is the app's Assets folder. Nothing is drawn: the page's text is kept.</summary>
	public class WebView : ViewGroup
	{
		public WebView (Context context) : base (context) { }
		public string Url { get; private set; }
		public string PageText { get; private set; }
		public WebSettings Settings { get; } = new WebSettings ();
		public void LoadUrl (string url)
		{
			Url = url;
			const string asset = "file:///android_asset/";
			var path = url.StartsWith (asset) ? System.IO.Path.Combine (Android.App.Host.AssetsFolder, url.Substring (asset.Length)) : null;
			PageText = path != null && System.IO.File.Exists (path)
				? System.Text.RegularExpressions.Regex.Replace (System.IO.File.ReadAllText (path), "<[^>]*>", " ").Trim ()
				: "Web page not available";
			PageText = System.Text.RegularExpressions.Regex.Replace (PageText, "\\s+", " ");
		}
		public override string Describe () { return Url + " \"" + PageText + "\""; }
	}

	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool BuiltInZoomControls { get; set; }
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";
	}
}
