using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Database.Sqlite;
using Mono.Data.Sqlite;
using Android.Runtime;
using Android.Graphics;
using System.Linq;
using Android.Content.PM;
using static Android.Content.ClipData;

namespace RensaVan
{
    // based on information found here https://forums.xamarin.com/discussion/18376/drag-and-drop-items-and-reorder-items-in-a-list-with-listview

    // this interface is used so the scrollListener can notify the adapter
    public interface IDraggableListAdapter
    {
        /// <summary>
        /// Position of the cell currently being dragged.
        /// </summary>
        int mMobileCellPosition { get; set; }
        /// <summary>
        /// Moves the item at list position from to list position to.
        /// </summary>
        void SwapItems(int from, int to);
    }
}
