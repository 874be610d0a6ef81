// Stand-in for the Windows Phone 7 SDK and phone toolkit: only the members the app uses. Nothing is drawn.
using System.Collections;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { OK, Cancel }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class RoutedEventArgs : EventArgs { }
    public class ApplicationUnhandledExceptionEventArgs : EventArgs { }

    public static class MessageBox
    {
        /// <summary>
        /// Prints caption and text instead of showing a dialog; with OKCancel it waits for a
        /// console line, and only "ok" counts as OK, while any other line or end of input gives
        /// Cancel.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[" + caption + "] " + messageBoxText);
            return button == MessageBoxButton.OK || Console.ReadLine()?.Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }

    public class FrameworkElement
    {
        private object dataContext;
        internal readonly List<(PropertyInfo Property, string Path)> Bindings = new();
        public string Name { get; set; }
        public Visibility Visibility { get; set; }
        public Brush Background { get; set; }
        internal FrameworkElement Parent { get; set; }
        public event RoutedEventHandler Loaded;

        public object DataContext
        {
            get => dataContext ?? Parent?.DataContext;
            set { dataContext = value; Refresh(); }
        }

        /// <summary>
        /// Bindings are copied only when DataContext is set or a component finishes loading; unlike
        /// Silverlight, later PropertyChanged events from the source do not update the element.
        /// </summary>
        internal void Refresh()
        {
            foreach (var b in Bindings.Where(b => DataContext != null))
                b.Property.SetValue(this, DataContext.GetType().GetProperty(b.Path)?.GetValue(DataContext));
            foreach (var child in ChildElements())
                child.Refresh();
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
            foreach (var child in ChildElements())
                child.RaiseLoaded();
        }

        internal PropertyInfo ContentProperty => GetType().GetProperty("Children") ?? GetType().GetProperty("Items") ?? GetType().GetProperty("Content");

        internal IEnumerable<FrameworkElement> ChildElements()
        {
            var value = ContentProperty?.GetValue(this);
            return value is FrameworkElement one ? [one] : (value as IList)?.OfType<FrameworkElement>() ?? [];
        }
    }

    public class Application
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        public Application() => Current = this;
        public static Application Current { get; private set; }
        public SilverlightHost Host { get; } = new();
        public FrameworkElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Returns the embedded resource stream itself, where Silverlight returns a
        /// StreamResourceInfo wrapping it.
        /// </summary>
        public static Stream GetResourceStream(Uri uriResource)
        {
            var parts = uriResource.OriginalString.TrimStart('/').Split(";component/");
            return Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]);
        }

        internal static Type ClassOf(Stream view) => Application.Current.GetType().Assembly.GetType((string)XDocument.Load(view).Root.Attribute(X + "Class"));

        /// <summary>
        /// Reads only x:Name, event handler names, {Binding} paths, plain values and child elements
        /// from the XAML; Silverlight's parser supports far more.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            using var stream = GetResourceStream(resourceLocator);
            Fill(component, component, XDocument.Load(stream).Root);
            (component as FrameworkElement)?.Refresh();
        }

        private static object Create(object component, XElement element)
        {
            var ns = element.Name.NamespaceName;
            var names = ns.StartsWith("clr-namespace:") ? [ns.Substring(14).Split(';')[0]] : new[] { "System.Windows.Controls", "System.Windows", "Microsoft.Phone.Controls" };
            var obj = Activator.CreateInstance(names.SelectMany(n => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n + "." + element.Name.LocalName))).First(t => t != null));
            Fill(component, obj, element);
            return obj;
        }

        private static void Fill(object component, object obj, XElement element)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            foreach (var a in element.Attributes())
            {
                var ev = obj.GetType().GetEvent(a.Name.LocalName);
                var property = obj.GetType().GetProperty(a.Name.LocalName);
                if (a.Name == X + "Name")
                {
                    component.GetType().GetField(a.Value, any)?.SetValue(component, obj);
                    ((FrameworkElement)obj).Name = a.Value;
                }
                else if (a.IsNamespaceDeclaration || a.Name.Namespace != XNamespace.None)
                    continue;
                else if (ev != null)
                    ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, component, component.GetType().GetMethod(a.Value, any)));
                else if (a.Value.StartsWith("{Binding"))
                    ((FrameworkElement)obj).Bindings.Add((property, a.Value.Substring(8).Trim(' ', '}').Replace("Path=", "")));
                else
                    property.SetValue(obj, Convert.ChangeType(a.Value, property.PropertyType, CultureInfo.InvariantCulture));
            }
            foreach (var child in element.Elements())
            {
                var isProperty = child.Name.LocalName.Contains('.');
                var property = isProperty ? obj.GetType().GetProperty(child.Name.LocalName.Split('.')[1]) : ((FrameworkElement)obj).ContentProperty;
                foreach (var item in (isProperty ? child.Elements() : [child]).Select(e => Create(component, e)))
                {
                    if (item is FrameworkElement childElement)
                        childElement.Parent = obj as FrameworkElement;
                    if (property.CanWrite)
                        property.SetValue(obj, item);
                    else
                        ((IList)property.GetValue(obj)).Add(item);
                }
            }
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost { public Settings Settings { get; } = new(); }
    public class Settings { public bool EnableFrameRateCounter { get; set; } }
}

