using System;
using System.Drawing;
using OpenNETCF.Windows.Forms;
using CompactListManager;
using CompactModuleManager; 
using CompactConnectionManager;
using CompactUpdateManager;
using CompactFormManager ;
using CompactLogManager;
using CompactSynchroManagerClient;
using CompactUtilities;
using CompactGPSManager;
using CompactJobManager;
using CompactMessenger;
using CompactTranslationManager;


namespace MobileProject
{
    /// <summary>
    /// Classe de base pour les mains forms des applications.
    /// </summary>
    public partial class MainFormBase : InvokableForm, IUpdatable, IConnectable, ISynchronizable, 
        ILoggable, IGeofencingable, IJob, IMessengerable<CrossPlatformModule.Utils.JsApi.JavascriptApi>, IModulable, ModuleBase.IUser, ISignatureDetailsUser,
        ServiceLocation.Services.IMobileListManager, ServiceLocation.Services.IParametersProvider, ServiceLocation.Services.ICurrentJobProvider,
        ServiceLocation.Services.INavigationProvider, ServiceLocation.Services.ISynchroContainer, ServiceLocation.Services.IPhoneManager, ServiceLocation.Services.IUrlOpener, LicenseManager.IMainForm
    {
        #region Variables liées à ScanJobBarcodeModule

        protected AnomalyModule JobBarcodeAnomalyModule { get { return _jobBarcodeAnomalyModule; } }
        protected System.Windows.Forms.Panel JobBarcodeAnomalyPanel
        {
            get
            {
                // Returns null when barcode scanning is disabled, without touching the module, so
                // callers must handle a null panel.
                if (!JobMgrConfig.ScanJobBarcodeEnabled)
                    return null;
                else
                    return _jobBarcodeAnomalyModule.ModulePanel;
            }
        }

        #endregion

        #region Variables liées à l'affichage des informations

        /// <summary>
        /// Procédure permettant de récupérer les informations générées par une synchronisation d'un Job associé (ex. lors d'un se connecter).
        /// </summary>
        /// <param name="job">Référence au job qui est associé aux informations qui vont être récupérées.</param>
        protected void GetJobDetails(JobBase job)
        {
            Logger.In();

            // The instruction text is set before the try block, so it survives a failed
            // transformation.
            _selectedJobInstructionText = job.InstructionText;
            try
            {
                _selectedJobContentXmlData = GetJobXml(job);
                // The job's XML is rendered through the XSL stored in the "job_detail_body_xsl_4"
                // parameter. Any failure while building the XML or transforming it falls back to
                // the plain HTML summary below.
                _selectedJobContentText = Utility.TransformXML(_selectedJobContentXmlData, 
                    GetLongParameterString("job_detail_body_xsl_4"), false);
            }
            catch (Exception ex)
            {
                Logger.Error("GetJobDetails error : " + ex.ToString());
                
                // This fallback is built from the job's own fields, with <br/> separators so it
                // renders like the XSL output.
                _selectedJobContentText = "Sender : " + job.SenderText + "<br/>Address : " + job.AddressText +
                    "<br/>ADR : " + job.IsThereAdr + "<br/>Instruction : " + job.InstructionText + "<br/>";

                // The refund line appears only for unload jobs.
                if (_this.IsUnloadJob(job))
                    _selectedJobContentText += "Refund : " + job.TotalRefund + "<br/>";
            }
            // This runs whether the XSL rendering succeeded or fell back, so overrides always
            // receive the job.
            GetCustomJobDetails(job);
        }

        /// <summary>
        /// Procédure à réimplémenter dans les projets pour permettre le traitement additionnel associés aux informations d'un job (ex. GetJobDetails) (Mantis #8671)
        /// </summary>
        /// <param name="job">Référence au job auquel les informations sont associées (job en cours OU job dont les informations sont affichées à l'écran).</param>
        protected virtual void GetCustomJobDetails(JobBase job)
        {
            Logger.In();
            Logger.Out();
        }

        /// <summary>
        /// Procédure permettant de réinitialiser les informations affichées à l'écran s'appliquant au job sélectionné.
        /// </summary>
        private void ResetSelectedJobDetails()
        {
            Logger.In();
            ResetJobDetails(SelectedJobBase);
            Logger.Out();
        }

        /// <summary>
        /// Procédure permettant de réinitialiser les informations du job sélectionné.
        /// </summary>
        /// <param name="job">Référence au job auquel les informations sont associées.</param>
        private void ResetJobDetails(JobBase job)
        {
            Logger.In();

            _selectedJobSenderText = string.Empty;
            _selectedJobInstructionText = string.Empty;
            _selectedJobAddressText = string.Empty;
            _selectedJobContentText = string.Empty;
            ClearRefundInfo();
            _selectedJobIsThereADR = false;

            // Runs after the base fields are cleared, so an override sees the reset state.
            ResetCustomJobDetails();
        }

        /// <summary>
        /// Procédure à réimplémenter dans les projets pour permettre le traitement additionnel associés à la réinitialisation des informations d'un job (ex. ResetJobDetails) (Mantis #8671)
        /// </summary>
        protected virtual void ResetCustomJobDetails()
        {
            Logger.In();
            Logger.Out();
        }

        /// <summary>
        /// Initialise les informations de remboursement (ex: GetJobDetails n'était pas appelé depuis Scan).
        /// </summary>
        private void ClearRefundInfo()
        {
            Logger.In();

            // Sets the total to zero and empties the detail collection together, so no stale
            // refund from a previous job stays displayed.
            _selectedJobTotalRefund = 0;
            _selectedJobDetailsRefund.Clear();
        }

        /// <summary>
        /// On peut aisément créer un job unload non synchronisé.
        /// </summary>
        /// <returns>Job unloadable.</returns>
        protected JobBase GetUnplannedUnloadJob()
        {
            Logger.In();

            // Created lazily on first call. Every later call returns the same instance, so changes
            // to it persist between uses.
            if (_unplannedUnloadJob == null)
                _unplannedUnloadJob = _this.GetCustomUnplannedUnloadJob();

            return _unplannedUnloadJob;
        }

        /// <summary>
        /// On peut aisément créer un job load non synchronisé.
        /// </summary>
        /// <returns>Job loadable.</returns>
        protected JobBase GetUnplannedLoadJob()
        {
            Logger.In();

            // Same lazy rule as the unload job: one shared instance, built on first request.
            if (_unplannedLoadJob == null)
                _unplannedLoadJob = _this.GetCustomUnplannedLoadJob();

            return _unplannedLoadJob;
        }

        /// <summary>
        /// Ajoute les informations sur le job courant, sous forme de couple clé-valeur associé à l'opération effectuée. En plus, on s'assure qu'il n'y a pas de duplication (vérifie la clé).
        /// </summary>
        /// <param name="key">Clé sous laquelle doit être rangée les informations.</param>
        /// <param name="value">Information à ajouter.</param>
        /// <param name="date">Information sur la date d'ajout du JobInfo</param>
        protected void AddUniqueJobInfo(string key, string value, DateTime date)
        {
            Logger.In();
            AddUniqueJobInfo(CurrentJobBase, key, value, date);
        }

        /// <summary>
        /// Ajoute une information pour la dernière phase en cours pour indiquer pour quelle raison ce travail n'a pas pu se terminer de façon ordinaire
        /// </summary>
        /// <param name="key">Clé sous laquelle doit être rangée les informations.</param>
        /// <param name="value">Information à ajouter.</param>
        /// <param name="date">Information sur la date d'ajout du JobInfo</param>
        protected void AddUniqueJobInfoForPhase(string key, string value, DateTime date)
        {
            Logger.In();
            // Requires a current job with a current phase. The info is attached to that phase's
            // type.
            AddUniqueJobInfoForPhase(CurrentJobBase, CurrentJobBase.CurrentPhase.Type, key, value, date);
        }

        /// <summary>
        /// fonction qui ajoute les informations sur un job, sous forme de couple clé-valeur associée à l'opération effectuée. En plus, on s'assure qu'il n'y a pas de duplication (vérifie la clé).
        /// </summary>
        /// <param name="job">job a qui appartiendra les informations.</param>
        /// <param name="key">Clé sous laquelle doit être rangée les informations.</param>
        /// <param name="value">Information à ajouter.</param>
        /// <param name="date">Information sur la date d'ajout du JobInfo</param>
        protected void AddUniqueJobInfo(JobBase job, string key, string value, DateTime date)
        {
            Logger.In();
            // Goes through the unique path, so the key is de-duplicated on the job.
            AddJobInfo(job, key, value, date, true);
        }

        /// <summary>
        /// fonction qui ajoute une information pour la dernière phase en cours pour indiquer pour quelle raison ce travail n'a pas pu se terminer de façon ordinaire, sous forme de couple clé-valeur associée à l'opération effectuée. En plus, on s'assure qu'il n'y a pas de duplication (vérifie la clé).
        /// </summary>
        /// <param name="job">job a qui appartiendra les informations.</param>
        /// <param name="phaseTypeStr">type de phase ou appartiendra l'information.</param>
        /// <param name="key">Clé sous laquelle doit être rangée les informations.</param>
        /// <param name="value">Information à ajouter.</param>
        /// <param name="date">Information sur la date d'ajout du JobInfo</param>
        protected void AddUniqueJobInfoForPhase(JobBase job, string phaseTypeStr, string key, string value, DateTime date)
        {
            Logger.In();
            job.AddUniqueJobInfoForPhase(phaseTypeStr, key, value, date);
        }

        /// <summary>
        /// Ajoute les informations sur le job courant, sous forme de couple clé-valeur associé à l'opération effectuée.
        /// </summary>
        /// <param name="key">Clé sous laquelle doit être rangée les informations.</param>
        /// <param name="value">Information à ajouter.</param>
        /// <param name="date">Information sur la date d'ajout du JobInfo</param>
        protected void AddJobInfo(string key, string value, DateTime date)
        {
            Logger.In();
            // Non-unique path on the current job: repeated keys accumulate.
            AddJobInfo(key, value, date, false);
        }

        /// <summary>
        /// fonction qui ajoute les informations sur un job, sous forme de couple clé-valeur associée à l'opération effectuée.
        /// </summary>
        /// <param name="job">job qui recevra les informations.</param>
        /// <param name="key">Clé sous laquelle doit être rangée les informations.</param>
        /// <param name="value">Information à ajouter.</param>
        /// <param name="date">Information sur la date d'ajout du JobInfo</param>
        protected void AddJobInfo(JobBase job, string key, string value, DateTime date)
        {
            Logger.In();
            AddJobInfo(job, key, value, date, false);

            Logger.Out();
        }

        /// <summary>
        /// Ajoute les informations sur un job, sous forme de couple clé-valeur associé à l'opération effectuée.
        /// </summary>
        /// <param name="key">Clé sous laquelle doit être rangée les informations.</param>
        /// <param name="value">Information à ajouter.</param>
        /// <param name="date">Information sur la date d'ajout du JobInfo</param>
        /// <param name="eraseExistingInfo">indique si on veut vérifier les doublons.</param>
        private void AddJobInfo(string key, string value, DateTime date, bool eraseExistingInfo)
        {
            Logger.In();
            AddJobInfo(CurrentJobBase, key, value, date, eraseExistingInfo);
            Logger.Out();
        }

        /// <summary>
        /// Ajoute les informations sur un job, sous forme de couple clé-valeur associé à l'opération effectuée.
        /// </summary>
        /// <param name="job">job qui recevra les informations.</param>
        /// <param name="key">Clé sous laquelle doit être rangée les informations.</param>
        /// <param name="value">Information à ajouter.</param>
        /// <param name="date">Information sur la date d'ajout du JobInfo</param>
        /// <param name="eraseExistingInfo">indique si on veut vérifier les doublons.</param>
        private void AddJobInfo(JobBase job, string key, string value, DateTime date, bool eraseExistingInfo)
        {
            Logger.In();
            // When true, an existing entry with the same key is replaced rather than duplicated.
            // When false, entries are appended even if the key repeats.
            if (eraseExistingInfo)
                job.AddUniqueJobInfo(key, value, date);
            else			
                job.AddJobInfo(key, value, date);
        }

        #endregion

        #region Module ParkingModule

        /// <summary>
        /// Permet de spécifier où un camion ou une remorque doit être laissé.
        /// </summary>
        protected void SelectParking()
        {
            Logger.In();

            InitParking();
            ShowPanel(pnParking, _MODULE_LEFT, _MODULE_TOP);

            Logger.Out();
        }

        /// <summary>
        /// Initialisation de l'écran de sélection du parking.
        /// </summary>
        private void InitParking()
        {
            Logger.In();

            _this.HideMenu();
            // The list is scrolled back to the top on every opening.
            ListBoxHelper.ScrollbarManagement(lbParking, vsParking, 0);

            // A fresh element discards any earlier choice each time the screen opens. Confirmation
            // stays refused until a row with a real Id is clicked.
            _selectedParkingElt = new MobileListElement();
            lbParking.SelectedIndex = -1;
        }

        private void vsParking_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the list's top row in step with the separate scrollbar.
            ListBoxHelper.SetTopIndex(lbParking, vsParking.Value);
        }

