/*
 * Runs a two-state title screen: on the splash screen update looks at every pad for START, and on
 * the main menu it moves the selection and reports A or B to the caller through its return code.
 * The caller acts on the codes; choosing an item leaves the state at mainMenu, and
 * returnToSplashScreen and returnToMainMenu let the caller switch state directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// The title: a splash screen showing PRESS START, then the main menu. update returns 0 on
    /// most frames, 1 to 4 for PLAY, OPTIONS, EXTRAS and EXIT, 5 when START took a controlling
    /// player, and 6 when B went back to the splash screen.
    /// </summary>
    public class StandardTitle
    {
        public enum State
        {
            splashScreen,
            mainMenu
        }

        SpriteFont font;
        float scale;
        Rectangle bounds;
        SoundEffect beep;
        WordStretcher wordStretcher;
        State state = State.splashScreen;
        string[] items = { "PLAY", "OPTIONS", "EXTRAS", "EXIT" };
        int selection = 0;
        float blink = 0;
        public Color changeUnselectedColor = Color.Gray;

        public StandardTitle(SpriteFont Font, float Scale, Rectangle Bounds, SoundEffect Beep, WordStretcher WordStretcher)
        {
            font = Font;
            scale = Scale;
            bounds = Bounds;
            beep = Beep;
            wordStretcher = WordStretcher;
        }

        public State getState { get { return state; } }

        public int update(GameTime gameTime, ControllingPlayers players)
        {
            wordStretcher.update(gameTime);
            blink += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (state == State.splashScreen)
            {
                // Every slot is tried in order; START from a pad with no signed-in profile fails
                // setControllingPlayer and the loop goes on, so the first slot that succeeds
                // becomes slot 0 for all later input.
                for (int slot = 0; slot < players.current.Length; slot++)
                {
                    if (players.buttonPressed(slot, Buttons.Start) && players.setControllingPlayer(slot))
                    {
                        beep.Play();
                        returnToMainMenu();
                        return 5;
                    }
                }
            }
            else if (players.buttonPressed(0, Buttons.A))
            {
                beep.Play();
                // The selection maps to the codes one to four: EXIT, at selection 3, returns 4.
                return selection + 1;
            }
            else if (players.buttonPressed(0, Buttons.B))
            {
                beep.Play();
                returnToSplashScreen();
                return 6;
            }
            else if (players.buttonPressed(0, Buttons.DPadUp) && selection > 0)
            {
                selection--;
                beep.Play();
            }
            else if (players.buttonPressed(0, Buttons.DPadDown) && selection < items.Length - 1)
            {
                selection++;
                beep.Play();
            }
            return 0;
        }

        public void returnToSplashScreen()
        {
            state = State.splashScreen;
        }

        public void returnToMainMenu()
        {
            state = State.mainMenu;
            // The selection is reset, so each entry into the menu starts on PLAY.
            selection = 0;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            // The text is centred across the bounds and 65% of the way down them.
            Vector2 centre = new Vector2(bounds.Center.X, bounds.Y + bounds.Height * 0.65f);
            if (state == State.mainMenu)
            {
                wordStretcher.drawMenu(spriteBatch, font, scale, items, selection, changeUnselectedColor, centre);
            }
            else if (blink % 1.0f < 0.7f)
            {
                // PRESS START blinks: it is drawn while the fractional part of blink is below 0.7,
                // so 0.7 seconds on and 0.3 off in each second.
                wordStretcher.drawMenu(spriteBatch, font, scale, new string[] { "PRESS START" }, 0, changeUnselectedColor, centre);
            }
        }
    }
}
