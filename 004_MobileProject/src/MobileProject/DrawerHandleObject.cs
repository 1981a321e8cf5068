/*
 * Builds a narrow vertical drawer handle with two status lights and a bracket-shaped grabber, and
 * keeps the lights in step with connection events. The private constructor creates both lights
 * red, lays out the view, then subscribes to GPS status changes and to server connect and
 * disconnect notifications from the service locator. CreateNew hands back only the root layout.
 * The instance stays reachable through the handlers it registered for as long as the notifiers
 * hold them. GPS changes are moved to the main thread before touching the light, while server
 * events set the colour on whatever thread raises them.
 */
using CompactConnectionManager;
using CompactPositionManager;
using CompactStyles;
using Xamarin.Forms;
using CompactUtilities;
using ServiceLocation;
using ServiceLocation.Services;
using Color = Xamarin.Forms.Color;

namespace MobileProject
{
	public class DrawerHandleObject
	{
		private BoxView _ledGPS;
		private BoxView _ledGPRS;
		private StackLayout _content;
		/// <summary>
		/// Field initializers run before the constructor body, so both sizes are ready when MakeLed
		/// and MakeView use them.
		/// </summary>
		int leds_height = Utility.GetHeightPixelForPecentage (5);
		int margin_top = Utility.GetHeightPixelForPecentage (2);

		private DrawerHandleObject()
		{
			// Both lights start red and only change once a matching event arrives.
			_ledGPS = MakeLed(Color.Red);
			_ledGPRS = MakeLed(Color.Red);
			// Must run after the two lights are assigned, because the layout inserts those fields
			// directly and would receive null otherwise.
			MakeView();

			// events
			var csn = ServiceLocator.ConnectionStateNotifier;
			csn.ServerConnectEventsNotifier += ServerConnected;
			csn.ServerDisconnectEventsNotifier += ServerConnectionLost;

			ServiceLocator.PositionManager.GpsStatusChanged += GPSStateChanged; 
		}
		
		public static View CreateNew()
		{
			return new DrawerHandleObject()._content;
		}

		private void MakeView()
		{
			// Bulles & leds
			var can1 = new BoxView 
			{ 
				VerticalOptions = LayoutOptions.FillAndExpand, 
				Color = Color.Transparent
			};
			// Fixed 2-unit transparent strip that pushes the light column away from the left edge.
			var can2 = new BoxView {WidthRequest = 2, Color = Color.Transparent};
			
			_content = 
			new StackLayout 
		    {
				Spacing = 0,
				Padding = 0,
				Orientation = StackOrientation.Horizontal,
				Children = 
				{
					can2
					,
					new StackLayout
					{	
						Spacing = 0,
						Padding = 0,
						VerticalOptions = LayoutOptions.Fill,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Children = 
						{
							Spacer(margin_top, Color.Transparent), 
							_ledGPS,                                     
							Spacer(2, Color.Transparent), 
							_ledGPRS,                                    
							Spacer(2, Color.Transparent), 
							MakeGrabber(),
							Spacer(2, Color.Transparent), 
							can1
						},
						WidthRequest = 10
					}
				},
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill
			};
		}

		private BoxView	Spacer(int height, Color color)
		{
			return new BoxView{HeightRequest = height, Color = color};
		}

		/// <summary>
		/// Draws a 3-row by 4-column grid, with rows weighted 25/50/25 and four equal columns. At
		/// the 50 height request the rows come out at about 12.5, 25 and 12.5. The top and bottom
		/// rows are filled across all columns, and in the middle row only the last column is
		/// filled, which leaves a bracket open to the left.
		/// </summary>
		private Grid MakeGrabber()
		{
			var c = Colors.MenuBackground; 
			var grid = new Grid
			{ 
				Padding = 0,
				RowSpacing = 0,
				ColumnSpacing = 0,
				BackgroundColor = Color.Transparent,
				RowDefinitions = 
				{
					new RowDefinition{ Height = new GridLength(25, GridUnitType.Star)}, 
					new RowDefinition{ Height = new GridLength(50, GridUnitType.Star)}, 
					new RowDefinition{ Height = new GridLength(25, GridUnitType.Star)}
				},
				ColumnDefinitions = 
				{
					new ColumnDefinition{ Width = new GridLength(25, GridUnitType.Star)}, 
					new ColumnDefinition{ Width = new GridLength(25, GridUnitType.Star)}, 
					new ColumnDefinition{ Width = new GridLength(25, GridUnitType.Star)}, 
					new ColumnDefinition{ Width = new GridLength(25, GridUnitType.Star)}
				}
			};

			grid.HeightRequest = 50;

			// Arguments are left, right, top, bottom as exclusive spans, so (0, 4, 0, 1) covers
			// all four columns of row 0.
			grid.Children.Add(new BoxView{ Color = c}, 0, 4, 0, 1); 
			grid.Children.Add(new BoxView{ Color = Color.Transparent}, 0, 1, 1, 2); 
			grid.Children.Add(new BoxView{ Color = Color.Transparent}, 1, 2, 1, 2); 
			grid.Children.Add(new BoxView{ Color = Color.Transparent}, 2, 3, 1, 2); 
			grid.Children.Add(new BoxView{ Color = c}, 3, 4, 1, 2); 
			grid.Children.Add(new BoxView{ Color = c}, 0, 4, 2, 3); 

			return grid;
		}

		private BoxView MakeLed(Color color)
		{
			return new BoxView{ HeightRequest = leds_height, Color = color };
		}

		/// <summary>
		/// Only the three listed states are mapped, so any other PositionState value leaves the
		/// light as it is. Fresh and stale coordinates both show green.
		/// </summary>
		private void GPSStateChanged(PositionState obj)
		{
			Utility.InvokeOnMainThread (() => {
			switch (obj)
			{
				case PositionState.NEVER_CONNECTED:
					_ledGPS.Color = Color.Red;
					break;
				case PositionState.CONNECTED_BUT_COORD_NOT_UPDATED:
				case PositionState.CONNECTED_WITH_FRESH_COORD:
					_ledGPS.Color = Color.Green;
					break;
				}
			});
		}

		/// <summary>
		/// Unlike the GPS handler, this does not dispatch to the main thread.
		/// </summary>
		private void ServerConnected()
		{
			_ledGPRS.Color = Color.Green;
		}

		private void ServerConnectionLost()
		{
			_ledGPRS.Color = Color.Red;
		}
	}
}