        private void lbParking_Click(object sender, EventArgs e)
        {
            // Clicks outside the valid item range clear the selection instead of picking a
            // parking. The index is used directly into _parkingList, so the list and the listbox
            // items must be in the same order.
            if (lbParking.SelectedIndex != -1 && lbParking.SelectedIndex < lbParking.Items.Count)
            {
                base.PlaySound(SoundManager.Sound.CLICKED);

                // On prélève le mobile list element associé au parking sélectionné.
                _selectedParkingElt = _parkingList[lbParking.SelectedIndex];
            }
            else
                lbParking.SelectedIndex = -1;
        }

        private void lbParking_DrawItem(object sender, DrawItemEventArgs e)
        {
            ListBoxHelper.StandardDrawItem(lbParking, e);
        }

        private void pbParkingFwd_Click(object sender, EventArgs e)
        {
            // An Id of -1 is treated as no parking chosen, and the user is asked to choose one.
            if (_selectedParkingElt.Id != -1)
            {
                base.PlaySound(SoundManager.Sound.CLICKED);
                HidePanel(pnParking);
                _this.ShowMenu();

                // The parking time is captured before logging off. It is sent along with the
                // parking code.
                _parkingDate = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
                // Log-off uses the check-out flag set by the caller. The flag is cleared right
                // after, so a later parking selection does not check out by accident.
                DoLogOff(false, _doCheckOutAfterParking);
                _doCheckOutAfterParking = false;
            }
            else
            {
                ShowConfirmMsg("ChooseParking", SoundManager.Sound.INVALID);
                base.PlaySound(SoundManager.Sound.CLICKED);
            }
        }

