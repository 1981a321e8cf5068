/*
 * Builds the slide-out menu page: a header with a logo and two status LEDs, then the supplied menu
 * buttons, each followed by a separator, and a translated instruction label, all inside a scroll
 * view next to a drawer handle. The constructor assembles the layout first and then subscribes to
 * server connect/disconnect events and GPS status changes, each of which swaps an LED image.
 * Callers get only the ContentPage from CreateNew, while the DrawerObject instance stays
 * referenced by the event handlers it registered.
 */
using System;
using System.Windows.Forms;
using CompactPositionManager;
using CompactUtilities;
using Xamarin.Forms;
using Button = System.Windows.Forms.Button;
using View = Xamarin.Forms.View;


namespace MobileProject
{
    public class DrawerObject
    {
        /// <summary>
        /// Side length in pixels of both LED icons, computed once per instance from the
        /// percentage-of-height helper that also sizes the header.
        /// </summary>
        int icons_size = Utility.GetHeightPixelForPecentage (5);
        ContentPage _page;
        PictureBox _gpsIcon;
        PictureBox _gprsIcon;
        const int leds_padding = 2;

        /// <summary>
        /// Building the layout before subscribing means both icon fields exist by the time any
        /// connection or GPS event can call the handlers.
        /// </summary>
        DrawerObject(PictureBox headerLogo, Button[] menuButtons){

            var menu = GetMenu(headerLogo, menuButtons);
            var content = InitView(menu);
            SetupPage(content);

            var connectionNotifier = ServiceLocation.ServiceLocator.ConnectionStateNotifier;
            
            connectionNotifier.ServerConnectEventsNotifier += ServerConnected;

            connectionNotifier.ServerDisconnectEventsNotifier += ServerConnectionLost;
            
            ServiceLocation.ServiceLocator.PositionManager.GpsStatusChanged += GPSStateChanged;
        }

        /// <summary>
        /// The constructor is private, so this is the only way in; the caller receives the page and
        /// never the DrawerObject itself.
        /// </summary>
        public static ContentPage CreateNew(PictureBox headerLogo, Button[] buttons){
            return new DrawerObject (headerLogo, buttons)._page;
        }

        StackLayout GetMenu(PictureBox headerLogo, Button[] menuButtons){
            var view = new StackLayout(){ Padding=0, Spacing=0};


            // Created here, before DrawHeader runs, because SetupIndicators sizes these fields and
            // sets their first images.
            _gpsIcon = new PictureBox ();
            _gprsIcon = new PictureBox ();

            view.Children.Add (DrawHeader (headerLogo));
            view.Children.Add (new BoxView(){ Color=Color.Transparent, HeightRequest = 10});

            view.Children.Add (GetSeparatorLine());
            FitButtons (view, menuButtons);
            TranslatableLabel pressAndDragLabel = new TranslatableLabel {
                TranslationKey = "menuDrawerInstructions",
                TextColor = CompactStyles.Colors.MenuBottomText
            };
            Utility.AddControlForTranslation(pressAndDragLabel);
            // The label is registered for translation, and its text is filled once now from the
            // same key.
            pressAndDragLabel.Text = Utility.Translate(pressAndDragLabel.TranslationKey);

            view.Children.Add(new StackLayout { Spacing = 0, Padding = 14, Orientation = StackOrientation.Horizontal,
                Children = {
                    pressAndDragLabel
                }
            }); 

            return view;
        }

