/*
 * Wraps a DatePickerDialog in a support DialogFragment that opens at a given date and reports the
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
	public class DatePickerDialogFragment : Android.Support.V4.App.DialogFragment
	{
		readonly Context _context;
		DateTime _date;
		readonly DatePickerDialog.IOnDateSetListener _listener;

		public DatePickerDialogFragment (Context context, DateTime date, DatePickerDialog.IOnDateSetListener listener)
		{
			_context = context;
			_date = date;
			_listener = listener;
		}

		public override Dialog OnCreateDialog (Bundle savedInstanceState)
		{
			// DatePickerDialog months are zero-based, so March (Month 3) is passed as 2.
			return new DatePickerDialog (_context, _listener, _date.Year, _date.Month - 1, _date.Day);
		}
	}
}
