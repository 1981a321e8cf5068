using System.Windows.Forms;
using CompactListManager;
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
            var f = new JobForm(config => config["jobManager"]["extraScreens"].SetAttribute("parking", "true"));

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

            // the load capacity of a load job: refused until chosen, sent with the job done
            f.Launch(101, "LOAD");
            f.Call("LoadCapacityDone");
            Assert.True(JobForm.Shown("ChooseCapacity"));
            f.Call("SelectLoadCapactity", 75);
            f.Call("LoadCapacityDone");
            f.Call("FinishJob", false);
            Assert.StartsWith("[|[75|", f.WaitSent("LoadCapacity", "[|[75|"));

            // the parking chosen at log off
            f.Set("_selectedParkingElt", new MobileListElement(2, 6, "DEPOT_NORTH", false, false, false, null));
            f.Call("DoLogOff", false, false);
            Assert.StartsWith("[|[[DEPOT_NORTH]|", f.WaitSent("Parking", "DEPOT_NORTH"));
        }
    }
}
