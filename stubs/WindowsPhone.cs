// Stand-in for the Windows Phone 8 SDK (System.Windows and Microsoft.Phone.Controls), which
// can't be had here: only the members that the app calls, and LoadComponent, which builds a
// page from its XAML as the phone does.
namespace System.Windows
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Xml.Linq;

    /// <summary>
    ///     The running app.
    /// </summary>
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        /// <summary>
        ///     Builds the component's elements from its XAML: sets the attributes that match a
        ///     property, hooks each event attribute to the component's method of that name, and
        ///     registers each x:Name for FindName.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            FrameworkElement root = (FrameworkElement)component;
            foreach (XElement node in ReadXaml(component.GetType().Assembly, resourceLocator).Descendants())
            {
                string space = node.Name.NamespaceName;
                space = space.StartsWith("clr-namespace:") ? space.Substring(14).Split(';')[0] : "System.Windows.Controls";
                Type type = typeof(Application).Assembly.GetType(space + "." + node.Name.LocalName, true);
                FrameworkElement element = (FrameworkElement)Activator.CreateInstance(type);
                foreach (XAttribute attribute in node.Attributes())
                {
                    EventInfo handler = type.GetEvent(attribute.Name.LocalName);
                    PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                    if (handler != null)
                    {
                        handler.AddEventHandler(element, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                    }
                    else if (property != null)
                    {
                        property.SetValue(element, Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture));
                    }
                }

                if (element.Name != null)
                {
                    root.NameScope[element.Name] = element;
                }
            }
        }

        /// <summary>
        ///     Reads the XAML file that the uri names from the assembly's embedded resources.
        /// </summary>
        internal static XElement ReadXaml(Assembly assembly, Uri uri)
        {
            string file = "." + uri.OriginalString.Split("component/").Last().TrimStart('/').Replace('/', '.');
            using (Stream stream = assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().First(name => name.EndsWith(file))))
            {
                return XDocument.Load(stream).Root;
            }
        }
    }

    public class DependencyObject
    {
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class UIElement : DependencyObject
    {
        public Transform RenderTransform { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        ///     The named elements of the XAML that this element loaded, in the XAML's order.
        /// </summary>
        internal readonly Dictionary<string, FrameworkElement> NameScope = new Dictionary<string, FrameworkElement>();

        public string Name { get; set; }

        public object FindName(string name)
        {
            return this.NameScope.GetValueOrDefault(name);
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);
}

namespace System.Windows.Threading
{
    /// <summary>
    ///     The stand-in has no separate UI thread, so an action runs at once.
    /// </summary>
    public class Dispatcher
    {
        public void BeginInvoke(Action a)
        {
            a();
        }
    }
}

namespace System.Windows.Controls
{
    using System.Windows.Navigation;

    public class Page : FrameworkElement
    {
        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        ///     Tells the page that the frame navigated to it, or away from it.
        /// </summary>
        public void Navigated(bool to)
        {
            if (to)
            {
                this.OnNavigatedTo(new NavigationEventArgs());
            }
            else
            {
                this.OnNavigatedFrom(new NavigationEventArgs());
            }
        }
    }

    public class StackPanel : FrameworkElement
    {
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = string.Empty;

        public bool IsReadOnly { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = string.Empty;
    }

    public class Image : FrameworkElement
    {
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }

        public bool IsEnabled { get; set; } = true;

        public event RoutedEventHandler Click;

        /// <summary>
        ///     The user taps the button; a disabled one does nothing.
        /// </summary>
        public void Tap()
        {
            if (this.IsEnabled)
            {
                this.Click?.Invoke(this, new RoutedEventArgs());
            }
        }
    }

    public class Slider : FrameworkElement
    {
        private double value;

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
                this.ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double>());
            }
        }
    }
}

namespace System.Windows.Media
{
    public class Transform
    {
    }

    public class RotateTransform : Transform
    {
        public double CenterX { get; set; }

        public double CenterY { get; set; }

        public double Angle { get; set; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }
}

namespace Microsoft.Phone.Controls
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.Linq;

    public class PhoneApplicationPage : Page
    {
    }

    /// <summary>
    ///     Holds the page on show.
    /// </summary>
    public class PhoneApplicationFrame : FrameworkElement
    {
        public object Content { get; private set; }

        /// <summary>
        ///     Opens the page whose XAML the uri names, by creating its x:Class.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Assembly assembly = Application.Current.GetType().Assembly;
            XElement xaml = Application.ReadXaml(assembly, source);
            Page page = (Page)Activator.CreateInstance(assembly.GetType(xaml.Attribute("{http://schemas.microsoft.com/winfx/2006/xaml}Class").Value, true));
            this.Leave();
            this.Content = page;
            page.Navigated(true);
            return true;
        }

        /// <summary>
        ///     The user leaves the page on show.
        /// </summary>
        public void Leave()
        {
            (this.Content as Page)?.Navigated(false);
        }
    }
}

namespace Microsoft.Phone.Info
{
}
