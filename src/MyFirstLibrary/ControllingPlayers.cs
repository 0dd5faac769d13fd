using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// This frame's and the last frame's pad state of the four players, by slot. Slot 0 is the
    /// controlling player: the one who pressed START on the title.
    /// </summary>
    public class ControllingPlayers
    {
        public GamePadState[] current = new GamePadState[4];
        GamePadState[] last = new GamePadState[4];
        public PlayerIndex[] returnControllingPlayer = { PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four };
        public SignedInGamer[] returnGamer = new SignedInGamer[4];

        public void update()
        {
            for (int i = 0; i < current.Length; i++)
            {
                last[i] = current[i];
                current[i] = KeyboardPad.GetState(returnControllingPlayer[i]);
            }
        }

        /// <summary>
        /// True on the frame the button goes down on that slot's pad.
        /// </summary>
        public bool buttonPressed(int slot, Buttons button)
        {
            return current[slot].IsButtonDown(button) && last[slot].IsButtonUp(button);
        }

        /// <summary>
        /// Makes the player on that slot the controlling player, slot 0, and records the signed-in
        /// gamer of every slot. Only a player with a signed-in profile can take it.
        /// </summary>
        public bool setControllingPlayer(int slot)
        {
            if (Gamer.SignedInGamers[returnControllingPlayer[slot]] == null)
            {
                return false;
            }

            PlayerIndex player = returnControllingPlayer[slot];
            returnControllingPlayer[slot] = returnControllingPlayer[0];
            returnControllingPlayer[0] = player;

            GamePadState state = current[slot];
            current[slot] = current[0];
            current[0] = state;
            state = last[slot];
            last[slot] = last[0];
            last[0] = state;

            for (int i = 0; i < returnGamer.Length; i++)
            {
                returnGamer[i] = Gamer.SignedInGamers[returnControllingPlayer[i]];
            }
            return true;
        }
    }
}
