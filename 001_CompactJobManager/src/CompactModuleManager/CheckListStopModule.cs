/*
 * Runs a checklist step over a named mobile list, with an optional details panel for items that
 * fail. The explicit IMobileListModule.GetMobileList loads the elements into _checkList, and
 * FillListBox copies them into lbCheckList. Reset then builds one Check per listbox row, all in
 * state NONE, and rows are matched to checks by element Code equal to Check Key. Taps change a
 * row's state through SwitchColor, or first route through the AddInfoModule panel when
 * ConfigureModule enabled it; owner drawing colours each row by its state. The forward button is
 * accepted only when no check is still NONE, and it then writes the results into CheckListJobInfo
 * as XML before exiting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CompactUtilities;

using JobLib;

using OpenNETCF.Windows.Forms;

using CompactFormManager;
using CompactJobManager;

using CompactListManager;
using System.Xml;
using XPFCore.Media;
using ServiceLocation;
using CompactStyles;

using CompactModuleManager;
using ModuleLib.Modules;

using XPFAndroidModules;

using CheckState = JobLib.CheckState;
using Color = System.Drawing.Color;

namespace CompactModuleManager
{
    public class CheckListStopModule : StopModule, IMobileListModule, IFillListBoxModule
    {
        /// <summary>
        /// Element names used when GenerateJobInfoXml writes the result document.
        /// </summary>
        private class XmlKeys
        {
            public const string CheckList = "CHECKS";
            public const string Check = "CHECK";
            public const string Key = "ITEM_CODE";
            public const string CHECK_STATUS = "STATUS";
            public const string DESCRIPTION = "DESCRIPTION";

            public const string PICTURES_TAG = "PICTURES";
            public const string PICTURES_ID_NODE = "ID";

            public const string CheckListEntity = "ENTITY_ID_STRING";
        }

        // ============================================= PROPERTIES =========================================

        #region Properties


        // ---------------------------------- PUBLIC METHODS -------------------------------
        #region Public methods

     
        public List<Check> CheckedItems
        { get { return _checkedItems; } }

        #endregion
        // ----------------------------------- EVENTS -------------------------------

        #region Events

        private bool _isUnplanned = false;
        public bool IsUnplanned
        {
            get { return _isUnplanned; }
            set { _isUnplanned = value; }
        }

        #endregion

        #endregion

        //FIELDS
        #region Global vars

        private string _keyNotAllChecked = "CheckListNotAllChecked";

        /// <summary>
        /// Set by Setup; when true, a fresh (non-back) InitModule hides the back button so the list
        /// cannot be left without finishing it.
        /// </summary>
        bool _forced = false;
        Xamarin.Forms.View _checklistView;
        /// <summary>
        /// Starts as an empty list so Find calls work before GetMobileList has loaded the real
        /// elements; it also supplies the hint codes used by SetupAddInfoScreen.
        /// </summary>
        MobileList _checkList = new MobileList();

        /// <summary>
        /// Set by ConfigureModule and read without a null check in InitDetailsView and
        /// FetchOutstandingIssues, so ConfigureModule has to run before InitModule.
        /// </summary>
        CheckListConfig _config;

        string _mobileListName = string.Empty;
        /// <summary>
        /// True only while the details panel is editing an item that is already NOT_OK; every list
        /// click resets it, and while it is true a confirmed forward in the details panel keeps the
        /// item's state.
        /// </summary>
        private bool _edit = false;
        private string _serial;
        private string _category;

        /// <summary>
        /// One entry per listbox row, in row order, rebuilt by Reset; drawing, selection and XML
        /// output all find an entry by Key equal to the element Code.
        /// </summary>
        private List<Check> _checkedItems = new List<Check>();

        /// <summary>
        /// True while the details panel is the one on screen; SwitchPanel flips it.
        /// </summary>
        bool _viewSwitch = false;

        AddInfoModule _logicModule;
        System.Xml.XmlDocument _jobInfoXml;

        /// <summary>
        /// Non-null only after InitDetailsView, which makes RequestDetails true and routes NOT_OK
        /// handling through the details panel.
        /// </summary>
        IModule moduleBundle;

        private System.Windows.Forms.PictureBox pbCheckListFwd;
        protected OpenNETCF.Windows.Forms.ListBox2Derived lbCheckList;
        #endregion

        // CONSTRUCTOR
        public CheckListStopModule(IUser user, string mobileListGroupName) : base(user)
        {
            // This must run first because it creates lbCheckList and pbCheckListFwd, which
            // GetListView takes below.
            InitializeComponent();

            // This PictureBox is only handed to the toolbar icon as its click target; its Click is
            // wired to SelectAll_Click.
            var selectAllToolBarIcon = new System.Windows.Forms.PictureBox();
            selectAllToolBarIcon.Click += SelectAll_Click;

             _checklistView = ViewHelper.GetListView(lbCheckList,
                LStop,
                null,
                LStopTimer,
                LStopTime,
                null,
                null,
                PbStopBack,
                pbCheckListFwd,
                null,
                new ToolbarIcon(ToolbarIcons.List, "tbiSelectAll", Colors.ToolbarGreyIcon, selectAllToolBarIcon),
                null);


            lbCheckList.FireDrawItem = true;
            _mobileListName = mobileListGroupName;

            modulePanel.Content = _checklistView;

            // -------------------------------- INITIALIZE HANDLER DEFINITION ------------------
            lbCheckList.DrawItem += new OpenNETCF.Windows.Forms.DrawItemEventHandler(lbCheckList_DrawItem);
            lbCheckList.Click += new EventHandler(lbCheckList_Click);
        }

        /// <summary>
        /// The done button is hidden because leaving the list goes through pbCheckListFwd_Click and
        /// its all-checked rule.
        /// </summary>
        protected override void SetupStopModule()
        {
            base.SetupStopModule();
            BStopDone.Visible = false;
        }

        #region public funcs and getters/setters

        /// <summary>
        /// When RequestAddInfo is set, each call builds a new AddInfoModule and bundle that replace
        /// any earlier ones; otherwise moduleBundle stays null and state changes happen without
        /// prompts.
        /// </summary>
        public void ConfigureModule(CheckListConfig conf)
        {
            _config = conf;

            if (_config.RequestAddInfo)
            {
                InitDetailsView();
            }
        }

        public bool RequestDetails { get { return moduleBundle != null; } }

        //Select all unchecked check list items and set them checked
        private void SelectAll_Click(object sender, EventArgs e)
        {
            // Only NONE items are switched, so OK and NOT_OK results are never overwritten; one
            // Invalidate repaints every row afterwards.
            foreach (Check check in _checkedItems)
            {
                if (check.State == CheckState.NONE)
                {
                    check.SwitchState();
                }
            }

            lbCheckList.Invalidate();            
        }

        /// <summary>
        /// _edit is cleared on every tap so a later details session starts in create mode unless
        /// RevertNotOk sets it again; with no selection, SelectedCheckItem plays the error sound
        /// and nothing changes.
        /// </summary>
        private void lbCheckList_Click(object sender, EventArgs e)
        {
            _edit = false;
            Check selected = SelectedCheckItem();
            if (selected != null)
            {
                switch (selected.State)
                {
                    case CheckState.OK:
                        AskConfirmationAndSetNotOk(selected);
                        break;
                    case CheckState.NOT_OK:
                        RevertNotOk(selected);
                        break;
                    default:
                        SwitchColor(selected);
                        break;
                }
            }
        }

        /// <summary>
        /// With details enabled, Yes to the first question opens the details in edit mode, which
        /// keeps NOT_OK on forward. No leads to a second question, where Yes switches the state and
        /// No only repaints. Without details, the state is switched at once.
        /// </summary>
        private void RevertNotOk(Check item)
        {
            if (RequestDetails)
            {
                ShowYesNoMsg("askEditItem", SoundManager.Sound.ADD,
                   answer =>
                   { 
                       if (answer == DialogResult.Yes)
                       {
                           _edit = true;
                           SetupAddInfoScreen(item);
                       }
                       else
                       {
                           ShowYesNoMsg("sureToCancel", SoundManager.Sound.ERROR,
                               (DialogResult answer2) =>
                               {
                                   if (answer2 == DialogResult.Yes)
                                   {
                                       SwitchColor(item);
                                   }
                                   else
                                   {
                                       lbCheckList.Invalidate();
                                   }
                               });
                           
                       }
                   });
            }
            else
                SwitchColor(item);
        }

        private void ChangeElement(MobileListElement elm)
        {
            Check elt = SelectedCheckItem();
            if (elt != null)
                SwitchColor(elt);
        }

        // used to fetch the open problems
        public void SetTreatedEntity(string serial, string category)
        {
            _serial = serial;
            _category = category;
        }
        #endregion

        # region private funcs
        /// <summary>
        /// Returning to the list repaints it so state changes made in the details panel show up;
        /// the first call after a fresh start shows the details panel because _viewSwitch starts
        /// false.
        /// </summary>
        private void SwitchPanel()
        {
            if (_viewSwitch)
            {
                User.ShowPanel(ModulePanel);
                lbCheckList.Invalidate();
                _viewSwitch = false;
            }
            else
            {
                User.ShowPanel(moduleBundle.ModulePanel);
                _viewSwitch = true;
            }
        }

        /// <summary>
        /// Every single-item state change goes through here, so a change always comes with the ADD
        /// sound and a repaint.
        /// </summary>
        private void SwitchColor(Check item)
        {
            item.SwitchState();
            PlaySound(SoundManager.Sound.ADD);
            lbCheckList.Invalidate();
        }

        /// <summary>
        /// The forward handler reads the listbox selection again, so it relies on the row selected
        /// when the panel opened still being selected. If GetInfoAndFlush returns null, the user
        /// gets the emptyInfo message and stays on the panel. Otherwise the info is stored on the
        /// check, its state is switched unless in edit mode, and the list is shown again.
        /// </summary>
        private void InitDetailsView()
        {
            var panel = new AddInfoModuleView(_config.MaxAllowedPictures);
            _logicModule = new AddInfoModule(panel);


            panel.OnBack += () => SwitchPanel();

            panel.OnForward += () =>
            {
                Check elt = SelectedCheckItem();
                if (elt != null)
                {
                    elt.FurtherInfo = _logicModule.GetInfoAndFlush();
                    if (elt.FurtherInfo != null)
                    {
                        // when editing, the element keeps its current state
                        if (_edit == false)
                        {
                            SwitchColor(elt);
                        }
                        SwitchPanel();
                    }
                    else
                    {
                        ShowConfirmMsg("emptyInfo", SoundManager.Sound.ERROR);
                    }
                }
            };
            _logicModule.EnableCamera(_config.InfoWithPictures);
            _logicModule.MaxAllowedPics = _config.MaxAllowedPictures;

            moduleBundle = new ModuleBundle(panel.Panel, _logicModule);
        }

        /// <summary>
        /// XML document holding the checklist results
        /// </summary>
        public System.Xml.XmlDocument CheckListJobInfo
        {
            get
            {
                return _jobInfoXml;
            }

            set
            {
               _jobInfoXml = value;
            }
        }

        /// <summary>
        /// Adds custom info to the Checklist XML-document
        /// </summary>
        /// <param name="xml">An xml-string</param>
        public void AddCustomJobInformation(string xml) 
        {
            // A null or empty string is ignored. Each call appends another CUSTOM_XML element
            // holding the children of the parsed string's first node, so the string should start
            // with its root element. Because pbCheckListFwd_Click regenerates the document,
            // anything added before the forward press is dropped.
            if (!string.IsNullOrEmpty(xml))
            {
                if (_jobInfoXml == null)
                {
                    GenerateJobInfoXml();
                }

                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // With no resolver, external resources referenced by the string are not fetched
                // during parsing.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xml);

                System.Xml.XmlElement customJobInfo = _jobInfoXml.CreateElement("CUSTOM_XML");
                _jobInfoXml.DocumentElement.AppendChild(customJobInfo);
                
                foreach (System.Xml.XmlNode node in xmlDoc.FirstChild.ChildNodes)
                {
                    System.Xml.XmlNode importNode = customJobInfo.OwnerDocument.ImportNode(node, true);
                    customJobInfo.AppendChild(importNode);
                }
            }
        }
        private void GenerateJobInfoXml()
        {
            _jobInfoXml = new System.Xml.XmlDocument();

            System.Xml.XmlElement xChecks = _jobInfoXml.CreateElement("CHECKLIST_RESULT", _jobInfoXml.NamespaceURI);
            _jobInfoXml.AppendChild(xChecks);

            // Shape per item: CHECKLIST_RESULT > CHECKS > CHECK containing ITEM_CODE and STATUS,
            // plus DESCRIPTION and PICTURES/ID elements for NOT_OK items that have info.
            System.Xml.XmlElement xCheckList = CompactUtilities.XmlHelper.AppendChild(xChecks, XmlKeys.CheckList);

            foreach (Check item in _checkedItems)
            {
                System.Xml.XmlElement xCheck = CompactUtilities.XmlHelper.AppendChild(xCheckList, XmlKeys.Check);

                CompactUtilities.XmlHelper.AppendChild(xCheck, XmlKeys.Key, item.Key);
                // The enum name is written, for example OK, NOT_OK or NONE.
                CompactUtilities.XmlHelper.AppendChild(xCheck, XmlKeys.CHECK_STATUS, item.State.ToString());

                // Info attached to an item that was later switched away from NOT_OK is not
                // written.
                if (item.State == CheckState.NOT_OK && item.FurtherInfo != null)
                {
                    CompactUtilities.XmlHelper.AppendChild(xCheck, XmlKeys.DESCRIPTION, item.FurtherInfo.Description);
                    System.Xml.XmlElement xPictures = CompactUtilities.XmlHelper.AppendChild(xCheck, XmlKeys.PICTURES_TAG);

                    foreach (var img in item.FurtherInfo.Images)
                    {
                        CompactUtilities.XmlHelper.AppendChild(xPictures, XmlKeys.PICTURES_ID_NODE, img.Id);
                    }
                }
            }
        }


        /// <summary>
        /// The details panel gets the same container so SwitchPanel can show it in place of the
        /// list.
        /// </summary>
        public void InitializePanel(System.Windows.Forms.ControlContainer container)
        {
            ModulePanel.Container = container;
            if (moduleBundle != null)
                moduleBundle.ModulePanel.Container = container;
        }

        /// <summary>
        /// Reached for an item that is OK. With details enabled, Yes opens the details panel in
        /// create mode, and the state only changes when its forward succeeds; No just repaints.
        /// Without details, the state is switched at once.
        /// </summary>
        private void AskConfirmationAndSetNotOk(Check elt)
        {
            if (RequestDetails)
            {
                ((IInvokableForm)User).ShowYesNoMsg("cfeItemNotOk", true, CompactUtilities.SoundManager.Sound.ERROR,
                        answer =>
                        {
                            if (answer == DialogResult.Yes)
                            {
                                SetupAddInfoScreen(elt);
                            }
                            else
                            {
                                lbCheckList.Invalidate();
                            }
                        });
            }
            else
                SwitchColor(elt);
        }

        private void SwitchDetailsView(Check elt, bool ask = true)
        {
            SetupAddInfoScreen(elt);
        }
        // =================
        private void SetupAddInfoScreen(Check  elt)
        {
            _checkList.Find(obj =>
            {
                if (obj.Code == elt.Key)
                {
                    _logicModule.Reset(Translate(obj.Code));
                    if (_edit)
                    {
                        _logicModule.SetHint(Translate(obj.HintCode));
                        _logicModule.Edit(elt.FurtherInfo);
                    }
                    else
                    {
                        _logicModule.SetHint(Translate(obj.HintCode));
                    }
                    SwitchPanel();
                    return true;
                }
                else
                    return false;
            });
        }

        /// <summary>
        /// Find stops at the first NONE item. An empty list leaves blnAllChecked true, so forward
        /// then succeeds with an empty CHECKS element. The XML is built before ExitModule so it is
        /// ready by the time the module exits.
        /// </summary>
        private void pbCheckListFwd_Click(object sender, EventArgs e)
        {
            // all the items must be checked before going on; otherwise the user stays in the module to check the remaining items.

            bool blnAllChecked = true; //by default we assume that user successfully checked all the required items. 
            _checkedItems.Find(obj =>
             {
                if (obj.State == CheckState.NONE) 
                {
                    blnAllChecked = false;
                    return true;
                }
                else
                    return false;
             }
            );
            
            
            if (blnAllChecked)
            {
               PlaySound(SoundManager.Sound.OK);
               GenerateJobInfoXml();
               ExitModule(ExitReasonEnum.DONE);
            }
            else 
            {                
                ShowConfirmMsgWithClickSound(_keyNotAllChecked, SoundManager.Sound.ERROR);
            }
        }

        /// <summary>
        /// Allows listbox to use 'OwnerDraw' when drawing text
        /// Sets a back- and forecolor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbCheckList_DrawItem(object sender, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
        {
            // Rows with no matching Check keep these defaults.
            Color backColor = Color.White;
            Color textColor = Color.Black;

            MobileListElement elt = null;
            OpenNETCF.Windows.Forms.ListItemDerived item = lbCheckList.Items[e.Index] as OpenNETCF.Windows.Forms.ListItemDerived;
            if (item != null)
                elt = item.Tag as MobileListElement;

            if (elt != null)
            {
                // This is a linear search over the checks for every drawn row; only the first
                // check whose Key matches sets the colours, for example NOT_OK gives black text on
                // red.
                _checkedItems.Find(checkItem =>
                    {
                        if (checkItem.Key == elt.Code)
                        {
                            switch (checkItem.State)
                            {
                                case CheckState.OK:
                                    backColor = Color.Green;
                                    textColor = Color.White;
                                    break;
                                case CheckState.NOT_OK:
                                    backColor = Color.Red;
                                    textColor = Color.Black;
                                    break;
                                case CheckState.NONE:
                                    backColor = Color.White;
                                    textColor = Color.Black;
                                    break;
                                default:
                                    break;
                            }
                            return true;
                        }
                        else
                            return false;
                    });
            }

            ModuleBase.DrawItem(lbCheckList.Items[e.Index], e, textColor, backColor);
        }

        #endregion

        // ----------------------------------- INIT MODULE -------------------------------
        #region Initmodule


        public void Setup(bool forced)
        {
            // The forced flag only takes effect on the next InitModule with isBack false.
            base.Setup(StopModule.StopType.CHECKLIST);
            _forced = forced;
        }

        override protected void InitModule(bool isBack)
        {
            base.InitModule(isBack);

            // Coming back (isBack true) keeps the current states and details; otherwise the back
            // button follows _forced and all checks go back to NONE.
            if (!isBack)
            {
                if (_forced)
                {
                    PbStopBack.Visible = false;
                }
                else
                {
                    PbStopBack.Visible = true;
                }

                Reset();
            }

            // Outstanding problems are fetched again on every entry, including a return from back.
            FetchOutstandingIssues();

            if (!string.IsNullOrEmpty(_serial))
            {
                LStop.Text = LStop.Text + " " + _serial;
            }
        }

        /// <summary>
        /// Every listbox item must carry a MobileListElement tag, or the Code lookup throws. The
        /// new checks start in NONE with no info, and the selection is cleared so no stale row is
        /// treated as selected.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            _checkedItems.Clear();
            foreach (OpenNETCF.Windows.Forms.ListItemDerived item in lbCheckList.Items)
            {
                Check check = new Check((item.Tag as MobileListElement).Code, CheckState.NONE, null);
                _checkedItems.Add(check);
            }
            lbCheckList.Refresh();
            lbCheckList.SelectedIndex = -1;            

            // clear addinfo
            if(RequestDetails)
                _logicModule.Reset("");

        }

        /// <summary>
        /// Item texts are rebuilt from the element codes in the current language.
        /// </summary>
        public override void TranslateCustomControls()
        {
            base.TranslateCustomControls();

            ListBoxHelper.ChangeListItemText<MobileListElement>(lbCheckList, null, GetTranslatedMobileListElementCodeForListBox, null);
        }

        /// <summary>
        /// Reset runs after filling so _checkedItems matches the new rows one to one.
        /// </summary>
        private void FillListBox()
        {
            ListBoxHelper.FillListBox<MobileListElement>(lbCheckList, null, _checkList, GetTranslatedMobileListElementCodeForListBox, null);
            Reset();
        }

        public void FetchOutstandingIssues(bool forceRefresh = false)
        {
            if (_config.ShowOutstandingProblems)
            {
                try
                {
                    // Example: device D1, serial 123, category van gives
                    // outstanding_checklist_damages?device_id=D1&entity_reference=123&entity_cat=VAN.
                    var requestUrl = 
                        String.Format("outstanding_checklist_damages?device_id={0}&entity_reference={1}&entity_cat={2}",
                            Utility.GetDeviceID(), _serial, _category.ToUpper());

                    var issues = ServiceLocator.ServerApi.Get<OutstandingChecklistProblem>(requestUrl);

                    foreach (OpenNETCF.Windows.Forms.ListItemDerived item in lbCheckList.Items)
                    {
                        var elt=item.Tag as MobileListElement;
                        // If the server returns null, no row is touched. Otherwise each row is set
                        // again: a row whose Code is in the result gets the DAMAGED_REPORT marker
                        // and its translated secondary text, and the others are cleared. For
                        // example, result [B] on rows A and B marks only B.
                        if (elt != null && issues != null )
                        {   
                            var found = issues.Find(obj => obj.Code == elt.Code) != null;
                            elt.SecondaryCode = found ? "DAMAGED_REPORT" : "";            
                            item.SecondaryText = found ? Translate(elt.SecondaryCode) : "";
                        }
                    }
                    lbCheckList.Refresh();
                }
                catch (Exception ex)
                {
                    // Any failure, network or a missing serial or category, is only logged, and
                    // the rows keep whatever markers they had.
                    CompactLogManager.Logger.Debug(ex.Message);
                }
            }
        }

        /// <summary>
        /// Element type for the outstanding-problems response; only Code is read.
        /// </summary>
        public class OutstandingChecklistProblem
        {
            public string Code { get; set; }
        }

        #endregion
        // -------------------------------------------- UTILITIES --------------------------------
        #region Utlities

        private MobileListElement GetSelectedCheckList()
        {
            OpenNETCF.Windows.Forms.ListItemDerived item = GetListboxSelectedItemOrNull(lbCheckList);
            if (item != null)
            {
                return item.Tag as MobileListElement;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns null after playing the error sound when nothing is selected. Otherwise it
        /// returns the first check whose Key equals the selected element's Code, or null if none
        /// matches.
        /// </summary>
        private Check SelectedCheckItem()
        {
            MobileListElement mle = GetSelectedCheckList();

            if (mle == null)
            {
                PlaySound(SoundManager.Sound.ERROR);
                return null;
            }
            else
            {
                return _checkedItems.Find(
                checkItem =>
                {
                    if (mle.Code== checkItem.Key)
                        return true;
                    else
                        return false;               
                });
            }
        }

        #endregion


        // ----------------------------------- IMOBILELISTMODULE -------------------------------
        #region IMobileListModule Members

        void IMobileListModule.GetMobileList()
        {
            // This only loads the elements; the listbox and checks are rebuilt by FillListBox.
            _checkList = GetMobileList(_mobileListName);
        }

        #endregion

        #region IFillListBoxModule Members

        void IFillListBoxModule.FillListBox()
        {
            FillListBox();
        }

        void IFillListBoxModule.SetDrawMode()
        {
            // Owner drawing is what lets lbCheckList_DrawItem colour each row by its check state.
            lbCheckList.DrawMode = OpenNETCF.Windows.Forms.DrawMode.OwnerDrawFixed;
        }

        #endregion

        private void InitializeComponent()
        {
            this.pbCheckListFwd = new System.Windows.Forms.PictureBox();
            this.lbCheckList = new OpenNETCF.Windows.Forms.ListBox2Derived(InvokableUser);
            this.modulePanel.Controls.Add(this.pbCheckListFwd);
            this.modulePanel.Controls.Add(this.lbCheckList);
            // 
            // pbCheckListFwd
            // 
            this.pbCheckListFwd.Name = "pbLoginFwd";
            this.pbCheckListFwd.Click += new System.EventHandler(this.pbCheckListFwd_Click);
            // 
            // lbCheckList
            // 
            this.lbCheckList.Name = "lbCheckList";
            this.lbCheckList.SelectedIndex = -1;
            // 
            // CheckListStopModule
            // 
            this.Name = "CheckListStopModule";
        }
    }
}
