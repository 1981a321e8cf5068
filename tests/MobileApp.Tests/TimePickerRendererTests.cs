/*
 * Check that TimePickerRenderer shows the element's time in the element's format, and that a time
 * from the dialog is written back.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace MobileApp.Tests
{
    public class TimePickerRendererTests
    {
        [Fact]
        public void TheTimeSetInTheDialogGoesToTheElementAndIsShownInItsFormat()
        {
            var picker = new Xamarin.Forms.TimePicker { Time = new TimeSpan(14, 5, 0), Format = "HH:mm" };
            var renderer = new TimePickerRenderer();
            renderer.SetElement(picker);
            Assert.Equal("14:05", renderer.Control.Text);

            // The null argument stands for the dialog; hour 9, minute 30.
            renderer.OnTimeSet(null, 9, 30);
            Assert.Equal(new TimeSpan(9, 30, 0), picker.Time);
            // The text shows the new time with a leading zero.
            Assert.Equal("09:30", renderer.Control.Text);
        }
    }
}
