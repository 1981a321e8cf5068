/*
 * Builds a progress bar from Xamarin.Forms views: a bordered frame around a two-column grid, with
 * a box filling the first column and a label laid over both. Setters for value, maximum and text
 * mode call UpdateBar, which resizes the columns and rewrites the label; colour setters push
 * straight to the matching view.
 */
using System;
using System.Windows.Forms;
using Xamarin.Forms;
using Color = System.Drawing.Color;

namespace OpenNETCF.Windows.Forms
{
	/// <summary>
	/// Horizontal bar filled to Value out of Maximum, with the percentage or the value written
	/// over it.
	/// </summary>
	public class ProgressBar2 : ContentView, ITranslatableControl
	{
		private readonly Frame _frame = new Frame { Padding = 1, HasShadow = false };
		private readonly Grid _grid = new Grid { ColumnSpacing = 0, ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition() } };
		private readonly BoxView _bar = new BoxView();
		private readonly Xamarin.Forms.Label _text = new Xamarin.Forms.Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
		private int _value;
		private int _maximum = 100;
		private bool _showPercentValueText;
		private bool _showValueText;
		private Color _backColor;
		private Color _barColor;
		private Color _borderColor;

		public ProgressBar2()
		{
			_grid.Children.Add(_bar, 0, 0);
			// Spans columns 0 and 1 of row 0, so the text is centred over the whole bar rather
			// than only over the filled part.
			_grid.Children.Add(_text, 0, 2, 0, 1);
			_frame.Content = _grid;
			Content = _frame;
			// Lays out the initial state: value 0 of 100 gives columns 0* and 100*, an empty bar.
			UpdateBar();
		}

		public string Name { get; set; }
		public string Text { get; set; }
		public int TabIndex { get; set; }
		public int Step { get; set; } = 10;
		public Color BarGradientColor { get; set; }
		public System.Drawing.Size Size { get { return new System.Drawing.Size(); } set { } }
		public System.Drawing.Point Location { get { return new System.Drawing.Point(); } set { } }

		public int Value { get { return _value; } set { _value = value; UpdateBar(); } }
		public int Maximum { get { return _maximum; } set { _maximum = value; UpdateBar(); } }
		public bool ShowPercentValueText { get { return _showPercentValueText; } set { _showPercentValueText = value; UpdateBar(); } }
		public bool ShowValueText { get { return _showValueText; } set { _showValueText = value; UpdateBar(); } }
		public Color BackColor { get { return _backColor; } set { _backColor = value; _grid.BackgroundColor = value.ToFormsColor(); } }
		public Color BarColor { get { return _barColor; } set { _barColor = value; _bar.Color = value.ToFormsColor(); } }
		public Color BorderColor { get { return _borderColor; } set { _borderColor = value; _frame.BorderColor = value.ToFormsColor(); } }

		/// <summary>
		/// The bar and the rest share the width as star columns; a value out of 0..Maximum is shown
		/// at the nearest end.
		/// </summary>
		private void UpdateBar()
		{
			// A negative Maximum counts as 0.
			int max = Math.Max(_maximum, 0);
			int value = Math.Max(0, Math.Min(_value, max));
			_grid.ColumnDefinitions[0].Width = new GridLength(value, GridUnitType.Star);
			_grid.ColumnDefinitions[1].Width = new GridLength(max - value, GridUnitType.Star);
			// Integer percent rounds down: 33 of 40 gives 3300 / 40 = 82%; Maximum 0 shows 0%
			// instead of dividing by zero; the percent text wins when both flags are set.
			_text.Text = _showPercentValueText ? (max > 0 ? value * 100 / max : 0) + "%" : _showValueText ? value.ToString() : "";
		}
	}
}
