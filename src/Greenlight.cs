/*
 * Shows a checklist of yes/no questions that the user ticks by tapping rows. When the view is
 * created, the fragment reads every question ID from the GreenlightChecklistQuestion table, loads
 * each ID into a question object and passes that list to the adapter, so the fragment and the
 * adapter hold the same objects. The adapter lays out a fixed set of rows: some are green headings
 * and the rest show question text with a checkmark. A tap resolves the row to a question through
 * GetItemAtPosition, flips its answer, saves it and redraws the list so the checkmark follows.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Locations;
using Android.Support.V4.App;
using Mono.Data.Sqlite;

namespace RensaVan
{
	public class GreenlightFragment : Android.Support.V4.App.Fragment
	{
		ProjectActionBarActivity myActionBarActivity;	
		Screenplay screenplay;
		GreenlightListAdapter greenlightListAdapter;
		Context thisContext;
		/// <summary>
		/// Filled once in OnCreateView. The adapter keeps this same list, so answers changed on
		/// these objects show up on the next redraw without reloading.
		/// </summary>
		List<GreenlightChecklistQuestion> questions = new List<GreenlightChecklistQuestion>();

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {   
			thisContext = container.Context;
            View view = inflater.Inflate(Resource.Layout.Greenlight, container, false);
            myActionBarActivity = (ProjectActionBarActivity)base.Activity;

			screenplay = new Screenplay();
			screenplay.InitWithDatabase(myActionBarActivity.db);

			//Get the questions to list
			SqliteCommand sqlCommand = new SqliteCommand("SELECT GreenlightChecklistQuestionID FROM GreenlightChecklistQuestion",myActionBarActivity.db);
			sqlCommand.CommandType = System.Data.CommandType.Text;
			
			try
			{
				SqliteDataReader reader;
				reader = sqlCommand.ExecuteReader();
				
				while(reader.Read())
				{
					GreenlightChecklistQuestion question = new GreenlightChecklistQuestion();
					question.InitWithID(Convert.ToInt32(reader["GreenlightChecklistQuestionID"]),myActionBarActivity.db);
					questions.Add(question);
				}
				
				reader.Close();
				reader.Dispose();
			}
			catch(Exception e)
			{
				// A failed query is only logged, so the checklist is still built from whatever
				// questions were read before the failure, which may be none.
				Console.Write(e.Message);
			}
			finally
			{
				sqlCommand.Dispose();
			}

			greenlightListAdapter = new GreenlightListAdapter(base.Activity, questions);

			ListView checklist;
			checklist = view.FindViewById<ListView>(Resource.Id.lvChecklist);

			if(checklist == null)
				Toast.MakeText(thisContext,"Is null",ToastLength.Short).Show();

		
			try
			{
				checklist.Adapter = greenlightListAdapter;
				checklist.ItemClick += checklist_ItemClick;
			}
			catch (Exception e)
			{
				Toast.MakeText(thisContext,e.ToString(),ToastLength.Short).Show();
			}

            return view;
        }

		void checklist_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			GreenlightChecklistQuestion question;
			question = greenlightListAdapter.GetItemAtPosition(e.Position);
			if (question == null) return; // a section heading: nothing to toggle

			// Any answer other than exactly "Y" counts as unticked, so "N" or any other text
			// becomes "Y", and "Y" becomes "N".
			if(question.Answer.CompareTo("Y") == 0)
			{
				question.Answer = "N";
			}
			else
			{
				question.Answer = "Y";
			}

			// The change is persisted before the redraw; NotifyDataSetChanged makes GetView run
			// again so the row's checkmark matches the new answer.
			question.Save();
		greenlightListAdapter.NotifyDataSetChanged();
		}
	}

	public class GreenlightListAdapter : BaseAdapter 
	{
		Activity activity; 
		UtilityFunctions _utilityFunctions;
		public List<GreenlightChecklistQuestion> questions;
		
		public GreenlightListAdapter (Activity activity, List<GreenlightChecklistQuestion> greenlightQuestions)
		{
			try
			{
				this.activity = activity;
				questions = greenlightQuestions;
				_utilityFunctions = new UtilityFunctions();
			}
			catch (Exception e)
			{
				Toast.MakeText(activity, e.ToString(), ToastLength.Short).Show();

			}	
		}

		public override int Count 
		{
			get 
			{
				try
				{
					// The row count is fixed at 74 and does not depend on how many questions were
					// loaded; GetView decides for each position whether the row is a heading or a
					// question.
					return 74;
				}
				catch(Exception e)
				{
					Toast.MakeText(activity, e.ToString(), ToastLength.Short).Show();
				}

				return 0;		
			}
		}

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
			try
			{
				View view = convertView;
				if (view == null) 
				{            
					view = activity.LayoutInflater.Inflate(Resource.Layout.GreenlightCell, null);
				}

				// A recycled convertView may have been either a heading or a question row before,
				// so each branch sets the visibility of all three child views instead of relying
				// on the layout defaults.
				switch(position)
				{
					// These 19 positions are drawn as headings, which leaves 55 of the 74 rows as
					// questions; in both branches the text comes from passing the 1-based position
					// (position + 1) to the utility function.
					case 0:case 2:case 6:case 8:case 12:case 16:case 20:case 24:case 28:case 32:case 36:case 40:case 44:case 48:case 52:case 56:case 60:case 64:case 68:
					{
						TextView txtHeading = view.FindViewById(Resource.Id.txtGreenlightHeading) as TextView;
						txtHeading.Visibility = ViewStates.Visible;
						txtHeading.SetTextColor(Color.White);
						txtHeading.SetBackgroundColor(Color.DarkGreen);

						view.FindViewById<TextView>(Resource.Id.txtQuestion).Visibility = ViewStates.Gone;
						view.FindViewById<ImageView>(Resource.Id.imgCheckmark).Visibility = ViewStates.Gone;
						try
						{

							txtHeading.Text = _utilityFunctions.GreenlightQuestionForPosition(position+1,view.Context);
						}
						catch
						{

						}
					}
					break;
						
					default:
					{
						TextView txtQuestion = view.FindViewById(Resource.Id.txtQuestion) as TextView;
						txtQuestion.Visibility = ViewStates.Visible;
						txtQuestion.SetTextColor(Color.DarkGreen);
						txtQuestion.Text = _utilityFunctions.GreenlightQuestionForPosition(position+1,view.Context);

						view.FindViewById<TextView>(Resource.Id.txtGreenlightHeading).Visibility = ViewStates.Gone;
						ImageView imgCheckmark = view.FindViewById(Resource.Id.imgCheckmark) as ImageView;
						// Invisible rather than Gone keeps the checkmark's space in the row, so
						// the row layout stays the same whether or not the question is ticked.
						if(questions[_utilityFunctions.GreenlightQuestionNumberForPosition(position+1)].Answer.CompareTo("Y") == 0)
						{imgCheckmark.Visibility = ViewStates.Visible;}
						else
						{imgCheckmark.Visibility = ViewStates.Invisible;}
					}
					break;
				}
				
				return view;
			}
			catch (Exception )
			{

			}
			
			return null;

		}

		public GreenlightChecklistQuestion GetItemAtPosition(int position)
		{
			try
			{
				// This uses the same position+1 mapping as GetView, so a tapped row resolves to
				// the question whose checkmark it shows. A heading maps to 0 like the first
				// question (position 1) but holds no question, so it gives null.
				int number = _utilityFunctions.GreenlightQuestionNumberForPosition(position+1);
				if (number == 0 && position != 1) return null;
				return questions[number];
			}
			catch (Exception e)
			{
				Toast.MakeText(activity, e.ToString(), ToastLength.Short).Show();
			}

			return null;		
		}
	}
}
