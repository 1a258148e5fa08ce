/*
 * Wraps a TimePickerDialog in a support DialogFragment that opens at a given time and passes the
 * user's choice to the supplied listener.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;

namespace RensaVan
{
	public class TimePickerDialogFragment : Android.Support.V4.App.DialogFragment
	{	
		readonly Context _context;
		DateTime _date;
		readonly TimePickerDialog.IOnTimeSetListener _listener;

		public TimePickerDialogFragment (Context context, DateTime date,TimePickerDialog.IOnTimeSetListener listener)
		{
			_context = context;
			_date = date;
			_listener = listener;
		}

		public override Dialog OnCreateDialog (Bundle savedInstanceState)
		{
			// Only the hour and minute are used, and false selects 12-hour mode, so 14:30 opens as
			// 2:30 PM.
			return new TimePickerDialog(_context, _listener, _date.Hour, _date.Minute, false);
		}
	}
}
