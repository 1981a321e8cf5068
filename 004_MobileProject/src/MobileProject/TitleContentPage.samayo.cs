/*
 * Builds a page whose grid places a drawer handle, a container shared through
 * MainActivity.ModuleContainer and a fixed-width filler side by side, each spanning both rows. The
 * container is created on first use and reused by later instances, and TitleContainer hands it
 * out.
 */
using Xamarin.Forms;
using CompactStyles;
using System.Windows.Forms;

namespace MobileProject
{
    public class TitleContentPage : ContentPage
    {
        private ControlContainer _titleContainer;

        public TitleContentPage ()
        {
            Title = "Title content page";
            BackgroundColor = Colors.DefaultBackground;

            var content = new Grid
            {
                Padding = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
            };

            // Star rows split the height 6:94, so 1000 units of height gives 60 and 940.
            content.RowDefinitions.Add (new RowDefinition { Height = new GridLength (6, GridUnitType.Star) });
            content.RowDefinitions.Add (new RowDefinition { Height = new GridLength (94, GridUnitType.Star) });
            // Auto columns size to their child, so the right column takes the BoxView's requested
            // width of 6.
            content.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (6, GridUnitType.Auto) });
            content.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (100, GridUnitType.Star) });
            content.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (6, GridUnitType.Auto) });

            Content = content;

            if (MainActivity.ModuleContainer == null)
            {
                MainActivity.ModuleContainer = new ControlContainer ();
            }

            _titleContainer = MainActivity.ModuleContainer;

            (Content as Grid).Children.Clear ();
            (Content as Grid).Children.Add (DrawerHandleObject.CreateNew (), 0, 1, 0, 2);
            (Content as Grid).Children.Add (_titleContainer, 1, 2, 0, 2);
            (Content as Grid).Children.Add (new BoxView { Color = Colors.DefaultBackground, WidthRequest = 6 }, 2, 3, 0, 2);
        }

        public ControlContainer TitleContainer
        {
            get
            {
                return _titleContainer;
            }
        }
    }
}
