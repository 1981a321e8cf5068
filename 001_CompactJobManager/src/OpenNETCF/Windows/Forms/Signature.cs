using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace OpenNETCF.Windows.Forms
{
	/// <summary>
	/// Signature pad: each stroke is a polyline. The signature string holds the strokes separated
	/// by ';', each a list of "x,y" points separated by spaces; a blank pad gives "".
	/// </summary>
	public class Signature : ContentView, ITranslatableControl
	{
		private readonly Grid _canvas = new Grid { BackgroundColor = Xamarin.Forms.Color.White };

		public Signature()
		{
			Content = _canvas;
		}

		public string Name { get; set; }
		public string Text { get; set; }
		public int TabIndex { get; set; }
		public System.Drawing.Image BackgroundImage { get; set; }
		public System.Drawing.Size Size { get { return new System.Drawing.Size(); } set { } }
		public System.Drawing.Point Location { get { return new System.Drawing.Point(); } set { } }

		public bool IsBlank { get { return _canvas.Children.Count == 0; } }

		/// <summary>
		/// The platform's touch handler feeds the pen here: newStroke on pen down, then each move.
		/// </summary>
		public void AddPoint(int x, int y, bool newStroke)
		{
			if (newStroke || IsBlank)
				_canvas.Children.Add(new Polyline { Stroke = Brush.Black, StrokeThickness = 2 });
			((Polyline)_canvas.Children[_canvas.Children.Count - 1]).Points.Add(new Xamarin.Forms.Point(x, y));
		}

		/// <summary>
		/// The pad redraws itself as strokes go, so refresh changes nothing here.
		/// </summary>
		public void Clear(bool refresh = true)
		{
			_canvas.Children.Clear();
		}

		public string GetSignatureString()
		{
			return string.Join(";", _canvas.Children.Cast<Polyline>().Select(stroke =>
				string.Join(" ", stroke.Points.Select(p => ((int)p.X).ToString(CultureInfo.InvariantCulture) + "," + ((int)p.Y).ToString(CultureInfo.InvariantCulture)))));
		}

		public void LoadSignatureString(string signature)
		{
			Clear();
			if (string.IsNullOrEmpty(signature))
				return;
			foreach (string stroke in signature.Split(';'))
			{
				bool newStroke = true;
				foreach (string point in stroke.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] xy = point.Split(',');
					AddPoint(int.Parse(xy[0], CultureInfo.InvariantCulture), int.Parse(xy[1], CultureInfo.InvariantCulture), newStroke);
					newStroke = false;
				}
			}
		}
	}
}
