/*
 * Builds a screen where the user types extra text and, when the picture limit is positive, manages
 * a grid of picture thumbnails with toolbar icons to take, view and delete pictures. The
 * constructor sets _canTakePictures first, because InitializeGlobalComponents and CreateView only
 * build the picture icons, dictionary and grid when it is true. Thumbnails added by
 * SetPictureThumbnail are recorded in _linkThumbPics as thumbnail path to full-size path. Tapping
 * a thumbnail stores it in _selectedPicture, which ViewPicture and DeletePicture then look up.
 * Back, forward, camera and delete actions are raised as events for the owner to handle.
 */
using JsonLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xamarin.Forms;
using XPFCore;
using XPFCore.Media;
using XPFAndroidModules.ControlAdapters;
using CrossPlatformModule.Controls;
using ModuleLib.Modules;
using ServiceLocation;
using CompactUtilities;
using Label = System.Windows.Forms.Label;

namespace XPFAndroidModules
{
    public class AddInfoModuleView : ModuleViewBase, IAddInfoModuleView
    {
        private const int PICTURES_PER_ROW = 3; //Якщо міняти, тоді треба переробляти створення матриці на екрані
        bool _canTakePictures;
        private TextBox _tbAddInfo;
        private TextBox _lHelpTextHint;
        private ToolbarIcon _tbiCamera;
        private ToolbarIcon _tbiViewPicture;
        private ToolbarIcon _tbiDeletePicture;
        private Grid _picturesSection;
        private PictureBox _selectedPicture;
        private Dictionary<string, string> _linkThumbPics;

        private Label _lTitle;

        public AddInfoModuleView(int maxPicsToShow)
        {
            // A limit of zero or less turns off every picture feature for the life of this view.
            _canTakePictures = maxPicsToShow > 0;
            // Must run before CreateView, which styles and places the text boxes and label created
            // here.
            InitializeGlobalComponents();
            this.Panel.Content = CreateView(maxPicsToShow);
        }


        private View CreateView(int maxPicsToShow)
        {
            PictureBox picBack = new PictureBox()
            {
                Click = delegate
                {
                    // Going back clears the title, the typed text and all thumbnails before the
                    // owner is told.
                    Reset();
                    if (OnBack != null)
                        OnBack();
                }
            };

            PictureBox picForward = new PictureBox()
            {
                Click = delegate
                {
                    if (OnForward != null)
                        OnForward();
                }
            };

            StackLayout classicView = new StackLayout()
                                      {
                                          HorizontalOptions = LayoutOptions.CenterAndExpand,
                                          VerticalOptions = LayoutOptions.StartAndExpand
                                      };

            StackLayout auxStackLayout;

            if (_canTakePictures)
            {
                // Row count is the ceiling of maxPicsToShow / 3; for example, 7 pictures gives 7 /
                // 3 = 2 with 1 left over, so 3 rows.
                int rowsNum = maxPicsToShow / PICTURES_PER_ROW;
                int left = maxPicsToShow % PICTURES_PER_ROW;

                if (left > 0)
                    rowsNum++;

                RowDefinitionCollection rows = new RowDefinitionCollection();
                // Every row gets the same star height, so rows share the grid height evenly.
                for (; rowsNum != 0; rowsNum--)
                    rows.Add(new RowDefinition() { Height = new GridLength(5, GridUnitType.Star) });

                ColumnDefinitionCollection columns = new ColumnDefinitionCollection();
                for (int i = 0; i < PICTURES_PER_ROW; i++)
                    columns.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                // The height request is multiplied by the row count, so the grid grows by one
                // fixed step per row.
                _picturesSection = new Grid
                {
                    ColumnDefinitions = columns,
                    RowDefinitions = rows,
                    HeightRequest = (Utility.GetHeightPixelForPecentage(15) * rows.Count),
                    WidthRequest = (Utility.GetWidthPixelForPercentage(90)),
                    Padding = 10,
                    ColumnSpacing = 5,
                    RowSpacing = 5
                };
                // This overrides the Padding of 10 set just above, so the effective padding is 5.
                _picturesSection.Padding = 5;
            }

            _lHelpTextHint.BackgroundColor = CompactStyles.Colors.DataDetails;
            _lHelpTextHint.TextView.HorizontalOptions = LayoutOptions.CenterAndExpand;
            _tbAddInfo.BackgroundColor = CompactStyles.Colors.VallaraBlueDarker;
            _tbAddInfo.TextView.HeightRequest = Utility.GetHeightPixelForPecentage(20);
            _tbAddInfo.TextView.WidthRequest = Utility.GetWidthPixelForPercentage(90);

            auxStackLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            auxStackLayout.Children.Add(_lHelpTextHint.TextView);

            classicView.Children.Add(auxStackLayout);
            classicView.Children.Add(_tbAddInfo.TextView);

            if (_canTakePictures)
                classicView.Children.Add(_picturesSection);

            // With pictures off, null is passed for the view, camera and delete toolbar slots.
            return ViewHelper.GetClassicView(classicView, _lTitle, ViewHelper.MakeBackBtn(picBack), _canTakePictures ? _tbiViewPicture : null, _canTakePictures ? _tbiCamera : null, _canTakePictures ? _tbiDeletePicture : null, ViewHelper.MakeFwdBtn(picForward));
        }

