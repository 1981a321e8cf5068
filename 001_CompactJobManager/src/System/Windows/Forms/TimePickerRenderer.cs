/*
 * Replaces the time picker's native control with a non-typeable EditText that opens a 24-hour
 * TimePickerDialog when clicked or focused. The chosen hour and minute are written to the
 * element's Time. That property change comes back through OnElementPropertyChanged and reformats
 * the text with the element's Format.
 */
using System;
using Android.App;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TimePicker = Xamarin.Forms.TimePicker;

namespace System.Windows.Forms
{
    /// <summary>
    /// Acts as the dialog's listener itself, so OnTimeSet receives the user's choice.
    /// </summary>
    public class TimePickerRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<TimePicker, EditText>, TimePickerDialog.IOnTimeSetListener
    {
        TimePickerDialog dialog;

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.TimePicker> e)
        {
            base.OnElementChanged(e);

            // No new element means nothing to bind, for example when the renderer is detached.
            if (e.NewElement == null)
            {
                return;
            }

            // The native control is created and hooked only once; later attaches just refresh the
            // text.
            if (this.Control == null)
            {
                this.SetNativeControl(new EditText(this.Context));
                this.Control.Click += this.Control_Click;
                // With no key listener, typing is blocked, so the dialog is the only way to change
                // the time.
                this.Control.KeyListener = null;
                this.Control.FocusChange += this.Control_FocusChange;
            }
            this.SetTime(e.NewElement.Time);
        }

        /// <summary>
        /// Adds the time to today's midnight only to format it. Example: 14:05 with Format "HH:mm"
        /// gives "14:05".
        /// </summary>
        private void SetTime(TimeSpan time)
        {
            DateTime dt = DateTime.Today;
            dt = dt.Add(time);
            this.Control.Text = dt.ToString(this.Element.Format);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only Time or Format changes touch the text; a new value from OnTimeSet also arrives
            // here.
            if (e.PropertyName == TimePicker.TimeProperty.PropertyName || e.PropertyName == TimePicker.FormatProperty.PropertyName)
            {
                this.SetTime(this.Element.Time);
            }
        }

        void Control_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                this.ShowTimePicker();
            }
        }

        void Control_Click(object sender, EventArgs e)
        {
            this.ShowTimePicker();
        }

        /// <summary>
        /// The dialog is built once, from the element's Time when it is first opened, and then
        /// shown again each time.
        /// </summary>
        void ShowTimePicker()
        {
            TimePicker model = this.Element;
            this.Element.Focus();
            if (this.dialog == null)
            {
                this.dialog = new TimePickerDialog(this.Context, this, model.Time.Hours, model.Time.Minutes, true);
            }
            this.dialog.Show();
        }


        #region ITimePickerRenderer Members

        /// <summary>
        /// Seconds are set to 0; setting TimeProperty triggers the text refresh in
        /// OnElementPropertyChanged.
        /// </summary>
        public void OnTimeSet(Android.Widget.TimePicker view, int hourOfDay, int minute)
        {
            TimeSpan timeOut = new TimeSpan(hourOfDay, minute, 0);
            this.Element.SetValue(TimePicker.TimeProperty, timeOut);
        }

        #endregion
    }
}