        private void pbParkingBack_Click(object sender, EventArgs e)
        {
            base.PlaySound(SoundManager.Sound.CLICKED);
            HidePanel(pnParking);
            _this.ShowMenu();
            // Going back also cancels the pending check-out, so the next parking selection starts
            // without it.
            _doCheckOutAfterParking = false;

            Logger.Out();
        }

        /// <summary>
        /// Détermine si l'écran actif est l'écran où l'on choisit un parking.
        /// </summary>
        /// <returns>true/false écran actif.</returns>
        protected bool IsOnParkingScreen()
        {
            Logger.In();
            return IsOnPanel(pnParking);
        }

        /// <summary>
        /// On avertit le serveur de l'enregistrement du parking.
        /// </summary>
        private void SendParking()
        {
            Logger.In();
            // The element's code is passed through Translate before it is sent.
            string parkingCode = Translate(_selectedParkingElt.Code);
            // The payload order is code, then date. The acknowledged message carries them in this
            // order.
            object[] ackObjects = new object[2] { parkingCode, _parkingDate };
            // The message is queued on the connection manager, not sent synchronously, so it can
            // go out later.
            ConnectionMgr.GetConnectionMgr().QueueMessage(GetAckOrderedDataMsg(_parkingCategoryName, ackObjects, _parkingGrpCode, _parkingGrpName));
        }
        #endregion

