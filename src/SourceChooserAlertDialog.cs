/*
 * Shows a custom two-button dialog asking for a source and returns a Task that completes with
 * Camera or Gallery when a button is tapped. Show creates a fresh TaskCompletionSource and wires
 * each button to dismiss the dialog, unhook its own handler and set the result. It also registers
 * a dismiss listener that cancels the task if the dialog closes without a choice. Touches outside
 * the dialog are ignored, so only a button or dismissal by other means ends it.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace RensaVan
{
    public class SourceChooserAlertDialog
    {
        Android.Content.Context ThisContext;
        public SourceChooserAlertDialog(Android.Content.Context context)
        {
            ThisContext = context;
        }

        /// <summary>
        /// Replaced on every Show call; the dismiss listener reads this field rather than a
        /// captured copy.
        /// </summary>
        private System.Threading.Tasks.TaskCompletionSource<SourceChooserEnum> task;

        public System.Threading.Tasks.Task<SourceChooserEnum> Show(
          string title,
          string content,
          string stPlay,
          string stExit,
          Action<bool> chooseAction = null)
        {
            this.task = new System.Threading.Tasks.TaskCompletionSource<SourceChooserEnum>();
           
            // The context must be an Activity, since its LayoutInflater is used.
            LayoutInflater layoutInflater = ((Android.App.Activity)this.ThisContext).LayoutInflater;
            View view = (View)null;
            view = layoutInflater.Inflate(RensaVan.Resource.Layout.SourceChooserAlertDialog, (ViewGroup)null);
            Dialog dialog = new Dialog(this.ThisContext);
            dialog.RequestWindowFeature(1);
            dialog.SetContentView(view);
            TextView txtHeader = dialog.FindViewById<TextView>(RensaVan.Resource.Id.txtHeader);
            TextView txtSubText = dialog.FindViewById<TextView>(RensaVan.Resource.Id.txtSubText);
            txtHeader.Text = title;
            txtSubText.Text = content;
            Typeface sansSerif = Typeface.SansSerif;
            txtHeader.Typeface = sansSerif;
            txtSubText.Typeface = sansSerif;
            Button btnCamera = dialog.FindViewById<Button>(RensaVan.Resource.Id.btnCamera);
            btnCamera.SetPadding(0,-20, 0, 0);
            Button btnGallery = dialog.FindViewById<Button>(RensaVan.Resource.Id.btnGallery);
            // stPlay labels the camera button and stExit labels the gallery button.
            btnCamera.Text = stPlay;
            btnGallery.Text = stExit;
            btnCamera.Typeface = sansSerif;
            btnGallery.Typeface = sansSerif;
            btnCamera.SetTextColor(Android.Graphics.Color.White);
            btnGallery.SetTextColor(Android.Graphics.Color.White);
            // Declared before assignment so the lambda can remove itself from Click once it has
            // fired.
            EventHandler galleryClickHandler = null;
            galleryClickHandler = (EventHandler)((s, e) =>
            {
                dialog.Dismiss();
                btnGallery.Click -= galleryClickHandler;
                this.task.TrySetResult(SourceChooserEnum.Gallery);
            });
            btnGallery.Click += galleryClickHandler;
            EventHandler cameraClickHandler = null;
            cameraClickHandler = (EventHandler)((s, e) =>
            {
                dialog.Dismiss();
                btnCamera.Click -= cameraClickHandler;
                this.task.TrySetResult(SourceChooserEnum.Camera);
            });
            btnCamera.Click += cameraClickHandler;
            // The eight radii are the x and y radii of the four corners, all 30. The paint is
            // transparent, so the window background draws nothing visible behind the inflated
            // layout.
            ShapeDrawable shapeDrawable = new ShapeDrawable((Android.Graphics.Drawables.Shapes.Shape)new Android.Graphics.Drawables.Shapes.RoundRectShape(new float[8]
            {
        30f,
        30f,
        30f,
        30f,
        30f,
        30f,
        30f,
        30f
            }, (RectF)null, (float[])null));
            shapeDrawable.Paint.Color = Android.Graphics.Color.Transparent;
            dialog.Window.SetBackgroundDrawable((Android.Graphics.Drawables.Drawable)shapeDrawable);
            dialog.SetCanceledOnTouchOutside(false);
            dialog.SetOnDismissListener((Android.Content.IDialogInterfaceOnDismissListener)new SourceChooserAlertDialog.OnDismissListener((Action)(() =>
            {
                // A task already completed by a button is left alone. Any other dismissal cancels
                // it, so awaiting callers get a TaskCanceledException.
                if (this.task == null || this.task.Task.Status == TaskStatus.RanToCompletion)
                    return;
                this.task.TrySetCanceled();
            })));
            dialog.Show();
            return this.task.Task;
        }

        /// <summary>
        /// Adapts a .NET Action to Android's dismiss listener interface, which must be a
        /// Java.Lang.Object to be handed to Java.
        /// </summary>
        private sealed class OnDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener, Android.Runtime.IJavaObject, IDisposable
        {
            private readonly Action action;

            public OnDismissListener(Action action)
            {
                this.action = action;
            }

            public void OnDismiss(IDialogInterface dialog)
            {
                this.action();
            }
        }
    }
}
