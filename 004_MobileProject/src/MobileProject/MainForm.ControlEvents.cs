/*
 * Connects the form's control events to the screen logic kept in the other parts of MainForm. Most
 * handlers forward at once: back and forward buttons of every screen end in OnBackCommand or
 * OnForwardCommand, the sender, content and instruction buttons of the job screens share three job
 * actions, and each list has its own click, draw and scroll handler. A few handlers choose their
 * action from state: pbCancelJob_Click from the current job submodule, bStartingScreenLogin_Click
 * from IsProduct, and bMenuPicture_Click from the camera's result. The btnMenu handlers are
 * public, and their messaging, options and menu routes play a sound before switching screens.
 */
using System;
using System.IO;
using CompactUtilities;
using JobLib;
using ServiceLocation;
using XPFCore.Media;

namespace MobileProject
{
    /// <summary>
    /// Event handlers wired by InitializeComponent. Back and forward buttons go through
    /// OnBackCommand and OnForwardCommand, which act on the screen shown.
    /// </summary>
    public partial class MainForm
    {
        #region back, forward and job details buttons
        /// <summary>
        /// Which step back or forward means is decided inside the two commands from the screen
        /// shown, so a screen's arrow buttons need no logic of their own and only forward to them.
        /// </summary>
        private void pbBack_Click(object sender, EventArgs e) { OnBackCommand(); }
        private void pbFwd_Click(object sender, EventArgs e) { OnForwardCommand(); }

        private void pbPlanningBack_Click(object sender, EventArgs e) { OnBackCommand(); }
        private void pbDetailsPlanningBack_Click(object sender, EventArgs e) { OnBackCommand(); }
        private void pbDetailsPlanningFwd_Click(object sender, EventArgs e) { OnForwardCommand(); }
        private void pbCancelPlannedJobBack_Click(object sender, EventArgs e) { OnBackCommand(); }
        private void pbCancelPlannedJobFwd_Click(object sender, EventArgs e) { OnForwardCommand(); }
        private void pbUndefinedFwd_Click(object sender, EventArgs e) { OnForwardCommand(); }
        private void pbLoadingPh2Back_Click(object sender, EventArgs e) { OnBackCommand(); }
        private void pbLoadingPh2Fwd_Click(object sender, EventArgs e) { OnForwardCommand(); }
        private void pbUnloadingPh2Back_Click(object sender, EventArgs e) { OnBackCommand(); }
        private void pbUnloadingPh2Fwd_Click(object sender, EventArgs e) { OnForwardCommand(); }
        private void pbCancelDrivingBack_Click(object sender, EventArgs e) { OnBackCommand(); }
        private void pbCancelDrivingFwd_Click(object sender, EventArgs e) { OnForwardCommand(); }
        private void pbProblemBack_Click(object sender, EventArgs e) { OnBackCommand(); }
        private void pbProblemFwd_Click(object sender, EventArgs e) { OnForwardCommand(); }

        /// <summary>
        /// Details planning and both phases of loading and unloading reach the same job actions, so
        /// a change to what sender or content completion does applies to all these screens at once.
        /// </summary>
        private void pbDetailsPlanningSenderComplete_Click(object sender, EventArgs e) { JobSenderClick(); }
        private void pbLoadingPh1SenderComplete_Click(object sender, EventArgs e) { JobSenderClick(); }
        private void pbLoadingPh2SenderComplete_Click(object sender, EventArgs e) { JobSenderClick(); }
        private void pbUnloadingPh1SenderComplete_Click(object sender, EventArgs e) { JobSenderClick(); }
        private void pbUnloadingPh2SenderComplete_Click(object sender, EventArgs e) { JobSenderClick(); }
        private void pbDetailsPlanningContentComplete_Click(object sender, EventArgs e) { JobContentClick(); }
        private void pbLoadingPh1ContentComplete_Click(object sender, EventArgs e) { JobContentClick(); }
        private void pbLoadingPh2ContentComplete_Click(object sender, EventArgs e) { JobContentClick(); }
        private void pbUnloadingPh1ContentComplete_Click(object sender, EventArgs e) { JobContentClick(); }
        private void pbUnloadingPh2ContentComplete_Click(object sender, EventArgs e) { JobContentClick(); }
        private void pbDetailsPlanningInstruction_Click(object sender, EventArgs e) { JobInstructionClick(); }
        private void pbLoadingPh2Instruction_Click(object sender, EventArgs e) { JobInstructionClick(); }
        private void pbUnloadingPh2Instruction_Click(object sender, EventArgs e) { JobInstructionClick(); }
        #endregion

