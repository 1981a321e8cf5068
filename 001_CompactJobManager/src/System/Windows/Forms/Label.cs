/*
 * Label for form code with WinForms-style members, plus an Android renderer that formats its text
 * itself. The renderer subscribes once to the label's SizeRequested, which fires before each
 * measure, and rebuilds the native text from FormattedText or Text with the element's font and
 * colour. Name, Tag, colours, Font and TextAlign are only stored.
 */
using System.Drawing;
using System.Windows.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Font = System.Drawing.Font;
using Color = System.Drawing.Color;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;

namespace System.Windows.Forms
{
    /// <summary>
    /// Assumes the element is this namespace's Label, since it subscribes to that type's
    /// SizeRequested.
    /// </summary>
    public class LabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        /// <summary>
        /// flag pour contrôler les paramétrage de base de mon Label
        /// </summary>
        private bool _inititialized;

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            if (this.Control != null)
            {
                // Subscribes once per renderer instance.
                if (!this._inititialized)
                {
                    var lb = this.Element as Label;
                    lb.SizeRequested += (sender, arg) =>
                    {
                        this.ForceUpdateText();
                    };
                    this._inititialized = true;
                }
            }
        }

        private void ForceUpdateText()
        {
            // FormattedText wins when set. Otherwise Text is converted to a formatted string and
            // turned into attributed text with the element's Font and TextColor.
            var f = this.Element.FormattedText ?? this.Element.Text;
            this.Control.TextFormatted = f.ToAttributed(this.Element.Font, this.Element.TextColor, this.Control);
        }
    }

    /// <summary>
    /// The label's WinForms-style properties keep values only; what is drawn comes from Text,
    /// TextColor and BaseFont.
    /// </summary>
    public class Label : Xamarin.Forms.Label, ITranslatableControl
    {
        public EventHandler SizeRequested;

        /// <summary>
        /// TabIndex pour la compatibilité avec datalogic
        /// </summary>
        public int TabIndex;

        private string _name;
        private Color _backColor = Color.Black;
        private Color _forceColor = Color.Black;
        private object _tag = "";
        private Font _font = new Font("", 10.0F, FontStyle.Bold);
        private ContentAlignment _textAlign = ContentAlignment.TopLeft;

        /// <summary>
        /// Starting Text at an empty string gives ForceUpdateText a non-null value even before any
        /// text is assigned.
        /// </summary>
        public Label()
        {
            this.Text = "";
            this.TextColor = CompactStyles.Colors.DataTitleText;
        }

        /// <summary>
        /// Fires before base measurement so the renderer's text rebuild comes first.
        /// </summary>
        protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint)
        {
            if (this.SizeRequested != null)
            {
                this.SizeRequested(this, EventArgs.Empty);
            }
            return base.OnSizeRequest(widthConstraint, heightConstraint);
        }

        /// <summary>
        /// Exposes the Forms font, which the System.Drawing Font property below hides.
        /// </summary>
        public Xamarin.Forms.Font BaseFont
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        public bool Visible
        {
            get { return this.IsVisible; }
            set { this.IsVisible = value; }
        }
     
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }


        public object Tag
        {
            set { _tag = value; }
            get { return _tag; }
        }

        public Color ForeColor
        {
            get { return _forceColor; }
            set { _forceColor = value; }
        }

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        public Size Size
        {
            get { return new Size(); }
            set { return; }
        }

        public Point Location
        {
            get { return new Point(); }
            set { return; }
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// Stored only; nothing shown here applies it to the rendered text.
        /// </summary>
        public ContentAlignment TextAlign
        {
            get { return _textAlign; }
            set { _textAlign = value; }
        }

        #region ITranslatableControl Members

        /// <summary>
        /// Write-only translation hook that sets the displayed text.
        /// </summary>
        string ITranslatableControl.Text
        {
            set { this.Text = value;  }
        }

        #endregion
    }
}
