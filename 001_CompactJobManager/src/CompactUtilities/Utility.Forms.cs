/*
 * Builds the shared data panels and keeps the extra controls that are translated with the forms.
 * AddControlForTranslation and GetControlsForTranslation share one TranslationList, both under a
 * lock on it, and the getter returns a new list. Every InitFieldPanel and InitDataPanel overload
 * ends in FillDataPanel, which lays a title, a data view and an optional button into a grid and
 * sets the panel's content and style.
 */
using Xamarin.Forms;

namespace CompactUtilities
{
    using System.Windows.Forms;

    /// <summary>
    /// Utility members over the project's System.Windows.Forms controls.
    /// </summary>
    public static partial class Utility
    {
        private static readonly TranslationList _controlsForTranslation = new TranslationList();

        /// <summary>
        /// Controls outside the forms (toolbars, drawer, licence panels) translated with them.
        /// </summary>
        private class TranslationList : IControlList
        {
            private readonly ControlCollection _controls = new ControlCollection();

            public ControlCollection Controls { get { return _controls; } }
        }

        public static void AddControlForTranslation(ITranslatableControl control)
        {
            // Registration and copying lock the same list object, so a registration never runs
            // during a copy.
            lock (_controlsForTranslation)
            {
                _controlsForTranslation.Controls.Add(control);
            }
        }

        /// <summary>
        /// A copy of the registered controls, safe to walk while others register.
        /// </summary>
        public static IControlList GetControlsForTranslation()
        {
            var copy = new TranslationList();
            lock (_controlsForTranslation)
            {
                // Callers walk the copy, so controls registered after this point do not change the
                // list they are walking.
                copy.Controls.AddRange(_controlsForTranslation.Controls);
            }
            return copy;
        }

        /// <summary>
        /// Titled text field with its keyboard button, filled into the given panel.
        /// </summary>
        public static Panel InitFieldPanel(Panel panel, Xamarin.Forms.Label title, Xamarin.Forms.Button keyboardButton, TextBox textBox)
        {
            // GetKeyboardButton clears the button text and sets the keyboard icon, so the button
            // passed in is itself changed.
            return FillDataPanel(panel, title, textBox.TextView, GetKeyboardButton(keyboardButton), false);
        }

        public static Panel InitFieldPanel(Xamarin.Forms.Label title, Xamarin.Forms.Button keyboardButton, TextBox textBox)
        {
            return InitFieldPanel(new Panel(), title, keyboardButton, textBox);
        }

        public static Panel InitFieldPanel(Xamarin.Forms.Label title, TextBox textBox)
        {
            return InitFieldPanel(title, textBox, false);
        }

        /// <param name="horizontal">title beside the field instead of above it</param>
        public static Panel InitFieldPanel(Xamarin.Forms.Label title, TextBox textBox, bool horizontal)
        {
            return FillDataPanel(new Panel(), title, textBox.TextView, null, horizontal);
        }

        /// <param name="horizontal">title beside the data instead of above it</param>
        public static Panel InitDataPanel(Xamarin.Forms.Label title, View data, bool horizontal)
        {
            return FillDataPanel(new Panel(), title, data, null, horizontal);
        }

        private static Panel FillDataPanel(Panel panel, Xamarin.Forms.Label title, View data, View button, bool horizontal)
        {
            var grid = new Grid { RowSpacing = 3, ColumnSpacing = 3 };
            // Star widths share the width by ratio: horizontal with a button gives 40*, 80*, 20*,
            // so the title takes 40/140 of the width, the data 80/140 and the button 20/140.
            if (horizontal)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            }
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            if (button != null)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            }

            // Horizontal puts the title and data on row 0 in columns 0 and 1; vertical puts the
            // title on row 0 and the data on row 1, column 0, with the button to its right.
            int dataColumn = horizontal ? 1 : 0;
            int dataRow = horizontal ? 0 : 1;
            if (horizontal)
            {
                grid.Children.Add(SetupDataTitle(title), 0, 0);
            }
            else
            {
                // The title spans from column 0 up to the column count, so every column must
                // already be defined here; with a button it covers both columns above the data and
                // button.
                grid.Children.Add(SetupDataTitle(title), 0, grid.ColumnDefinitions.Count, 0, 1);
            }
            grid.Children.Add(data, dataColumn, dataRow);
            if (button != null)
            {
                grid.Children.Add(button, dataColumn + 1, dataRow);
            }

            // A panel passed in has any earlier content replaced by the grid.
            panel.Content = grid;
            panel.BackgroundColor = CompactStyles.Colors.DataDetails;
            panel.Padding = 5;
            return panel;
        }
    }
}
