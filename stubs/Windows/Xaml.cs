// Stand-in for the UWP XAML framework (Windows.UI.Xaml): the application, its window, the page and
// the controls the apps name, each with the members they use. The shell shows each named control
// through its ShellText.
using System;
using global::System.Collections.Generic;
using global::System.Collections.ObjectModel;
using System.Linq;
using Windows.ApplicationModel.Activation;
using Windows.UI.Core;

namespace Windows.UI.Xaml
{
    public delegate void ApplicationInitializationCallback(ApplicationInitializationCallbackParams p);
    public sealed class ApplicationInitializationCallbackParams { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class RoutedEventArgs : EventArgs { }

    public class Application
    {
        public static Application Current { get; private set; }

        public Application() { Current = this; }

        /// <summary>Runs the shell's UI loop on this thread; the app is created and launched on it.</summary>
        public static void Start(ApplicationInitializationCallback callback) => Shell.Run(() =>
        {
            callback(new ApplicationInitializationCallbackParams());
            Current.OnLaunched(new LaunchActivatedEventArgs());
        });

        protected virtual void OnLaunched(LaunchActivatedEventArgs args) { }

        /// <summary>Raised on the UI thread for each connection to an app service the manifest declares.</summary>
        protected internal virtual void OnBackgroundActivated(BackgroundActivatedEventArgs args) { }

        /// <summary>Builds the component's element tree from the XAML embedded in its assembly.</summary>
        public static void LoadComponent(object component, Uri resourceLocator) => XamlLoader.Load(component, resourceLocator);
    }

    public sealed class Window
    {
        public static Window Current { get; } = new Window();
        public UIElement Content { get; set; }
        public void Activate() => Shell.Show(Content as FrameworkElement);
    }

    public class DependencyObject
    {
        /// <summary>
        /// Every element in this stub reports CoreDispatcher.Main. In UWP, an element gives the
        /// dispatcher of the thread it was created on.
        /// </summary>
        public CoreDispatcher Dispatcher => CoreDispatcher.Main;
    }

    public class UIElement : DependencyObject { }

    public class FrameworkElement : UIElement
    {
        /// <summary>Named elements of this component, in document order, as LoadComponent records them.</summary>
        internal readonly List<KeyValuePair<string, object>> Names = new List<KeyValuePair<string, object>>();
        public string Name { get; set; }

        public object FindName(string name) => Names.FirstOrDefault(n => n.Key == name).Value;

        /// <summary>What the shell prints for this control, or null where it shows nothing.</summary>
        internal virtual string ShellText => null;
    }

    public class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; }
    }
}

namespace Windows.UI.Xaml.Data
{
    public class Binding
    {
        public PropertyPath Path { get; set; }

        /// <summary>Evaluates the path against an item: "[i]" indexes a list, a name reads a property.</summary>
        internal object Evaluate(object item)
        {
            string path = Path?.Path ?? "";
            if (item == null || path == "") return item;
            if (path.StartsWith("[") && item is global::System.Collections.IList list)
                return list[int.Parse(path.Trim('[', ']'))];
            return item.GetType().GetProperty(path)?.GetValue(item);
        }
    }
}

namespace Windows.UI.Xaml.Input
{
    public delegate void TappedEventHandler(object sender, TappedRoutedEventArgs e);
    public sealed class TappedRoutedEventArgs : RoutedEventArgs { }
}

namespace Windows.UI.Xaml.Controls
{
    public class Control : FrameworkElement { }

    public class Page : Control { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        internal override string ShellText => Text;
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
        public bool IsReadOnly { get; set; }
        public object Header { get; set; }
        internal override string ShellText => Text;
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;
        internal virtual void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
        internal override string ShellText => "[" + Content + "]";
    }

    public class RadioButton : ContentControl
    {
        public bool? IsChecked { get; set; } = false;
        public string GroupName { get; set; }
        public event RoutedEventHandler Click;

        /// <summary>A click checks this button and unchecks the others of its group on the page.</summary>
        internal void Check(IEnumerable<object> pageElements)
        {
            // A button is unchecked here when its GroupName is equal to this button's GroupName,
            // anywhere on the page, and that includes two null names. In UWP, radio buttons with
            // no GroupName form a group only with siblings in the same parent panel.
            foreach (var other in pageElements.OfType<RadioButton>())
                if (other != this && other.GroupName == GroupName) other.IsChecked = false;
            IsChecked = true;
            Click?.Invoke(this, new RoutedEventArgs());
        }

