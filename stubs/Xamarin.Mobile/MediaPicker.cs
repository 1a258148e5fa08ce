// Stand-in for Xamarin.Media's MediaPicker: the phone's camera and gallery. They hand over the file that the
// phone's "photo FILE" chose (Host.NextPhoto); with none chosen the pick is cancelled. The app's own code
// decodes, rotates and stores it.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Xamarin.Media
{
	public class StoreCameraMediaOptions
	{
		public string Name { get; set; }
		public string Directory { get; set; }
	}

	public class MediaFile : IDisposable
	{
		public MediaFile (string path) { Path = path; }
		public string Path { get; private set; }
		public Stream GetStream () { return new FileStream (Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete); }
		public void Dispose () { }
	}

	public class MediaPicker
	{
		const string TakeAction = "xamarin.media.action.TAKE_PHOTO";
		const string PickAction = "xamarin.media.action.PICK_PHOTO";
		const string PathExtra = "path";

		static MediaPicker ()
		{
			// The camera stores the shot where the options say, under the external Pictures folder.
			Host.ResultProviders [TakeAction] = intent => {
				var chosen = TakeChosen ();
				if (chosen == null) return null;
				var dir = System.IO.Path.Combine (Android.OS.Environment.GetExternalStoragePublicDirectory (Android.OS.Environment.DirectoryPictures).Path, intent.GetStringExtra ("directory") ?? "");
				System.IO.Directory.CreateDirectory (dir);
				var path = System.IO.Path.Combine (dir, intent.GetStringExtra ("name") ?? System.IO.Path.GetFileName (chosen));
				// A new shot replaces the file as Android does, even while a stream on the last one is still open.
				if (File.Exists (path)) File.Delete (path);
				File.Copy (chosen, path);
				return new Intent ().PutExtra (PathExtra, path);
			};
			// The gallery hands over the picture where it lies.
			Host.ResultProviders [PickAction] = intent => {
				var chosen = TakeChosen ();
				return chosen == null ? null : new Intent ().PutExtra (PathExtra, System.IO.Path.GetFullPath (chosen));
			};
		}

		static string TakeChosen ()
		{
			var chosen = Host.NextPhoto;
			Host.NextPhoto = null;
			return chosen != null && File.Exists (chosen) ? chosen : null;
		}

		public MediaPicker (Context context) { }
		public bool IsCameraAvailable { get { return true; } }

		public Intent GetTakePhotoUI (StoreCameraMediaOptions options)
		{
			return new Intent (TakeAction).PutExtra ("name", options?.Name).PutExtra ("directory", options?.Directory);
		}

		public Intent GetPickPhotoUI () { return new Intent (PickAction); }

		internal static MediaFile FromResult (Intent data)
		{
			var path = data?.GetStringExtra (PathExtra);
			if (path == null) throw new TaskCanceledException ();
			return new MediaFile (path);
		}
	}

	public static class MediaFileExtensions
	{
		public static Task<MediaFile> GetMediaFileExtraAsync (this Intent data, Context context)
		{
			var source = new TaskCompletionSource<MediaFile> ();
			try { source.SetResult (MediaPicker.FromResult (data)); }
			catch (TaskCanceledException) { source.SetCanceled (); }
			return source.Task;
		}
	}
}