        #region Module ScanJobBarcodeModule

        /// <summary>
        /// Spécifie un nouveau screen pour le module de vérification du Job par un code barre.
        /// </summary>
        private void SetupScanJobBarcodeModule()
        {
            Logger.In();

            Logger.Out();
        }

        /// <summary>
        /// Méthode appelée lors de l'affichage du screen de confirmation du Job par un code barre.
        /// Elle est appelée à chaque retour en arrière sur ce screen (ie ReScan).
        /// </summary>
        /// <param name="sender">Module appelant.</param>
        private void InitScanJobBarcode(ModuleBase sender, bool isBack)
        {
            // Called on the first display and again on each return to this screen. isBack lets
            // overrides tell the two cases apart.
            Logger.In();

            InitCustomScanJobBarcode(isBack);
        }

        /// <summary>
        /// Méthode à réimplementer dans les projets pour spécifier le fonctionnement du screen du Job par un code barre.
        /// </summary>
        /// <param name="isBack">Indication qu'on revient en arrière sur ce screen.</param>
        protected virtual void InitCustomScanJobBarcode(bool isBack)
        {
            Logger.In();
        }

        /// <summary>
        /// Retourne le sous-module de réperage de la stop.
        /// </summary>
        /// <returns>Sous-module de scan d'un Job par un code barre.</returns>
        protected virtual object GetScanJobBarcodeSubmodule()
        {
            Logger.In();
            return null;
        }

