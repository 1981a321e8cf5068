/*
 * Builds Xamarin.Forms grid layouts for module screens from the project's Label, TextBox and
 * PictureBox controls. GetClassicView puts an optional title above the content and hands the
 * result to Toolbar, along with a bottom toolbar of back, three optional middle and forward icons.
 * GetTimedView adds a timer row above the content. GetListView combines a list, an optional field
 * panel and an optional timer row, then wraps them with GetClassicView. MakeBackBtn and MakeFwdBtn
 * build the red back and green forward icons, either from an existing PictureBox or from a new one
 * whose click runs a given action.
 */
using System;
using System.Windows.Forms;

using CompactUtilities;

namespace XPFAndroidModules
{
    public static class ViewHelper
    {
        const bool COLORS_ON = false;

		/// <summary>
		/// Add the pbBack and pbFwd to the view
		/// </summary>
		public static Xamarin.Forms.Grid GetClassicView(
			Xamarin.Forms.View inner,
			Label lTitle,
			ToolbarIcon pbBack,
			ToolbarIcon pbFwd)
		{
			// Leaves the three middle toolbar slots null.
			return GetClassicView(inner, lTitle, pbBack, null, null, null, pbFwd);
		}
		
		public static Xamarin.Forms.Grid GetListView(
			OpenNETCF.Windows.Forms.ListBox2Derived listBox, 
			Label lTitle, 
			Label lOtherReason, 
			Label lTimer, 
			Label lTime, 
			Button bOtherKeyb, 
			TextBox tbOther, 
			PictureBox pbBack, 
			PictureBox pbFwd,
			ToolbarIcon leftButton = null,
			ToolbarIcon middleButton = null,
			ToolbarIcon rightButton = null)
        {
			// One column and two rows: the list fills the star row, and the optional field panel
			// goes in row 1, whose height is an absolute 1.
			Xamarin.Forms.Grid g = new Xamarin.Forms.Grid();
            g.RowDefinitions.Add(new Xamarin.Forms.RowDefinition() { Height = new Xamarin.Forms.GridLength(100, Xamarin.Forms.GridUnitType.Star) });
            g.RowDefinitions.Add(new Xamarin.Forms.RowDefinition() { Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute) });
            g.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() { Width = new Xamarin.Forms.GridLength(100, Xamarin.Forms.GridUnitType.Star) });

			Xamarin.Forms.Grid.IGridList<Xamarin.Forms.View> children = g.Children;
			children.Add(listBox, 0, 0);
            
			if (lOtherReason != null && bOtherKeyb != null && tbOther != null)
			{
				children.Add(CompactUtilities.Utility.InitFieldPanel(lOtherReason, bOtherKeyb, tbOther), 0, 1);
			}

			if (lTimer != null && lTime != null)
			{
				// When both timer labels are given, the list grid becomes the inner view of a
				// timed grid, so the timer row sits above it.
				g = GetTimedView(g, lTimer, lTime);
			}

