/*
 * Plain data holder for a project's file name, screenplay title and progress stage number.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;

namespace RensaVan
{
    public class Project
    {
        public string FileName { get; set; }
        public string ScreenplayTitle { get; set; }
        public int ProgressStage { get; set; }
    }
}
