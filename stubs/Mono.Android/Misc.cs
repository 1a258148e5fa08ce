// Android stand-in: Android.Net, Android.Text, Android.Webkit and Android.Provider — the few members the app calls.
using System;
using Android.Content;
using Android.Views;

namespace Android.Net
{
	public class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		readonly string text;
		Uri (string text) { this.text = text; }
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
	public class TextChangedEventArgs : EventArgs { }
}

namespace Android.Webkit
{
	/// <summary>Loads a page; file:///android_asset/ is the app's Assets folder. Nothing is drawn: the page's text is kept.</summary>
	public class WebView : ViewGroup
	{
		public WebView (Context context) : base (context) { }
		public string Url { get; private set; }
		public string PageText { get; private set; }
		/// <summary>
		/// The page is read before LoadUrl returns. Android's LoadUrl returns before the page
		/// loads.
		/// </summary>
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
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";
	}
}
