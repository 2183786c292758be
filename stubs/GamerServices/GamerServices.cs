// Stand-in for Xbox LIVE gamer services (Microsoft.Xna.Framework.GamerServices), which MonoGame
// does not have: sign-in, the Guide and the marketplace. Nobody is signed in unless a test signs
// a gamer in, and the game is an unpaid trial: only a test's own call may set IsTrialMode.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        Warning
    }

    /// <summary>Pumps the gamer services; the stand-in has nothing to pump.</summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get; set; }
    }

    public class FriendGamer
    {
        public FriendGamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public string Gamertag { get; private set; }
    }

    public class FriendCollection : List<FriendGamer>
    {
    }

    /// <summary>A gamer signed in on a controller.</summary>
    public class SignedInGamer
    {
        readonly FriendCollection friends = new FriendCollection();

        public SignedInGamer(string gamertag, bool isSignedInToLive)
        {
            Gamertag = gamertag;
            IsSignedInToLive = isSignedInToLive;
            Privileges = new GamerPrivileges { AllowOnlineSessions = isSignedInToLive };
        }

        public string Gamertag { get; private set; }
        public bool IsSignedInToLive { get; private set; }
        public GamerPrivileges Privileges { get; private set; }

        public FriendCollection GetFriends()
        {
            return friends;
        }
    }

    /// <summary>The gamers signed in, one slot per controller.</summary>
    public class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex playerIndex]
        {
            get { return gamers[(int)playerIndex]; }
            set { gamers[(int)playerIndex] = value; }
        }
    }

    public static class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    /// <summary>The system overlay: marketplace and message boxes.</summary>
    public static class Guide
    {
        static Guide()
        {
            IsTrialMode = true;
        }

        /// <summary>True: this copy has not been bought.</summary>
        public static bool IsTrialMode { get; set; }

        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>The marketplace cannot be reached, so nothing is bought.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>No box is shown: the call completes at once with no button chosen.</summary>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            IAsyncResult result = new CompletedResult(state);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return null;
        }

        class CompletedResult : IAsyncResult
        {
            public CompletedResult(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