			// The picture boxes become the standard back and forward icons, and the optional
			// buttons fill the middle slots in left, middle, right order.
			return  GetClassicView(
				g, lTitle, MakeBackBtn(pbBack), leftButton, middleButton, rightButton, MakeFwdBtn(pbFwd));
		}

		/// <summary>
		/// More complicated view with 2 main button and 3 optionnal buttons in the middle
		/// </summary>
		public static Xamarin.Forms.Grid GetClassicView(
			Xamarin.Forms.View inner,
			Label lTitle, 
			ToolbarIcon pbBack, 
			ToolbarIcon leftButton,
			ToolbarIcon middleButton,
			ToolbarIcon rightButton,
			ToolbarIcon pbFwd)
		{
			// One column, with an absolute 8 title row above a 92-star content row.
			Xamarin.Forms.Grid g = new Xamarin.Forms.Grid();
            g.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() { Width = new Xamarin.Forms.GridLength(100, Xamarin.Forms.GridUnitType.Star) });
            g.RowDefinitions.Add(new Xamarin.Forms.RowDefinition() { Height = new Xamarin.Forms.GridLength(8, Xamarin.Forms.GridUnitType.Absolute) });
            g.RowDefinitions.Add(new Xamarin.Forms.RowDefinition() { Height = new Xamarin.Forms.GridLength(92, Xamarin.Forms.GridUnitType.Star) });

            if (lTitle != null)
			{
                // Sets the large font on the caller's own label.
                lTitle.BaseFont = Utility.GetLargeFont();
                g.Children.Add(lTitle, 0, 0);
                g.Children.Add(inner, 0, 1);
			}
			else
			{
                // Without a title, the content spans rows 0 and 1 (top 0, bottom 2).
                g.Children.Add(inner, 0, 1, 0, 2);
            }

            // The icons go to the bottom toolbar in this order: back, left, middle, right,
            // forward.
            return Toolbar.GetToolbarGrid(g, Toolbar.GetBottomToolbar(pbBack, leftButton, middleButton, rightButton, pbFwd));
		}

		private static void AddClassicViewPictureBox(Xamarin.Forms.Grid g, Xamarin.Forms.View button, int left, int right)
		{
			if (button != null)
			{
				PictureBox pb = button as PictureBox;

				if (pb != null)
				{
					button = Utility.SetupPictureBox(pb);
				}

				g.Children.Add(button, left, right, 2, 3);
			}
		}

		public static Xamarin.Forms.Grid GetTimedView(Xamarin.Forms.View inner, Label lTimer, Label lTime)
		{
			// The columns split 75/25 for the timer and time labels in an absolute 6 row, and the
			// content spans both columns in the row below.
			Xamarin.Forms.Grid g = new Xamarin.Forms.Grid();
            g.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() { Width = new Xamarin.Forms.GridLength(75, Xamarin.Forms.GridUnitType.Star) });
            g.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() { Width = new Xamarin.Forms.GridLength(25, Xamarin.Forms.GridUnitType.Star) });
            g.RowDefinitions.Add(new Xamarin.Forms.RowDefinition() { Height = new Xamarin.Forms.GridLength(6, Xamarin.Forms.GridUnitType.Absolute) });
            g.RowDefinitions.Add(new Xamarin.Forms.RowDefinition() { Height = new Xamarin.Forms.GridLength(94, Xamarin.Forms.GridUnitType.Star) });

			lTimer.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
			lTime.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;

            g.Children.Add(lTimer, 0, 1, 0, 1);
            g.Children.Add(lTime, 1, 2, 0, 1);
			g.Children.Add(inner, 0, 2, 1, 2);

			return g;
        }

        public static ToolbarIcon MakeBackBtn(PictureBox pbBack)
		{
			return new ToolbarIcon(ToolbarIcons.Back, "tbiBack", Xamarin.Forms.Color.Red, pbBack);
		}

		public static ToolbarIcon MakeBackBtn(Action click)
		{
			return MakeButton(click, MakeBackBtn);
		}

		/// <summary>
		/// Creates a fresh PictureBox whose Click runs the action, then lets the given maker wrap
		/// it. The method group MakeBackBtn or MakeFwdBtn resolves to the PictureBox overload, so
		/// both overloads of each give the same icon.
		/// </summary>
		static ToolbarIcon MakeButton(Action click, Converter<PictureBox, ToolbarIcon> makeToolbarIcon)
		{
			PictureBox pb = new PictureBox();
			pb.Click += (sender, e) => click();

			return makeToolbarIcon(pb);
		}

		public static ToolbarIcon MakeFwdBtn(PictureBox pbFwd)
		{
			return new ToolbarIcon(ToolbarIcons.Forward, "tbiNext", Xamarin.Forms.Color.Green, pbFwd);
		}

		public static ToolbarIcon MakeFwdBtn(Action click)
		{
			return MakeButton(click, MakeFwdBtn);
		}
	}
}