        Grid DrawHeader(PictureBox logo){
            var stack = SetupIndicators ();

            int pxHeigh = Utility.GetHeightPixelForPecentage (20);
            int pxPadding = Utility.GetHeightPixelForPecentage (2);

            // The grid has one row and two star columns in a 9:1 ratio, so the logo gets 90% of
            // the width and the LED stack 10%.
            var grid = new Grid () { Padding = pxPadding, VerticalOptions=LayoutOptions.Center, HorizontalOptions=LayoutOptions.Center, HeightRequest=pxHeigh };
            grid.RowDefinitions.Add (new RowDefinition (){ Height = new GridLength (100, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition(){ Width = new GridLength(9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Star) });


            grid.Children.Add (logo, 0, 1, 0, 1);
            grid.Children.Add (stack, 1, 2, 0, 1);

            return grid;
        }

        StackLayout SetupIndicators(){
            _gprsIcon.HeightRequest = icons_size;
            _gprsIcon.WidthRequest = icons_size;
            _gprsIcon.HorizontalOptions = LayoutOptions.End;

            _gpsIcon.HeightRequest = icons_size;
            _gpsIcon.WidthRequest = icons_size;
            _gpsIcon.HorizontalOptions = LayoutOptions.End;

            // Shows the GPS and server LEDs as disconnected until the first real event arrives.
            GPSStateChanged (PositionState.Paused);
            ServerConnectionLost ();

            return new StackLayout () { Padding=0, Spacing=0, Children = { 
                    _gpsIcon, 
                    new BoxView(){ HeightRequest=leds_padding, Color= Color.Transparent }, 
                    _gprsIcon } };
        }

        void FitButtons(StackLayout view, Button[] menuButtons){
            foreach (var button in menuButtons) {
                button.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
                button.TextColor = CompactStyles.Colors.MenuItemText;
                button.BackgroundColor = Color.Transparent;
                button.PaddingLeft = 25;
                view.Children.Add (button);
                // Each button gets its own separator; the closure captures that pair so visibility
                // changes stay matched per button.
                button.Click += (object sender, EventArgs e) => {
                };

                var separator = GetSeparatorLine ();

                button.PropertyChanged += (sender, e) => {
                    if(e.PropertyName=="IsVisible"){
                        // The separator follows its button's IsVisible, with the update dispatched
                        // to the main thread.
                        Utility.BeginInvokeOnMainThread(()=>separator.IsVisible = button.IsVisible);
                    }
                };
                // PropertyChanged only reports later changes, so the separator's starting
                // visibility is copied here.
                separator.IsVisible = button.IsVisible;
                view.Children.Add(separator);
            }
        }

        StackLayout GetSeparatorLine(){
            // A 1-pixel-high line with 14-unit transparent insets on both sides, the same inset as
            // the instruction label's padding.
            var view = new StackLayout () { Spacing = 0, Padding = 0, Orientation = StackOrientation.Horizontal, 
                Children = {
                    new BoxView () { Color = Color.Transparent, WidthRequest = 14 }, 
                    new BoxView () { Color = CompactStyles.Colors.MenuSeperatorLine, 
                        HorizontalOptions = LayoutOptions.FillAndExpand},
                    new BoxView () { Color = Color.Transparent, WidthRequest = 14 }
                }, 
                HeightRequest = 1 
            };
            return view;
        }

        View InitView(View menu){
            var view = new StackLayout () { Spacing = 0, Padding = 0, Orientation = StackOrientation.Horizontal};
            view.Children.Add (new ScrollView () { 
                Content = menu, 
                BackgroundColor = CompactStyles.Colors.MenuBackground, 
                HorizontalOptions= LayoutOptions.FillAndExpand
            });

            // The handle sits to the right of the scrolling menu in the horizontal stack.
            view.Children.Add (DrawerHandleObject.CreateNew ());
            view.VerticalOptions = LayoutOptions.Fill;
            view.HorizontalOptions = LayoutOptions.FillAndExpand;

            return view;
        }

        void SetupPage (View content){
            _page = new ContentPage {
                Title = "MENU",
                Padding = 0,
                Content = content,
                BackgroundColor = Xamarin.Forms.Color.Transparent,

            };
        }

        void ChangeGpsIcon(ToolbarIcons icon){
            // The image name is the enum member's name plus ".png", for example LEDGpsAcquiring
            // becomes "LEDGpsAcquiring.png"; the assignment runs on the main thread.
            Utility.InvokeOnMainThread (() => _gpsIcon.Source = icon+".png");
        }

        void ChangeConnectionIcon(ToolbarIcons icon){
            // Uses the same enum-name-to-file convention as ChangeGpsIcon.
            _gprsIcon.Source = icon+".png";
        }
        void GPSStateChanged(PositionState obj){
            // Only Obtained, Requested and Paused change the icon; any other state leaves the
            // current image in place.
            switch (obj) {
            case PositionState.Obtained:
                ChangeGpsIcon (ToolbarIcons.LEDGpsConnection);
                break;
            case PositionState.Requested:
                ChangeGpsIcon (ToolbarIcons.LEDGpsAcquiring);
                break;
            case PositionState.Paused:
                ChangeGpsIcon (ToolbarIcons.LEDGpsDisconnected);
                break;
            }
        }
        void ServerConnected(){
            ChangeConnectionIcon (ToolbarIcons.LEDGprsConnection);
        }
        void ServerConnectionLost(){
            ChangeConnectionIcon (ToolbarIcons.LEDGprsDisconnected);
        }

    }
}
