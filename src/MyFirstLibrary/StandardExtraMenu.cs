/*
 * Runs the extras screen as a small state machine. In menu state, update moves the selection, and
 * A switches to the catalog or the credits or opens the Guide's compose-message screen for TELL A
 * FRIEND. In the other two states, update forwards input to Catalog or Credits until B, or the end
 * of the credits, returns it to the menu. draw shows only the part for the current state. Catalog
 * also serves the loading and exit screens through setupLoading, updateLoading, drawLoading and
 * drawExiting.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// The extras: MORE GAMES (the catalog of box arts), CREDITS and TELL A FRIEND. update returns
    /// true when B leaves the list.
    /// </summary>
    public class StandardExtraMenu
    {
        public enum State
        {
            menu,
            catalog,
            credits
        }

        SpriteFont font;
        float scale;
        Rectangle bounds;
        SoundEffect beep;
        WordStretcher wordStretcher;
        State state = State.menu;
        string[] items = { "MORE GAMES", "CREDITS", "TELL A FRIEND" };
        int selection = 0;
        string tellFriendsMessage = "";
        public Color changeUnselectedColor = Color.Gray;
        public Catalog catalog;
        public Credits credits;

        public StandardExtraMenu(SpriteFont Font, float Scale, Rectangle Bounds, SoundEffect Beep, Texture2D boxArt1, Texture2D boxArt2, Texture2D boxArt3, Texture2D boxArt4, WordStretcher WordStretcher, SpriteFont catalogFont)
        {
            font = Font;
            scale = Scale;
            bounds = Bounds;
            beep = Beep;
            wordStretcher = WordStretcher;
            catalog = new Catalog(new Texture2D[] { boxArt1, boxArt2, boxArt3, boxArt4 }, catalogFont, Bounds);
            credits = new Credits(Font, Bounds);
        }

        public State getState { get { return state; } }

        public void setTellFriendsMessage(string message)
        {
            tellFriendsMessage = message;
        }

        public bool update(GameTime gameTime, ControllingPlayers players)
        {
            wordStretcher.update(gameTime);

            if (state != State.menu)
            {
                // B is read once up front: in the catalog it is the only way out, since
                // Catalog.update never ends the state, and in the credits it skips the page turn,
                // so no page is turned on the frame the player leaves.
                bool done = players.buttonPressed(0, Buttons.B);
                if (state == State.catalog)
                {
                    catalog.update(players);
                }
                else if (!done)
                {
                    done = credits.update(players);
                }
                // Leaving a sub-screen still returns false at the end, so it goes back to the list
                // without leaving the extras.
                if (done)
                {
                    state = State.menu;
                    beep.Play();
                }
            }
            else if (players.buttonPressed(0, Buttons.B))
            {
                // B on the list is checked before A, and the else-if chain lets only one button
                // act per frame; returning true hands control back to the caller.
                beep.Play();
                return true;
            }
            else if (players.buttonPressed(0, Buttons.A))
            {
                beep.Play();
                switch (selection)
                {
                    case 0:
                        state = State.catalog;
                        break;
                    case 1:
                        // The page is reset on each entry so the credits restart from the first
                        // page; with no pages set up, the next update returns true and the list
                        // comes straight back.
                        credits.page = 0;
                        state = State.credits;
                        break;
                    case 2:
                        // The compose screen is opened only while the Guide is closed, because XNA
                        // throws when a Guide screen is shown while one is already visible; the
                        // state stays menu either way.
                        if (!Guide.IsVisible)
                        {
                            Guide.ShowComposeMessage(players.returnControllingPlayer[0], tellFriendsMessage, null);
                        }
                        break;
                }
            }
            else if (players.buttonPressed(0, Buttons.DPadUp) && selection > 0)
            {
                // The selection moves only inside 0 to 2 and beeps only when it moves; up on the
                // first item does nothing.
                selection--;
                beep.Play();
            }
            else if (players.buttonPressed(0, Buttons.DPadDown) && selection < items.Length - 1)
            {
                selection++;
                beep.Play();
            }
            return false;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            switch (state)
            {
                case State.menu:
                    wordStretcher.drawMenu(spriteBatch, font, scale, items, selection, changeUnselectedColor, new Vector2(bounds.Center.X, bounds.Center.Y));
                    break;
                case State.catalog:
                    catalog.draw(spriteBatch);
                    break;
                case State.credits:
                    credits.draw(spriteBatch);
                    break;
            }
        }
    }

    /// <summary>
    /// The box arts of the four games: browsed in MORE GAMES, and one picked at random as the
    /// advert on the loading and exit screens.
    /// </summary>
    public class Catalog
    {
        static Random random = new Random();
        /// <summary>
        /// The catalog font is large, drawn scaled down like the scoreboards' text.
        /// </summary>
        const float fontScale = 0.35f;

        Texture2D[] boxArts;
        SpriteFont font;
        Rectangle bounds;
        /// <summary>
        /// shown is the box art browsed in MORE GAMES, while advert picks the one for the loading
        /// and exit screens, so browsing never changes the advert.
        /// </summary>
        int shown = 0;
        int advert;
        Vector2 advertCentre;
        float loadingTime = 0;

        public Catalog(Texture2D[] BoxArts, SpriteFont Font, Rectangle Bounds)
        {
            boxArts = BoxArts;
            font = Font;
            bounds = Bounds;
            advertCentre = new Vector2(Bounds.Center.X, Bounds.Center.Y);
            randomiseAdvert();
        }

        public void randomiseAdvert()
        {
            // The upper bound is exclusive, so advert runs from 0 to Length - 1; with four box
            // arts, 0 to 3.
            advert = random.Next(0, boxArts.Length);
        }

        public void setupLoading(Vector2 centre)
        {
            advertCentre = centre;
            loadingTime = 0;
        }

        public void updateLoading(GameTime gameTime)
        {
            loadingTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        public void update(ControllingPlayers players)
        {
            if (players.buttonPressed(0, Buttons.DPadLeft))
            {
                // Length is added before subtracting one so the operand never goes negative, as
                // C#'s % keeps the sign: with four arts, shown 0 becomes (0 + 4 - 1) % 4 = 3, the
                // last.
                shown = (shown + boxArts.Length - 1) % boxArts.Length;
            }
            else if (players.buttonPressed(0, Buttons.DPadRight))
            {
                shown = (shown + 1) % boxArts.Length;
            }
        }

        public void drawLoading(SpriteBatch spriteBatch)
        {
            // Two steps a second, cycling through 0 to 3 dots: at 1.6 seconds (int)3.2 % 4 gives 3
            // dots, at 2.1 seconds 4 % 4 gives none.
            drawBoxArt(spriteBatch, boxArts[advert], advertCentre, "LOADING" + new string('.', (int)(loadingTime * 2) % 4));
        }

        public void drawExiting(SpriteBatch spriteBatch)
        {
            drawBoxArt(spriteBatch, boxArts[advert], advertCentre, "THANKS FOR PLAYING");
        }

        public void draw(SpriteBatch spriteBatch)
        {
            drawBoxArt(spriteBatch, boxArts[shown], new Vector2(bounds.Center.X, bounds.Center.Y), "< GAME " + (shown + 1) + " OF " + boxArts.Length + " >");
        }

        /// <summary>
        /// The box art centred on centre, with the line centred below it.
        /// </summary>
        void drawBoxArt(SpriteBatch spriteBatch, Texture2D boxArt, Vector2 centre, string line)
        {
            // The size is scaled by fontScale before it is used for centring, so it matches the
            // text as drawn.
            Vector2 size = font.MeasureString(line) * fontScale;
            spriteBatch.Begin();
            spriteBatch.Draw(boxArt, centre - new Vector2(boxArt.Width, boxArt.Height) / 2, Color.White);
            spriteBatch.DrawString(font, line, new Vector2(centre.X - size.X / 2, centre.Y + boxArt.Height / 2 + size.Y / 2), Color.White, 0f, Vector2.Zero, fontScale, SpriteEffects.None, 0f);
            spriteBatch.End();
        }
    }

    /// <summary>
    /// The credits, one page at a time; A or right turns the page, and update returns true after
    /// the last.
    /// </summary>
    public class Credits
    {
        SpriteFont font;
        Rectangle bounds;
        List<string>[] pages = new List<string>[0];
        public int page = 0;

        public Credits(SpriteFont Font, Rectangle Bounds)
        {
            font = Font;
            bounds = Bounds;
        }

        public void setUpCredits(List<string>[] Pages)
        {
            pages = Pages;
        }

        public bool update(ControllingPlayers players)
        {
            if (players.buttonPressed(0, Buttons.A) || players.buttonPressed(0, Buttons.DPadRight))
            {
                // The page is turned before the check, so A on the last page makes page equal
                // pages.Length and update returns true on that same frame.
                page++;
            }
            return page >= pages.Length;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            if (page >= pages.Length)
            {
                return;
            }
            float lineHeight = font.LineSpacing * 1.2f;
            // The block is centred vertically: five lines at LineSpacing 20 give lineHeight 24 and
            // top = centre.Y - 60.
            float top = bounds.Center.Y - lineHeight * pages[page].Count / 2;
            spriteBatch.Begin();
            for (int i = 0; i < pages[page].Count; i++)
            {
                // Lines wider than 90% of the bounds shrink to fit and none are enlarged: with
                // bounds 1000 wide, a 1200-wide line gets 900 / 1200 = 0.75; an empty line
                // measures 0 wide, the float division gives infinity and Min keeps 1.
                float scale = Math.Min(1.0f, bounds.Width * 0.9f / font.MeasureString(pages[page][i]).X);
                Vector2 size = font.MeasureString(pages[page][i]) * scale;
                spriteBatch.DrawString(font, pages[page][i], new Vector2(bounds.Center.X - size.X / 2, top + lineHeight * i), Color.White, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
            }
            spriteBatch.End();
        }
    }
}
