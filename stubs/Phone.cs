// Stand-in for the phone, which can't be had here: it pairs the devices and fills the calendar
// that its arguments give, starts the app as the phone does, and plays its user on standard
// input and output.
namespace StandInPhone
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using BluetoothClientWP8;
    using Microsoft.Phone.UserData;
    using Windows.Networking.Proximity;

    /// <summary>
    /// Pairs each name=port argument and reads every other argument as a calendar file of
    /// start;subject lines, where any third field makes the appointment all-day. Then each input
    /// line taps a named button, types into an editable text box or moves a slider, and after each
    /// line every named element's state is printed.
    /// </summary>
    public static class Phone
    {
        /// <summary>
        ///     Arguments and input lines: see README.md.
        /// </summary>
        public static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                string[] device = arg.Split('=');
                if (device.Length == 2)
                {
                    PeerFinder.Pair(device[0], int.Parse(device[1]));
                    continue;
                }

                foreach (string line in File.ReadAllLines(arg))
                {
                    string[] fields = line.Split(';');
                    Appointments.Calendar.Add(new Appointment
                    {
                        StartTime = DateTime.Parse(fields[0], CultureInfo.InvariantCulture),
                        Subject = fields[1],
                        IsAllDayEvent = fields.Length > 2,
                    });
                }
            }

            App app = new App();
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            Page page = (Page)app.RootFrame.Content;
            string input;
            while ((input = Console.ReadLine()) != null)
            {
                string[] words = input.Split(' ', 2);
                object element = page.FindName(words[0]);
                if (element is Button button && words.Length == 1)
                {
                    button.Tap();
                }
                else if (element is TextBox box && words.Length == 2 && !box.IsReadOnly)
                {
                    box.Text = words[1];
                }
                else if (element is Slider slider && words.Length == 2)
                {
                    slider.Value = double.Parse(words[1], CultureInfo.InvariantCulture);
                }

                foreach (FrameworkElement named in page.NameScope.Values)
                {
                    Console.WriteLine(named.Name + ": " + State(named));
                }
            }

            app.RootFrame.Leave();
        }

        private static string State(FrameworkElement element)
        {
            switch (element)
            {
                case TextBox box:
                    return "text=\"" + box.Text + "\" read-only=" + box.IsReadOnly;
                case Button button:
                    return "content=\"" + button.Content + "\" enabled=" + button.IsEnabled;
                case TextBlock block:
                    return "text=\"" + block.Text + "\"";
                case Slider slider:
                    return "value=" + slider.Value.ToString(CultureInfo.InvariantCulture);
                default:
                    return "angle=" + ((element.RenderTransform as RotateTransform)?.Angle ?? 0);
            }
        }
    }
}
