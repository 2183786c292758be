namespace DalriNo
{
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Input;
    using EasyStorage;
    using Microsoft.Xna.Framework.Net;
    /// <summary>
    /// Represents a component that can be syncronized periodically (e.g. for data that should be updated)
    /// </summary>
    public interface IOnlineSyncTarget
    {
        /// <summary>
        /// Is called when the sync starts (directly before it begins)
        /// </summary>
        void startSynchronization();
        /// <summary>
        /// Is called when the sync ends (directly after everything is sent to the server)
        /// </summary>
        void endSynchronization();
        /// <summary>
        /// Is called directly before the sync of this component starts.
        /// </summary>
        void prepareForSending();

        /// <summary>
        /// Writes this component's data to the given writer.
        /// </summary>
        /// <returns>return true if your data is ready for sending otherwise false</returns>
        bool writeTransferRecord(PacketWriter writer);
        /// <summary>
        /// Is called whenever our data is received from the host.
        /// </summary>
        bool readTransferRecord(PacketReader reader);
    }

}
