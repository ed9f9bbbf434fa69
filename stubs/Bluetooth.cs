// Stand-in for the phone's Bluetooth, which can't be had here: a paired device is reached over
// TCP on 127.0.0.1, at the port that the stand-in phone's arguments give for its name, and the
// socket's streams are already .NET streams.
namespace Windows.Networking
{
    public sealed class HostName
    {
        internal HostName(int port)
        {
            this.Port = port;
        }

        internal int Port { get; }
    }
}

namespace Windows.Networking.Proximity
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public sealed class PeerInformation
    {
        public string DisplayName { get; internal set; }

        public HostName HostName { get; internal set; }
    }

    public static class PeerFinder
    {
        private static readonly List<PeerInformation> Paired = new List<PeerInformation>();

        public static IDictionary<string, string> AlternateIdentities { get; } = new Dictionary<string, string>();

        public static bool BluetoothOff { get; set; }

        /// <summary>
        ///     Finds the paired devices once the app asks for them with "Bluetooth:Paired".
        /// </summary>
        public static Task<IReadOnlyList<PeerInformation>> FindAllPeersAsync()
        {
            if (BluetoothOff)
            {
                throw new System.Exception("Bluetooth is off.");
            }

            IReadOnlyList<PeerInformation> peers = AlternateIdentities.ContainsKey("Bluetooth:Paired") ? Paired.ToList() : new List<PeerInformation>();
            return Task.FromResult(peers);
        }

        /// <summary>
        ///     Pairs the phone with a device that listens on the given TCP port.
        /// </summary>
        public static void Pair(string displayName, int port)
        {
            Paired.Add(new PeerInformation { DisplayName = displayName, HostName = new HostName(port) });
        }
    }
}

namespace Windows.Networking.Sockets
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading.Tasks;

    public sealed class StreamSocket : IDisposable
    {
        private readonly TcpClient client = new TcpClient();

        public Stream InputStream { get; private set; }

        public Stream OutputStream { get; private set; }

        public async Task ConnectAsync(HostName remoteHostName, string remoteServiceName)
        {
            await this.client.ConnectAsync(IPAddress.Loopback, remoteHostName.Port);
            this.InputStream = this.OutputStream = this.client.GetStream();
        }

        public void Dispose()
        {
            this.client.Dispose();
        }
    }
}

namespace System.IO
{
    public static class WindowsRuntimeStreamExtensions
    {
        public static Stream AsStreamForRead(this Stream windowsRuntimeStream)
        {
            return windowsRuntimeStream;
        }

        public static Stream AsStreamForWrite(this Stream windowsRuntimeStream)
        {
            return windowsRuntimeStream;
        }
    }
}
