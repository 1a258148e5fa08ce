/*
 * Shows the project's beats as swipeable cards, one page per beat, and remembers which beat was
 * last on screen. BeatsViewPagerFragment opens the activity's shared SQLite connection and builds
 * a BeatsFragmentPagerAdapter. That adapter's constructor loads the beats, creates the ViewPager
 * and seeks it to the beat stored under the LastVisibleBeatID setting. Each page is a BeatFragment
 * that edits one beat's description and copies it onto the matching scene card when the text
 * field's focus changes. Selecting a page writes that beat's ID back to the same setting, which
 * the next adapter reads.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Java.Lang;
using System.Collections.Generic;
using Android.Runtime;

namespace RensaVan
{
    public class BeatsViewPagerFragment : Android.Support.V4.App.Fragment
    {
        ProjectActionBarActivity myActionBarActivity;
        Context thisContext;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            thisContext = container.Context;
            myActionBarActivity = (ProjectActionBarActivity)Activity;
            // The connection is opened before the adapter is built because the adapter's
            // constructor queries the database straight away.
            if (myActionBarActivity.db.State == ConnectionState.Closed)
                myActionBarActivity.db.Open();
            var BeatsFragmentPagerAdapter = new BeatsFragmentPagerAdapter(this.ChildFragmentManager, myActionBarActivity, thisContext);
            BeatsFragmentPagerAdapter.viewPager.SetBackgroundResource(Resource.Drawable.bk_beat);
            // Padding is 5% of the screen width on each side, so a width of 720 gives 36. With
            // clipping off, the adjacent cards peek into that margin.
            int padding = (int)System.Math.Round((App.ScreenWidth) * 0.05);
            BeatsFragmentPagerAdapter.viewPager.SetPadding(padding, 0, padding, 0);
            BeatsFragmentPagerAdapter.viewPager.SetClipToPadding(false);
            BeatsFragmentPagerAdapter.viewPager.PageMargin = 1;
            return BeatsFragmentPagerAdapter.viewPager; ;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

        }

        public override void OnStart()
        {
            base.OnStart();

        }

        public override void OnStop()
        {
            base.OnStop();
       
        }

        public override void OnResume()
        {
            base.OnResume();
    
            // Reopens the shared connection if it is closed when the fragment returns to the
            // foreground, since the beat pages read and save through it.
            if (myActionBarActivity.db.State == ConnectionState.Closed)
                myActionBarActivity.db.Open();

        }

    }

    /// <summary>
    /// Pages BeatFragments over a beat list loaded once at construction. The fragments array is
    /// sized from that list, so the page count stays fixed for the adapter's lifetime, and each
    /// slot caches the fragment built for that position.
    /// </summary>
    class BeatsFragmentPagerAdapter : Android.Support.V4.App.FragmentPagerAdapter, Android.Support.V4.View.ViewPager.IOnPageChangeListener
    {
        ProjectActionBarActivity myActionBarActivity;
        List<Beat> beatList;
        Android.Support.V4.App.Fragment[] fragments;
        Android.Support.V4.App.FragmentManager fragmentManager;
        public ViewPager viewPager;

        public BeatsFragmentPagerAdapter(Android.Support.V4.App.FragmentManager _FragmentManager, ProjectActionBarActivity _myActionBarActivity, Context _context)
        : base(_FragmentManager)
        {
            this.fragmentManager = _FragmentManager;
            this.myActionBarActivity = _myActionBarActivity;

            // Beats must be loaded before the array is sized and before the ViewPager, whose
            // adapter is this object, asks for Count.
            this.beatList = GetBeats();
            fragments = new Android.Support.V4.App.Fragment[beatList.Count];
            //create the ViewPager for the fragment
            this.viewPager = new ViewPager(_context)
            {
                Id = 214322,
                Adapter = this
            };
            this.viewPager.AddOnPageChangeListener(this);
            //seek the View to the last visible beat when last exiting this view
            int thisBEatID = GetLastVisibleBeatID();
            for (int i = 0; i < beatList.Count; i++)
            {
                if (beatList[i].BeatID == thisBEatID)
                    viewPager.SetCurrentItem(i, true);
            }

        }


        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
         
        }

        //empty methods required by framework
        public void OnPageScrollStateChanged(int state) { }
        /// <summary>
        /// Records the beat now on screen so the next adapter opens on it. For example, swiping to
        /// the page holding BeatID 12 writes "12" to the setting.
        /// </summary>
        public void OnPageSelected(int position)
        {
            if(beatList[position] != null)
            {
                int thisbeatID = beatList[position].BeatID;
                this.UpdateLastVisibleBeatID(thisbeatID);
            }
        }
      
        //very important for view pager to function, number of pages
        public override int Count
        {
            get
            {
                // Uses the array length, fixed at construction, rather than the live list.
                return fragments.Count();
            }
        }
		//view pagers want to instantiate a fragment and return a reference 
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Builds a page fragment only on the first request for that position, or after
            // DestroyItem has cleared the slot.
            if (fragments[position] == null)
            {
                fragments[position] = BeatFragment.NewInstance(GetBeatAtPosition(position));
            }
            return fragments[position];
        }

        public Beat GetBeatAtPosition(int position)
        {
            return beatList[position];
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {
            // The length check keeps an out-of-range position from throwing, and clearing the slot
            // makes the next GetItem build a fresh fragment.
            if (fragments.Length > position)
                if (fragments[position] != null)
                    fragments[position] = null;
            base.DestroyItem(container, position, objectValue);
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {

            // Pages are added through the same manager given to the base class, each with the tag
            // "fragment:" plus its position.
            Android.Support.V4.App.Fragment fragment = GetItem(position);
            var trans = fragmentManager.BeginTransaction();
            trans.Add(container.Id, fragment, "fragment:" + position);
            trans.Commit();
            return fragment;

        }

        #region BeatMethods

        /// <summary>
        /// Returns the pages' beats in BeatNumber order. When the screenplay lacks a title, a
        /// logline or a genre, the list holds a single blank Beat so the pager still has one page,
        /// which BeatFragment shows as the methodology help screen.
        /// </summary>
        public List<Beat> GetBeats()
        {
            var beatList = new List<Beat>();


            var myScreenplay = new Screenplay();
            myScreenplay.InitWithDatabase(myActionBarActivity.db);
            var myLogline = myScreenplay.CurrentLogline;
            if (myScreenplay.ScreenplayTitle.Length == 0 || myLogline == null || myLogline.LogLine.Length == 0 || myScreenplay.Genre.Length == 0)
            {
                var blankBeat = new Beat();
                beatList.Add(blankBeat);
                return beatList;
            }
     
            var myCommand = new Mono.Data.Sqlite.SqliteCommand("SELECT BeatID FROM Beat ORDER BY BeatNumber", myActionBarActivity.db);
            myCommand.CommandType = CommandType.Text;
            // A failure while reading is swallowed, leaving the list with whatever beats were read
            // before it, possibly none.
            try
            {
                var readerBeat = myCommand.ExecuteReader();
                while (readerBeat.Read())
                {
                    Beat myBeat = new Beat();
                    myBeat.InitWithID(Convert.ToInt32(readerBeat["BeatID"]), myActionBarActivity.db);
                    beatList.Add(myBeat);
                }
                readerBeat.Close();
                readerBeat.Dispose();
            }
            catch (System.Exception)
            {
            }
            finally
            {
                myCommand.Dispose();
            }
            return beatList;
        }

        /// <summary>
        /// Returns 0 when the setting row is missing or its value can't be read as an integer.
        /// ExecuteScalar gives null for no row, which Convert turns into 0, and conversion errors
        /// are caught.
        /// </summary>
        public int GetLastVisibleBeatID()
        {
            int lastVisibleBeatID = 0;
            var myCommand = new Mono.Data.Sqlite.SqliteCommand("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleBeatID'",
                myActionBarActivity.db);
            try
            {
                lastVisibleBeatID = Convert.ToInt32(myCommand.ExecuteScalar());
            }
            catch
            {
            }
            finally
            {
                myCommand.Dispose();
            }
            return lastVisibleBeatID;
        }

        /// <summary>
        /// Stores the ID as text in the existing LastVisibleBeatID row. With no such row the UPDATE
        /// changes nothing, and errors are swallowed.
        /// </summary>
        public void UpdateLastVisibleBeatID(int BeatID)
        {
            var myCommand =
                new Mono.Data.Sqlite.SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleBeatID'",
                    myActionBarActivity.db);
            try
            {
                myCommand.Parameters.Add("@SettingValue", DbType.String);
                myCommand.Parameters["@SettingValue"].Value = BeatID.ToString();
                myCommand.ExecuteNonQuery();
            }
            catch
            {
            }
            finally
            {
                myCommand.Dispose();
            }
        }
        #endregion
    }


    /// <summary>
    /// Displays and edits one beat on a card with its title, page range, description and the
    /// read-only logline. When the project is not yet defined, it shows the methodology help panel
    /// instead.
    /// </summary>
    class BeatFragment : Android.Support.V4.App.Fragment
    {
        Context thisContext;
        ProjectActionBarActivity myActionBarActivity;
        UtilityFunctions utilityFunctions;
        Screenplay screenplay;
        RelativeLayout llMainCard;
        ImageButton cmdAdvice;
        RelativeLayout rlBeatsMethodology;
        TextView lblBeat, lblPages;
        EditText tfBeat, tfLogline; 
        Logline currentLogline;
        Beat beatData;
        bool currentBeatChanged;
        int viewingBeatID;
        /// <summary>
        /// The beat is set straight on the field, so it lives only as long as this instance.
        /// OnSaveInstanceState keeps its ID so that a recreated fragment can reload it.
        /// </summary>
        public static BeatFragment NewInstance(Beat _beat)
        {

            var frag = new BeatFragment { beatData = _beat };

            return frag;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (beatData != null)
            {
                outState.PutInt("_BeatID", beatData.BeatID);
            }

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {

            if (savedInstanceState != null)
            {
                // GetInt yields 0 when the key is absent.
                int savedBeatID = savedInstanceState.GetInt("_BeatID");
                beatData = GetBeat(savedBeatID);
            
            } 

            return inflater.Inflate(Resource.Layout.BeatsMainLayout, container, false);
        }

        public async override void OnViewCreated(View view, Bundle savedInstanceState)
        {

            thisContext = view.Context;
            utilityFunctions = new UtilityFunctions();
            llMainCard = view.FindViewById<RelativeLayout>(Resource.Id.llMainCard);
            rlBeatsMethodology = view.FindViewById<RelativeLayout>(Resource.Id.rlBeatsMethodology);
            rlBeatsMethodology.Visibility = ViewStates.Gone;
            lblBeat = view.FindViewById<TextView>(Resource.Id.lblBeat);
            lblPages = view.FindViewById<TextView>(Resource.Id.lblPages);
            cmdAdvice = view.FindViewById<ImageButton>(Resource.Id.cmdAdvice);
            cmdAdvice.Click += CmdAdvice_Click;
            tfBeat = view.FindViewById<EditText>(Resource.Id.tfBeat);
            tfBeat.FocusChange += tfBeat_FocusChange;
            tfLogline = view.FindViewById<EditText>(Resource.Id.tfLogline);
            tfLogline.Enabled = false;
            myActionBarActivity = (ProjectActionBarActivity)Activity;
            screenplay = new Screenplay();
            screenplay.InitWithDatabase(myActionBarActivity.db);
            // PageCount is handed to utilityFunctions before the card is filled below, where the
            // beat's page range is produced.
            utilityFunctions.PageCount = screenplay.PageCount;

            currentLogline = screenplay.CurrentLogline;
            // This is the same test GetBeats applies when it substitutes a single blank beat.
            if (screenplay.ScreenplayTitle.Length == 0 || currentLogline == null || currentLogline.LogLine.Length == 0 || screenplay.Genre.Length == 0)
            // this project hasn't been defined yet; we need to show the help screens instead of the beat card screens
            {
                llMainCard.Visibility = ViewStates.Gone;
                rlBeatsMethodology.Visibility = ViewStates.Visible;
            }
            else
            {
                llMainCard.Visibility = ViewStates.Visible;
                rlBeatsMethodology.Visibility = ViewStates.Gone;
            }
            // viewingBeatID gates saving: SaveCurrentlyEditingBeat does nothing while it is 0.
            viewingBeatID = beatData.BeatID;
            FillCardForCurrentlyViewingBeat(beatData);


        }

        void CmdAdvice_Click(object sender, EventArgs e)
        {
            var advice = new Intent(thisContext, typeof(CatAdvice));
            // The advice topic is BEAT followed by the beat number, so BeatNumber 3 opens
            // CatAdvice with Topic "BEAT3".
            string topic = "BEAT" + beatData.BeatNumber;
            advice.PutExtra("Topic", topic);
            StartActivity(advice);

        }

        /// <summary>
        /// Loads a beat by ID through the hosting activity's connection. If loading throws, the
        /// exception is swallowed and the Beat is returned as it stands.
        /// </summary>
        public Beat GetBeat(int BeatID)
        {
            myActionBarActivity = (ProjectActionBarActivity)Activity;   
            var beat = new Beat();
            try
            {
                beat.InitWithID(BeatID, myActionBarActivity.db);
            }
            catch (System.Exception)
            {
            }
            return beat;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Unhooks the advice button handler when the fragment is disposed.
            cmdAdvice.Click -= CmdAdvice_Click;
        }

        void FillCardForCurrentlyViewingBeat(Beat beat)
        {
            var colors = (Android.Graphics.Drawables.GradientDrawable)llMainCard.Background;
            tfBeat.Text = beat.Description;
            lblBeat.Text = utilityFunctions.BeatTitleForBeat(beat.BeatNumber,thisContext);
            lblPages.Text = utilityFunctions.PageRangeForBeat(beat.BeatNumber,thisContext);
            tfLogline.Text = currentLogline.LogLine;
        }


        /// <summary>
        /// Runs on both gaining and losing focus, and marks the beat changed each time whether or
        /// not the text was edited, so every focus change saves.
        /// </summary>
        void tfBeat_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            currentBeatChanged = true;
            SaveCurrentlyEditingBeat();
        }


        #region Beats

        void SaveCurrentlyEditingBeat()
        {
            // Nothing is saved for an unchanged beat or when the viewed beat's ID is 0.
            if (!currentBeatChanged || viewingBeatID == 0)
                return;
            Beat thisBeat = beatData;
            if (thisBeat == null)
                return;

            thisBeat.Description = tfBeat.Text;
            thisBeat.Save();

            //also update scene card since description is duplicated
            var myCommand =
                new Mono.Data.Sqlite.SqliteCommand("SELECT SceneCardID FROM SceneCard WHERE BeatCardNumber = @BeatCardNumber",
                    myActionBarActivity.db);
            myCommand.CommandType = CommandType.Text;
            myCommand.Parameters.Add("@BeatCardNumber", DbType.Int32);
            myCommand.Parameters["@BeatCardNumber"].Value = thisBeat.BeatNumber;
            // ExecuteScalar returns the first matching scene card's ID. With no match it is null,
            // which converts to 0 and skips the copy.
            int sceneID = Convert.ToInt32(myCommand.ExecuteScalar());
            if (sceneID > 0)
            {
                var mySceneCard = new SceneCard();
                mySceneCard.InitWithID(sceneID, myActionBarActivity.db);
                mySceneCard.Description = thisBeat.Description;
                mySceneCard.Save();
            }
            // The flag is cleared only after both saves, so a thrown exception leaves it set.
            currentBeatChanged = false;
        }

        #endregion

    }
}
