/*
 * Shows and edits the app's preferences. When the pivot item loads, the stored font size and
 * language are read from IsolatedStorageSettings and the static night-mode flag is read, and all
 * three are shown in the pickers and the toggle. Only after that are the picker handlers attached;
 * they save each new choice back under "Font" or "Language". A language choice also updates the
 * ItemViewModel statics at once, while a font choice is only stored; App reads both keys again
 * when the app launches. The toggle writes only the static flag, and two buttons start the phone's
 * email and store review tasks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO.IsolatedStorage;
using Expression.Blend.SampleData.FontSizeDataSource;

using Expression.Blend.SampleData.LanguageDataSource;


using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using System.Net.NetworkInformation;

namespace EngadgetChina
{
    public partial class SettingsPage : PhoneApplicationPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each block only changes a control when the matching value is found, so with no saved
        /// "Font" or "Language" key the pickers keep whatever selection they already have.
        /// </summary>
        private void PivotItem_Loaded(object sender, RoutedEventArgs e)
        {
            //Read settings from isolated storage and reflect in the app
            //1.Font size
            if (IsolatedStorageSettings.ApplicationSettings.Contains("Font"))
            {
                AppSettings.FontsSettings actFont = IsolatedStorageSettings.ApplicationSettings["Font"] as AppSettings.FontsSettings;
                // Maps the stored size to a picker index, 25 to 0, 30 to 1 and 35 to 2; with any
                // other stored value the selection is left as it was. This relies on the picker
                // listing sizes in that order.
                if (actFont.FontSizeValue == 25)
                {
                    fontSizeListPicker.SelectedIndex = 0;
                }
                else
                {
                    if (actFont.FontSizeValue == 30)
                    {
                        fontSizeListPicker.SelectedIndex = 1;
                    }
                    else
                    {
                        if (actFont.FontSizeValue == 35)
                        {
                            fontSizeListPicker.SelectedIndex = 2;
                        }
                    }
                }//end judgement, Font size
            }

            //2.Language
            if (IsolatedStorageSettings.ApplicationSettings.Contains("Language"))
            {
                AppSettings.LanguagesSettings actLang = IsolatedStorageSettings.ApplicationSettings["Language"] as AppSettings.LanguagesSettings;
                // Maps the stored name to an index from 0 to 6 in the order tested here, so it
                // relies on the picker listing languages in the same order; a name not in the list
                // leaves the selection unchanged. The comparisons are exact and case-sensitive.
                if (actLang.LanguageName == "English")
                {
                    LanguageListPicker.SelectedIndex = 0;
                }
                else
                {
                    if (actLang.LanguageName == "Español")
                    {
                        LanguageListPicker.SelectedIndex = 1;
                    }
                    else
                    {
                        if (actLang.LanguageName == "Germany")
                        {
                            LanguageListPicker.SelectedIndex = 2;
                        }
                        else
                        {
                            if (actLang.LanguageName == "Japanese")
                            {
                                LanguageListPicker.SelectedIndex = 3;
                            }
                            else
                                if (actLang.LanguageName == "Korean")
                                {
                                    LanguageListPicker.SelectedIndex = 4;
                                }
                                else
                                    if (actLang.LanguageName == "简体中文")
                                    {
                                        LanguageListPicker.SelectedIndex = 5;
                                    }
                                    else
                                        if (actLang.LanguageName == "繁體中文")
                                        {
                                            LanguageListPicker.SelectedIndex = 6;
                                        }//end judgement, language name
                        }
                    }
                }
            }

            //3.NightMode
            if (AppSettings.NightModeSettings.NightModeIsEnabled)
            {
                // Mirrors the static flag, so the toggle shows the state this process last set;
                // setting IsChecked may raise Checked or Unchecked, and those handlers only write
                // the same value back.
                NightModeToggleSwitch.IsChecked = true;
            }
            else
            {
                NightModeToggleSwitch.IsChecked = false;
            }

            // Handlers are removed and then added so repeated Loaded events leave exactly one
            // subscription each, and they are attached only after the restored indexes above are
            // set.
            fontSizeListPicker.SelectionChanged -= fontSizeListPicker_SelectionChanged;
            LanguageListPicker.SelectionChanged -= LanguageListPicker_SelectionChanged;
            fontSizeListPicker.SelectionChanged+=new SelectionChangedEventHandler(fontSizeListPicker_SelectionChanged);
            LanguageListPicker.SelectionChanged += new SelectionChangedEventHandler(LanguageListPicker_SelectionChanged);
        }

        private void fontSizeListPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A fresh object is stored on each change; App.Application_Launching reads its
            // FontSizeValue back from the "Font" key on the next launch.
            AppSettings.FontsSettings actFont = new AppSettings.FontsSettings();

            actFont.FontSizeName = ((FontSize)((sender as ListPicker).SelectedItem)).Name;
            // Both values are read from the picker's selected item, which must be a FontSize from
            // the sample data source, or the cast throws.
            actFont.FontSizeValue = Convert.ToInt32(((FontSize)((sender as ListPicker).SelectedItem)).Size);

            // The indexer replaces any earlier value under the key;
            // ItemViewModel.CurrentFontSizeValue is not changed here, so the running session keeps
            // its current size.
            IsolatedStorageSettings.ApplicationSettings["Font"] = actFont;
        }

        private void LanguageListPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item must be a Language from the data source below, since both of its
            // properties are read through a direct cast.
            AppSettings.LanguagesSettings actLang = new AppSettings.LanguagesSettings();

            actLang.LanguageName = ((Language)((sender as ListPicker).SelectedItem)).Name;
            actLang.FeedsUrl = ((Language)((sender as ListPicker).SelectedItem)).FeedsURL;

            // Saved for App.Application_Launching, which reads LanguageName and FeedsUrl from this
            // key on the next launch.
            IsolatedStorageSettings.ApplicationSettings["Language"] = actLang;

            // Unlike the font handler, this also updates the live statics, so any feed loaded
            // later in this session uses the new language and URL.
            ItemViewModel.CurrentLanguage = actLang.LanguageName;
            ItemViewModel.CurrentFeedsUrl = actLang.FeedsUrl;
            
        }

        private void ToggleSwitch_Checked(object sender, RoutedEventArgs e)
        {
            // The setting is held only in the static flag; the other pages read it when they are
            // next loaded or navigated to.
            AppSettings.NightModeSettings.NightModeIsEnabled = true;
        }

        private void NightModeToggleSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            AppSettings.NightModeSettings.NightModeIsEnabled = false;
        }

        /// <summary>
        /// Opens the phone's mail composer with the recipient and subject already filled in; the
        /// user writes and sends the message.
        /// </summary>
        private void btnEmail_Click(object sender, RoutedEventArgs e)
        {
            // Create a new task
            EmailComposeTask emailComposeTask = new EmailComposeTask();

            // Set the properties
            emailComposeTask.To = "feedback@newsreader.example";
            emailComposeTask.Subject = "Engadget Multilingual Reader Feedback";
            // An empty body leaves the message text to the user.
            emailComposeTask.Body = "";

            // Show the email task
            emailComposeTask.Show();
        }

        private void btnRate_Click(object sender, RoutedEventArgs e)
        {
            // Opens the store's review page for this app; nothing is returned to the page.
            MarketplaceReviewTask reviewTask = new MarketplaceReviewTask();
            reviewTask.Show();
        }
    }
}
