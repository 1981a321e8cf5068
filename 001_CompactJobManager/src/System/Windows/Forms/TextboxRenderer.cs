/*
 * Android renderer and element for multi-line text input. On every attach the renderer sets the
 * native text colour to white. On its first attach it hooks focus so that gaining focus merges the
 * element's AdditionalInputType flags into the native input type and opens the soft keyboard, in
 * the same way as the Entry renderer.
 */
using Android.Content;
using Android.Text;
using Android.Graphics;
using Java.Lang;
using Java.Util;
using Android.Widget;
using Android.Util;
using Xamarin.Forms.Platform.Android;
using Android.Views;

namespace System.Windows.Forms
{
    public class EditorRenderer : Xamarin.Forms.Platform.Android.EditorRenderer
    {
        /// <summary>
        /// Shared by all instances; the static constructor sets it to Android white.
        /// </summary>
        private static Android.Graphics.Color _textColor;

        public EditorRenderer():base()
        {
        }

        static EditorRenderer()
        {
            _textColor = Color.White;
        }

        /// <summary>
        /// flag pour contrôler les paramétrage de base de mon TextBox
        /// </summary>
        private bool _inititialized;

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            base.OnElementChanged(e);
            // Reapplied on every attach.
            this.Control.SetTextColor(_textColor);
            if (this.Control != null)
            {
                // The focus handler is added once per renderer and keeps the element from that
                // first attach.
                if (!this._inititialized)
                {
                    // Activation du clavier lors d'un getfocus
                    this.Control.FocusChange += (object sender, View.FocusChangeEventArgs evt) =>
                                                    {
                                                        if (evt.HasFocus)
                                                        {                                   
                                                     
                                                            EditorEditText control = this.Control;
                                                            
                                                            var additionnalOption = ((Editor)e.NewElement).AdditionalInputType;
                                                            // Class bits are masked off so only variation and
                                                            // flag bits are added. Example: ClassText |
                                                            // TextFlagMultiLine contributes only the MultiLine
                                                            // flag.
                                                            control.InputType = control.InputType | (additionnalOption & ~InputTypes.MaskClass);
                                                            CompactUtilities.Utility.ShowSoftKeyboard(this.Control);
                                                        }
                                                    };
                    this._inititialized = true;
                }
            }
        }
    }

    public class Editor : Xamarin.Forms.Editor
    {
        /// <summary>
        /// ClassText alone masks to zero, so by default nothing is added to the input type.
        /// </summary>
        private Android.Text.InputTypes _additionalInputType = Android.Text.InputTypes.ClassText;

        public Editor()
            : base()
        {
        }
        
        /// <summary>
        /// Propriété permettant d'ajouter des règles d'inputType personalisées
        /// </summary>
        public InputTypes AdditionalInputType
        {
            get { return _additionalInputType; }
            set { _additionalInputType = value; }
        }
    }
}
