/*
 * Runs the main list page, whose bindings point at the shared App.ViewModel. Each time the page
 * loads it applies night or day colors from the static night-mode flag, then calls GetData.
 * GetData loads the feed only when a network is available and the view model has not loaded yet.
 * Picking an item opens DetailsPage with that item's index, refresh forces a reload by clearing
 * IsDataLoaded, and the back key asks before the app quits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using System.ComponentModel;
using System.Net.NetworkInformation;

namespace EngadgetChina
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();

            // Set the data context of the listbox control to the view model
            DataContext = App.ViewModel;

            // Make sure that the data is loaded only once
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);
        }

        /// <summary>
        /// Setting SelectedIndex to -1 at the end raises this event again, and the -1 check makes
        /// that second call return at once; clearing the selection also lets the same item be
        /// picked twice in a row. The index sent in the URI is what DetailsPage uses to look up the
        /// item.
        /// </summary>
        private void MainListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If selected index is -1 (no selection) do nothing
            if (MainListBox.SelectedIndex == -1)
                return;

            // Navigate to the new page
            NavigationService.Navigate(new Uri("/DetailsPage.xaml?selectedItem=" + MainListBox.SelectedIndex, UriKind.Relative));

            // Reset selected index to -1 (no selection)
            MainListBox.SelectedIndex = -1;
        }

        // Load data for the ViewModel Items
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {

            // Colors are read from the static flag on every Loaded rather than once in the
            // constructor, so a night-mode change made on the settings page shows when this page
            // is loaded again.
            if (AppSettings.NightModeSettings.NightModeIsEnabled)
            {
                MainListBox.Background = new SolidColorBrush(Color.FromArgb(255, 34, 34, 34));
                LayoutRoot.Background = new SolidColorBrush(Color.FromArgb(255, 34, 34, 34));
                TitlePanel.Background = new SolidColorBrush(Color.FromArgb(255, 34, 34, 34));
                ApplicationTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));

                this.ApplicationBar.BackgroundColor = Color.FromArgb(255, 34, 34, 34);
            }
            else
            {
                MainListBox.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                LayoutRoot.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                TitlePanel.Background = new SolidColorBrush(Color.FromArgb(255, 20, 178, 224));
                ApplicationTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));

                this.ApplicationBar.BackgroundColor = Color.FromArgb(255, 20, 178, 224);
            }

            // Runs after the colors are set; because of the IsDataLoaded check inside, repeated
            // Loaded events do not fetch the feed again.
            GetData();

        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MessageBoxResult mbr = MessageBox.Show("Are you sure that you want to quit?", "Engadget Int'l", MessageBoxButton.OKCancel);

            // Any answer other than OK cancels the back navigation, so the app stays open.
            if (mbr != MessageBoxResult.OK)
            {
                e.Cancel = true;
            }
        }

        private void ApplicationBarRefresh_Click(object sender, EventArgs e)
        {
            // Without clearing the flag GetData would skip LoadData, because it only loads when
            // IsDataLoaded is false.
            App.ViewModel.IsDataLoaded = false;
            GetData();
            // scroll to the top of the ListBox
            if (MainListBox.Items.Count > 0)
                MainListBox.ScrollIntoView(MainListBox.Items[0]);
        }
        private void ApplicationBarSettings_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/SettingsPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Online with data already loaded, it does nothing; offline, it shows a message and hides
        /// the progress panel, since no load has been started that could complete.
        /// </summary>
        private void GetData()
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                if (!App.ViewModel.IsDataLoaded)
                {
                    App.ViewModel.LoadData();
                }
            }
            else
            {
                MessageBox.Show(
                "Network error, please try again later.",
                "Engadget Int'l",
                MessageBoxButton.OK);

                progressStackPanel.Visibility = Visibility.Collapsed;
            }
        }
    }
}
