// Stand-in for the online score sync, which shared the scoreboards with other players over Xbox
// Live. These machines have no Live, so it never connects: start only marks it running, and stop
// calls its callback on the next Update.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Sliding_Threes;

namespace MyFirstLibrary
{
    public class OnlineDataSyncManager : GameComponent
    {
        bool stopping = false;
        Action stopped;

        public OnlineDataSyncManager(int maxPlayers, Game game)
            : base(game)
        {
            Enabled = false;
        }

        public void start(SignedInGamer gamer, MonsterTopScoreContainer scores)
        {
            Enabled = true;
        }

        /// <summary>
        /// The callback runs once, on the next Update, when the manager has stopped.
        /// </summary>
        public void stop(Action callback, bool exiting)
        {
            stopping = true;
            stopped = callback;
        }

        public bool isStopping()
        {
            return stopping;
        }

        public override void Update(GameTime gameTime)
        {
            if (stopping)
            {
                Enabled = false;
                stopping = false;
                stopped();
            }
        }
    }
}
