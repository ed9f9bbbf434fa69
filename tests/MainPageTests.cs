/*
 * Drives MainPage end to end. Each test opens the page through a new App, types a device name,
 * pairs a loopback TCP listener under that name and taps Connect. The test then plays the device
 * by writing and reading newline-ended lines on the accepted socket. Tests that depend on the
 * static calendar clear it first, and the paired names differ, so earlier pairings stay listed
 * under other names.
 */
namespace BluetoothClientWP8.Tests
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Microsoft.Phone.UserData;
    using Windows.Networking.Proximity;
    using Xunit;

    /// <summary>
    ///     The app's jobs, through MainPage as the stand-in phone opens it, with a TCP listener on
    ///     127.0.0.1 as the paired device. One class: the calendar, the paired devices and
    ///     Application.Current are shared.
    /// </summary>
    public class MainPageTests
    {
        /// <summary>
        /// Expected text of a slot that no kept appointment fills; the two-appointment calendar
        /// below leaves C and D with it.
        /// </summary>
        private const string NoEvent = "00/00 - 00:00Nenhum Evento";

        private static readonly DateTime Tomorrow = DateTime.Today.AddDays(1);

        [Fact]
        public async Task TapWithBluetoothOffOrNoPairedDeviceOfThatNameKeepsConnecting()
        {
            MainPage page = Open("NOBODY");
            Button button = (Button)page.FindName("ConnectAppToDeviceButton");
            Assert.Equal("Connect", button.Content);

            // The first tap runs while FindAllPeersAsync throws, the second while no peer named
            // NOBODY is paired. After both, the button should still read Connecting..., stay
            // enabled and leave the name editable.
            PeerFinder.BluetoothOff = true;
            await Task.Run(button.Tap);
            PeerFinder.BluetoothOff = false;
            button.Tap();
            await Task.Yield();

            Assert.Equal("Connecting...", button.Content);
            Assert.True(button.IsEnabled);
            Assert.False(((TextBox)page.FindName("DeviceName")).IsReadOnly);
        }

        [Fact(Timeout = 10000)]
        public async Task ConnectSendsHandshakeOnceAndShowsCompassUntilLeft()
        {
            Appointments.Calendar.Clear();
            // The all-day appointment and the starts at midnight three days on and five days on
            // should stay out of the slots. The 09:05 appointment, added after the 38.5-hour one,
            // should still come first because slots follow start time.
            Appointments.Calendar.Add(new Appointment { StartTime = Tomorrow.AddHours(10), IsAllDayEvent = true });
            Calendar(Tomorrow.AddHours(38.5), Tomorrow.AddHours(9).AddMinutes(5), Tomorrow.AddDays(2), DateTime.Now.AddDays(5).AddMinutes(1));

            (MainPage page, TcpClient device, StreamReader reader, StreamWriter writer) = await ConnectAsync("COMPASS");
            Button button = (Button)page.FindName("ConnectAppToDeviceButton");
            TextBox name = (TextBox)page.FindName("DeviceName");
            Assert.Equal("Connected", button.Content);
            Assert.False(button.IsEnabled);
            Assert.True(name.IsReadOnly);

            await writer.WriteLineAsync("OLA:1");
            // The first reply line is one leading character, dropped here, then the local time as
            // yyyy-MM-dd HH:mm:ss, within the last minute; slots A to D follow.
            DateTime sent = DateTime.ParseExact((await reader.ReadLineAsync()).Substring(1), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.InRange(sent, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal("A" + Slot(Tomorrow.AddHours(9).AddMinutes(5)), await reader.ReadLineAsync());
            Assert.Equal("B" + Slot(Tomorrow.AddHours(38.5)), await reader.ReadLineAsync());
            Assert.Equal("C" + NoEvent, await reader.ReadLineAsync());
            Assert.Equal("D" + NoEvent, await reader.ReadLineAsync());

            TextBlock status = (TextBlock)page.FindName("BodyDetectionStatus");
            Image image = (Image)page.FindName("imagem");
            await writer.WriteLineAsync("BUSSOLA:123.45");
            // The app's read loop sets the angle, so the test polls; 123.45 should give 123
            // degrees and the text as sent.
            await Until(() => Angle(image) == 123);
            Assert.Equal("123.45", status.Text);

            await writer.WriteLineAsync("OUTRO:7");
            // A message with another prefix should change nothing; with no event to wait for, a
            // fixed pause stands in.
            await Task.Delay(200);
            Assert.Equal("123.45", status.Text);

            await writer.WriteLineAsync("BUSSOLA:abc");
            // A non-numeric reading should reset the angle to 0 yet still show as status;
            // Available 0 means none of these messages drew a reply yet.
            await Until(() => Angle(image) == 0);
            Assert.Equal("abc", status.Text);
            Assert.Equal(0, Angle(image));
            Assert.Equal(0, device.Available);

            ((App)System.Windows.Application.Current).RootFrame.Leave();
            // Leaving the page should close the connection, which the device reads as end of
            // stream; navigating back should reset the button and unlock the name.
            Assert.Null(await reader.ReadLineAsync());
            device.Dispose();
            page.Navigated(true);
            Assert.Equal("Connect", button.Content);
            Assert.False(name.IsReadOnly);
            name.Text = "BACK";
            (_, device, reader, writer) = await ConnectAsync("BACK", page);
            await writer.WriteLineAsync("OLA:1");
            // Reconnecting from the same page should answer the handshake again.
            Assert.StartsWith("N", await reader.ReadLineAsync());
            device.Dispose();
        }

        [Fact(Timeout = 10000)]
        public async Task HandshakeSendsTheFirstFourOfMoreKeptAppointments()
        {
            Appointments.Calendar.Clear();
            // Five kept appointments out of order: the slots should hold the four earliest, at 8,
            // 9, 11 and 15 o'clock, and drop the 20 o'clock one.
            Calendar(Tomorrow.AddHours(20), Tomorrow.AddHours(8), Tomorrow.AddHours(15), Tomorrow.AddHours(11), Tomorrow.AddHours(9));

            (_, TcpClient device, StreamReader reader, StreamWriter writer) = await ConnectAsync("FIVE");
            await writer.WriteLineAsync("OLA:1");
            await reader.ReadLineAsync();
            foreach (string slot in new[] { "A" + Slot(Tomorrow.AddHours(8)), "B" + Slot(Tomorrow.AddHours(9)), "C" + Slot(Tomorrow.AddHours(11)), "D" + Slot(Tomorrow.AddHours(15)) })
            {
                Assert.Equal(slot, await reader.ReadLineAsync());
            }

            device.Dispose();
        }

        /// <summary>
        ///     Starts the app as the stand-in phone does and types the device's name.
        /// </summary>
        private static MainPage Open(string name)
        {
            // The new App replaces Application.Current, which the compass test reads to reach the
            // frame of the page it opened last.
            App app = new App();
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            MainPage page = (MainPage)app.RootFrame.Content;
            ((TextBox)page.FindName("DeviceName")).Text = name;
            return page;
        }

        /// <summary>
        ///     Pairs a listener under the name, taps Connect and accepts the app's connection.
        /// </summary>
        private static async Task<(MainPage, TcpClient, StreamReader, StreamWriter)> ConnectAsync(string name, MainPage page = null)
        {
            // Port 0 lets the system pick a free port, which the pairing records; pairing must
            // come before the tap so the lookup can find the name.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            PeerFinder.Pair(name, ((IPEndPoint)listener.LocalEndpoint).Port);
            page = page ?? Open(name);
            ((Button)page.FindName("ConnectAppToDeviceButton")).Tap();
            TcpClient device = await listener.AcceptTcpClientAsync();
            listener.Stop();
            // AutoFlush and a bare \n line end send each WriteLineAsync to the app at once, as one
            // line for its ReadLineAsync.
            return (page, device, new StreamReader(device.GetStream()), new StreamWriter(device.GetStream()) { AutoFlush = true, NewLine = "\n" });
        }

        /// <summary>
        ///     Adds an appointment at each time, its subject the time's hour.
        /// </summary>
        private static void Calendar(params DateTime[] starts)
        {
            foreach (DateTime start in starts)
            {
                Appointments.Calendar.Add(new Appointment { StartTime = start, Subject = "H" + start.Hour });
            }
        }

        /// <summary>
        /// Rebuilds the expected slot text: 09:05 on day DD of month MM with subject H9 gives DD/MM
        /// - 09:05H9, with no separator before the subject.
        /// </summary>
        private static string Slot(DateTime start)
        {
            return start.ToString("dd/MM - HH:mm", CultureInfo.InvariantCulture) + "H" + start.Hour;
        }

        private static double? Angle(Image image)
        {
            return (image.RenderTransform as RotateTransform)?.Angle;
        }

        private static async Task Until(Func<bool> condition)
        {
            // Polls every 50 ms for up to 100 rounds, about five seconds, then returns without
            // failing, leaving the verdict to the asserts that follow.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(50);
            }
        }
    }
}
