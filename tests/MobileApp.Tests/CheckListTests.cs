/*
 * Drives a vehicle checklist end to end on the in-process program's main thread. After logging in
 * and opening the CHECKLIST stop, the test types the vehicle id into the entity-id view, then taps
 * rows of the checklist list box and presses forward. Dialogs that these taps raise are answered
 * with AnswerShown between the Run blocks, not inside them. The test passes once the back office
 * log holds a JobDone carrying the checklist result XML and the program is back on the undefined
 * job.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using CompactModuleManager;
using MobileProject;
using OpenNETCF.Windows.Forms;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>The checklist of a vehicle, over the back office's outstanding damages, answered and sent.</summary>
    [Collection("InProcessProgram")]
    public class CheckListTests
    {
        readonly InProcessProgram _p;

        public CheckListTests(InProcessProgram p) { _p = p; Thread.Sleep(1000); }

        /// <summary>
        /// Looked up afresh on each use rather than cached, so it always reads the list box the
        /// checklist module holds at that moment.
        /// </summary>
        static ListBox2Derived List => Get<ListBox2Derived>(Get<CheckListStopModule>(Form, "CheckListStopModule"), "lbCheckList");

        /// <summary>
        /// Sets the selection, then raises the list's Click with it. In this test a first tap marks
        /// a row OK, and a second tap on row 0 turns it to not OK.
        /// </summary>
        static void TapRow(int row) { List.SelectedIndex = row; List.Click(List, System.EventArgs.Empty); }

        [Fact]
        public void ItemsAreAnsweredOverTheOutstandingDamagesAndTheResultIsSent()
        {
            _p.Run(LogIn);
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                // from the stops screen: the vehicle is identified first
                LogIn();
                TapStop("CHECKLIST");
                // Before the checklist, the job stops on the entity-id step until the vehicle is
                // identified.
                Assert.Equal(JobSubmodule.EntityId, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                object id = Get<object>(Get<object>(Get<object>(Get<object>(Form, "_moduleMgr"), "EntityIdModule"), "Instance"), "_view");
                Get<System.Windows.Forms.TextBox>(id, "_tbId").Text = "1-ABC-123";
                // The view's OnForward delegate is called directly to submit the typed id.
                Get<System.Action>(id, "OnForward")();
                // its checklist: the mirror already reported damaged at the back office
                Assert.Equal(JobSubmodule.CheckList, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                Assert.Contains("MIRROR", List.Items.Cast<ListItemDerived>().First().Text);
                // Only the first row, the mirror, carries a secondary text; the rows are MIRROR,
                // LIGHTS and TYRES in that order, as the expected result XML shows.
                Assert.Equal(new[] { "Damage already reported", "", "" }, List.Items.Cast<ListItemDerived>().Select(i => i.SecondaryText));
                // two items OK; forward is refused while the third is not answered
                TapRow(0);
                TapRow(1);
                Tap(Get<CheckListStopModule>(Form, "CheckListStopModule"), "pbCheckListFwd");
            });
            // With row 2 unanswered, forward raises the CheckListNotAllChecked dialog; its OK
            // leaves the job on the checklist, as the next block checks.
            _p.AnswerShown("CheckListNotAllChecked", "pbOK");
            _p.Run(() =>
            {
                Assert.Equal(JobSubmodule.CheckList, Get<JobSubmodule>(Form, "_currentJobSubmodule"));
                TapRow(0); // the mirror, OK to not OK: confirmed, described
            });
            // Turning the mirror to not OK asks for confirmation; YES opens the details view where
            // the description is typed.
            _p.AnswerShown("cfeItemNotOk", "pbYES");
            Thread.Sleep(1500);
            _p.Run(() =>
            {
                object details = Get<object>(Get<object>(Get<CheckListStopModule>(Form, "CheckListStopModule"), "_logicModule"), "_view");
                Get<System.Windows.Forms.TextBox>(details, "_tbAddInfo").Text = "Cracked glass";
                Get<System.Action>(details, "OnForward")();
                TapRow(2);
                Tap(Get<CheckListStopModule>(Form, "CheckListStopModule"), "pbCheckListFwd");
            });
            _p.AnswerShown("FinishJob", "pbYES");

            // The expected JobDone lists the checks in row order, the mirror with its description
            // and an empty PICTURES element. It then gives the entity the checklist was done for,
            // with the id typed earlier.
            Assert.True(_p.WaitFor(() => Regex.IsMatch(_p.BackOffice.ToString(), "> JobDone \\[\"\\w+\", \\[-?\\d+, -1, \"CHECKLIST\".*\"CHECKLIST_V3\", \"<CHECKLIST_RESULT><CHECKS>"
                + "<CHECK><ITEM_CODE>MIRROR</ITEM_CODE><STATUS>NOT_OK</STATUS><DESCRIPTION>Cracked glass</DESCRIPTION><PICTURES /></CHECK>"
                + "<CHECK><ITEM_CODE>LIGHTS</ITEM_CODE><STATUS>OK</STATUS></CHECK><CHECK><ITEM_CODE>TYRES</ITEM_CODE><STATUS>OK</STATUS></CHECK></CHECKS>"
                + "<ENTITY><ID_STRING>1-ABC-123</ID_STRING><ID_KIND>VEHICLE_BY_REF</ID_KIND></ENTITY>"), 30), _p.BackOffice.ToString());
            Assert.True(_p.Until(() => Current() == "-1 UNDEFINED"), "not back on the undefined job");
        }
    }
}
