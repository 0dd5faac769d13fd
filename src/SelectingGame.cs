/*
 * Shows a three-entry game mode menu to the first controlling player. When an entry is chosen, it
 * prepares that screen (quick play, the world map or the high-score table) and hands off by
 * setting Game1.state. Game1 calls start to enter this screen, then calls update and draw every
 * frame. The class reads Game1's static fonts, graphics, controls and screens, so it must be built
 * after Game1 has loaded its content.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using MyFirstLibrary;

namespace Sliding_Threes
{
    public class SelectingGame
    {
        /// <summary>
        /// Index of the highlighted entry, kept between 0 and gameTypeStrings.Length - 1.
        /// </summary>
        int gameType;

        string[] gameTypeStrings = {
            "QUICK PLAY", "CHALLENGE MODE", "HIGHSCORES"
        };
        /// <summary>
        /// Top-left draw position of each entry, computed once from the measured text.
        /// </summary>
        Vector2[] gameTypeStringVects;

        public SelectingGame()
        {
            gameTypeStringVects = new Vector2[gameTypeStrings.Length];
            for (int i = 0; i < gameTypeStringVects.Length; i++)
            {
                gameTypeStringVects[i] = Game1.font1.MeasureString(gameTypeStrings[i]);
                // Centres each entry horizontally on the viewport.
                gameTypeStringVects[i].X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - gameTypeStringVects[i].X / 2.0f;
                // Offsets entries by half a line and then one line each. With a 720-pixel viewport
                // and 40-pixel lines, they sit at y 340, 380 and 420.
                gameTypeStringVects[i].Y = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y + gameTypeStringVects[i].Y * (i - 0.5f);
            }
        }

        public void start()
        {
            // Each visit starts with the first entry highlighted.
            gameType = 0;
            Game1.state = Game1.State.selectingGame;
        }

        public void update()
        {
            // Reads only player slot 0. Because of the else-if chain, only one action runs per
            // frame, and A wins over the other buttons.
            if(Game1.controllingPlayers.buttonPressed(0, Buttons.A))
            {
                //select option

                switch (gameType)
                {
                    case 0:
                        Game1.gameplay.setUpClassic();
                        Game1.state = Game1.State.playingGame;
                        break;
                    case 1:
                        //sent world map screen
                        Game1.worldMap.enterWorldMap();
                        Game1.state = Game1.State.worldMap;
                        break;
                    case 2:
                        //open top scores
                        Game1.highScoresUI.setUp();
                        Game1.state = Game1.State.highscores;
                        break;
                }
                // Plays for every A press, since each entry leads somewhere.
                Game1.beep.Play();
            }
            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.B))
            {
                //return to title
                Game1.state = Game1.State.title;
                Game1.beep.Play();
            }
            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadUp) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickUp))
            {
                // Up and down stop at the ends rather than wrapping, and the beep plays only when
                // the selection actually moves.
                if (gameType > 0)
                {
                    gameType--;
                    Game1.beep.Play();
                }
            }
            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadDown) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickDown))
            {
                if (gameType < gameTypeStrings.Length - 1)
                {
                    gameType++;
                    Game1.beep.Play();
                }
            }
        }

        public void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            //text
            for (int i = 0; i < gameTypeStrings.Length; i++)
            {
                // The selected entry is drawn white and the others black.
                spriteBatch.DrawString(Game1.font1, gameTypeStrings[i], gameTypeStringVects[i], i == gameType ? Color.White : Color.Black);
            }

            spriteBatch.End();
        }
    }
}
