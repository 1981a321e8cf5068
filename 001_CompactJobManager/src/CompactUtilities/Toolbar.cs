/*
 * Builds a bottom toolbar of up to five icons with Xamarin.Forms layout types. ToolbarIcon owns an
 * icon's picture box and a translated helper Label. It wraps the picture box in a framed view and
 * keeps that view's and the label's visibility in step with the picture box's IsVisible through a
 * PropertyChanged handler. Toolbar lays the icons into a five-column, two-row grid and skips null
 * slots. GetToolbarGrid then stacks a content view above the toolbar.
 */
using CompactFormatter;
using Xamarin.Forms;
using System;

namespace CompactUtilities
{
	using System.Windows.Forms;

	public class ToolbarIcon
	{
		private ToolbarIcons _type;
		private Label _helpertext;
		private Color _backgroundcolor;

		private PictureBox _pictureBox;

		public ToolbarIcon(ToolbarIcons type, string helpertext, Color backgroundcolor, PictureBox pictureBox)
		{
			this._type = type;
			this._backgroundcolor = backgroundcolor;

			this._pictureBox = pictureBox;
			// Name holds the untranslated key and Text holds its translation; the label is then
			// handed to AddControlForTranslation.
			this._helpertext = new Label
			{
				Text = Utility.Translate(helpertext),
				Name = helpertext,
				BaseFont = Utility.GetSmallFont(),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				LineBreakMode = LineBreakMode.NoWrap,
				YAlign = TextAlignment.Center,
				XAlign = TextAlignment.Center
			};

			Utility.AddControlForTranslation(_helpertext);
		}

		/// <summary>
		/// The same Label instance is returned on every call, and each call overwrites its text
		/// color, so the last color passed wins.
		/// </summary>
		public View GetHelperTextView(Color textColor)
		{
			_helpertext.TextColor = textColor;
			return _helpertext;
		}

	    public void SetVisible(bool visible)
	    {
	        // Only the picture box changes here. The label and wrapper follow only once
	        // GetIconView has attached its PropertyChanged handler.
	        this._pictureBox.IsVisible = visible;
	    }

		public View GetIconView()
		{ 
			return GetIconView(false, false);
		}

		/// <summary>
		/// Every call creates a fresh wrapper and subscribes another handler on the shared picture
		/// box, so earlier wrappers keep receiving visibility updates too.
		/// </summary>
		public View GetIconView(bool rounded, bool outlined)
		{
			View icon;

			// The resource name is the enum member's name, via string concatenation, placed
			// between the drawable prefix and ".png".
			_pictureBox.Source = Utility.GetImageSource("CompactProjects.Resources.drawable." + this._type + ".png");
			// Rounded icons nest the picture box in two frames, and the inner frame gets a silver
			// outline only when outlined is true. Plain icons use a one-cell grid with a
			// background BoxView under a frame.
			if(rounded)
			{  icon = new Frame
				{
				    Padding = 5,
					Content = new Frame
					{
						Content = _pictureBox,
						OutlineColor = (outlined) ? Color.Silver : Color.Transparent,
						BackgroundColor = _backgroundcolor,
						HasShadow = false, 
						Padding = 3
					}
				}; 
			}
			else
			{	Grid grid = new Grid
				{
				    Padding = 5,
					RowDefinitions = {new RowDefinition {Height = new GridLength(100, GridUnitType.Star)}},
					ColumnDefinitions = {new ColumnDefinition {Width = new GridLength(100, GridUnitType.Star)}}
				};
				icon = grid;
				((Grid)icon).Children.Add(new BoxView { Color = _backgroundcolor }, 0, 0);
				((Grid)icon).Children.Add
				(
					new Frame
					{
						Content = _pictureBox,
						OutlineColor = Color.Transparent,
						BackgroundColor = _backgroundcolor,
						HasShadow = false, 
						Padding = 3
					}
					, 0, 0
				);
			}

			// Visibility updates are posted through BeginInvokeOnMainThread; an exception thrown
			// while posting is logged, not rethrown.
			_pictureBox.PropertyChanged += (sender, e) =>
			{
				if(e.PropertyName == "IsVisible")
				{
					try
					{
						Utility.BeginInvokeOnMainThread(() =>
						{
							_helpertext.IsVisible = _pictureBox.IsVisible;
		    				icon.IsVisible = _pictureBox.IsVisible;
						});
					}
					catch (Exception ex)
					{ CompactLogManager.Logger.Error("GetIconView - Pb " + _pictureBox.Name + " IsVisible changed " + _pictureBox.IsVisible + " - error : " + ex); }
				}
			};

			// Sync once at build time, because the handler reacts only to later changes.
			_helpertext.IsVisible = _pictureBox.IsVisible;
			icon.IsVisible = _pictureBox.IsVisible;

			return icon;
		}
	}

