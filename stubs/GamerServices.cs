// Stand-in for the Xbox 360's gamer services (Microsoft.Xna.Framework.GamerServices): sign-in, the
// Guide and the marketplace, which MonoGame does not have. One local profile is signed in on
// PlayerIndex.One; the Guide never opens, message boxes and the marketplace print to the console,
// and the game always runs as a trial: only a test's own call may set SimulateTrialMode to false.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }

    /// <summary>
    /// An asynchronous call of the console's services that has already finished; value is what its
    /// End method hands back.
    /// </summary>
    public class CompletedResult : IAsyncResult
    {
        public object value;
        object state;
        ManualResetEvent waitHandle = new ManualResetEvent(true);

        public CompletedResult(object Value, AsyncCallback callback, object State)
        {
            value = Value;
            state = State;
            if (callback != null)
            {
                callback(this);
            }
        }

        public object AsyncState { get { return state; } }
        public WaitHandle AsyncWaitHandle { get { return waitHandle; } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }

    public static class Guide
    {
        /// <summary>
        /// The game runs as a trial; nothing here can buy it.
        /// </summary>
        public static bool SimulateTrialMode = true;

        public static bool IsVisible { get { return false; } }

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("[Guide] " + title + ": " + text);
            return new CompletedResult(focusButton, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((CompletedResult)result).value;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("[Guide] The marketplace is not available here; the game stays a trial.");
        }

        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
            Console.WriteLine("[Guide] Message from " + player + ": " + text);
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return true; } }
        public bool AllowOnlineSessions { get { return true; } }
    }

    public class Gamer
    {
        static SignedInGamer localProfile = new SignedInGamer(Environment.UserName);

        public string Gamertag;

        /// <summary>
        /// The profile signed in on each player's controller: the local profile on PlayerIndex.One,
        /// none on the others.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();

        public class SignedInGamerCollection
        {
            public SignedInGamer this[PlayerIndex index]
            {
                get { return index == PlayerIndex.One ? localProfile : null; }
            }
        }
    }

    public class SignedInGamer : Gamer
    {
        public GamerPrivileges Privileges = new GamerPrivileges();

        public SignedInGamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public bool IsSignedInToLive { get { return true; } }

        /// <summary>
        /// The local profile has no friends.
        /// </summary>
        public List<Gamer> GetFriends()
        {
            return new List<Gamer>();
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
