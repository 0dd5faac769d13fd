/*
 * Draws a paged scoreboard table and lets controlling player 0 page through it, switch between two
 * scoreboards, toggle a friends filter and leave with B. The constructor fixes the layout once: a
 * table rectangle covering the middle 60% of the viewport, split vertically into 14 equal bands,
 * with placeholder rows. Each setUp variant asks Game1.globalScoreBoards to fill the shared page
 * array in place, copies every entry into the parallel rank, name and score strings, and then
 * calls setPageVects to re-measure them. update runs once per frame, changes scoreBoardIndex,
 * pageIndex or friendsFilter and refills the page. draw only renders the cached strings at the
 * cached positions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MyFirstLibrary;

namespace Sliding_Threes
{
    /// <summary>
    /// Holds one page of rows at a time; every array below is sized from itemsPerPage, so the page,
    /// the row strings and the three text-position blocks must stay the same length.
    /// </summary>
    public class HighScoresDisplay
    {
        SpriteFont font;
        Texture2D highScoreTable;
        Texture2D monstersSurroundingTable;
        Color color = Color.White;
        float fontScale = 0.25f;
        Rectangle highScoreTableRect;
        string mainTitle = "SCOREBOARDS";
        Vector2 mainTitleVect;
        float mainTitleScale = 0.35f;
        string pageTitle = "< QUICK PLAY >";
        Vector2 titleVect;
        string [] subTitles = {"RANK", "GAMERTAG", "SCORE" };
        Vector2 [] subTitleVects = new Vector2[3];
        /// <summary>
        /// position, names and scores are parallel: index i is the text of row i in the rank,
        /// gamertag and score columns.
        /// </summary>
        string [] position;
        string [] names;
        string [] scores;
        /// <summary>
        /// Three blocks of itemsPerPage entries: [0,n) for ranks, [n,2n) for names and [2n,3n) for
        /// scores, where n is itemsPerPage.
        /// </summary>
        Vector2 [] textPositions;
        /// <summary>
        /// Filled in place by the scoreboards object; a null slot means there is no entry for that
        /// row and it is shown as a placeholder.
        /// </summary>
        TopScoreEntry [] page;
        int pageIndex = 0;
        /// <summary>
        /// Zero-based. update wraps it between 0 and 1, while the indexed setUp methods clamp it to
        /// 0..3.
        /// </summary>
        int scoreBoardIndex = 0;
        bool friendsFilter = false;

        //leave itemsPerPage at 10 unless you're gonna resize the high score table background graphic
        public HighScoresDisplay(SpriteFont Font, int itemsPerPage, Texture2D HighScoreTable, Texture2D MonstersSurroundingTable)
        {
            font = Font;
            // A zero itemsPerPage gives empty arrays and a table with no rows; a negative value
            // throws when the arrays are created.
            page = new TopScoreEntry[itemsPerPage];
            position = new string [itemsPerPage];
            names = new string [itemsPerPage];
            scores = new string [itemsPerPage];
            textPositions = new Vector2[itemsPerPage * 3];  //x3 because we have three columns
            highScoreTable = HighScoreTable;
            // The rectangle is inset by 20% on each side. For example, a 1280x720 viewport gives
            // (256, 144, 768, 432).
            highScoreTableRect = new Rectangle((int)(Game1.graphics.GraphicsDevice.Viewport.Width * .2f), 
                                                (int)(Game1.graphics.GraphicsDevice.Viewport.Height * .2f),
                                                (int)(Game1.graphics.GraphicsDevice.Viewport.Width * .6f),
                                                (int)(Game1.graphics.GraphicsDevice.Viewport.Height * .6f));
            monstersSurroundingTable = MonstersSurroundingTable;

            //get font to scale to fit the table - no subdivision into rows needed for 'SCOREBOARDS'
            mainTitleVect = font.MeasureString(mainTitle) * mainTitleScale;
            // Centres the scaled title horizontally, and vertically on the first band boundary
            // (one fourteenth of the table height down). With a 432-pixel table, that boundary is
            // about 30.9 pixels below the table top.
            mainTitleVect.X = highScoreTableRect.X + highScoreTableRect.Width * 0.5f - mainTitleVect.X / 2f;
            mainTitleVect.Y = highScoreTableRect.Y + highScoreTableRect.Height / 14f * 1f - mainTitleVect.Y / 2f;

            titleVect = font.MeasureString(pageTitle) * fontScale;
            titleVect.X = highScoreTableRect.Center.X - titleVect.X / 2f;
            titleVect.Y = highScoreTableRect.Y + 2.5f * (highScoreTableRect.Height / 14f) - titleVect.Y / 2f;

            //RANK - rank is left aligned over left part of score table
            subTitleVects[0] = font.MeasureString(subTitles[0]) * fontScale;
            // The measured size is only used for the vertical centring; the X stays fixed at 5% of
            // the table width, so the header is left-aligned with the rank column.
            subTitleVects[0] = new Vector2(highScoreTableRect.X + highScoreTableRect.Width * 0.05f, highScoreTableRect.Y + 3.5f * (highScoreTableRect.Height / 14f) - subTitleVects[0].Y / 2f);
            
            //GAMERTAG - gamertag is centered over mid part of score table
            subTitleVects[1] = font.MeasureString(subTitles[1]) * fontScale;
            subTitleVects[1] = new Vector2(highScoreTableRect.Center.X - subTitleVects[1].X / 2f, highScoreTableRect.Y + 3.5f * (highScoreTableRect.Height / 14f) - subTitleVects[1].Y / 2f);

            //score - score is right justified and centered over right part of score table
            subTitleVects[2] = font.MeasureString(subTitles[2]) * fontScale;
            // Right-aligned by subtracting the text width from 92.5% of the width. With the
            // example table, the right edge is 256 + 768 * 0.925 = 966.4.
            subTitleVects[2] = new Vector2(highScoreTableRect.X + highScoreTableRect.Width * 0.925f - subTitleVects[2].X, highScoreTableRect.Y + 3.5f * (highScoreTableRect.Height / 14f) - subTitleVects[2].Y / 2f);

  
            // Placeholder rows, numbered 1..n, so that draw has valid text before any scoreboard
            // data is loaded.
            for (int i = 0 ; i < itemsPerPage ; i++)
            {
                position[i] = (i + 1).ToString();
                names[i] = ".....";
                scores[i] = "0";
            }

            // Must run before the first draw, because draw reads textPositions for every row.
            this.setPageVects();            
        }

        /// <summary>
        /// Refills the page for the current scoreboard and page index. The page title is
        /// re-measured because its width changes between the two title strings.
        /// </summary>
        public void setUpPage()
        {
            this.setPageTitle();
            titleVect = font.MeasureString(pageTitle) * fontScale;
            titleVect.X = highScoreTableRect.Center.X - titleVect.X / 2f;
            titleVect.Y = highScoreTableRect.Y + 2.5f * (highScoreTableRect.Height / 14f) - titleVect.Y / 2f;

            //ok... fill page and set font position and text for each score based on the stuff filled in
            Game1.globalScoreBoards.fillPageFromFullList(scoreBoardIndex, pageIndex, page);

            // Real entries show the rank stored at fill time. Empty slots get the rank that row
            // would have on this page.
            for (int i = 0 ; i < page.Length; i++)
            {
                if (page[i] != null)
                {
                    position[i] = page[i].RankAtLastPageFill.ToString();
                    names[i] = page[i].Gamertag;
                    scores[i] = page[i].Score.ToString();
                }
                else
                {
                    // For example, with pageIndex 2, ten rows and i = 3, the placeholder rank is 2
                    // * 10 + 4 = 24.
                    position[i] = (pageIndex * position.Length + (i + 1)).ToString();
                    names[i] = ".....";
                    scores[i] = "0";
                }
            }

            this.setPageVects(); 
        }

        /// <summary>
        /// When the gamer at controlling player 0's index is not signed in to Live, no fill happens
        /// and the rows are rebuilt from whatever the page array still holds from the previous
        /// fill.
        /// </summary>
        public void setUpFilteredPage()
        {
            this.setPageTitle();

            titleVect = font.MeasureString(pageTitle) * fontScale;
            titleVect.X = highScoreTableRect.Center.X - titleVect.X / 2f;
            titleVect.Y = highScoreTableRect.Y + 2.5f * (highScoreTableRect.Height / 14f) - titleVect.Y / 2f;

            //ok... fill page and set font position and text for each score based on the stuff filled in
            if (SignedInGamer.SignedInGamers[Game1.controllingPlayers.returnControllingPlayer[0]].IsSignedInToLive)
            {
                // Filters against the SignedInGamer found at the index that
                // Game1.controllingPlayers maps for player 0.
                Game1.globalScoreBoards.fillPageFromFilteredList(scoreBoardIndex, pageIndex, page, SignedInGamer.SignedInGamers[Game1.controllingPlayers.returnControllingPlayer[0]]);
            }

            for (int i = 0 ; i < page.Length; i++)
            {
                if (page[i] != null)
                {
                    position[i] = page[i].RankAtLastPageFill.ToString();
                    names[i] = page[i].Gamertag;
                    scores[i] = page[i].Score.ToString();
                }
                else
                {
                    position[i] = (pageIndex * position.Length + (i + 1)).ToString();
                    names[i] = ".....";
                    scores[i] = "0";
                 }
            }

            this.setPageVects(); 
        }

        private void setPageTitle()
        {
            // Any nonzero index gets the challenge title, including the values 2 and 3 that the
            // indexed setUp methods allow.
            if (scoreBoardIndex == 0)
                pageTitle = "< QUICK PLAY >";
            else
                pageTitle = "< CHALLENGE MODE >";

            return;
        }

        /// <summary>
        /// Row i is centred vertically on the line i + 4.5 bands down. With a 432-pixel table at Y
        /// 144, row 0 is centred near 144 + 4.5 * 30.86 = 282.9. Each column reuses the alignment
        /// rule of its header.
        /// </summary>
        private void setPageVects()
        {
            for (int i = 0 ; i < position.Length ; i++)
            {
                //get font to scale to fit the table
                textPositions[i] = font.MeasureString(position[i]) * fontScale;
                textPositions[i] = new Vector2(highScoreTableRect.X + highScoreTableRect.Width * 0.05f, highScoreTableRect.Y + (i + 4.5f) * (highScoreTableRect.Height / 14f) - textPositions[i].Y / 2f);

                // The offset by position.Length selects the name block of textPositions.
                textPositions[i + position.Length] = font.MeasureString(names[i]) * fontScale;
                textPositions[i + position.Length] = new Vector2(highScoreTableRect.Center.X - textPositions[i + position.Length].X / 2f, highScoreTableRect.Y + (i + 4.5f) * (highScoreTableRect.Height / 14f) - textPositions[i + position.Length].Y / 2f);
                
                textPositions[i + position.Length * 2] = font.MeasureString(scores[i]) * fontScale;
                textPositions[i + position.Length * 2] = new Vector2(highScoreTableRect.X + highScoreTableRect.Width * 0.925f - textPositions[i + position.Length * 2].X, highScoreTableRect.Y + (i + 4.5f) * (highScoreTableRect.Height / 14f) - textPositions[i + position.Length * 2].Y / 2f);
            }
        }

        /// <summary>
        /// Refreshes the current view in its current mode. The filtered path checks Live sign-in
        /// itself.
        /// </summary>
        public void setUp()
        {
            if (friendsFilter)
            {
                this.setUpFilteredPage();
            }
            else
            {
                this.setUpPage();
            }
        }

        /// <summary>
        /// Returns true only when B is pressed, which the caller can treat as leaving the screen.
        /// Inputs are tested in the order down, up, left, right, Y, B, so at most one action
        /// happens per call.
        /// </summary>
        public bool update(GameTime gameTime)
        {

            if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadDown) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickDown))
            {
                if (friendsFilter)
                {
                    // Advances only while the first index of the next page, pageIndex * n + n, is
                    // below the list size. With 25 entries and ten rows, pages 0, 1 and 2 are
                    // reachable. Otherwise, including when the gamer is not signed in to Live, the
                    // filter is switched off without refilling, so the rows shown stay as they are
                    // until the next refill.
                    if (SignedInGamer.SignedInGamers[Game1.controllingPlayers.returnControllingPlayer[0]].IsSignedInToLive && pageIndex * page.Length + position.Length < Game1.globalScoreBoards.getFilteredListSize(scoreBoardIndex, SignedInGamer.SignedInGamers[Game1.controllingPlayers.returnControllingPlayer[0]]))
                    {
                        Game1.beep.Play();
                        pageIndex++;
                        this.setUpFilteredPage();
                    }
                    else
                    {
                        friendsFilter = false;
                    }
                }
                else
                {
                    // Uses the same next-page test as the filtered branch, but against the full
                    // list size.
                    if (pageIndex * page.Length + position.Length < Game1.globalScoreBoards.getFullListSize(scoreBoardIndex))
                    {
                        Game1.beep.Play();
                        pageIndex++;
                        this.setUpPage();
                    }
                }

            }
            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadUp) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickUp))
            {
                // Page 0 is the floor. The filtered refill is only used while the gamer is still
                // signed in to Live; otherwise the full list is shown, even though friendsFilter
                // stays set.
                if (pageIndex > 0)
                {
                    Game1.beep.Play();
                    pageIndex--;
                    if (friendsFilter && SignedInGamer.SignedInGamers[Game1.controllingPlayers.returnControllingPlayer[0]].IsSignedInToLive)
                    {
                        this.setUpFilteredPage();
                    }
                    else
                    {
                        this.setUpPage();
                    }
                }
            }
            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadLeft) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickLeft))
            {
                //go to last scoreboard
                Game1.beep.Play();
                // Decrementing below 0 wraps to 1, so left and right only cycle between boards 0
                // and 1. Changing boards always returns to the first page.
                scoreBoardIndex--;
                pageIndex = 0;
                if (scoreBoardIndex < 0)
                    scoreBoardIndex = 1;

                if (friendsFilter && SignedInGamer.SignedInGamers[Game1.controllingPlayers.returnControllingPlayer[0]].IsSignedInToLive)
                {
                    this.setUpFilteredPage();
                }
                else
                {
                    this.setUpPage();
                }
            }

            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadRight) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickRight))
            {
                //go to next scoreboard
                Game1.beep.Play();
                // Reaching 2 wraps back to 0, mirroring the left-hand wrap.
                scoreBoardIndex++;
                pageIndex = 0;
                if (scoreBoardIndex == 2)
                {
                    scoreBoardIndex = 0;
                }

                if (friendsFilter && SignedInGamer.SignedInGamers[Game1.controllingPlayers.returnControllingPlayer[0]].IsSignedInToLive)
                {
                    this.setUpFilteredPage();
                }
                else
                {
                    this.setUpPage();
                }
            }

            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.Y))
            {
                //toggle friends filter
                friendsFilter = (friendsFilter) ? false : true;
                Game1.beep.Play();

                // The refill follows the new filter state at once, so the table changes on the
                // same press.
                if (friendsFilter)
                {
                    this.setUpFilteredPage();
                }
                else
                {
                    this.setUpPage();
                }
            }
            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.B))
            {
                Game1.beep.Play();
                // The beep plays before returning, so the exit press is still audible.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens and closes its own SpriteBatch, so it must be called while the batch is not
        /// already begun, or XNA throws.
        /// </summary>
        public void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // The surrounding art is drawn at the origin at its native size, then the table
            // texture is stretched into the layout rectangle on top of it.
            spriteBatch.Draw(monstersSurroundingTable, Vector2.Zero, Color.White);
            spriteBatch.Draw(highScoreTable, highScoreTableRect, Color.White);
            
            //draw 'SCOREBOARDS'
            spriteBatch.DrawString(font, mainTitle, mainTitleVect, Color.White, 0f, Vector2.Zero, mainTitleScale, SpriteEffects.None, 0f);

            //draw tables title depending on scoreBoardIndex
            spriteBatch.DrawString(font, pageTitle, titleVect, Color.DarkBlue, 0f, Vector2.Zero, fontScale, SpriteEffects.None, 0f);

            //draw name sub titles
            for (int i = 0; i < subTitles.Length; i++)
                spriteBatch.DrawString(font, subTitles[i], subTitleVects[i], color, 0f, Vector2.Zero, fontScale, SpriteEffects.None, 0f);

            //draw high score array
            for (int i = 0; i < position.Length; i++)
            {
                // Each row draws three strings whose positions come from the three blocks of
                // textPositions. names.Length and scores.Length serve as the block offsets because
                // they equal position.Length.
                spriteBatch.DrawString(font, position[i], textPositions[i], color, 0f, Vector2.Zero, fontScale, SpriteEffects.None, 0f);
                spriteBatch.DrawString(font, names[i], textPositions[i + names.Length], color, 0f, Vector2.Zero, fontScale, SpriteEffects.None, 0f);
                spriteBatch.DrawString(font, scores[i], textPositions[i + scores.Length * 2], color, 0f, Vector2.Zero, fontScale, SpriteEffects.None, 0f);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// Jumps to a given board and page of the full list. If the requested page starts at or
        /// past the list end, it is clamped to the last page. For example, with 25 entries, ten
        /// rows and a request for page 5, pageIndex becomes (25 - 1) / 10 = 2. With an empty list,
        /// (0 - 1) / 10 truncates to 0.
        /// </summary>
        public void setUpPage(int ScoreBoardIndex, int PageIndex)
        {
            scoreBoardIndex = ScoreBoardIndex;
            if (scoreBoardIndex < 0)
                scoreBoardIndex = 0;

            if (scoreBoardIndex > 3)
                scoreBoardIndex = 3;


            pageIndex = PageIndex;
            if (pageIndex < 0)
                pageIndex = 0;

            // The test uses pageIndex * n + n, which is the end of the requested page. With 20
            // entries and ten rows, a request for page 1 gives 20 >= 20, so pageIndex is set to 19
            // / 10 = 1, which is the same page.
            if (pageIndex * page.Length + position.Length >= Game1.globalScoreBoards.getFullListSize(scoreBoardIndex))
            {
                //set pageIndex to the last page there is to show
                pageIndex = (Game1.globalScoreBoards.getFullListSize(scoreBoardIndex) - 1) / page.Length;
            }

            this.setPageTitle();
            titleVect = font.MeasureString(pageTitle) * fontScale;
            titleVect.X = highScoreTableRect.Center.X - titleVect.X / 2f;
            titleVect.Y = highScoreTableRect.Y + 2.5f * (highScoreTableRect.Height / 14f) - titleVect.Y / 2f;

            //ok... fill page and set font position and text for each score based on the stuff filled in
            Game1.globalScoreBoards.fillPageFromFullList(scoreBoardIndex, pageIndex, page);

            for (int i = 0; i < page.Length; i++)
            {
                if (page[i] != null)
                {
                    position[i] = page[i].RankAtLastPageFill.ToString();
                    names[i] = page[i].Gamertag;
                    scores[i] = page[i].Score.ToString();
                }
                else
                {
                    position[i] = (pageIndex * position.Length + (i + 1)).ToString();
                    names[i] = ".....";
                    scores[i] = "0";
                }
            }

            this.setPageVects();
        }

        /// <summary>
        /// Works like the indexed setUpPage, but sizes and fills from the list filtered for the
        /// given gamer. It does not check Live sign-in.
        /// </summary>
        public void setUpFilteredPage(int ScoreBoardIndex, int PageIndex, SignedInGamer gamer)
        {
            scoreBoardIndex = ScoreBoardIndex;
            if (scoreBoardIndex < 0)
                scoreBoardIndex = 0;

            if (scoreBoardIndex > 3)
                scoreBoardIndex = 3;


            pageIndex = PageIndex;
            if (pageIndex < 0)
                pageIndex = 0;

            if (pageIndex * page.Length + position.Length >= Game1.globalScoreBoards.getFilteredListSize(scoreBoardIndex, gamer))
            {
                //set pageIndex to the last page there is to show
                pageIndex = (Game1.globalScoreBoards.getFilteredListSize(scoreBoardIndex, gamer) - 1) / page.Length;
            }

            this.setPageTitle();

            titleVect = font.MeasureString(pageTitle) * fontScale;
            titleVect.X = highScoreTableRect.Center.X - titleVect.X / 2f;
            titleVect.Y = highScoreTableRect.Y + 2.5f * (highScoreTableRect.Height / 14f) - titleVect.Y / 2f;

            //ok... fill page and set font position and text for each score based on the stuff filled in
            Game1.globalScoreBoards.fillPageFromFilteredList(scoreBoardIndex, pageIndex, page, gamer);


            for (int i = 0 ; i < page.Length; i++)
            {
                if (page[i] != null)
                {
                    position[i] = page[i].RankAtLastPageFill.ToString();
                    names[i] = page[i].Gamertag;
                    scores[i] = page[i].Score.ToString();
                }
                else
                {
                    position[i] = (pageIndex * position.Length + (i + 1)).ToString();
                    names[i] = ".....";
                    scores[i] = "0";
                }
            }

            this.setPageVects();
        }

        /// <summary>
        /// Asks the scoreboards object for the page of the full list that contains the gamertag.
        /// pageIndex is reset to 0 here, so any empty slots get the placeholder ranks 1..n,
        /// whatever page was filled.
        /// </summary>
        public void setUpPageWithGamertag(int ScoreBoardIndex, string gamertag)
        {
            scoreBoardIndex = ScoreBoardIndex;
            if (scoreBoardIndex < 0)
                scoreBoardIndex = 0;

            if (scoreBoardIndex > 3)
                scoreBoardIndex = 3;

            pageIndex = 0;

            this.setPageTitle();
            titleVect = font.MeasureString(pageTitle) * fontScale;
            titleVect.X = highScoreTableRect.Center.X - titleVect.X / 2f;
            titleVect.Y = highScoreTableRect.Y + 2.5f * (highScoreTableRect.Height / 14f) - titleVect.Y / 2f;

            //ok... fill page and set font position and text for each score based on the stuff filled in
            Game1.globalScoreBoards.fillPageThatContainsGamertagFromFullList(scoreBoardIndex, page, gamertag);

            for (int i = 0; i < page.Length; i++)
            {
                if (page[i] != null)
                {
                    position[i] = page[i].RankAtLastPageFill.ToString();
                    names[i] = page[i].Gamertag;
                    scores[i] = page[i].Score.ToString();
                }
                else
                {
                    position[i] = (pageIndex * position.Length + (i + 1)).ToString();
                    names[i] = ".....";
                    scores[i] = "0";
                }
            }

            this.setPageVects();
        }

        /// <summary>
        /// Returns the name text currently shown in a row. The argument must be in 0..n-1, or the
        /// array access throws. It may be the "....." placeholder.
        /// </summary>
        public string getGamerTag(int position)
        {
            return names[position];
        }

        /// <summary>
        /// Returns the displayed score text of a row, which is "0" for placeholder rows.
        /// </summary>
        public string getGamerScore(int position)
        {
            return scores[position];
        }

        /// <summary>
        /// Searches only the entries on the current page, using an exact, case-sensitive string
        /// match. It returns 0 both when the gamertag is not on the page and when its score really
        /// is 0.
        /// </summary>
        public int getGamerScore(string gamertag)
        {
            for (int i = 0 ; i < page.Length ; i++)
            {
                if (page[i] != null)
                {
                    if (page[i].Gamertag == gamertag)
                    {
                        return page[i].Score;
                    }
                }
            }
            return 0;
        }

    }
}
