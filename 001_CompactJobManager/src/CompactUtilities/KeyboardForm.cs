/*
 * Shows a modal text-entry page over the application's main page and hands back the typed text
 * together with OK or Cancel. Enable must run before any ShowDialog, which otherwise throws;
 * ShowDialog then builds and pushes the page on the main thread and returns at once. Every way of
 * closing the page (the OK or Cancel icon, the Entry's return key, the back button) goes through
 * Close, which stores the text and result in static fields, pops the page and only then calls
 * onFinished. Because those fields are static, they always hold the values of the last dialog
 * closed.
 */
using System;
using System.Windows.Forms;
using Xamarin.Forms;

namespace CompactUtilities
{
    /// <summary>
    /// Modal text-entry page. ShowDialog pushes it over the main page; OK or Cancel closes it,
    /// keeps the text and the result for GetTextString and GetDialogResult, then calls back.
    /// </summary>
    public class KeyboardForm : ContentPage
    {
        public enum KeyboardType
        {
            LETTER_AND_NUMBER,
            LETTER_AND_NUMBER_AND_SYMBOL,
            NUMERIC,
            NUMBER_ONLY,
            Messenger
        }

        /// <summary>
        /// The key page a letter keyboard opens on. Xamarin.Forms cannot open a letter keyboard on
        /// its digits, so letter types always open on letters.
        /// </summary>
        public enum KeyboardDefaultType
        {
            NUMBER,
            LETTER
        }

        /// <summary>
        /// -1 marks that Enable has not run; ShowDialog only compares it with -1.
        /// </summary>
        private static int _screenScale = -1;
        /// <summary>
        /// Shared by all dialogs and overwritten by each Close, so a read made before a dialog
        /// closes returns the previous dialog's values.
        /// </summary>
        private static string _text = string.Empty;
        private static DialogResult _dialogResult = DialogResult.None;

        private readonly Xamarin.Forms.Entry _entry;
        private readonly bool _emptyReturnCancel;
        private readonly Action<DialogResult> _onFinished;

        public static void Enable(int screenScale)
        {
            _screenScale = screenScale;
        }

        public static string GetTextString()
        {
            return _text;
        }

        public static DialogResult GetDialogResult()
        {
            return _dialogResult;
        }

        public static void ShowDialog(bool password, KeyboardType type, KeyboardDefaultType defaultType, string title, string text, bool selectText, bool emptyReturnCancel, Action<DialogResult> onFinished)
        {
            // maxLength 0 means the text has no length limit.
            ShowDialog(password, type, defaultType, title, text, selectText, emptyReturnCancel, 0, onFinished);
        }

        /// <summary>
        /// A maxLength of 0 means no limit. With emptyReturnCancel, OK on an empty text gives Cancel.
        /// </summary>
        public static void ShowDialog(bool password, KeyboardType type, KeyboardDefaultType defaultType, string title, string text, bool selectText, bool emptyReturnCancel, int maxLength, Action<DialogResult> onFinished)
        {
            if (_screenScale == -1)
            {
                throw new ApplicationException("You must call KeyboardForm.Enable(int screenScale) before using the KeyboardForm.");
            }
            // The page is created and pushed on the main thread; the push is not awaited, so
            // results arrive only through onFinished.
            Device.BeginInvokeOnMainThread(() =>
            {
                // A null text becomes empty, so the selection below can read text.Length.
                var form = new KeyboardForm(password, type, title, text ?? string.Empty, selectText, emptyReturnCancel, maxLength, onFinished);
                Application.Current.MainPage.Navigation.PushModalAsync(form);
            });
        }

        private KeyboardForm(bool password, KeyboardType type, string title, string text, bool selectText, bool emptyReturnCancel, int maxLength, Action<DialogResult> onFinished)
        {
            _emptyReturnCancel = emptyReturnCancel;
            _onFinished = onFinished;
            _entry = new Xamarin.Forms.Entry { Text = text, IsPassword = password, VerticalOptions = LayoutOptions.Center };
            // NUMERIC and NUMBER_ONLY both get the numeric keyboard, Messenger gets the chat
            // keyboard, and the two letter types get the default one.
            _entry.Keyboard = (type == KeyboardType.NUMERIC || type == KeyboardType.NUMBER_ONLY) ? Keyboard.Numeric : (type == KeyboardType.Messenger ? Keyboard.Chat : Keyboard.Default);
            // A zero or negative maxLength leaves the Entry's own limit in place.
            if (maxLength > 0)
                _entry.MaxLength = maxLength;
            if (selectText)
            {
                // Typing replaces the given text.
                _entry.CursorPosition = 0;
                _entry.SelectionLength = text.Length;
            }
            // The return key on the keyboard counts as OK, the same as the OK icon.
            _entry.Completed += (sender, e) => Close(DialogResult.OK);

            var pbOk = new PictureBox();
            pbOk.Click += (sender, e) => Close(DialogResult.OK);
            var pbCancel = new PictureBox();
            pbCancel.Click += (sender, e) => Close(DialogResult.Cancel);

            // The title row takes 15 and the entry row 85 of the 100 star units of height.
            var grid = new Grid
            {
                RowSpacing = 3,
                BackgroundColor = CompactStyles.Colors.InputPanelBackground,
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(15, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(85, GridUnitType.Star) }
                }
            };
            grid.Children.Add(new Xamarin.Forms.Label { Text = title, TextColor = Xamarin.Forms.Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center }, 0, 0);
            grid.Children.Add(new Frame { Content = _entry, OutlineColor = Xamarin.Forms.Color.Silver, Padding = new Thickness(5, 0), VerticalOptions = LayoutOptions.Start }, 0, 1);

            Title = title;
            BackgroundColor = CompactStyles.Colors.VallaraGreyDark;
            Content = Toolbar.GetToolbarGrid(grid, Toolbar.GetBottomToolbar(
                new ToolbarIcon(ToolbarIcons.Ok, "tbiOk", CompactStyles.Colors.ToolbarGreenIcon, pbOk), null, null, null,
                new ToolbarIcon(ToolbarIcons.Delete, "tbiCancel", CompactStyles.Colors.ToolbarRedIcon, pbCancel)));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _entry.Focus();
        }

        /// <summary>
        /// Back acts as Cancel; returning true stops the platform from popping the page itself, so
        /// Close does the pop exactly once.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Close(DialogResult.Cancel);
            return true;
        }

        private async void Close(DialogResult result)
        {
            // The text is saved before the page is popped, and a null Entry text reads as empty.
            _text = _entry.Text ?? string.Empty;
            // For example, OK on an empty text with emptyReturnCancel stores Cancel, while OK on
            // "abc" stores OK.
            _dialogResult = (result == DialogResult.OK && _emptyReturnCancel && _text.Length == 0) ? DialogResult.Cancel : result;
            // onFinished runs only after the modal page is gone, so the callback sees the page
            // already closed.
            await Navigation.PopModalAsync();
            if (_onFinished != null)
                _onFinished(_dialogResult);
        }
    }
}
