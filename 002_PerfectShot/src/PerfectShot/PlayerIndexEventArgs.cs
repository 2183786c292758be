using System;
using Microsoft.Xna.Framework;

namespace PerfectShot
{
    /// <summary>
    /// Argumentos de los eventos que necesitan saber que mando los ha lanzado.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; private set; }
    }
}