        /// <summary>
        /// Projects override this to validate a scanned code. The base version accepts every code
        /// and only reports that it was not overridden.
        /// </summary>
        protected virtual bool ScannedJobBarcodeIsCorrect(string currentScannedCode)
        {
            Logger.In();
            string message = "ScannedJobBarcodeIsCorrect was not overriden";
            ShowConfirmIfDebug(message);
            Logger.Debug("MainFormBase - ScannedJobBarcodeIsCorrect: " + message);
            return true;
        }

        /// <summary>
        /// Méthode appelée lors de la sortie du screen du Job par un code barre.
        /// </summary>
        private void ExitScanJobBarcode()
        {
            Logger.In();
        }

        #endregion

        #region Module JobBarcodeAnomaly

        /// <summary>
        /// Spécifie un nouveau screen pour le scan du Job.
        /// </summary>
        private void SetupJobBarcodeAnomalyModule()
        {
            Logger.In();

            _jobBarcodeAnomalyModule = new AnomalyModule(this, GetJobBarcodeAnomalyMobileListGroup());
            // The submodule comes from an overridable method that returns null by default.
            // Projects supply the real screen.
            AddJobSubmodule(GetJobBarcodeAnomalySubmodule(), _jobBarcodeAnomalyModule);
            // The exit handler is wired before the screen can be shown, so every exit reaches
            // ExitJobBarcodeAnomaly.
            _jobBarcodeAnomalyModule.Exit = new ModuleBase.ExitHandler(ExitJobBarcodeAnomaly);

            _jobBarcodeAnomalyModule.KeyTitle = "lJobBarcodeAnomaly";
            // The chosen anomaly and description are kept when the screen is shown again, so
            // ManageJobBarcodeInfo can still read them after the module exits.
            _jobBarcodeAnomalyModule.ResetOnInit = false;
        }

        /// <summary>
        /// Retourne le nom du groupe de la liste des anomalies du code barre du Job.
        /// </summary>
        /// <returns>Nom du groupe de la liste des anomalies.</returns>
        protected virtual string GetJobBarcodeAnomalyMobileListGroup()
        {
            Logger.In();
            return _jobBarcodeAnomalyGroupName;
        }

        /// <summary>
        /// Retourne le sous-module associé à la page où l'on scanne les anomalies du code barre.
        /// </summary>
        /// <returns>Sous-module du screen scan des anomalies.</returns>
        protected virtual object GetJobBarcodeAnomalySubmodule()
        {
            Logger.In();
            return null;
        }

        /// <summary>
        /// Méthode appelée lors de la sortie du screen d'anomalie du code barre.
        /// </summary>
        private void ExitJobBarcodeAnomaly()
        {
            Logger.In();

            switch (_jobBarcodeAnomalyModule.ExitReason)
            {
                case AnomalyModule.ExitReasonEnum.OK:
                    // The date must be stamped before PhaseActivityDone. ManageJobBarcodeInfo
                    // reads it later, and a MinValue date makes it skip recording.
                    _jobBarcodeAnomalyDatetime = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
                    PhaseActivityDone();
                    break;
                case AnomalyModule.ExitReasonEnum.EXIT_PHASE:
                    AbortPhaseActivitySubScreen();
                    break;
                default:
                    // Any other exit reason is only logged. The phase is neither finished nor
                    // aborted.
                    _moduleMgr.LogUnhandledExitReason("ExitJobBarcodeAnomaly", _jobBarcodeAnomalyModule.ExitReason);
                    break;
            }

            Logger.Out();
        }

