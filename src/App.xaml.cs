namespace BluetoothClientWP8
{
    using System.Windows;
    using Microsoft.Phone.Controls;

    /// <summary>
    ///     The app's start: it holds its pages in one frame.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        ///     Creates the frame that holds the app's pages.
        /// </summary>
        public App()
        {
            this.RootFrame = new PhoneApplicationFrame();
        }

        /// <summary>
        ///     Gets the frame that holds the app's pages.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }
    }
}