        #region planning
        private void pbPlanningClock_Click(object sender, EventArgs e) { PlanningClockClick(); }
        private void pbPlanningInstruction_Click(object sender, EventArgs e) { PlanningInstructionClick(); }

        /// <summary>
        /// The choice depends on _currentJobSubmodule being current when the button is pressed:
        /// DetailsPlanning cancels the planned job, and every other value, such as a driving
        /// submodule, takes the abort-drive branch.
        /// </summary>
        private void pbCancelJob_Click(object sender, EventArgs e)
        {
            // Shared by the details planning and the driving screens.
            if (_currentJobSubmodule == JobSubmodule.DetailsPlanning)
            {
                CancelPlannedJob();
            }
            else
            {
                AbortPhaseDrive();
            }
        }
        #endregion

        #region driving
        /// <summary>
        /// The GPS and stop buttons of the loading and unloading phase 1 screens share one
        /// navigation command and one stop command.
        /// </summary>
        private void pbLoadingPh1Gps_Click(object sender, EventArgs e) { OnNavigateCommand(); }
        private void pbUnloadingPh1Gps_Click(object sender, EventArgs e) { OnNavigateCommand(); }
        private void pbLoadingPh1Stop_Click(object sender, EventArgs e) { OnStopCommand(); }
        private void pbUnloadingPh1Stop_Click(object sender, EventArgs e) { OnStopCommand(); }
        #endregion

        #region lists
        /// <summary>
        /// Each list forwards its click to a handler of its own, so the same tap means a different
        /// action on each screen.
        /// </summary>
        private void lbPlanning_Click(object sender, EventArgs e) { PlanningClick(); }
        private void lbUndefinedReason_Click(object sender, EventArgs e) { UndefinedReasonClick(); }
        private void lbProblem_Click(object sender, EventArgs e) { ProblemListClick(); }
        private void lbCancelPlannedJob_Click(object sender, EventArgs e) { CancelPlannedJobClick(); }
        private void lbCancelDrivingReason_Click(object sender, EventArgs e) { CancelDrivingClick(); }

