/*
 * Drives the app through Handset's text commands and checks saved settings, feed loading,
 * navigation, night mode and the feedback buttons. The tests share the static view model, the
 * settings file and the console, so they must run one at a time, which the assembly attribute
 * enforces. The constructor empties the saved settings and captures console output, so a test sees
 * only what it saves and prints.
 */
using System.IO.IsolatedStorage;
using EngadgetChina.AppSettings;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EngadgetChina.Tests
{
    // Each test starts the app on the phone stand-in from an empty settings store; run under stubs/with-feeds.
    public class AppTests
    {
        private readonly StringWriter output = new();

        public AppTests()
        {
            IsolatedStorageSettings.ApplicationSettings.Clear();
            Console.SetOut(output);
        }

        // A new start of the app, with the statics that a new process has afresh; then the user's actions.
        private static Handset Start(params string[] lines)
        {
            App.ViewModel.IsDataLoaded = false;
            NightModeSettings.NightModeIsEnabled = false;
            var phone = new Handset();
            phone.Start();
            Array.ForEach(lines, phone.Do);
            return phone;
        }

        private static string Titles() => string.Join(" | ", App.ViewModel.Items.Select(i => i.ItemTitle));

        [Fact]
        public void StartsWithDefaultsWhenNothingIsSaved()
        {
            var phone = Start();
            Assert.IsType<MainPage>(phone.Page);
            Assert.Equal((25, "English", "http://www.engadget.com/rss.xml"), (ItemViewModel.CurrentFontSizeValue, ItemViewModel.CurrentLanguage, ItemViewModel.CurrentFeedsUrl));
            phone.Do("tap settings");
            // Picker rows read as name, index, then * on the selected row; [^$]* spans any text
            // between, line breaks included.
            Assert.Matches("fontSizeListPicker 0 \\* Normal[^$]*LanguageListPicker 0 \\* English[^$]*NightModeToggleSwitch off", phone.Screen());
        }

        [Fact]
        public void SavedFontAndEditionAreUsedAtTheNextStart()
        {
            // This first start only saves choices: index 2 of the font picker and index 1 of the
            // edition picker.
            Start("tap settings", "tap fontSizeListPicker 2", "tap LanguageListPicker 1");
            var phone = Start("tap settings");
            Assert.Equal((35, "Español", "http://es.engadget.com/rss.xml"), (ItemViewModel.CurrentFontSizeValue, ItemViewModel.CurrentLanguage, ItemViewModel.CurrentFeedsUrl));
            Assert.Matches("fontSizeListPicker 2 \\* Extra large[^$]*LanguageListPicker 1 \\* Español", phone.Screen());
            Array.ForEach(["back", "tap MainListBox 0"], phone.Do);
            // Font index 2 is size 35, and the article's HTML size is (35 - 10) / 5 = 5.
            Assert.Contains("<font size=5>", phone.Screen());
        }

        [Fact]
        public void ListShowsTheFeedInOrderAndRefreshReplacesIt()
        {
            Start("tap refresh");
            Assert.Equal("Phone makers agree on one charger | A tablet that folds in three | Solar roof tiles get cheaper", Titles());
        }

        [Fact]
        public void ChoosingAnEditionLoadsItsFeedOnRefresh()
        {
            Start("tap settings", "tap LanguageListPicker 1", "back", "tap refresh");
            Assert.Equal("Llega el teléfono más pequeño del año | Análisis: auriculares sin cables para correr", Titles());
        }

        [Fact]
        public void ArticleShowsTheChosenItemAndItsSettingsButtonOpensSettings()
        {
            var phone = Start("tap settings", "tap LanguageListPicker 1", "back", "tap refresh", "tap MainListBox 1");
            // Non-ASCII letters arrive as numeric character references, and size 3 comes from the
            // default list size 25.
            Assert.Contains("<body bgcolor=#FFFFFF><h2>An&#225;lisis: auriculares sin cables para correr</h2><font size=3><p>Ocho horas de m&#250;sica.</p></font></body>", phone.Screen());
            Assert.DoesNotContain("Loading", phone.Screen());
            phone.Do("tap settings");
            Assert.IsType<SettingsPage>(phone.Page);
        }

        [Fact]
        public void FontSizeMapsToTheArticlesHtmlSize()
        {
            Assert.Equal([3, 4, 5], new[] { 25, 30, 35 }.Select(size => { ItemViewModel.CurrentFontSizeValue = size; return ItemViewModel.CurDetailsFontSizeValue; }));
        }

        [Fact]
        public void BackOnTheListAsksBeforeQuitting()
        {
            // The quit prompt reads one console line per back: "cancel" keeps the app open, then
            // "ok" closes it.
            Console.SetIn(new StringReader("cancel\nok\n"));
            var phone = Start("back");
            Assert.False(phone.Closed);
            phone.Do("back");
            Assert.True(phone.Closed);
        }

        [Fact]
        public void FailedLoadKeepsTheListAndResumeLoadsItAgain()
        {
            var phone = Start();
            // The test expects a download from this address to fail, so the three items from the
            // start stay and IsDataLoaded stays false.
            ItemViewModel.CurrentFeedsUrl = "http://de.engadget.com/rss.xml";
            phone.Do("tap refresh");
            Assert.Equal((false, 3), (App.ViewModel.IsDataLoaded, App.ViewModel.Items.Count));
            ItemViewModel.CurrentFeedsUrl = "http://es.engadget.com/rss.xml";
            // The test expects switching away and back to reload the list, because no load has
            // succeeded; the Spanish feed has two items.
            phone.Do("switch");
            Assert.Equal((true, 2), (App.ViewModel.IsDataLoaded, App.ViewModel.Items.Count));
        }

        [Fact]
        public void NightModeColoursTheListAndTheArticle()
        {
            var phone = Start("tap settings", "tap NightModeToggleSwitch", "back");
            // Night mode shows as a #FF222222 background on LayoutRoot and the application bar,
            // with #FF808080 text between them.
            Assert.Matches("LayoutRoot background #FF222222[^$]*\\(#FF808080\\)[^$]*application bar #FF222222", phone.Screen());
            phone.Do("tap MainListBox 0");
            Assert.Contains("bgcolor=#222222", phone.Screen());
            Array.ForEach(["tap settings", "tap NightModeToggleSwitch", "back"], phone.Do);
            Assert.Contains("bgcolor=#FFFFFF", phone.Screen());
        }

        [Fact]
        public void FeedbackOpensAMailAndRateOpensTheStore()
        {
            Start("tap settings", "tap btnEmail", "tap btnRate");
            // Both tasks only print in the stubs, so the mail fields and the store line are
            // checked in the captured output.
            Assert.Matches("To: feedback@newsreader.example\n.*Subject: Engadget Multilingual Reader Feedback[^$]*\\[store\\]", output.ToString());
        }
    }
}
