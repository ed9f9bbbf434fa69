namespace BluetoothConnectionManager
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading.Tasks;
    using Windows.Networking;
    using Windows.Networking.Sockets;

    /// <summary>
    ///     Handles a message from the connected device.
    /// </summary>
    /// <param name="message">Message from the connected device.</param>
    public delegate void MessageReceivedHandler(string message);

    /// <summary>
    ///     Connects to a Bluetooth device and exchanges messages with it, one line of text each.
    /// </summary>
    public class ConnectionManager
    {
        private StreamSocket socket;
        private StreamWriter writer;

        /// <summary>
        ///     Raised once for each message that the device sends.
        /// </summary>
        public event MessageReceivedHandler MessageReceived;

        /// <summary>
        ///     Prepares a new socket for the next connection.
        /// </summary>
        public void Initialize()
        {
            this.socket = new StreamSocket();
        }

        /// <summary>
        ///     Closes the socket and with it the connection.
        /// </summary>
        public void Terminate()
        {
            this.socket.Dispose();
        }

        /// <summary>
        ///     Connects to the device on RFCOMM channel 1, then reads its messages until the connection ends.
        /// </summary>
        /// <param name="hostName">The device's host name.</param>
        public async void Connect(HostName hostName)
        {
            try
            {
                await this.socket.ConnectAsync(hostName, "1");
                this.writer = new StreamWriter(this.socket.OutputStream.AsStreamForWrite());
                StreamReader reader = new StreamReader(this.socket.InputStream.AsStreamForRead());
                string message;
                while ((message = await reader.ReadLineAsync()) != null)
                {
                    this.MessageReceived?.Invoke(message);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Connection ended: " + ex.Message);
            }
        }

        /// <summary>
        ///     Sends one message to the device; before a connection it sends nothing.
        /// </summary>
        /// <param name="command">The message.</param>
        public async Task SendCommand(string command)
        {
            if (this.writer != null)
            {
                await this.writer.WriteAsync(command + "\n");
                await this.writer.FlushAsync();
            }
        }
    }
}
