using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CompactDatabaseManager;
using CompactListManager;
using CompactSynchroManagerClient;
using CompactTranslationManager;
using CompactUtilities;
using MobileProject;
using Moq;
using OpenNETCF.Windows.Forms;
using Xunit;

namespace MobileApp.Tests
{
    /// <summary>Translations and mobile lists as the back office's synchros bring them (the synchro names are
    /// MainForm's, the tables SynchroConfig.xml's); their screens are behind the licence, so the managers are used.</summary>
    public class TranslationAndListTests
    {
        static readonly IMainForm MainForm = (IMainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
        readonly DBHelperBase _db;

        public TranslationAndListTests()
        {
            Xamarin.Forms.Forms.Init(null, null);
            string dbFile = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "lists-" + Guid.NewGuid())).FullName, "app.db");
            _db = new DBHelperOneCon("Data Source=" + dbFile, "SQLITE", dbFile);
        }

        /// <summary>The rows of one table: { objectName, { { "INSERT", rows } } }.</summary>
        static object[] Table(string name, params object[][] rows)
        {
            return new object[] { name, new object[] { new object[] { "INSERT", new ArrayList(rows) } } };
        }

        [Fact]
        public void SwitchingLanguageChangesTheTexts()
        {
            TranslationMgr translationMgr = new TranslationMgr(new ResourceManager(typeof(MainFormBase)), _db, "en-US", "English", new LanguageList());
            Assert.True(new SynchroMgr(_db).Synchronize(new object[] {
                Table("language", new object[] { 1, "en-US", "English" }, new object[] { 2, "fr-FR", "Français" }),
                Table("language_config", new object[] { 1, 1 }, new object[] { 2, 2 }),
                Table("translations", new object[] { 1, 1, "lLogin", "Log in" }, new object[] { 2, 2, "lLogin", "Connexion" }) }, true, MainForm.GetTranslationSyncName()));
            Assert.Equal(new[] { "English", "Français" }, translationMgr.FillInTranslation().Cast<Language>().Select(l => l.Description));

            Panel screen = new Panel();
            System.Windows.Forms.Label label = new System.Windows.Forms.Label { Name = "lLogin" };
            screen.Controls.Add(label);
            translationMgr.TranslateForm(screen, "fr-FR");
            Assert.Equal("Connexion", label.Text);
            translationMgr.TranslateForm(screen, "en-US");
            Assert.Equal("Log in", label.Text);
        }

        [Fact]
        public void TheParameterSynchroFillsTheListBoxes()
        {
            ListMgr listMgr = new ListMgr(_db);
            Assert.True(new SynchroMgr(_db).Synchronize(new object[] {
                Table("mobile_list_group", new object[] { 1, "PROBLEM" }, new object[] { 2, "WAITING" }),
                Table("mobile_list", new object[] { 1, 1, "FLAT_TYRE", 0, 0, 2, 0, null }, new object[] { 2, 1, "ACCIDENT", 0, 0, 1, 0, null }, new object[] { 3, 2, "QUEUE", 0, 0, 1, 0, null }) },
                false, MainForm.GetTAndTParameterSyncName()));

            ListBox2Derived listBox = new ListBox2Derived(Mock.Of<IInvokable>());
            ListBoxHelper.StandardFillListBox(code => code.ToLowerInvariant(), listBox, new VScrollBar(), listMgr.GetMobileList("PROBLEM"));
            Assert.Equal(new[] { " accident", " flat_tyre" }, listBox.Items.Cast<ListItemDerived>().Select(i => i.Text));
        }
    }
}