	public class Toolbar
	{
		public static View GetBottomToolbar(ToolbarIcon icon1, 
			ToolbarIcon icon2, ToolbarIcon icon3, ToolbarIcon icon4, ToolbarIcon icon5)
		{
			// Defaults to showing helper text.
			return GetBottomToolbar(icon1, icon2, icon3, icon4, icon5, true);
		}
		public static View GetBottomToolbar(ToolbarIcon icon1, 
			ToolbarIcon icon2, ToolbarIcon icon3, ToolbarIcon icon4, ToolbarIcon icon5, bool showHelpertext)
		{
		    // Fills in the three colors from CompactStyles.Colors.
		    return GetBottomToolbar(icon1, icon2, icon3, icon4, icon5, showHelpertext, 
                CompactStyles.Colors.ToolbarHelperRow, CompactStyles.Colors.ToolbarHelperText, CompactStyles.Colors.ToolbarIconRow);
		}

	    /// <summary>
	    /// With helper text, the rows split 25:75 by star weight. Without it, the first row gets
	    /// weight 0 and collapses, so the icon row takes the full height. Each column has weight
	    /// 20, which gives five equal columns.
	    /// </summary>
	    public static View GetBottomToolbar(ToolbarIcon icon1, 
	        ToolbarIcon icon2, ToolbarIcon icon3, ToolbarIcon icon4, ToolbarIcon icon5,
	        bool showHelpertext, Color helperBackgroundColor, Color helperTextColor, Color iconBackgroundColor)
	    {
	        /*
			 *	ColumnDef 		20% 20% 20% 20% 20%
			 *	RowDef	25%
			 *	RowDef	75%
			 *
			 */
	        Grid grid = new Grid
	        {
	            Padding = 0,
	            RowSpacing = 0,
	            ColumnSpacing = 0,
	            RowDefinitions =
	            {
	                new RowDefinition {Height = new GridLength(showHelpertext ? 25 : 0, GridUnitType.Star)},
	                new RowDefinition {Height = new GridLength(showHelpertext ? 75 : 100, GridUnitType.Star)}
	            },
	            ColumnDefinitions =
	            {
	                new ColumnDefinition {Width = new GridLength(20, GridUnitType.Star)},
	                new ColumnDefinition {Width = new GridLength(20, GridUnitType.Star)},
	                new ColumnDefinition {Width = new GridLength(20, GridUnitType.Star)},
	                new ColumnDefinition {Width = new GridLength(20, GridUnitType.Star)},
	                new ColumnDefinition {Width = new GridLength(20, GridUnitType.Star)},
	            },
	            BackgroundColor = iconBackgroundColor,
	            HeightRequest = Utility.GetVerticalHeightPixelForPecentage(12)
	        };

	        //	helpertext background
	        grid.Children.Add(new BoxView {Color = helperBackgroundColor}, 0, 5, 0, 1);
	        //	icon background
	        grid.Children.Add(new BoxView {Color = iconBackgroundColor}, 0, 5, 1, 2);

	        // Columns 0 to 4 hold icon1 to icon5; a null icon leaves its column showing only the
	        // background BoxViews.
	        AddToolbarIcon(grid, icon1, 0, showHelpertext, helperTextColor);
	        AddToolbarIcon(grid, icon2, 1, showHelpertext, helperTextColor);
	        AddToolbarIcon(grid, icon3, 2, showHelpertext, helperTextColor);
	        AddToolbarIcon(grid, icon4, 3, showHelpertext, helperTextColor);
	        AddToolbarIcon(grid, icon5, 4, showHelpertext, helperTextColor);

	        return grid;
	    }
	    
		/// <summary>
		/// The helper text goes in row 0 and the icon in row 1 of the given column. When
		/// showHelpertext is false, the label is not added at all, matching the zero-weight row.
		/// </summary>
		private static void AddToolbarIcon(Grid grid, ToolbarIcon icon, int index, bool showHelpertext, Color helperTextColor)
		{
			if(icon != null)
			{
				if(showHelpertext)
				{
					grid.Children.Add(icon.GetHelperTextView(helperTextColor), index, 0);
				}
				// Always uses the plain grid form, never the rounded frame.
				grid.Children.Add(icon.GetIconView(), index, 1);
			}
		}

		/// <summary>
		/// The content row is the only star row and takes the remaining height. The toolbar row is
		/// Auto-sized, so it follows the toolbar's own requested height.
		/// </summary>
		public static Grid GetToolbarGrid(View content, View toolbar)
		{
			Grid grid = new Grid
			{
				Padding = 
					new Thickness(0, 3D),
				RowSpacing = 
					3D,
				RowDefinitions =
					{
						new RowDefinition {Height = new GridLength(88, GridUnitType.Star)},
						new RowDefinition {Height = new GridLength(12, GridUnitType.Auto)}
					},
				ColumnDefinitions =
					{
						new ColumnDefinition {Width = new GridLength(100, GridUnitType.Star)}
					}
			};

			grid.Children.Add(content, 0, 0);
			grid.Children.Add(toolbar, 0, 1);

			return grid;
		}
	}
}