namespace System.Windows.Threading
{
    // The phone's UI thread: Pump() runs posted work until none is queued and no download is outstanding.
    internal class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> queue = new();
        private int outstanding;
        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        public override void OperationStarted() => Interlocked.Increment(ref outstanding);
        public override void OperationCompleted() => Interlocked.Decrement(ref outstanding);

        internal void Pump()
        {
            while (Volatile.Read(ref outstanding) > 0 || queue.Count > 0)
                if (queue.TryTake(out var work, 100))
                    work();
        }
    }
}

namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
    public class SelectionChangedEventArgs : RoutedEventArgs { }
    public class Panel : FrameworkElement { public List<FrameworkElement> Children { get; } = new(); }
    public class Grid : Panel { }
    public class StackPanel : Panel { }
    public class ContentControl : FrameworkElement { public object Content { get; set; } }
    /// <summary>
    /// ScrollIntoView does nothing here, as nothing is drawn, unlike Silverlight, where it scrolls
    /// the list to the item.
    /// </summary>
    public class ListBox : ItemsControl { public void ScrollIntoView(object item) { } }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public Brush Foreground { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;
        internal void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class ItemsControl : FrameworkElement
    {
        private readonly List<object> items = new();
        internal int selectedIndex = -1;
        public IEnumerable ItemsSource { get; set; }
        public IList Items => ItemsSource as IList ?? items;
        public string DisplayMemberPath { get; set; }
        public object SelectedItem => selectedIndex >= 0 && selectedIndex < Items.Count ? Items[selectedIndex] : null;
        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                var changed = selectedIndex != value;
                selectedIndex = value;
                if (changed)
                    SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }
}

namespace System.Windows.Media
{
    public class Brush { }
    public class SolidColorBrush(Color color) : Brush { public override string ToString() => color.ToString(); }

    public struct Color
    {
        public byte A, R, G, B;
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };
        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }
}

namespace System.Windows.Navigation
{
    public delegate void LoadCompletedEventHandler(object sender, NavigationEventArgs e);
    public class NavigationEventArgs : EventArgs { }
    public class NavigationFailedEventArgs : EventArgs { }
    public class NavigationContext { public Dictionary<string, string> QueryString { get; } = new(); }
    public class NavigationService(PhoneApplicationFrame frame) { public bool Navigate(Uri source) => frame.Navigate(source); }
}

namespace System.IO.IsolatedStorage
{
    // Keeps its values in a file beside the program, so that the next start reads what the last one saved.
    public sealed class IsolatedStorageSettings
    {
        private static readonly string file = Path.Combine(AppContext.BaseDirectory, "IsolatedStorageSettings.json");
        private readonly Dictionary<string, object> values = new();
        public static IsolatedStorageSettings ApplicationSettings { get; } = new();
        public bool Contains(string key) => values.ContainsKey(key);
        public void Clear() { values.Clear(); Save(); }

        private IsolatedStorageSettings()
        {
            foreach (var pair in File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) : [])
                values[pair.Key] = JsonSerializer.Deserialize(pair.Value[1], Type.GetType(pair.Value[0]));
        }

        public object this[string key]
        {
            get => values[key];
            // Every set and Clear writes the file at once, whereas the phone's settings persist
            // only on Save or when the app closes.
            set { values[key] = value; Save(); }
        }

        private void Save() => File.WriteAllText(file, JsonSerializer.Serialize(values.ToDictionary(p => p.Key,
            p => new[] { p.Value.GetType().AssemblyQualifiedName, JsonSerializer.Serialize(p.Value, p.Value.GetType()) })));
    }
}