        private void ManageJobBarcodeInfo()
        {
            Logger.In();
            // The info is recorded only when all three conditions hold: the feature is enabled,
            // the anomaly screen was left with OK (which stamps the date, so MinValue means it
            // never was), and an anomaly was selected. A blank description adds no entry. The keys
            // are unique, so calling this again replaces the previous values.
            if (JobMgrConfig.ScanJobBarcodeEnabled && _jobBarcodeAnomalyDatetime != DateTime.MinValue && _jobBarcodeAnomalyModule.SelectedAnomaly != null)
            {
                AddUniqueJobInfo(_jobBarcodeAnomalyJobInfoKeyname, _jobBarcodeAnomalyModule.SelectedAnomaly.Code, _jobBarcodeAnomalyDatetime);
                if (!string.IsNullOrEmpty(_jobBarcodeAnomalyModule.AnomalyDescription))
                    AddUniqueJobInfo(_jobBarcodeAnomalyDescriptionJobInfoKeyname, _jobBarcodeAnomalyModule.AnomalyDescription, _jobBarcodeAnomalyDatetime);
            }
        }

        #endregion

        #region Module LoadingWarehouseActivity

        /// <summary>
        /// Get the submodule to use for the scanning activity. This method we be called everytime we go back to the activity view, therefore watch out
        /// to not recreate the same instance over and over.
        /// </summary>
        /// <returns></returns>
        public virtual object GetLoadingWarehouseActivitySubmodule()
        {
            Logger.In();
            return null;
        }

        /// <summary>
        /// Set a list of submodule to be used in the Loading activity.
        /// </summary>
        public virtual void InitCustomLoadingWarehouseActivity()
        {
            Logger.In();
        }

        /// <summary>
        /// Déclare ici ce qui doit être exécuté lors de la sortie d'une activité de chargement.
        /// </summary>
        public virtual void ExitLoadingWarehouseActivity()
        {
            Logger.In();
            Logger.Out();            
        }

        public void GetLoadingWarehouseActivityInformation(out string sender, out string address, out string content, out string instruction)
        {
            Logger.In();
            // Requires a current job. The four outputs are read straight from it.
            sender = this.CurrentJobBase.SenderText;
            address = this.CurrentJobBase.AddressText;
            content = this.CurrentJobBase.ContentText;
            instruction = this.CurrentJobBase.InstructionText;
        }

        /// <summary>
        /// Sort order for the loading screen. Scanned items come before unscanned ones. Scanned
        /// items are then ordered by scan date, oldest first, and unscanned items by their Index.
        /// For example, unscanned Index 2, scanned at 10:05 and scanned at 10:01 sort as 10:01,
        /// 10:05, then Index 2. The method is virtual, so a project can override it to change the
        /// order.
        /// </summary>
        public virtual int CompareScanForLoadingWarehouse(Scan x, Scan y)
        {
            Logger.In();

            // Return x - y : use non static method.
            int cmp = y.IsScanned.CompareTo(x.IsScanned);
            if (cmp == 0)
            {
                // Both items have the same IsScanned value here, so only one tie-break key applies
                // to each group.
                if (x.IsScanned)
                    cmp = x.Date.CompareTo(y.Date);
                else
                    cmp = x.Index.CompareTo(y.Index);
            }

            return cmp;
        }

        /// <summary>
        /// Sorting with CompareScanForLoadingWarehouse is on by default. Overrides can return false
        /// to keep the incoming order.
        /// </summary>
        public virtual bool MustSortScanForLoadingWarehouse()
        {
            Logger.In();
            return true;
        }

        /// <summary>
        /// Retourne le sous-module de réperage de la stop.
        /// </summary>
        /// <returns>Sous-module de scan d'un docusing.</returns>
        public virtual object GetScanLoadingWarehouseSubmodule()
        {
            Logger.In();
            // There is no default submodule. A project that reaches this screen must override the
            // method, or entering it throws.
            throw new ApplicationException("Project must override GetScanLoadingWarehouseSubmodule");
        }

        #endregion

        #region Module UnloadingWarehouseActivity

        protected ActivityOverviewModule UnloadingWarehouseActivity { get { return _unloadingWarehouseActivity; } }
        protected System.Windows.Forms.Panel UnloadingWarehouseActivityPanel
        {
            get
            {
                // Null until SetupUnloadingWarehouseActivity has created the module.
                if (UnloadingWarehouseActivity != null)
                    return UnloadingWarehouseActivity.ModulePanel;
                else
                    return null;
            }
        }

