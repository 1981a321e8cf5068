/*
 * Android renderer for the project's Entry, plus the Entry element it draws. Each attach sets
 * fixed padding and a highlighted background. On its first attach the renderer hooks focus, so
 * that gaining focus merges the element's AdditionalInputType flags into the native input type and
 * opens the soft keyboard.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Android.Text.Method;
using CompactUtilities;
using Android.Views;

namespace System.Windows.Forms
{
    public class EntryRenderer : Xamarin.Forms.Platform.Android.EntryRenderer
    {
        /// <summary>
        /// flag pour contrôler les paramétrage de base de mon TextBox
        /// </summary>
        private bool _inititialized;

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
            if (this.Control != null)
            {
                // Fixed pixel padding of 40 left and right and 10 at the bottom, reapplied with
                // the background on every attach.
                this.Control.SetPadding(40, 0, 40, 10);
                this.Control.SetBackgroundResource(CompactProjects.Resource.Drawable.entry_background_highlighted);

                // The focus handler is added only once per renderer and keeps using the element
                // from that first attach.
                if (!this._inititialized)
                {
                    // Activation du clavier lors d'un getfocus
                    this.Control.FocusChange += (object sender, Android.Views.View.FocusChangeEventArgs evt) =>
                                                {
                                                    if (evt.HasFocus)
                                                    {                                   
                                                        EntryEditText control = this.Control;
                                                        var additionnalOption = ((Entry)e.NewElement).AdditionalInputType;
                                                        // Masking out MaskClass keeps only variation and
                                                        // flag bits, so the native class stays. Example:
                                                        // ClassText | TextFlagCapCharacters adds just the
                                                        // CapCharacters flag. The default ClassText adds
                                                        // nothing. ORing again on each focus is harmless.
                                                        control.InputType = control.InputType | (additionnalOption & ~Android.Text.InputTypes.MaskClass);
                                                        CompactUtilities.Utility.ShowSoftKeyboard(this.Control);
                                                    }
                                                };
                    this._inititialized = true;
             
                }                
            }
        }
    }

    public class Entry : Xamarin.Forms.Entry
    {
        /// <summary>
        /// ClassText masks to no extra bits, so by default the input type is left as is.
        /// </summary>
        private Android.Text.InputTypes _additionalInputType = Android.Text.InputTypes.ClassText;

        public Entry()
            :base()
        {
            this.TextColor = CompactStyles.Colors.DataTitleText;
        }
        
        /// <summary>
        /// Propriété permettant d'ajouter des règles d'inputType personalisées
        /// </summary>
        public Android.Text.InputTypes AdditionalInputType
        {
            get { return this._additionalInputType; }
            set { this._additionalInputType = value; }
        }
    }
}
