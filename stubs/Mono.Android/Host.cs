// Android stand-in: the host's part — the app's resources, its activity stack, and what the phone shows
// (dialogs, popups, toasts, outgoing intents). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;

namespace Android.App
{
	public static class Host
	{
		static Type resourceClass;
		public static Application Application { get; private set; }
		public static readonly List<Activity> Activities = new List<Activity> ();
		/// <summary>Open dialogs and popups, the newest last.</summary>
		public static readonly List<object> Windows = new List<object> ();
		public static readonly List<string> Toasts = new List<string> ();
		/// <summary>Intents that no activity of the app takes, as the phone shows them.</summary>
		public static readonly List<Intent> SentIntents = new List<Intent> ();
		public static readonly List<Intent> Broadcasts = new List<Intent> ();
		/// <summary>Activities outside the app that hand back a result (camera, gallery): action to answer, null to cancel.</summary>
		public static readonly Dictionary<string, Func<Intent, Intent>> ResultProviders = new Dictionary<string, Func<Intent, Intent>> ();

		public static string PersonalFolder { get { return System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal); } }
		public static string ResourcesFolder { get { return Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Resources"); } }
		public static string AssetsFolder { get { return Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Assets"); } }
		public static Assembly AppAssembly { get; private set; }
		public static Activity Current { get { return Activities.LastOrDefault (); } }
		/// <summary>The file that the camera or the gallery hands over on the next pick (the phone's "photo FILE"); none cancels the pick.</summary>
		public static string NextPhoto { get; set; }

		public static Type ResourceClass (string kind)
		{
			var type = resourceClass?.GetNestedType (char.ToUpperInvariant (kind [0]) + kind.Substring (1));
			if (type == null)
				throw new InvalidOperationException ("No Resource." + kind + " class in the app");
			return type;
		}

		public static string ResourceName (string kind, int id)
		{
			foreach (var f in ResourceClass (kind).GetFields (BindingFlags.Public | BindingFlags.Static))
				if (f.IsLiteral && (int)f.GetRawConstantValue () == id)
					return f.Name;
			throw new Android.Content.Res.Resources.NotFoundException ("No " + kind + " resource with id " + id);
		}

		public static int ResourceId (string kind, string name)
		{
			if (kind == "id" && int.TryParse (name, out int plain)) return plain; // a view id set in code, shown by IdName as its number
			var f = ResourceClass (kind).GetField (name, BindingFlags.Public | BindingFlags.Static);
			if (f == null)
				throw new Android.Content.Res.Resources.NotFoundException ("No Resource." + kind + "." + name + " in the app");
			return (int)f.GetRawConstantValue ();
		}

		public static string IdName (int id)
		{
			foreach (var f in ResourceClass ("id").GetFields (BindingFlags.Public | BindingFlags.Static))
				if (f.IsLiteral && (int)f.GetRawConstantValue () == id)
					return f.Name;
			return id == Android.Resource.Id.Home ? "home" : id.ToString ();
		}

		/// <summary>Starts the app as the launcher does: the [Application] class first, then the MainLauncher activity.</summary>
		public static Activity Boot (Assembly app)
		{
			AppAssembly = app;
			resourceClass = app.GetTypes ().First (t => t.Name == "Resource" && t.GetNestedType ("Id") != null);
			Activities.Clear (); Windows.Clear (); Toasts.Clear (); SentIntents.Clear ();
			Looper.PrepareMainLooper ();
			var appType = app.GetTypes ().FirstOrDefault (t => t.GetCustomAttribute<ApplicationAttribute> () != null);
			if (appType != null) {
				Application = (Application)Activator.CreateInstance (appType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
				Application.OnCreate ();
			}
			var main = app.GetTypes ().First (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);
			var intent = new Intent (Intent.ActionMain);
			intent.Component = main;
			StartActivity (null, intent, -1, null);
			Looper.MainLooper.RunUntilIdle ();
			return Current;
		}

		internal static void StartActivity (Activity from, Intent intent, int requestCode, Android.Support.V4.App.Fragment fragment)
		{
			if (!Looper.IsUiThread) {
				Looper.MainLooper.Enqueue (() => StartActivity (from, intent, requestCode, fragment), 0);
				return;
			}
			var type = intent.Component;
			if (type == null) {
				var target = intent.Target;
				if (target.Action != null && ResultProviders.TryGetValue (target.Action, out var provider)) {
					var data = provider (target);
					if (from != null && requestCode >= 0)
						Looper.MainLooper.Enqueue (() => DeliverResult (from, fragment, requestCode, data == null ? Result.Canceled : Result.Ok, data), 0);
					return;
				}
				// An intent that no activity of the app takes is only recorded here and never
				// throws ActivityNotFoundException, which Android throws when nothing on the phone
				// handles it.
				SentIntents.Add (intent);
				if (from != null && requestCode >= 0)
					Looper.MainLooper.Enqueue (() => DeliverResult (from, fragment, requestCode, Result.Canceled, null), 0);
				return;
			}
			var attr = type.GetCustomAttribute<ActivityAttribute> ();
			var existing = Activities.LastOrDefault (a => a.GetType () == type);
			bool singleTask = attr != null && attr.LaunchMode == Android.Content.PM.LaunchMode.SingleTask;
			bool clearTop = (intent.Flags & ActivityFlags.ClearTop) != 0;
			bool reorder = (intent.Flags & ActivityFlags.ReorderToFront) != 0;
			if (existing != null && (singleTask || clearTop || reorder)) {
				var top = Current;
				if (reorder && !singleTask && !clearTop) {
					if (existing != top) {
						top.PerformPause ();
						Activities.Remove (existing);
						Activities.Add (existing);
						existing.PerformNewIntent (intent);
						existing.PerformResume (true);
					}
					return;
				}
				// With ClearTop or SingleTask the existing instance is kept and gets the new
				// intent. On Android, ClearTop without SingleTop on a standard activity finishes
				// that instance and creates a new one.
				if (existing != top)
					top.PerformPause ();
				while (Current != existing)
					Destroy (Current);
				existing.PerformNewIntent (intent);
				if (existing != top)
					existing.PerformResume (true);
				return;
			}
			var activity = (Activity)Activator.CreateInstance (type);
			activity.Intent = intent;
			activity.Caller = from;
			activity.CallerFragment = fragment;
			activity.RequestCode = requestCode;
			Current?.PerformPause ();
			Activities.Add (activity);
			activity.Creating = true;
			activity.PerformCreate ();
			activity.Creating = false;
			if (!activity.IsFinishing)
				activity.PerformResume (false);
			else
				Finish (activity);
		}

		static void Destroy (Activity activity)
		{
			Activities.Remove (activity);
			activity.PerformDestroy ();
		}

		internal static void Finish (Activity activity)
		{
			if (!Activities.Contains (activity))
				return;
			bool wasTop = activity == Current;
			Destroy (activity);
			if (activity.Caller != null && activity.RequestCode >= 0 && Activities.Contains (activity.Caller))
				DeliverResult (activity.Caller, activity.CallerFragment, activity.RequestCode, Result.Canceled, null);
			if (wasTop && Current != null)
				Current.PerformResume (true);
		}

		static void DeliverResult (Activity to, Android.Support.V4.App.Fragment fragment, int requestCode, Result code, Intent data)
		{
			if (fragment != null)
				fragment.OnActivityResult (requestCode, (int)code, data);
			else
				to.DeliverActivityResult (requestCode, code, data);
		}

		/// <summary>Back: closes the newest dialog or popup, else the current activity's back.</summary>
		public static void Back ()
		{
			var window = Windows.LastOrDefault ();
			if (window is Dialog d) { d.Cancel (); return; }
			if (window is Android.Widget.PopupWindow p) { p.Dismiss (); return; }
			Current?.OnBackPressed ();
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class ApplicationAttribute : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
		public Type ParentActivity { get; set; }
		public Android.Content.PM.LaunchMode LaunchMode { get; set; }
	}

	public enum Result { Canceled = 0, Ok = -1 }
}

namespace Android
{
	public static class Resource
	{
		public static class Id
		{
			public const int Home = 16908332;
		}
		public static class Integer
		{
			public const int ConfigShortAnimTime = 17694720;
			public const int ConfigMediumAnimTime = 17694721;
			public const int ConfigLongAnimTime = 17694722;
		}
		public static class Layout
		{
			public const int SimpleSpinnerDropDownItem = 17367049;
		}
	}
}
