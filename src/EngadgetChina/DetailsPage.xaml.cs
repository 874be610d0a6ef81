/*
 * Shows one feed item in a WebBrowser control. On each navigation to the page it picks night or
 * day colors from the shared night-mode flag and reads the item index from the query string. It
 * then builds an HTML page from that item's title and detail in the shared view model and escapes
 * every non-ASCII character as a numeric entity. A progress panel is shown when the page loads and
 * hidden once the browser reports the content is loaded; the app bar button opens the settings
 * page.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using System.Text;
using System.Windows.Media;

namespace EngadgetChina
{
    public partial class DetailsPage : PhoneApplicationPage
    {
        public DetailsPage()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Shown on every load; only NewsBrowser_LoadCompleted hides it again.
            progressStackPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Copies the string one char at a time, replacing any char whose code is above 127 with a
        /// decimal entity, so "café" becomes "caf&amp;#233;" while ASCII text passes through
        /// unchanged; an empty string gives an empty string, and HTML must not be null because
        /// foreach would throw.
        /// </summary>
        public static string ConvertExtendedASCII(string HTML)
        {

            StringBuilder sb = new StringBuilder();

            foreach (char c in HTML)
            {
                if (System.Convert.ToInt32(c) > 127)
                {
                    sb.Append("&#" + System.Convert.ToInt32(c) + ";");
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();

        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (AppSettings.NightModeSettings.NightModeIsEnabled==true)
            {
                // The color string must be set before the HTML is built below, since the body
                // bgcolor attribute reads it from this shared static.
                AppSettings.NightModeSettings.NightModeBackgroundColor = "#222222";
                TitlePanel.Background = new SolidColorBrush(Color.FromArgb(255, 34, 34, 34));
                ApplicationTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
                this.ApplicationBar.BackgroundColor = Color.FromArgb(255, 34, 34, 34);
                LayoutRoot.Background = new SolidColorBrush(Color.FromArgb(255, 34, 34, 34));
            }
            else
            {
                AppSettings.NightModeSettings.NightModeBackgroundColor = "#FFFFFF";
                TitlePanel.Background = new SolidColorBrush(Color.FromArgb(255, 20, 178, 224));
                ApplicationTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                this.ApplicationBar.BackgroundColor = Color.FromArgb(255, 20, 178, 224);
                LayoutRoot.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            }//end judgement, Changing backgorund color of WebBrowser 

            string selectedItem = "";

            // selectedItem is the ListBox index that MainPage puts in the URI, used directly as an
            // index into App.ViewModel.Items, so it only points at the right post while the list
            // keeps its order.
            if (this.NavigationContext.QueryString.TryGetValue("selectedItem", out selectedItem))
            {
                int selectedPost = int.Parse(selectedItem);
                // The whole page, title and detail included, goes through ConvertExtendedASCII, so
                // the browser receives pure ASCII with every other char as an entity.
                NewsBrowser.NavigateToString(ConvertExtendedASCII("<body bgcolor=" + AppSettings.NightModeSettings.NightModeBackgroundColor + "><h2>" + App.ViewModel.Items[selectedPost].ItemTitle + "</h2><font size=" + ItemViewModel.CurDetailsFontSizeValue.ToString() + ">" + App.ViewModel.Items[selectedPost].ItemDetail + "</font></body>"));
                // OnNavigatedTo runs on every visit, so the handler is removed before it is added
                // again; this keeps exactly one subscription instead of one more per visit.
                NewsBrowser.LoadCompleted -= NewsBrowser_LoadCompleted;
                NewsBrowser.LoadCompleted+=new System.Windows.Navigation.LoadCompletedEventHandler(NewsBrowser_LoadCompleted);
            }
        }

        private void NewsBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Called when the browser finishes rendering the string, which ends the wait started
            // in PhoneApplicationPage_Loaded.
            progressStackPanel.Visibility = Visibility.Collapsed;
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/SettingsPage.xaml", UriKind.Relative));
        }

    }
}
