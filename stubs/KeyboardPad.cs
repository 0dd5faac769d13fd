// Stand-in for player one's Xbox 360 controller. No pad is attached on these machines, so where
// PlayerIndex.One has no connected pad the keyboard stands in for it: arrows = D-pad, A = A, B = B,
// Y = Y, Enter = START. A test may hold keys through heldKeys in place of the keyboard.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    public static class KeyboardPad
    {
        public static Keys[] heldKeys;

        static Keys[] keys = { Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.A, Keys.B, Keys.Y, Keys.Enter };
        static Buttons[] buttons = { Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight, Buttons.A, Buttons.B, Buttons.Y, Buttons.Start };

        public static GamePadState GetState(PlayerIndex player)
        {
            GamePadState pad = GamePad.GetState(player);
            if (pad.IsConnected || player != PlayerIndex.One)
            {
                return pad;
            }

            KeyboardState keyboard = heldKeys != null ? new KeyboardState(heldKeys) : Keyboard.GetState();
            List<Buttons> pressed = new List<Buttons>();
            for (int i = 0; i < keys.Length; i++)
            {
                if (keyboard.IsKeyDown(keys[i]))
                {
                    pressed.Add(buttons[i]);
                }
            }
            return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, pressed.ToArray());
        }
    }
}