        /// <summary>
        /// Sender and arguments pass through unchanged, so the owner drawing of each row is done in
        /// the matching On...DrawItem method.
        /// </summary>
        private void lbPlanning_DrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e) { OnPlanningDrawItem(sender, e); }
        private void lbUndefinedReason_DrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e) { OnUndefinedDrawItem(sender, e); }
        private void lbProblem_DrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e) { OnProblemDrawItem(sender, e); }
        private void lbCancelPlannedJob_DrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e) { OnCancelPlannedJobDrawItem(sender, e); }
        private void lbCancelDrivingReason_DrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e) { OnCancelDrivingDrawItem(sender, e); }

        // Each scroll bar keeps the top row of its list in step.
        private void vsPlanning_ValueChanged(object sender, EventArgs e) { ListBoxHelper.SetTopIndex(lbPlanning, vsPlanning.Value); }
        /// <summary>
        /// The scroll bar's Value is used directly as the list's top row index, e.g. a value of 3
        /// makes the fourth row the top one.
        /// </summary>
        private void vsUndefinedReason_ValueChanged(object sender, EventArgs e) { ListBoxHelper.SetTopIndex(lbUndefinedReason, vsUndefinedReason.Value); }
        private void vsProblem_ValueChanged(object sender, EventArgs e) { ListBoxHelper.SetTopIndex(lbProblem, vsProblem.Value); }
        private void vsCancelPlannedJob_ValueChanged(object sender, EventArgs e) { ListBoxHelper.SetTopIndex(lbCancelPlannedJob, vsCancelPlannedJob.Value); }
        private void vsCancelDrivingReason_ValueChanged(object sender, EventArgs e) { ListBoxHelper.SetTopIndex(lbCancelDrivingReason, vsCancelDrivingReason.Value); }

        /// <summary>
        /// The keyboard fills the given text box and takes as its caption the translation of the
        /// label key that belongs to that box, as lProblem does for tbProblem.
        /// </summary>
        private void btnProblemKeyboard_Click(object sender, EventArgs e)
        {
            ControlHelper.ShowKeyboard(tbProblem, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, Translate("lProblem"));
        }

        private void bCancelPlannedJobKeyb_Click(object sender, EventArgs e)
        {
            ControlHelper.ShowKeyboard(tbCancelPlannedJobDescription, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, Translate("lCancelPlannedJobDescription"));
        }

        private void bCancelDrivingOtherKeyb_Click(object sender, EventArgs e)
        {
            ControlHelper.ShowKeyboard(tbCancelDrivingOther, KeyboardForm.KeyboardType.LETTER_AND_NUMBER, Translate("lCancelDrivingOther"));
        }
        #endregion

        #region modules and menu
        /// <summary>
        /// The pb module buttons switch screens without a sound, while the btnMenu handlers below
        /// play CHOOSE first and then take the same route.
        /// </summary>
        private void pbMain_Click(object sender, EventArgs e) { GoToMenu(); }
        private void pbMessages_Click(object sender, EventArgs e) { GoToMessageScreen(false); }
        private void pbOptions_Click(object sender, EventArgs e) { GoToOptionsScreen(); }
        private void pbJob_Click(object sender, EventArgs e) { GoToJobScreen(); }
        /// <summary>
        /// The menu's back button uses the same back command as every other screen.
        /// </summary>
        private void pbMenuBack_Click(object sender, EventArgs e) { OnBackCommand(); }

        // The drawer menu of the activity calls these five.
        public void btnMenuPlanning_Click(object sender, EventArgs e) { ShowPlanning(); }
        public void btnMenuCurrentTask_Click(object sender, EventArgs e) { GoToCurrentTask(); }

        /// <summary>
        /// Same target as pbMessages_Click, with the same false argument, but preceded by the
        /// CHOOSE sound.
        /// </summary>
        public void btnMenuMessaging_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.CHOOSE);
            GoToMessageScreen(false);
        }

        public void btnMenuOptions_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.CHOOSE);
            GoToOptionsScreen();
        }

        public void btnMenu_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.CHOOSE);
            GoToMenu();
        }

        /// <summary>
        /// The check list here is launched with true, and the two menu jobs below each pass a job
        /// type and a phase type of the same kind with the same third argument.
        /// </summary>
        private void btnMenuStop_Click(object sender, EventArgs e) { ShowStops(); }
        private void btnStopsCheckList_Click(object sender, EventArgs e) { LaunchCheckList(true); }
        private void bMenuLoad_Click(object sender, EventArgs e) { StartUnplannedLoad(); }
        private void bMenuUnload_Click(object sender, EventArgs e) { StartUnplannedUnload(); }
        private void bMenuDriveToQG_Click(object sender, EventArgs e) { StartStopsJob(Job.JobType.DRIVETOQG, Phase.PhaseType.DRIVETOQG, "AlreadyInterrupted"); }
        private void bMenuPictureUpload_Click(object sender, EventArgs e) { StartStopsJob(Job.JobType.UPLOAD_PICTURES, Phase.PhaseType.UPLOAD_PICTURES, "AlreadyInterrupted"); }
        private void bMenuTools_Click(object sender, EventArgs e) { ToolsBringToFront(); }

        /// <summary>
        /// Opens the system Wi-Fi settings by their action string; NewTask lets that screen start
        /// in a task of its own, which Android requires when the starting context is not an
        /// activity.
        /// </summary>
        private void bMenuWifi_Click(object sender, EventArgs e)
        {
            var intent = new Android.Content.Intent("android.settings.WIFI_SETTINGS");
            intent.AddFlags(Android.Content.ActivityFlags.NewTask);
            StartActivity(intent);
        }

        private void bScan_Click(object sender, EventArgs e) { GoToScanPreparationScreen(); }

        /// <summary>
        /// The camera answers through a callback rather than a return value, so the upload happens
        /// whenever the result arrives.
        /// </summary>
        private void bMenuPicture_Click(object sender, EventArgs e)
        {
            // The picture goes to the back office as a PictureMsg.
            ServiceLocator.Camera.TakePicture(XPFImageFile.ScopeEnum.NONE, result =>
            {
                // Any result other than OK, such as a cancelled capture, sends nothing.
                if (result.Result == XPFCameraResult.CamResult.OK)
                {
                    // The whole image file is read into memory from its absolute path before it is
                    // passed on.
                    SendPictureMsg(File.ReadAllBytes(result.Image.AbsolutePath));
                }
            });
        }

        /// <summary>
        /// The starting screen panel is hidden before either branch runs, so neither the login
        /// module nor the sign-in happens with it still on top.
        /// </summary>
        private void bStartingScreenLogin_Click(object sender, EventArgs e)
        {
            PlaySound(SoundManager.Sound.CHOOSE);
            HidePanel(pnStartingScreen);
            // Without a product configuration there is no login module to fill in.
            if (IsProduct)
            {
                // With a product configuration the main area switches to the login submodule,
                // where the user fills in the login.
                SwitchMain(MainSubmodule.Login);
            }
            else
            {
                // Otherwise sign-in runs at once, with no login screen shown.
                SignIn();
            }
        }
        #endregion
    }
}
