/*
 * Wraps the Xamarin.Forms button in a WinForms-style API so form code can set Name, Tag, Visible,
 * Enabled, Font, colours and a Click handler. Clicks arrive either from the Forms Clicked event or
 * from ButtonRenderer's Android listener through SendClicked, and both end in OnClick. OnClick
 * runs the bound Command and then Click. ButtonRenderer reads the padding properties and TextAlign
 * when the element is attached. SizeRequested lets that renderer copy the text into the native
 * view before each measure.
 */
using System;
using Xamarin.Forms;
using Button = Xamarin.Forms.Button;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
using Color = System.Drawing.Color;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;

namespace System.Windows.Forms
{
    public class Button : Xamarin.Forms.Button, ITranslatableControl
    {
        /// <summary>
        /// un event levé lors du clic sur le bouton
        /// </summary>
        public EventHandler Click;

        /// <summary>
        /// un event levé lors d'une demande de taille du bouton
        /// </summary>
        public EventHandler SizeRequested;

        /// <summary>
        /// Bindable ints that default to 0 and are read by ButtonRenderer. A non-zero Padding
        /// overrides the four side values, which Android's SetPadding takes as pixels.
        /// </summary>
        public static readonly BindableProperty _paddingProperty = BindableProperty.Create<Button, int>(p => p.Padding, 0);
        public static readonly BindableProperty _paddingLeftProperty = BindableProperty.Create<Button, int>(p => p.PaddingLeft, 0);
        public static readonly BindableProperty _paddingRightProperty = BindableProperty.Create<Button, int>(p => p.PaddingRight, 0);
        public static readonly BindableProperty _paddingBottomProperty = BindableProperty.Create<Button, int>(p => p.PaddingBottom, 0);
        public static readonly BindableProperty _paddingTopProperty = BindableProperty.Create<Button, int>(p => p.PaddingTop, 0);
        
        /// <summary>
        /// Read only by ButtonRenderer.UpdateGravity when the element is attached, so it must be
        /// set before the button is rendered.
        /// </summary>
        private HorizontalAlignment _textAlign = HorizontalAlignment.Center;

        /// <summary>
        /// Routes the Forms Clicked event into OnClick; the colours set here are the ones actually
        /// drawn.
        /// </summary>
        public Button()
        {
            this.Clicked += this.OnClick;
            this.TextColor = CompactStyles.Colors.DataTitleText;
            this.BackgroundColor = CompactStyles.Colors.VallaraGrey;
        }

        /// <summary>
        /// Gives access to the Forms font, because the Font property below hides it with a
        /// System.Drawing font.
        /// </summary>
        public Xamarin.Forms.Font BaseFont
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        public int Padding
        {
            get { return (int)GetValue(_paddingProperty); }
            set { SetValue(_paddingProperty, value); }
        }

        public int PaddingLeft
        {
            get { return (int)GetValue(_paddingLeftProperty); }
            set { SetValue(_paddingLeftProperty, value); }
        }

        public int PaddingRight
        {
            get { return (int)GetValue(_paddingRightProperty); }
            set { SetValue(_paddingRightProperty, value); }
        }

        public int PaddingBottom
        {
            get { return (int)GetValue(_paddingBottomProperty); }
            set { SetValue(_paddingBottomProperty, value); }
        }

        public int PaddingTop
        {
            get { return (int)GetValue(_paddingTopProperty); }
            set { SetValue(_paddingTopProperty, value); }
        }

        public HorizontalAlignment TextAlign
        {
            get { return _textAlign; }
            set { _textAlign = value; }
        }

        /// <summary>
        /// Raises SizeRequested before the base measurement, so the renderer's text refresh comes
        /// before sizing.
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
        /// Entry point for ButtonRenderer's native click listener, which gives no sender of its
        /// own.
        /// </summary>
        internal void SendClicked()
        {
            OnClick(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs Command with CommandParameter first, then Click with the original sender; each is
        /// skipped when null.
        /// </summary>
        public void OnClick(object sender, EventArgs e)
        {
            var command = this.Command;

            if (command != null)
            {
                command.Execute(this.CommandParameter);
            }

            if (this.Click != null)
            {
                this.Click(sender, e);
            }
        }

        private string _name;

        public string Name
        {
            set { _name = value;  }
            get { return _name; }
        }


        public int ImageIndex;
        public int TabIndex;


        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        private object _tag = "";

        public object Tag
        {
            set { _tag = value;  }
            get { return _tag; }
        }

        public bool Visible
        {
            get { return this.IsVisible; }
            set { this.IsVisible = value; }
        }
      
        /// <summary>
        /// BackColor and ForeColor are stored only; the colours drawn come from BackgroundColor and
        /// TextColor.
        /// </summary>
        private Color _backColor = Color.Black;
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        private Color _forceColor = Color.Black;
        public Color ForeColor
        {
            get { return _forceColor; }
            set { _forceColor = value; }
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

        public bool Enabled
        {
            get { return this.IsEnabled; }
            set { this.IsEnabled = value; }
        }

        /// <summary>
        /// Stored only; the rendered font is reached through BaseFont.
        /// </summary>
        Font _font = new Font("", 10.0F, FontStyle.Bold);
        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public void BringToFront()
        {
            return;
        }                                

        #region ITranslatableControl Members

        /// <summary>
        /// Write-only translation hook that sets the displayed text.
        /// </summary>
        string ITranslatableControl.Text
        {
            set { base.Text = value;  }
        }

        #endregion
    }
}
