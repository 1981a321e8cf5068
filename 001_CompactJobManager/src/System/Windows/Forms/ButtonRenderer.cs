/*
 * Draws the WinForms-style Button on Android. On its first attach, a renderer installs a shared
 * native click listener and a size hook that copies Element.Text into the native view. Every
 * attach reapplies padding and text gravity. A native click is mapped back to its renderer through
 * the view's Tag, runs the button's OnClick path and then refreshes the text.
 */
using System;
using Android.Widget;
using Android.Content;
using Xamarin.Forms.Platform.Android;
using Button = Xamarin.Forms.Button;
using Xamarin.Forms;
using Android.Views;

namespace System.Windows.Forms
{
    public class ButtonRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        /// <summary>
        /// flag pour contrôler les paramétrage de base de mon bouton
        /// </summary>
        private bool _inititialized;

        /// <summary>
        /// Runs on every attach; the listener and SizeRequested subscription are added only on the
        /// renderer's first attach, while padding and gravity are reapplied each time.
        /// </summary>
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            if (this.Control != null && e.NewElement != null)
            {
                var tb = this.Control;
                var b = this.Element as Button;
                if (!this._inititialized)
                {
                    tb.SetOnClickListener(ButtonClickListener.Instance.Value);
                    b.SizeRequested += (sender, arg) =>
                    {
                        this.ForceUpdateText();
                    };
                    this._inititialized = true;
                }

                // on prend en compte la Padding du XamarinForm
                if (b.Padding != 0)
                {
                    // Example: Padding 8 gives 8 pixels on all four sides and ignores the side
                    // values; with Padding 0 the sides are used, and each defaults to 0.
                    tb.SetPadding(b.Padding, b.Padding, b.Padding, b.Padding);
                }
                else
                {
                    tb.SetPadding(b.PaddingLeft, b.PaddingTop, b.PaddingRight, b.PaddingBottom);
                }
                this.UpdateGravity();
            }
        }

        /// <summary>
        /// Center centres both ways, while Left and Right also centre vertically; any other value
        /// leaves the gravity unchanged.
        /// </summary>
        private void UpdateGravity()
        {
            var textAlign = ((Button)this.Element).TextAlign;
            switch (textAlign)
            {
                case HorizontalAlignment.Center:
                    this.Control.Gravity = GravityFlags.Center;
                    break;
                case HorizontalAlignment.Left:
                    this.Control.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                    break;
                case HorizontalAlignment.Right:
                    this.Control.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                    break;
            }
        }

        /// <summary>
        /// Copies the element's text straight into the native view.
        /// </summary>
        private void ForceUpdateText()
        {
            this.Control.Text = this.Element.Text;
        }

        void HandleClick(object sender, EventArgs e)
        {
            this.ForceUpdateText();
        }

        /// <summary>
        /// One shared, stateless instance serves every button; it finds the right renderer on each
        /// click.
        /// </summary>
        class ButtonClickListener : Java.Lang.Object, Android.Views.View.IOnClickListener
        {
            public static readonly Lazy<ButtonClickListener> Instance = new Lazy<ButtonClickListener>(() => { return new ButtonClickListener(); });

            public void OnClick(Android.Views.View v)
            {
                // A click whose view Tag does not hold a ButtonRenderer is ignored.
                var renderer = v.Tag as ButtonRenderer;
                if (renderer != null)
                {
                    (renderer.Element as Button).SendClicked();
                    // Runs after SendClicked, so text changed by a Click handler or Command shows
                    // at once.
                    renderer.ForceUpdateText();
                }
            }
        }
    }
}