        private void SetupUnloadingWarehouseActivity()
        {
            _unloadingWarehouseActivity = new ActivityOverviewModule(this);

            // PreInit refreshes the header from the current job each time the module initialises,
            // so it never shows a previous job's details.
            UnloadingWarehouseActivity.PreInit += new ModuleBase.InitEventHandler(InitUnloadingWarehouseActivity);
            UnloadingWarehouseActivity.ModulePanel.BackColor = Color.Orange;
            UnloadingWarehouseActivity.Exit = new ModuleBase.ExitHandler(ExitUnloadingWarehouseActivity);

            UnloadingWarehouseActivity.TitleKey = "lUnloadingWarehouseActivity";

            // The anomaly button is hidden, which is why the ANOMALY exit is only logged in
            // ExitUnloadingWarehouseActivity.
            UnloadingWarehouseActivity.AnomalyVisible = false;
            AddJobSubmodule(GetUnloadingWarehouseActivitySubmodule(), UnloadingWarehouseActivity);
            // Runs last, so overrides see a fully configured module and registered submodule.
            CustomSetupUnloadingWarehouseActivity();
        }

        /// <summary>
        /// Should be redefined by overrides to add elements to the page or do any other changes related to the itinerary activity screen
        /// </summary>
        protected virtual void CustomSetupUnloadingWarehouseActivity()
        { 
            Logger.In(); 
        }

        /// <summary>
        /// Get the submodule associated to the activity screen (the part where we display all Scans with their quantity or reason).
        /// </summary>
        /// <returns>The screen where we display all Scans with their quantity or reason.</returns>
        protected virtual object GetUnloadingWarehouseActivitySubmodule()
        {
            Logger.In();
            return null;
        }

        private void InitUnloadingWarehouseActivity(ModuleBase sender, bool isBack)
        {
            // Requires a current job when the screen opens.
            UnloadingWarehouseActivity.SetInformation(CurrentJobBase.SenderText, CurrentJobBase.AddressText, CurrentJobBase.ContentText, CurrentJobBase.InstructionText);
            InitCustomUnloadingWarehouseActivity();
        }

        /// <summary>
        /// Called before showing the activity screen (will only be called once when we enter this activity. 
        /// </summary>
        protected virtual void InitCustomUnloadingWarehouseActivity()
        {
            Logger.In();
        }

        /// <summary>
        /// Actions to do when exiting the activity module.
        /// </summary>
        protected virtual void ExitUnloadingWarehouseActivity()
        {
            Logger.In();
            // ANOMALY only logs and does not finish the phase. Any reason not listed falls through
            // with no action.
            switch (UnloadingWarehouseActivity.ExitReason)
            {
                case ActivityOverviewModule.ExitReasonEnum.BACK:
                    AbortPhaseActivity();
                    break;
                case ActivityOverviewModule.ExitReasonEnum.FWD:
                    PhaseActivityDone();
                    break;
                case ActivityOverviewModule.ExitReasonEnum.ANOMALY:
                    // With the anomaly button hidden this is not expected, so it is only logged.
                    this._moduleMgr.LogUnhandledExitReason("ExitUnloadingWarehouseActivity", UnloadingWarehouseActivity.ExitReason);
                    break;
            }
        }

        #endregion

        #region Module UnloadingWarehouseActivity
        #region ScanUnloadingWarehouseActivity

        /// <summary>
        /// Spécifie un nouveau screen pour le scan du Docusing dans le dépôt.(Pouvant contenir les screens : doc76, docusing, palette)
        /// </summary>
        private void SetupScanUnloadingWarehouseModule()
        {
            Logger.In();
        }

        /// <summary>
        /// Retourne le sous-module de réperage de la stop.
        /// </summary>
        /// <returns>Sous-module de scan d'un docusing.</returns>
        protected virtual object GetScanUnloadingWarehouseSubmodule()
        {
            Logger.In();
            return null;
        }


        protected virtual void CustomSetupScanUnloadingWarehouseModule()
        {
            Logger.In();
        }

        

        protected virtual void ExitScanUnloadingWarehouse()
        {
            Logger.In();
        }

        #endregion

        #endregion
    }
}
