// Stand-in for Xbox LIVE networking (Microsoft.Xna.Framework.Net), which MonoGame does not have.
// A session holds only the local gamers: there are no other players, so data sent goes to
// nobody and nothing is ever received.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        PlayerMatch
    }

    public enum SendDataOptions
    {
        ReliableInOrder
    }

    /// <summary>Builds a packet to send.</summary>
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }
    }

    /// <summary>Reads a packet that was received.</summary>
    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }
    }

    public class NetworkGamer
    {
        internal NetworkGamer(bool isLocal)
        {
            IsLocal = isLocal;
        }

        public bool IsLocal { get; private set; }
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        internal LocalNetworkGamer(SignedInGamer gamer)
            : base(true)
        {
        }

        /// <summary>Nothing is received, as there are no other players.</summary>
        public bool IsDataAvailable
        {
            get { return false; }
        }

        /// <summary>Sends the packet to every other gamer (there are none) and empties the writer.</summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            data.BaseStream.SetLength(0);
        }

        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            throw new InvalidOperationException("No data is available.");
        }
    }

    /// <summary>A LIVE session with only the local gamers in it.</summary>
    public class NetworkSession : IDisposable
    {
        NetworkSession(IEnumerable<SignedInGamer> localGamers)
        {
            LocalGamers = localGamers.Select(g => new LocalNetworkGamer(g)).ToList().AsReadOnly();
        }

        public IList<LocalNetworkGamer> LocalGamers { get; private set; }

        public static NetworkSession Create(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers, int maxGamers)
        {
            return new NetworkSession(localGamers);
        }

        public void Update()
        {
        }

        public void Dispose()
        {
        }
    }
}
