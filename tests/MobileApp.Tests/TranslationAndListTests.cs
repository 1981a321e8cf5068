using System.Linq;
using System.Threading;
using OpenNETCF.Windows.Forms;
using Xunit;
using static MobileApp.Tests.InProcessProgram;

namespace MobileApp.Tests
{
    /// <summary>On the in-process program: the back office's languages and translations (its translation synchro)
    /// in the options screen's language list. The synced lists in the list boxes are shown by the problem list box
    /// here and in JobsBehindTheLicenceTests' warehouse jobs (DAMAGED_GOODS picked and sent), and by GetMobileList in
    /// ProgramsPageJavascriptApiTests.</summary>
    [Collection("InProcessProgram")]
    public class TranslationAndListTests
    {
        readonly InProcessProgram _p;

        public TranslationAndListTests(InProcessProgram p)
        {
            _p = p;
            Thread.Sleep(1000);
        }

        [Fact]
        public void SwitchingLanguageChangesTheTextsAndTheListBoxes()
        {
            _p.Run(() =>
            {
                Form.btnMenuOptions_Click(null, System.EventArgs.Empty);
                var languages = Get<System.Windows.Forms.ComboBox>(Form, "cbLanguage");
                Assert.Equal(new[] { "English", "Français" }, languages.Items);
                try
                {
                    languages.SelectedIndex = 1;
                    Assert.Equal("Langue :", Get<System.Windows.Forms.Label>(Form, "lLanguage").Text);
                    Assert.Contains(Problems(), i => i.Contains("Marchandise abîmée"));
                }
                finally
                {
                    // the other tests of the program read it in English
                    languages.SelectedIndex = 0;
                }
                Assert.Equal("Language :", Get<System.Windows.Forms.Label>(Form, "lLanguage").Text);
                Assert.DoesNotContain(Problems(), i => i.Contains("Marchandise abîmée"));
            });
        }

        static string[] Problems() => Get<ListBox2Derived>(Form, "lbProblem").Items.Cast<ListItemDerived>().Select(i => i.Text).ToArray();
    }
}
