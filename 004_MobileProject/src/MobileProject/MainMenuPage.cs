/*
 * Builds a menu page with a bold header and a list of five fixed entries. Selecting an entry sets
 * it as the detail page's binding context, reports its text to MainActivity, closes the drawer and
 * clears the selection. MenuItem is a plain holder of group, key and text strings.
 */
using Xamarin.Forms;

namespace MobileProject
{
	public class MainMenuPage : ContentPage
	{	
		public MainMenuPage ()
		{
			Label header = new Label {
				Text = "      MENU",
				Font = Font.SystemFontOfSize (14, FontAttributes.Bold),
				HorizontalOptions = LayoutOptions.Start
			};

			string[] data = new string [] {
				"Planning",
				"Current Task",
				"Messaging",
				"Options",
				"Other Actions"
			};

			ListView listView = new ListView { ItemsSource = data };

			StackLayout stackLayout = new StackLayout ();
			stackLayout.Children.Add (header);
			stackLayout.Children.Add (listView);
			Content = stackLayout;

			Title = "Menu";

			listView.ItemSelected += (object sender, SelectedItemChangedEventArgs args) => 
			{ 
				// Clearing SelectedItem below raises this event again with null, and this check
				// ignores that second call.
				if (args.SelectedItem != null) 
				{
					MainActivity.MasterPage.Detail.BindingContext = args.SelectedItem;
					MainActivity.MenuItemSelected(args.SelectedItem.ToString());
					MainActivity.MasterPage.IsPresented = false;
					// Resetting the selection lets the same entry fire again when it is tapped
					// next time.
					listView.SelectedItem = null;
				}
			};	
		}
	}
	


	
	public class MenuItem
	{
		//______________________//
		private string _group = "";
		public string Group
		{
			get { return _group; }
			set { _group = value; }
		}

		//______________________//
		private string _key ="";
		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

		//______________________//
		private string _text ="";
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		/// <summary>
		/// The fields default to empty strings, but null arguments here are stored as null.
		/// </summary>
		public MenuItem(string group, string key, string text)
		{
			_group = group;
			_key = key;
			_text = text;
		}
	}

}
//__EOF__
