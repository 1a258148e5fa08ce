// Android stand-in: Android.OS — bundles, the UI thread's message queue, handlers, storage folders.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
	public interface IParcelable : Android.Runtime.IJavaObject { }

	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public void PutInt (string key, int value) { values [key] = value; }
		public int GetInt (string key) { return GetInt (key, 0); }
		public int GetInt (string key, int defaultValue) { return values.TryGetValue (key, out var v) ? (int)v : defaultValue; }
		internal void Put (string key, object value) { values [key] = value; }
		internal object Get (string key) { return values.TryGetValue (key, out var v) ? v : null; }
	}

	/// <summary>
	/// The one UI thread's message queue. The phone runs it until idle after each command; a delayed
	/// message runs then too, in the order of its time.
	/// </summary>
	public sealed class Looper
	{
		static readonly Looper main = new Looper ();
		readonly object gate = new object ();
		readonly List<Tuple<long, long, Action>> queue = new List<Tuple<long, long, Action>> ();
		long sequence;
		long virtualTime;
		Thread thread;

		public static Looper MainLooper { get { return main; } }

		/// <summary>Makes the calling thread the UI thread, with a SynchronizationContext that posts here.</summary>
		public static void PrepareMainLooper ()
		{
			main.thread = System.Threading.Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext (new UiSynchronizationContext ());
		}

		public static bool IsUiThread { get { return main.thread == null || main.thread == System.Threading.Thread.CurrentThread; } }

		internal void Enqueue (Action action, long delayMillis)
		{
			lock (gate) {
				queue.Add (Tuple.Create (virtualTime + Math.Max (0, delayMillis), sequence++, action));
				Monitor.PulseAll (gate);
			}
		}

		Action Next ()
		{
			lock (gate) {
				if (queue.Count == 0)
					return null;
				var first = queue [0];
				foreach (var m in queue)
					if (m.Item1 < first.Item1 || (m.Item1 == first.Item1 && m.Item2 < first.Item2))
						first = m;
				queue.Remove (first);
				virtualTime = Math.Max (virtualTime, first.Item1);
				return first.Item3;
			}
		}

		readonly PoolScheduler pool = new PoolScheduler ();

		/// <summary>Runs a message or a phone command on the UI thread, under the counting scheduler; its exception comes out as it was thrown.</summary>
		public void Run (Action action)
		{
			var task = new Task (action);
			task.RunSynchronously (pool);
			if (task.IsFaulted) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (task.Exception.InnerException).Throw ();
		}

		/// <summary>Runs queued messages until none is left; while busy() says work goes on elsewhere, waits for it.</summary>
		public void RunUntilIdle (Func<bool> busy = null)
		{
			var limit = DateTime.UtcNow.AddSeconds (60);
			while (true) {
				var next = Next ();
				if (next != null) {
					Run (next);
					continue;
				}
				if ((busy == null || !busy ()) && !pool.Busy || DateTime.UtcNow > limit)
					return;
				lock (gate) {
					if (queue.Count == 0)
						Monitor.Wait (gate, 20);
				}
			}
		}
	}

	/// <summary>UI code runs under this scheduler, so that work the app continues from it on the thread pool
	/// (ContinueWith with no scheduler) runs on a pool thread, as on Android, and is counted: RunUntilIdle waits for it.</summary>
	sealed class PoolScheduler : TaskScheduler
	{
		int pending;
		public bool Busy { get { return Volatile.Read (ref pending) > 0; } }
		protected override void QueueTask (Task task)
		{
			Interlocked.Increment (ref pending);
			ThreadPool.UnsafeQueueUserWorkItem (_ => {
				try { TryExecuteTask (task); } finally { Interlocked.Decrement (ref pending); }
			}, null);
		}
		protected override bool TryExecuteTaskInline (Task task, bool queued) { return !queued && Looper.IsUiThread && TryExecuteTask (task); }
		protected override IEnumerable<Task> GetScheduledTasks () { return null; }
	}

	sealed class UiSynchronizationContext : SynchronizationContext
	{
		public override void Post (SendOrPostCallback d, object state) { Looper.MainLooper.Enqueue (() => d (state), 0); }
		public override void Send (SendOrPostCallback d, object state)
		{
			if (Looper.IsUiThread) { d (state); return; }
			using (var done = new ManualResetEventSlim ()) {
				Looper.MainLooper.Enqueue (() => { d (state); done.Set (); }, 0);
				done.Wait ();
			}
		}
		public override SynchronizationContext CreateCopy () { return this; }
	}

	public class Handler : Java.Lang.Object
	{
		public bool PostDelayed (Action action, long delayMillis) { Looper.MainLooper.Enqueue (action, delayMillis); return true; }
	}

	/// <summary>Storage: external storage is $HOME/sdcard.</summary>
	public static class Environment
	{
		public const string DirectoryPictures = "Pictures";
		public static Java.IO.File ExternalStorageDirectory
		{
			get {
				var path = System.IO.Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal), "sdcard");
				System.IO.Directory.CreateDirectory (path);
				return new Java.IO.File (path);
			}
		}
		public static Java.IO.File GetExternalStoragePublicDirectory (string type)
		{
			return new Java.IO.File (ExternalStorageDirectory, type);
		}
	}
}
