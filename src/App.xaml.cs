namespace BluetoothClientWP8
{
    using System.Windows;
    using Microsoft.Phone.Controls;

    /// <summary>
    ///     The app's start: it shows its pages in one frame.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        ///     Creates the frame that holds the app's pages and shows it.
        /// </summary>
        public App()
        {
            this.RootFrame = new PhoneApplicationFrame();
            this.RootVisual = this.RootFrame;
        }

        /// <summary>
        ///     Gets the frame that holds the app's pages.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }
    }
}