namespace Microsoft.Phone.Controls
{
    public class Pivot : ItemsControl { }
    public class PivotItem : ContentControl { }

    // The toolkit's picker shows its first item selected until another is chosen.
    public class ListPicker : ItemsControl { public ListPicker() => selectedIndex = 0; }

    public class PhoneApplicationPage : FrameworkElement
    {
        public FrameworkElement Content { get; set; }
        public ApplicationBar ApplicationBar { get; set; }
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new();
        public event EventHandler<CancelEventArgs> BackKeyPress;
        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        internal void NavigatedTo() => OnNavigatedTo(new NavigationEventArgs());

        internal bool BackKeyCancelled()
        {
            var e = new CancelEventArgs();
            BackKeyPress?.Invoke(this, e);
            return e.Cancel;
        }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        private readonly Stack<PhoneApplicationPage> backStack = new();
        public PhoneApplicationPage Content { get; private set; }
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Builds and shows the page synchronously and always returns true; unlike the phone's
        /// frame, it never raises NavigationFailed.
        /// </summary>
        public bool Navigate(Uri source)
        {
            var parts = source.OriginalString.TrimStart('/').Split('?');
            var page = (PhoneApplicationPage)Activator.CreateInstance(Application.ClassOf(Application.Current.GetType().Assembly.GetManifestResourceStream(parts[0])));
            page.NavigationService = new NavigationService(this);
            foreach (var pair in parts.Skip(1).SelectMany(q => q.Split('&')).Select(p => p.Split('=')))
                page.NavigationContext.QueryString[pair[0]] = Uri.UnescapeDataString(pair[1]);
            if (Content != null)
                backStack.Push(Content);
            Show(page);
            return true;
        }

        /// <summary>
        /// Stands for the hardware back key: it first raises the page's BackKeyPress, and false
        /// means nothing is left to go back to; the frame's own GoBack returns nothing.
        /// </summary>
        internal bool GoBack()
        {
            if (Content.BackKeyCancelled())
                return true;
            if (backStack.Count == 0)
                return false;
            Show(backStack.Pop());
            return true;
        }

        private void Show(PhoneApplicationPage page)
        {
            Content = page;
            page.NavigatedTo();
            Navigated?.Invoke(this, new NavigationEventArgs());
            page.RaiseLoaded();
        }
    }

    public class WebBrowser : FrameworkElement
    {
        internal string Html { get; private set; }
        public event LoadCompletedEventHandler LoadCompleted;

        /// <summary>
        /// Keeps the string and posts LoadCompleted to the current context instead of rendering the
        /// page.
        /// </summary>
        public void NavigateToString(string html)
        {
            Html = html;
            SynchronizationContext.Current.Post(state => LoadCompleted?.Invoke(this, new NavigationEventArgs()), null);
        }
    }

    public class ToggleSwitch : FrameworkElement
    {
        private bool? isChecked = false;
        public event EventHandler<RoutedEventArgs> Checked, Unchecked;

        public bool? IsChecked
        {
            get => isChecked;
            set
            {
                var changed = isChecked != value;
                isChecked = value;
                if (changed)
                    (value == true ? Checked : Unchecked)?.Invoke(this, new RoutedEventArgs());
            }
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }
    public class LaunchingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService() => Current = this;
        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;
        internal void Launch() => Launching?.Invoke(this, new LaunchingEventArgs());
        internal void Activate() => Activated?.Invoke(this, new ActivatedEventArgs());
        internal void Deactivate() => Deactivated?.Invoke(this, new DeactivatedEventArgs());
        internal void Close() => Closing?.Invoke(this, new ClosingEventArgs());
    }

    public class ApplicationBar
    {
        public Color BackgroundColor { get; set; }
        public List<ApplicationBarIconButton> Buttons { get; } = new();
    }

    public class ApplicationBarIconButton
    {
        public string Text { get; set; }
        public event EventHandler Click;
        internal void OnClick() => Click?.Invoke(this, EventArgs.Empty);
    }
}

namespace Microsoft.Phone.Tasks
{
    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        /// <summary>
        /// Prints the mail fields instead of opening the phone's mail composer.
        /// </summary>
        public void Show() => Console.WriteLine("[mail] To: " + To + "\n[mail] Subject: " + Subject + "\n[mail] Body: " + Body);
    }

    public class MarketplaceReviewTask
    {
        /// <summary>
        /// Prints one line instead of opening the store.
        /// </summary>
        public void Show() => Console.WriteLine("[store] the store's review page of this app opens");
    }
}
