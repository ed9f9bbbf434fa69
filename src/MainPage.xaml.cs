/*
 * The page connects to a paired Bluetooth device whose display name matches the text box, then
 * exchanges text commands with it through ConnectionManager. Pressing the connect button starts an
 * asynchronous calendar search for the next five days, then starts the peer search. The search
 * handler formats up to four timed appointments into strings prefixed A to D. The first message
 * received after connecting makes the page send the current date and time prefixed N, followed by
 * those four strings, and a flag stops them being resent until the user leaves the page. Messages
 * whose first colon-separated field is BUSSOLA rotate an image on the UI thread.
 */
namespace BluetoothClientWP8
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Info;
    using System.Windows.Navigation;
    using Windows.Networking.Proximity;
    using BluetoothConnectionManager;
    using Microsoft.Phone.UserData;
    using System.Text;
    
    public partial class MainPage : PhoneApplicationPage
    {
        private ConnectionManager connectionManager;              // Manager that handles Bluetooth connection.
        private StateManager stateManager;                        // Holds light and body-detection state.

        /// <summary>
        /// Stays 0 until the first received message has triggered the initial send, then becomes 1;
        /// OnNavigatedFrom sets it back to 0.
        /// </summary>
        private int mensag = 0;
        /// <summary>
        /// resultA to resultD are filled by Appointments_SearchCompleted, each with its letter
        /// prefix followed by one appointment line or the placeholder text.
        /// </summary>
        string resultA;
        string resultB;
        string resultC;
        string resultD;
        string dir = "oi";
        string vel = "oi";

        // Constructor
        public MainPage()
        {
            InitializeComponent();

            // Instantiate Bluetooth client manager.
            this.connectionManager = new ConnectionManager();
            this.connectionManager.MessageReceived += this.connectionManager_MessageReceived;

            // Instantiate state manager.
            this.stateManager = new StateManager();
        }

        /// <summary>
        ///     This method is called when a message is received from the connected device.
        /// </summary>
        /// <param name="message">Message from the connected device.</param>
        async private void connectionManager_MessageReceived(string message)
        {
            Debug.WriteLine("Message received:" + message);
            // A message with no colon gives a one-element array, so marks[0] is then the whole
            // message.
            string[] marks = message.Split(':');

            
            //Cria novo grupo de definições para retorno
            this.vel = "V" + this.velocidade.Value;
            this.dir = "R" + this.direcao.Value;

            // The sends are awaited one by one, so the device receives N, A, B, C, D in that
            // order.
            if (mensag == 0)
            {  //So faz este evento no inicio para evitar esperar os apontamentos sempre que recebe uma mensagem do pc

                //Envia para o pc a data e hora atual e os apontamentos do calendário
                string NDataHora = "N"+System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                await this.connectionManager.SendCommand(NDataHora);
                await this.connectionManager.SendCommand(resultA);
                await this.connectionManager.SendCommand(resultB);
                await this.connectionManager.SendCommand(resultC);
                await this.connectionManager.SendCommand(resultD);
                mensag = 1;
            }

            switch(marks[0])
            {
                
                case "BUSSOLA":

                    // The whole field is shown as text, but only the part before the first '.' is
                    // used for rotation, so "123.45" gives 123 degrees.
                    string ANGULO = marks[1];
                    string[] angulo = ANGULO.Split('.');              
                    // The message event can arrive off the UI thread, so the control updates are
                    // queued on the dispatcher.
                    Dispatcher.BeginInvoke (delegate() 
                    {
                        BodyDetectionStatus.Text = ANGULO;

                        int valor;                        
                        // If parsing fails, valor stays 0 and the image goes back to no rotation.
                        int.TryParse(angulo[0], out valor);                        

                        // The rotation is around the image's top-left corner.
                        this.imagem.RenderTransform = new RotateTransform { CenterX = 0, CenterY = 0, Angle = valor};
                    });
                
                    break;
            }
        }

        /// <summary>
        ///     Event handler. Activated when the user navigates to this page.
        /// </summary>
        /// <param name="e">Navigation event arguments.</param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Both managers are set up again each time the page is shown.
            this.connectionManager.Initialize();
            this.stateManager.Initialize();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            this.connectionManager.Terminate();
            // Resetting the flag means the next connection resends the date and the appointments.
            mensag = 0;
            this.ConnectAppToDeviceButton.Content = "Connect";
            this.ConnectAppToDeviceButton.IsEnabled = true;
            this.DeviceName.IsReadOnly = false;
        }

        private void ConnectAppToDeviceButton_Click_1(object sender, RoutedEventArgs e)
        {
            // The search covers five days from now and returns at most 20 results; the string is
            // the state object that comes back with the results.
            Appointments appts = new Appointments();

            appts.SearchCompleted += new EventHandler<AppointmentsSearchEventArgs>(Appointments_SearchCompleted);
            DateTime startTime = DateTime.Now;
            DateTime endTime = startTime.AddDays(5);

            int maxResults = 20;

            appts.SearchAsync(startTime, endTime, maxResults, "Appointments Test #1");
            // The peer search starts without waiting for the calendar search, whose handler sets
            // resultA to resultD whenever it completes.
            AppToDevice();
        }

        private void Appointments_SearchCompleted(object sender, AppointmentsSearchEventArgs e)
        {
            StringBuilder n = new StringBuilder();
            String dia,mes,ano,hora,minutos;

            foreach (Appointment a in e.Results)
            {
                // All-day events are skipped, and so are timed events that start exactly at
                // midnight.
                if (a.IsAllDayEvent == false)
                {   // Não exibe os eventos automáticos da conta (para janelas tempo de AllDayEvent, segundos para atividades dos calendários online).
                    if ((a.StartTime.Hour != 0 || a.StartTime.Minute != 0 || a.StartTime.Second != 0))
                    {
                        // Day, month, hour and minute are padded to two digits. A meeting on 5
                        // March at 9:07 with subject "Meeting" becomes "05/03 - 09:07Meeting",
                        // with no space before the subject.
                        if (a.StartTime.Day < 10)
                        { dia = "0" + a.StartTime.Day.ToString(); } else { dia = a.StartTime.Day.ToString(); };
                        if (a.StartTime.Month < 10)
                        { mes = "0" + a.StartTime.Month.ToString(); } else { mes = a.StartTime.Month.ToString(); };
                        ano = a.StartTime.Year.ToString();
                        if (a.StartTime.Hour < 10)
                        { hora = "0" + a.StartTime.Hour.ToString(); } else { hora = a.StartTime.Hour.ToString(); };
                        if (a.StartTime.Minute < 10)
                        { minutos = "0" + a.StartTime.Minute.ToString(); } else { minutos = a.StartTime.Minute.ToString(); };
                        n.AppendLine(dia + "/" + mes + " - " + hora + ":" + minutos + a.Subject);
                    }
                }
                
            }

            // AppendLine ends each entry with a line break, so splitting on CR and LF with empty
            // entries removed gives one entry per appointment.
            string[] linha = n.ToString().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // Each slot falls back to the placeholder when linha is too short. With two
            // appointments, A and B hold real lines and C and D hold "00/00 - 00:00Nenhum Evento".
            try
            {
                resultA = "A" + linha[0];
            }
            catch
            {
                resultA = "A" +"00/00 - 00:00" + "Nenhum Evento";
            }
            try
            {
                resultB = "B" + linha[1];
            }
            catch
            {
                resultB = "B" + "00/00 - 00:00" + "Nenhum Evento";
            }
            try
            {
                resultC = "C" + linha[2];
            }
            catch
            {
                resultC = "C" + "00/00 - 00:00" + "Nenhum Evento";
            }
            try
            {
                resultD = "D" + linha[3];
            }
            catch
            {
                resultD = "D" + "00/00 - 00:00" + "Nenhum Evento";
            }

        }

        /// <summary>
        /// Returns the text after the first '\n', or an empty string if there is none, so "a\nb\nc"
        /// gives "b\nc".
        /// </summary>
        static string DeleteLines(string input)
        {
            // Result string.
            string result = input;

            // Get index of first newline char.
            int i = result.IndexOf('\n');
            if (i < 0)
            {
                // No newlines were found.
                return string.Empty;
            }
            // Create string with text after that char.
            result = result.Substring(i + 1);

            return result;
        }

        async private void AppToDevice()
        {
            this.ConnectAppToDeviceButton.Content = "Connecting...";

            // Search for paired Bluetooth device
            PeerFinder.AlternateIdentities["Bluetooth:Paired"] = "";
            System.Collections.Generic.IReadOnlyList<PeerInformation> peers;
            try
            {
                peers = await PeerFinder.FindAllPeersAsync();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Peer search failed: " + ex.Message);
                // On failure the method returns with the button still reading "Connecting...".
                return;
            }

            if (peers.Count == 0)
            {
                Debug.WriteLine("No paired devices were found.");
            }

            // Found paired device.
            else
            {
                foreach (var peer in peers)
                {
                    // The comparison is exact and case-sensitive. Every peer that matches is
                    // passed to Connect, and the labels switch to Connected right after the call
                    // without waiting for it.
                    if (peer.DisplayName == this.DeviceName.Text)
                    {
                        this.connectionManager.Connect(peer.HostName);

                        this.ConnectAppToDeviceButton.Content = "Connected";
                        this.DeviceName.IsReadOnly = true;
                        this.ConnectAppToDeviceButton.IsEnabled = false;
                    }
                }
            }
        }

        private void velocidade_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        
    }
}
