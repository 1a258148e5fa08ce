/*
 * Stops the parent from intercepting this view's touches, returning false so normal touch handling
 * of the view continues.
 */
using System;
using Android.Graphics;
using Java.Lang ;
using Android.Runtime ;
using Mono.Data.Sqlite;

namespace RensaVan
{
	public class CharacterAttachmentListTouchListener : Java.Lang.Object, Android.Views.View.IOnTouchListener
	{
		public bool OnTouch (Android.Views.View v, Android.Views.MotionEvent e)
		{
			v.Parent.RequestDisallowInterceptTouchEvent (true);

			return false;
		}
	}
}