        internal override string ShellText => (IsChecked == true ? "(x) " : "( ) ") + Content;
    }

    public class ItemCollection : ObservableCollection<object> { }

    public class ListBox : Control
    {
        public ItemCollection Items { get; } = new ItemCollection();
        public int SelectedIndex { get; set; } = -1;
        /// <summary>
        /// SelectedItem is read-only in this stub. UWP's ListBox lets SelectedItem be set as well.
        /// </summary>
        public object SelectedItem => SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null;
        public event Input.TappedEventHandler Tapped;

        internal void Tap(int index)
        {
            // Tap sets SelectedIndex and then raises Tapped, and nothing else. UWP's ListBox also
            // raises SelectionChanged when the selection changes.
            SelectedIndex = index;
            Tapped?.Invoke(this, new Input.TappedRoutedEventArgs());
        }

        internal override string ShellText => string.Concat(Items.Select((item, i) => "\n" + i + ": " + item));
    }
}

namespace Windows.UI.Xaml.Markup
{
    public interface IXamlType
    {
        string FullName { get; }
        Type UnderlyingType { get; }
        object ActivateInstance();
    }

    public interface IXamlMetadataProvider
    {
        IXamlType GetXamlType(Type type);
        IXamlType GetXamlType(string fullName);
    }
}

namespace Microsoft.UI.Xaml.Markup
{
    /// <summary>Finds XAML types by reflection over the loaded assemblies.</summary>
    public class ReflectionXamlMetadataProvider : Windows.UI.Xaml.Markup.IXamlMetadataProvider
    {
        sealed class XamlType : Windows.UI.Xaml.Markup.IXamlType
        {
            public XamlType(Type type) { UnderlyingType = type; }
            public string FullName => UnderlyingType.FullName;
            public Type UnderlyingType { get; }
            public object ActivateInstance() => Activator.CreateInstance(UnderlyingType);
        }

        public Windows.UI.Xaml.Markup.IXamlType GetXamlType(Type type) => type == null ? null : new XamlType(type);

        public Windows.UI.Xaml.Markup.IXamlType GetXamlType(string fullName) =>
            GetXamlType(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null));
    }
}

namespace Microsoft.Toolkit.Uwp.UI.Controls
{
    public class DataGridColumn
    {
        public object Header { get; set; }
    }

    public class DataGridTextColumn : DataGridColumn
    {
        public Windows.UI.Xaml.Data.Binding Binding { get; set; }
    }

    /// <summary>The toolkit's data grid, which the shell prints as a table: a header line, then a line per row.</summary>
    public class DataGrid : Windows.UI.Xaml.Controls.Control
    {
        public ObservableCollection<DataGridColumn> Columns { get; } = new ObservableCollection<DataGridColumn>();
        public global::System.Collections.IEnumerable ItemsSource { get; set; }
        /// <summary>
        /// AutoGenerateColumns defaults to false here and is never read, so the grid shows only the
        /// columns added to Columns. The toolkit's DataGrid defaults it to true and builds columns
        /// from the item properties.
        /// </summary>
        public bool AutoGenerateColumns { get; set; }
        public bool IsReadOnly { get; set; }

        internal override string ShellText
        {
            get
            {
                string text = "\n" + string.Join(" | ", Columns.Select(c => c.Header));
                foreach (object item in ItemsSource ?? Array.Empty<object>())
                    text += "\n" + string.Join(" | ", Columns.Select(c => (c as DataGridTextColumn)?.Binding?.Evaluate(item)));
                return text;
            }
        }
    }
}

namespace Windows.ApplicationModel.Activation
{
    public class LaunchActivatedEventArgs { }

    public sealed class BackgroundActivatedEventArgs
    {
        internal BackgroundActivatedEventArgs(object triggerDetails) { TaskInstance = new Windows.ApplicationModel.Background.BackgroundTaskInstance(triggerDetails); }
        public Windows.ApplicationModel.Background.BackgroundTaskInstance TaskInstance { get; }
    }
}

namespace Windows.ApplicationModel.Background
{
    public sealed class BackgroundTaskInstance
    {
        internal BackgroundTaskInstance(object triggerDetails) { TriggerDetails = triggerDetails; }
        public object TriggerDetails { get; }
    }
}
