using System.Windows.Forms;
using CompactListManager;
using MobileProject;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Job 12: tanking up, load capacity and parking, checked as entered and sent.</summary>
    [Collection("ConnectionMgr")]
    public class ExtraScreensTests
    {
        [Fact]
        public void TheValuesEnteredAreCheckedAndSent()
        {
            var f = new JobForm();

            // tanking up at a station that asks for km and litres: the km must be a number
            f.Launch(103, "TANKUP");
            f.Set("_selectedTankUpOrganizationsElt", new MobileListElement(4, 5, "SHELL", false, true, false, null));
            ((TextBox)f.Call("GetTextBoxTankUpKm")).Text = "12a";
            ((TextBox)f.Call("GetTextBoxTankUpLiters")).Text = "45";
            f.Call("TankingUpDone");
            Assert.True(JobForm.Shown("NoKms"));
            ((TextBox)f.Call("GetTextBoxTankUpKm")).Text = "123456";
            JobForm.Answer("pbYES");
            f.Call("TankingUpDone");
            string done = f.WaitSent("JobDone", "TANKING_UP_ORGANISATION|[SHELL]");
            Assert.Contains("|103|TANKING UP|", done);
            Assert.Contains("TANKING_UP_KM|123456", done);
            Assert.Contains("TANKING_UP_LITERS|45", done);

            // loaded, the load capacity is asked: refused until chosen, sent with the job done
            f.Launch(101, "LOAD");
            f.Call("GoToJobSubmodule");
            f.Call("OnForwardCommand");
            Assert.Equal(JobSubmodule.LoadCapacity, f.Get("_currentJobSubmodule"));
            f.Call("OnForwardCommand");
            Assert.True(JobForm.Shown("ChooseCapacity"));
            JobForm.OnMain(() => { ((Xamarin.Forms.IButtonController)InProcessProgram.Button((Panel)f.Get("pnLoadCapacity"), "75%")).SendClicked(); return 0; });
            JobForm.Answer("pbYES");
            f.Call("OnForwardCommand");
            Assert.StartsWith("[|[75|", f.WaitSent("LoadCapacity", "[|[75|"));

            // at log off the driver chooses where the truck is left among the synced parking places
            f.Call("LogOffClicked");
            var parking = (OpenNETCF.Windows.Forms.ListBox2Derived)f.Get("lbParking");
            Assert.Equal(2, parking.Items.Count);
            JobForm.OnMain(() => { parking.SelectedIndex = 0; parking.Click(parking, System.EventArgs.Empty); return 0; });
            var forward = (PictureBox)f.Get("pbParkingFwd");
            JobForm.OnMain(() => { forward.Click(forward, System.EventArgs.Empty); return 0; });
            Assert.StartsWith("[|[[DEPOT_NORTH]|", f.WaitSent("Parking", "DEPOT_NORTH"));
        }
    }
}
