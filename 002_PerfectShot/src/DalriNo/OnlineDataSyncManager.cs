namespace DalriNo
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Net;

    /// <summary>
    /// Keeps an IOnlineSyncTarget in step with the other players of a LIVE session: every few
    /// seconds it sends the target's records and merges the records that arrive. It is Enabled
    /// only while it syncs.
    /// </summary>
    public class OnlineDataSyncManager : GameComponent
    {
        static readonly TimeSpan intervaloEnvio = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Packets of another version of the game are ignored.
        /// </summary>
        readonly int version;

        NetworkSession session;
        IOnlineSyncTarget target;
        PacketWriter writer = new PacketWriter();
        PacketReader reader = new PacketReader();
        TimeSpan tiempoDesdeEnvio;

        bool stopping;
        AfterStopDelegate afterStop;

        public OnlineDataSyncManager(int version, Game game)
            : base(game)
        {
            this.version = version;
            Enabled = false;
        }

        /// <summary>
        /// Starts syncing the target for the gamer, who must be signed in to LIVE.
        /// </summary>
        public void start(SignedInGamer gamer, IOnlineSyncTarget target)
        {
            this.target = target;
            session = NetworkSession.Create(NetworkSessionType.PlayerMatch, new[] { gamer }, 31);
            tiempoDesdeEnvio = intervaloEnvio;
            target.startSynchronization();
            Enabled = true;
        }

        /// <summary>
        /// Stops syncing, at once or on the next update; afterStop, when given, is called once it
        /// has stopped (at once when it was not syncing).
        /// </summary>
        public void stop(AfterStopDelegate afterStop, bool immediately)
        {
            this.afterStop = afterStop;
            stopping = true;
            if (immediately || !Enabled)
            {
                finishStop();
            }
        }

        public bool isStopping()
        {
            return stopping;
        }

        public override void Update(GameTime gameTime)
        {
            if (stopping)
            {
                finishStop();
                return;
            }

            session.Update();
            LocalNetworkGamer gamer = session.LocalGamers[0];

            while (gamer.IsDataAvailable)
            {
                NetworkGamer sender;
                gamer.ReceiveData(reader, out sender);
                if (!sender.IsLocal && reader.ReadInt32() == version)
                {
                    target.readTransferRecord(reader);
                }
            }

            tiempoDesdeEnvio += gameTime.ElapsedGameTime;
            if (tiempoDesdeEnvio >= intervaloEnvio)
            {
                tiempoDesdeEnvio = TimeSpan.Zero;
                target.prepareForSending();
                writer.Write(version);
                while (target.writeTransferRecord(writer))
                {
                    gamer.SendData(writer, SendDataOptions.ReliableInOrder);
                    writer.Write(version);
                }
                writer.BaseStream.SetLength(0);
            }
        }

        void finishStop()
        {
            if (session != null)
            {
                target.endSynchronization();
                session.Dispose();
                session = null;
            }
            stopping = false;
            Enabled = false;
            if (afterStop != null)
            {
                afterStop();
            }
        }
    }
}