        private void InitializeGlobalComponents()
        {
            _lTitle = new Label()
            {
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            _tbAddInfo = new TextBox()
            {
                Multiline = true
            };

            _lHelpTextHint = new TextBox();

            // When pictures are off, the icons and _linkThumbPics stay null, which is why other
            // members check _canTakePictures or null first.
            if (_canTakePictures)
            {
                PictureBox addPictureButton = new PictureBox
                {
                    Click = delegate
                    {
                        OnPictureButtonClicked();
                    }
                };

                _tbiCamera = new ToolbarIcon(ToolbarIcons.Diafragm, "tbiCamera", CompactStyles.Colors.ToolbarGreyIcon, addPictureButton);

                PictureBox viewPictureButton = new PictureBox();
                PictureBox deletePictureButton = new PictureBox();

                viewPictureButton.Click += ViewPicture;
                deletePictureButton.Click += DeletePicture;

                _tbiViewPicture = new ToolbarIcon(ToolbarIcons.Info, "tbiViewPicture", CompactStyles.Colors.ToolbarGreyIcon, viewPictureButton);
                _tbiDeletePicture = new ToolbarIcon(ToolbarIcons.Trash, "tbiDeletePicture", CompactStyles.Colors.ToolbarGreyIcon, deletePictureButton);

                // View and delete stay hidden until Pictures_Click selects a thumbnail.
                _tbiDeletePicture.SetVisible(false);
                _tbiViewPicture.SetVisible(false);
                _linkThumbPics = new Dictionary<string, string>();
            }

            _lHelpTextHint.ReadOnly = true;
            _lHelpTextHint.Name = "lHelpTextHint";

        }

        #region IAddInfoModuleView implementation

        public event Action OnForward;

        public event Action OnBack;

        public event Action OnPictureButtonClicked;
        public event Action<string> OnPictureDeleteClicked;
        

        /// <summary>
        /// _tbiCamera is null when pictures are off, so the call is skipped then.
        /// </summary>
        void IAddInfoModuleView.PicBtnVisible(bool yesNo)
        {
            if (_tbiCamera != null)
                _tbiCamera.SetVisible(yesNo);
        }

        void IAddInfoModuleView.SetInfoText(string hint)
        {
            _lHelpTextHint.Text = hint;
        }

        string IAddInfoModuleView.UserInput
        {
            get
            {
                return _tbAddInfo.Text;
            }

            set
            {
                _tbAddInfo.Text = value;
            }
        }

        private void Reset(string title = "")
        {
            ((IAddInfoModuleView)this).ResetView(title);
        }

        /// <summary>
        /// Clears the selection but leaves the view and delete icons as they are; HideButtons hides
        /// them.
        /// </summary>
        void IAddInfoModuleView.ResetView(string title)
        {
            _lTitle.Text = title;
            _tbAddInfo.Text = "";
            _selectedPicture = null;

            if (_canTakePictures)
            {
                _picturesSection.Children.Clear();
                _linkThumbPics.Clear();
            }
        }

        void IAddInfoModuleView.HideButtons()
        {
            if (_canTakePictures)
            {
                _tbiDeletePicture.SetVisible(false);
                _tbiViewPicture.SetVisible(false);
            }
        }

        /// <summary>
        /// position is 1-based; for example, position 5 becomes column index 1 in row 1 after
        /// ComputePositionInGrid. The call does nothing when pictures are off.
        /// </summary>
        void IAddInfoModuleView.SetPictureThumbnail(XPFImageFile image, int position)
        {
            if (_canTakePictures)
            {
                var pictureBox = new PictureBox();
                pictureBox.SetSourceWithPath(image.ThumbnailPath);

                int rowIndex = 0;
                if (_linkThumbPics == null)
                    _linkThumbPics = new Dictionary<string, string>();
                // Keyed by thumbnail path so later lookups from the tapped PictureBox's Path find
                // the full-size file.
                _linkThumbPics[image.ThumbnailPath] = image.AbsolutePath;

                pictureBox.Click += Pictures_Click;

                ComputePositionInGrid(ref position, ref rowIndex);
                _picturesSection.Children.Add(pictureBox, position - 1, rowIndex);
            }
        }

        private void Pictures_Click(object sender, EventArgs e)
        {
            // Every thumbnail is reset to transparent first, so only the tapped one shows the
            // white highlight.
            _selectedPicture = sender as PictureBox;
            foreach (var v in _picturesSection.Children)
                v.BackgroundColor = Color.Transparent;
            _selectedPicture.BackgroundColor = Color.White;
            _tbiDeletePicture.SetVisible(true);
            _tbiViewPicture.SetVisible(true);
        }

        private static void ComputePositionInGrid(ref int position, ref int rowIndex)
        {
            // Subtracts 3 per row; for example, position 7 becomes 4 with row 1, then 1 with row
            // 2.
            while (position > PICTURES_PER_ROW)
            {
                position -= PICTURES_PER_ROW;
                rowIndex++;
            }
        }

        void DeletePicture(object sender, EventArgs e)
        {
            string path;
            // Acts only when a selected thumbnail's Path is a key in _linkThumbPics; otherwise the
            // tap does nothing.
            if (_canTakePictures && _selectedPicture != null && _linkThumbPics.TryGetValue(_selectedPicture.Path, out path))
            {
                // The subscriber receives the full-size path before either file is deleted from
                // disk.
                var handler = OnPictureDeleteClicked;
                if (handler != null)
                    handler(path);
                _picturesSection.Children.Remove(_selectedPicture);
                // Both the full-size file and its thumbnail are removed from disk.
                CompactUtilities.FileHelper.ForceDelete(path);
                CompactUtilities.FileHelper.ForceDelete(_selectedPicture.Path);
                _linkThumbPics.Remove(_selectedPicture.Path);
                _selectedPicture = null;
                // Relays out the remaining thumbnails so they close the gap left by the removed
                // one.
                DrawGrid();
            }
        }

        private void DrawGrid()
        {
            int positionInView = 1;

            _picturesSection.Children.Clear();

            // Positions are numbered 1, 2, 3 in the dictionary's enumeration order, and each
            // thumbnail gets a new PictureBox with its click handler wired again.
            foreach (var thumb in _linkThumbPics)
            {
                var pictureBox = new PictureBox();
                pictureBox.SetSourceWithPath(thumb.Key);
                int rowIndex = 0;
                pictureBox.Click += Pictures_Click;

                var imgPosition = positionInView;
                ComputePositionInGrid(ref imgPosition, ref rowIndex);
                _picturesSection.Children.Add(pictureBox, imgPosition - 1, rowIndex);
                positionInView++;
            }
        }

        private void ViewPicture(object sender, EventArgs e)
        {
            string path;
            if (_canTakePictures && _selectedPicture != null && _linkThumbPics.TryGetValue(_selectedPicture.Path, out path))
            {
                // Opens the full-size path mapped from the thumbnail, not the thumbnail itself.
                ServiceLocator.Camera.ShowPicture(path);
            }
        }

        #endregion

    }
}
