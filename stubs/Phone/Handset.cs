// Stand-in for the phone: starts the app, then takes each input line as a user action and prints the screen.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using EngadgetChina;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Phone
{
    public class Handset
    {
        private readonly UiThread ui = new();
        private App app;
        public bool Closed { get; private set; }
        public PhoneApplicationPage Page => app.RootFrame.Content;

        public void Start()
        {
            SynchronizationContext.SetSynchronizationContext(ui);
            app = new App();
            PhoneApplicationService.Current.Launch();
            var manifest = XDocument.Load(Application.GetResourceStream(new Uri("/EngadgetChina;component/Properties/WMAppManifest.xml", UriKind.Relative)));
            app.RootFrame.Navigate(new Uri("/" + manifest.Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage").Value, UriKind.Relative));
            ui.Pump();
        }

        public void Do(string line)
        {
            var words = (line + " - -").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var element = words[0] == "tap" ? Elements(Page).FirstOrDefault(e => e.Name == words[1]) : null;
            if (line == "back" && !app.RootFrame.GoBack())
                Close();
            else if (line == "switch")
            {
                PhoneApplicationService.Current.Deactivate();
                PhoneApplicationService.Current.Activate();
            }
            else if (element is ItemsControl list && int.TryParse(words[2], out var index))
                list.SelectedIndex = index;
            else if (element is Button button)
                button.OnClick();
            else if (element is ToggleSwitch toggle)
                toggle.IsChecked = toggle.IsChecked != true;
            else if (words[0] == "tap")
                Page.ApplicationBar?.Buttons.FirstOrDefault(b => b.Text == words[1])?.OnClick();
            ui.Pump();
        }

        public void Close()
        {
            PhoneApplicationService.Current.Close();
            Closed = true;
        }

        // The page's class name, each visible element in tree order, then the application bar.
        public string Screen()
        {
            var bar = Page.ApplicationBar;
            return Page.GetType().Name + "\n" + string.Concat(Elements(Page).Prepend(Page).Select(e => (e.Background != null ? "  " + e.Name + " background " + e.Background + "\n" : "") + e switch
            {
                TextBlock text => "  " + text.Text + (text.Foreground != null ? "  (" + text.Foreground + ")" : "") + "\n",
                ItemsControl { DisplayMemberPath: { } path } list => string.Concat(list.Items.Cast<object>().Select((item, i) =>
                    "  " + list.Name + " " + i + (i == list.SelectedIndex ? " * " : "   ") + item.GetType().GetProperty(path).GetValue(item) + "\n")),
                ToggleSwitch toggle => "  " + toggle.Name + (toggle.IsChecked == true ? " on\n" : " off\n"),
                Button button => "  " + button.Name + " [" + button.Content + "]\n",
                WebBrowser browser => "  " + browser.Name + " " + browser.Html + "\n",
                _ => ""
            })) + (bar == null ? "" : "  application bar " + (bar.BackgroundColor.A != 0 ? bar.BackgroundColor + " " : "") + string.Concat(bar.Buttons.Select(b => "(" + b.Text + ")")) + "\n");
        }

        private static IEnumerable<FrameworkElement> Elements(FrameworkElement root) =>
            root.ChildElements().Where(c => c.Visibility == Visibility.Visible).SelectMany(c => Elements(c).Prepend(c));

        public static void Main()
        {
            var phone = new Handset();
            phone.Start();
            Console.Write(phone.Screen());
            for (string line; !phone.Closed && (line = Console.ReadLine()) != null; Console.Write(phone.Closed ? "" : phone.Screen()))
                phone.Do(line.Trim());
            if (!phone.Closed)
                phone.Close();
        }
    }
}
