// The phone's console: boots the app, prints the screen, then reads one command a line and prints the screen
// after each (see README for the commands).
using System;

namespace Device
{
	static class Program
	{
		static int Main ()
		{
			var phone = Phone.Start ();
			Console.Write (phone.Screen ());
			string line;
			while ((line = Console.ReadLine ()) != null) {
				line = line.Trim ();
				if (line == "quit") break;
				if (line.Length == 0) continue;
				Console.WriteLine ("> " + line);
				try {
					phone.Run (line);
				} catch (Exception e) {
					Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
				}
				Console.Write (phone.Screen ());
			}
			return 0;
		}
	}
}
