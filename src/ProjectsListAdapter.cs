/*
 * Feeds a list of projects to an Android list view, one thumbnail cell per project. The view asks
 * Count for the number of rows and GetView for each row. GetView reuses a recycled cell when one
 * is passed in, sets the title and picks a preview image from the project's progress stage.
 * Callers get the project for a row from GetItemAtPostion, because GetItem and GetItemId return
 * only the position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace RensaVan
{
    public class ProjectsListAdapter : BaseAdapter
    {
        Activity context;
        /// <summary>
        /// The list is held by reference, so changes a caller makes to it are seen by Count and
        /// GetView on their next call.
        /// </summary>
        public List<Project> projects;

        public ProjectsListAdapter (Activity context, List<Project> projectsList)
        {
            this.context = context;
            this.projects = projectsList;
        }

        public override int Count
        {
            get {
                return projects.Count;
            }
        }

        /// <summary>
        /// Returns the position itself, not the project. Use GetItemAtPostion to get the object.
        /// </summary>
        public override Java.Lang.Object GetItem (int position)
        {
            return position;
        }

        public override long GetItemId (int position)
        {
            return position;
        }

        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            try {
                Project p = projects [position];

                View view = convertView; 
                if (view == null)
                    view = context.LayoutInflater.Inflate (Resource.Layout._SplitBeatThumbNailCell, null);

                ImageView thumbnail = view.FindViewById<ImageView> (Resource.Id._SplitBeatThumbNailCellImageView);
                var titleLabel = (TextView)view.FindViewById (Resource.Id._SplitBeatThumbNailCellTitleText);
                titleLabel.SetText (p.ScreenplayTitle, TextView.BufferType.Normal);
                // Stages 0 to 2 each have their own preview. Any other value, such as 3 or -1,
                // falls back to the stage 0 image.
                switch (p.ProgressStage)
                {
                    case 0:
                        thumbnail.SetImageResource (Resource.Drawable.BeatSheetPreview);
                        break;
                        
                    case 1:
                        thumbnail.SetImageResource (Resource.Drawable.CorkBoardPreview);
                        break;
                        
                    case 2:
                        thumbnail.SetImageResource (Resource.Drawable.FieldsPreview);
                        break;
                        
                    default:
                        thumbnail.SetImageResource (Resource.Drawable.BeatSheetPreview);
                        break;
                }

                return view;
            } catch (System.Exception ex) {
                // The full exception text is logged and then rethrown, so an error such as a bad
                // position still reaches the caller.
                Android.Util.Log.Error ("ProjectsListAdapter", ex.ToString ());
                throw;
            }
        }

        public Project GetItemAtPostion (int position)
        {
            return projects [position];
        }
    }
}
