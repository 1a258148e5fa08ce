/*
 * Lets the user pick how the board list is sorted and filtered by color code, character and
 * location, and saves those choices on the Screenplay record. OnCreate opens the SQLite connection
 * named by the "DatabasePath" extra, loads the screenplay, shows its stored settings and copies
 * them into the selected* fields. Each select button builds a popup from the same picker layout
 * and fills it from the database. Item clicks, Clear and Cancel then update one selected* field
 * and its label and dismiss the shared picker. Only Proceed copies the selected* fields back and
 * calls Save; Proceed and Cancel both return to ProjectActionBarActivity, with an "ItemID" extra
 * of 1 or 0.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Mono.Data.Sqlite;
using System;
using Android.Text;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Collections.Generic;
using System.Data;

namespace RensaVan
{
    [Activity(Label = "Filter the Board", Icon="@drawable/icon72")]
    public class FilterBoardActivity : Activity
    {
        /// <summary>
        /// Used as the SqliteConnection connection string; it comes from the intent extra in
        /// OnCreate.
        /// </summary>
        string databasePath = "";
        Screenplay screenplay = new Screenplay();
        /// <summary>
        /// Opened once in OnCreate and shared by the screenplay load and every picker query; only
        /// the Cancel path closes it before finishing.
        /// </summary>
        private SqliteConnection db;
        RelativeLayout llFiltering;
        RadioGroup radSort;
        RadioButton radSortScene;
        RadioButton radSortChronologically;
        TextView lblFilterColor;
        Button cmdSelectColor;
        TextView lblSelectedColor;
        Button cmdSelectCharacter;
        TextView lblSelectedCharacter;
        Button cmdSelectLocation;
        TextView lblSelectedLocation;

        bool filtering;
        Button cmdCancelFiltering;
        Button cmdProceedFiltering;

        /// <summary>
        /// Pending sort choice: 1 means by scene and 2 means chronologically, matching the mapping
        /// in OnCreate and RadSort_CheckedChange.
        /// </summary>
        short selectedSortMethod;
        /// <summary>
        /// Pending filter IDs, where 0 means no filter; OnCreate treats only values above 0 as a
        /// set filter.
        /// </summary>
        int selectedFilterColorID;
        int selectedFilterCharacterID;
        int selectedFilterLocationID;

        //  Color List for Color Picker
        List<ColorCode> colorCodes = new List<ColorCode>();
        /// <summary>
        /// Unlike colorCodes, which is filled only while empty, these lists are cleared and
        /// reloaded each time their picker opens. List positions match the rows the picker shows,
        /// so ItemClick positions index them directly.
        /// </summary>
        List<Character> charactersForSelection = new List<Character>();
        List<SceneLocation> locationsForSelection = new List<SceneLocation>();

        //  Selection Picker
        PopupWindow picker;
        /// <summary>
        /// Holds the list view of whichever picker is open (color, character or location), not only
        /// the color one.
        /// </summary>
        ListView lstPickerColorCodes;
        /// <summary>
        /// Looked up again and given new handlers on every popup, because each popup is inflated
        /// fresh.
        /// </summary>
        Button cmdCancel;
        Button cmdClear;
        TextView pickingForColorCode;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.FilterBoard);

            llFiltering = FindViewById<RelativeLayout>(Resource.Id.llFiltering);
            radSort = FindViewById<RadioGroup>(Resource.Id.radSort);
            radSort.CheckedChange += RadSort_CheckedChange;

            radSortScene = FindViewById<RadioButton>(Resource.Id.radSortScene);
            radSortChronologically = FindViewById<RadioButton>(Resource.Id.radSortChronologically);
            cmdSelectColor = FindViewById<Button>(Resource.Id.cmdSelectColor);
            cmdSelectColor.Click += CmdSelectColor_Click;
            lblFilterColor = FindViewById<TextView>(Resource.Id.lblFilterColor);
            lblSelectedColor = FindViewById<TextView>(Resource.Id.lblSelectedColor);
            cmdSelectCharacter = FindViewById<Button>(Resource.Id.cmdSelectCharacter);
            cmdSelectCharacter.Click += CmdSelectCharacter_Click;
            lblSelectedCharacter = FindViewById<TextView>(Resource.Id.lblSelectedCharacter);
            cmdSelectLocation = FindViewById<Button>(Resource.Id.cmdSelectLocation);
            cmdSelectLocation.Click += CmdSelectLocation_Click;
            lblSelectedLocation = FindViewById<TextView>(Resource.Id.lblSelectedLocation);

            cmdCancelFiltering = FindViewById<Button>(Resource.Id.cmdCancelFiltering);
            cmdCancelFiltering.Click += CmdCancelFiltering_Click;
            cmdProceedFiltering = FindViewById<Button>(Resource.Id.cmdProceedFiltering);
            cmdProceedFiltering.Click += CmdProceedFiltering_Click;

            // The connection must be open before InitWithDatabase and the ID lookups below, which
            // all read through db.
            databasePath = Intent.GetStringExtra("DatabasePath");
            db = new SqliteConnection(databasePath);
            db.Open();

            screenplay.InitWithDatabase(db);

            // Checking a button raises RadSort_CheckedChange, which is already attached. The
            // stored value is copied into selectedSortMethod at the end of OnCreate anyway, so a
            // stored value other than 1 or 2 checks nothing and is kept as it is.
            switch (screenplay.BoardListSortMethod)
            {
                case 1:
                    radSort.Check(radSortScene.Id);
                    break;
                case 2:
                    radSort.Check(radSortChronologically.Id);
                    break;

            }

            // A stored color ID above 0 paints the swatch with that code's ARGB values and a
            // 3-pixel black stroke. Otherwise the swatch is white with the same stroke, the same
            // look that ClearSelectedColor gives it.
            if (screenplay.BoardListFilterColorID > 0)
            {
                ColorCode colorCode = new ColorCode();
                colorCode.InitWithID(screenplay.BoardListFilterColorID, db);

                Color color = new Color();
                color = Color.Argb(colorCode.AlphaValue, colorCode.RedValue, colorCode.GreenValue, colorCode.BlueValue);

                GradientDrawable drawable = new GradientDrawable();
                drawable.SetColor(color);
                drawable.SetStroke(3, Color.Black);
                lblFilterColor.SetBackgroundDrawable(drawable);
            }
            else
            {
                GradientDrawable drawable = new GradientDrawable();
                drawable.SetColor(Color.White);
                drawable.SetStroke(3, Color.Black);
                lblFilterColor.SetBackgroundDrawable(drawable);
            }

            if (screenplay.BoardListFilterCharacterID > 0)
            {
                Character character = new Character();
                character.InitWithID(screenplay.BoardListFilterCharacterID, db);
                lblSelectedCharacter.Text = character.CharacterName;

            }
            else
                lblSelectedCharacter.Text = "No Character Selected";


            if (screenplay.BoardListFilterLocationID > 0)
            {
                SceneLocation location = new SceneLocation();
                location.InitWithID(screenplay.BoardListFilterLocationID, db);
                lblSelectedLocation.Text = location.Location;
            }
            else
                lblSelectedLocation.Text = "No Location Selected";


            // The handlers change only these working copies, so Cancel leaves the stored settings
            // untouched.
            selectedSortMethod = screenplay.BoardListSortMethod;
            selectedFilterColorID = screenplay.BoardListFilterColorID;
            selectedFilterCharacterID = screenplay.BoardListFilterCharacterID;
            selectedFilterLocationID = screenplay.BoardListFilterLocationID;

        }

        /// <summary>
        /// Any checked ID other than the scene button maps to 2, chronological.
        /// </summary>
        private void RadSort_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            if (e.CheckedId == radSortScene.Id)
                selectedSortMethod = 1;
            else
                selectedSortMethod = 2;


        }



        /// <summary>
        /// Inflates the picker layout, loads color codes the first time it runs, and shows the list
        /// near the button.
        /// </summary>
        private void CmdSelectColor_Click(object sender, EventArgs e)
        {
            try
            {
                LayoutInflater inflater = (LayoutInflater)GetSystemService(LayoutInflaterService);
                View popup = inflater.Inflate(Resource.Layout.ColorPickerPopup, null);

                picker = new PopupWindow(this);
                picker.ContentView = popup;
                picker.Focusable = true;

                //Find Systems Location
                int[] coords = new int[2];
                Point location = new Point();
                cmdSelectColor.GetLocationOnScreen(coords);

                // Places the popup at the button's centre on screen. For example, a button at
                // (100, 400) that is 200 wide and 60 high gives (200, 430). With NoGravity these
                // values are offsets from the window's top-left corner.
                location.X = coords[0] + cmdSelectColor.Width / 2;
                location.Y = coords[1] + cmdSelectColor.Height / 2;

                lstPickerColorCodes = popup.FindViewById<ListView>(Resource.Id.lstPickerColorCodes);
                lstPickerColorCodes.ItemClick += ColorSelected;

                // Loads the codes only on the first open, and later opens reuse the list. Each
                // row's InitWithID reads that code's values using its ID.
                if (colorCodes.Count == 0)
                {
                    SqliteCommand cmdSelectColorCodes = new SqliteCommand("SELECT ColorCodeID FROM ColorCode", db);
                    cmdSelectColorCodes.CommandType = CommandType.Text;
                    try
                    {
                        SqliteDataReader sqlReader = cmdSelectColorCodes.ExecuteReader();
                        while (sqlReader.Read())
                        {
                            ColorCode colorCode = new ColorCode();
                            colorCode.InitWithID(Convert.ToInt32(sqlReader["ColorCodeID"]), db);
                            colorCodes.Add(colorCode);

                        }
                        sqlReader.Close();
                        sqlReader.Dispose();
                    }
                    catch (Exception err) { }
                    finally
                    {
                        cmdSelectColorCodes.Dispose();
                    }
                }

                // The adapter shows colorCodes in list order, so a click's Position indexes
                // colorCodes in ColorSelected.
                ColorCodesListAdapter adapter = new ColorCodesListAdapter(this, colorCodes);

                lstPickerColorCodes.Adapter = adapter;

                cmdCancel = popup.FindViewById<Button>(Resource.Id.cmdCancel);
                cmdCancel.Click += new EventHandler(cmdCancel_Click);
                cmdClear = popup.FindViewById<Button>(Resource.Id.cmdClear);
                cmdClear.Click += new EventHandler(ClearSelectedColor);


                picker.ShowAtLocation(cmdSelectColor, GravityFlags.NoGravity, location.X, location.Y);
            }
            catch (SystemException e1)
            {

            }
        }

        /// <summary>
        /// Maps the clicked row to its color code, stores its ID as pending, and shows its
        /// description and swatch before closing the picker.
        /// </summary>
        private void ColorSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            ColorCode color = colorCodes[e.Position];
            selectedFilterColorID = color.ColorCodeID;
            lblSelectedColor.Text = color.Description;

            Color newColor = new Color();
            newColor = Color.Argb(color.AlphaValue, color.RedValue, color.GreenValue, color.BlueValue);

            Color borderColor = new Color();
            borderColor = Color.Black;

            GradientDrawable drawable = new GradientDrawable();
            drawable.SetColor(newColor);
            drawable.SetStroke(3, borderColor);
            lblFilterColor.Visibility = ViewStates.Visible;
            lblFilterColor.SetBackgroundDrawable(drawable);

            picker.Dismiss();
        }

        /// <summary>
        /// Resets the pending color to 0, the "no filter" value, and restores the white swatch used
        /// by OnCreate for that case.
        /// </summary>
        private void ClearSelectedColor(object sender, EventArgs e)
        {
            selectedFilterColorID = 0;
            lblSelectedColor.Text = "No Color Selected";

            GradientDrawable drawable = new GradientDrawable();
            drawable.SetColor(Color.White);
            drawable.SetStroke(3, Color.Black);
            lblFilterColor.SetBackgroundDrawable(drawable);

            picker.Dismiss();
        }

        /// <summary>
        /// Reuses the color picker layout and retitles it, then reloads all characters sorted by
        /// CharacterName on every open.
        /// </summary>
        private void CmdSelectCharacter_Click(object sender, EventArgs e)
        {
            try
            {
                LayoutInflater inflater = (LayoutInflater)GetSystemService(LayoutInflaterService);
                View popup = inflater.Inflate(Resource.Layout.ColorPickerPopup, null);

                picker = new PopupWindow(this);
                picker.ContentView = popup;
                picker.Focusable = true;

                //Find Systems Location
                int[] coords = new int[2];
                Point location = new Point();
                cmdSelectCharacter.GetLocationOnScreen(coords);

                // Unlike the color picker, the offset comes from the popup's own Width and Height
                // plus a fixed 25-pixel shift down, not from the button's centre.
                location.X = coords[0] + picker.Width / 2;
                location.Y = coords[1] - picker.Height / 2 + 25;

                TextView title = popup.FindViewById<TextView>(Resource.Id.lblSelectColorTitle);
                title.Text = "Select Character";

                lstPickerColorCodes = popup.FindViewById<ListView>(Resource.Id.lstPickerColorCodes);
                lstPickerColorCodes.ItemClick += CharacterSelected;

                // Clearing first keeps list positions in line with the adapter built below, even
                // after an earlier load.
                charactersForSelection.Clear();

                SqliteCommand cmdSelectCharacters = new SqliteCommand("SELECT CharacterID FROM Character ORDER BY CharacterName", db);
                cmdSelectCharacters.CommandType = CommandType.Text;

                try
                {
                    SqliteDataReader sqlReader = cmdSelectCharacters.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        Character character = new Character();
                        character.InitWithID(Convert.ToInt32(sqlReader["CharacterID"]), db);
                        charactersForSelection.Add(character);

                    }
                    sqlReader.Close();
                    sqlReader.Dispose();
                }
                catch (Exception err) { }
                finally
                {
                    cmdSelectCharacters.Dispose();
                }


                // The adapter gets the saved filter ID from the screenplay, not the pending
                // selectedFilterCharacterID.
                CharactersListAdapter adapter = new CharactersListAdapter(this, charactersForSelection, screenplay.BoardListFilterCharacterID);

                lstPickerColorCodes.Adapter = adapter;

                cmdCancel = popup.FindViewById<Button>(Resource.Id.cmdCancel);
                cmdCancel.Click += new EventHandler(cmdCancel_Click);
                cmdClear = popup.FindViewById<Button>(Resource.Id.cmdClear);
                cmdClear.Click += new EventHandler(ClearSelectedCharacter);


                picker.ShowAtLocation(cmdSelectCharacter, GravityFlags.NoGravity, location.X, location.Y);
            }
            catch (SystemException e1)
            {

            }
        }

        /// <summary>
        /// The clicked position indexes charactersForSelection, which holds the adapter's rows in
        /// the same order.
        /// </summary>
        private void CharacterSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            Character character = charactersForSelection[e.Position];
            selectedFilterCharacterID = character.CharacterID;
            lblSelectedCharacter.Text = character.CharacterName;

            picker.Dismiss();
        }

        /// <summary>
        /// Sets the pending character to 0, meaning no character filter.
        /// </summary>
        private void ClearSelectedCharacter(object sender, EventArgs e)
        {
            selectedFilterCharacterID = 0;
            lblSelectedCharacter.Text = "No Character Selected";

            picker.Dismiss();
        }

        /// <summary>
        /// Works like the character picker, but reads locations sorted by Location and passes the
        /// saved location filter ID to the adapter.
        /// </summary>
        private void CmdSelectLocation_Click(object sender, EventArgs e)
        {
            try
            {
                LayoutInflater inflater = (LayoutInflater)GetSystemService(LayoutInflaterService);
                View popup = inflater.Inflate(Resource.Layout.ColorPickerPopup, null);

                picker = new PopupWindow(this);
                picker.ContentView = popup;
                picker.Focusable = true;

                //Find Systems Location
                int[] coords = new int[2];
                Point location = new Point();
                cmdSelectLocation.GetLocationOnScreen(coords);

                location.X = coords[0] + picker.Width / 2;
                location.Y = coords[1] - picker.Height / 2 + 25;

                TextView title = popup.FindViewById<TextView>(Resource.Id.lblSelectColorTitle);
                title.Text = "Select Location";

                lstPickerColorCodes = popup.FindViewById<ListView>(Resource.Id.lstPickerColorCodes);
                lstPickerColorCodes.ItemClick += LocationSelected;

                locationsForSelection.Clear();

                SqliteCommand cmdSelectLocations = new SqliteCommand("SELECT SceneLocationID FROM SceneLocation ORDER BY Location", db);
                cmdSelectLocations.CommandType = CommandType.Text;

                try
                {
                    SqliteDataReader sqlReader = cmdSelectLocations.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        // Named location1 because location already holds the popup's screen
                        // position.
                        SceneLocation location1 = new SceneLocation();
                        location1.InitWithID(Convert.ToInt32(sqlReader["SceneLocationID"]), db);
                        locationsForSelection.Add(location1);

                    }
                    sqlReader.Close();
                    sqlReader.Dispose();
                }
                catch (Exception err) { }
                finally
                {
                    cmdSelectLocations.Dispose();
                }


                LocationsListAdapter adapter = new LocationsListAdapter(this, locationsForSelection, screenplay.BoardListFilterLocationID);
                lstPickerColorCodes.Adapter = adapter;

                cmdCancel = popup.FindViewById<Button>(Resource.Id.cmdCancel);
                cmdCancel.Click += new EventHandler(cmdCancel_Click);
                cmdClear = popup.FindViewById<Button>(Resource.Id.cmdClear);
                cmdClear.Click += new EventHandler(ClearSelectedLocation);

                picker.ShowAtLocation(cmdSelectLocation, GravityFlags.NoGravity, location.X, location.Y);
            }
            catch (SystemException e1)
            {

            }
        }

        /// <summary>
        /// The clicked position indexes locationsForSelection in the adapter's order.
        /// </summary>
        private void LocationSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            SceneLocation location = locationsForSelection[e.Position];
            selectedFilterLocationID = location.SceneLocationID;
            lblSelectedLocation.Text = location.Location;

            picker.Dismiss();
        }

        /// <summary>
        /// Sets the pending location to 0, meaning no location filter.
        /// </summary>
        private void ClearSelectedLocation(object sender, EventArgs e)
        {
            selectedFilterLocationID = 0;
            lblSelectedLocation.Text = "No Location Selected";

            picker.Dismiss();
        }

        /// <summary>
        /// Drops the pending choices, closes the connection and returns with ItemID 0.
        /// ReorderToFront brings an existing ProjectActionBarActivity forward instead of starting a
        /// new one.
        /// </summary>
        private void CmdCancelFiltering_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(ProjectActionBarActivity)).SetFlags(ActivityFlags.ReorderToFront);
            i.PutExtra("Section", "FilteringTheBoard");
            i.PutExtra("ItemID", 0);
            db.Close();
            StartActivity(i);
            Finish();

        }

        /// <summary>
        /// Copies all four pending values onto the screenplay before Save, then returns with ItemID
        /// 1 so the receiver can tell this case from Cancel.
        /// </summary>
        private void CmdProceedFiltering_Click(object sender, EventArgs e)
        {
            screenplay.BoardListSortMethod = selectedSortMethod;
            screenplay.BoardListFilterColorID = selectedFilterColorID;
            screenplay.BoardListFilterCharacterID = selectedFilterCharacterID;
            screenplay.BoardListFilterLocationID = selectedFilterLocationID;
            screenplay.Save();

            Intent i = new Intent(this, typeof(ProjectActionBarActivity)).SetFlags(ActivityFlags.ReorderToFront);
            i.PutExtra("Section", "FilteringTheBoard");
            i.PutExtra("ItemID", 1);
            StartActivity(i);
            Finish();

        }

        /// <summary>
        /// Closes whichever popup picker currently refers to and leaves every pending selection
        /// unchanged.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            picker.Dismiss();
        }
    }
}
