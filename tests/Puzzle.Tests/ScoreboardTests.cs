/*
 * Tests the score boards both through the high-score screen, by seeding the global boards and
 * paging with keys, and directly on MonsterTopScoreContainer. The direct tests cover per-gamertag
 * merging, capacity, paging to a gamertag, and save and load. The constructor takes the number of
 * boards and the entries kept per board, as the capacity of 12 shows. Pages fill in descending
 * score order with ranks starting at 1, and slots past the last entry stay null.
 */
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using MyFirstLibrary;
using Sliding_Threes;
using Xunit;

namespace Puzzle.Tests
{
    public class ScoreboardTests
    {
        [Fact]
        public void highscoresPagesBoardsFriendsFilterAndBack()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.toMainMenu();
                string me = Gamer.SignedInGamers[PlayerIndex.One].Gamertag;
                for (int i = 0; i < 14; i++)
                {
                    // The rivals score from 1000 down to 870 in steps of 10, so 875 puts the
                    // signed-in gamer between rival12 and rival13, at rank 14.
                    Game1.globalScoreBoards.addEntry(0, new TopScoreEntry("rival" + i, 1000 - i * 10), null);
                }
                Game1.globalScoreBoards.addEntry(0, new TopScoreEntry(me, 875), null);
                Game1.globalScoreBoards.addEntry(1, new TopScoreEntry("saga", 5000), null);

                driver.selectGame(2);
                Assert.Equal(Game1.State.highscores, Game1.state);
                Assert.Equal("rival0", Game1.highScoresUI.getGamerTag(0));

                // Pages hold ten rows, so the second page starts at rank 11: rival10, rival11,
                // rival12, then the gamer in row 3, rival13 in row 4, and "....." for the empty
                // row 5.
                driver.press(Keys.Down);
                Assert.Equal("rival10", Game1.highScoresUI.getGamerTag(0));
                Assert.Equal(me, Game1.highScoresUI.getGamerTag(3));
                Assert.Equal(".....", Game1.highScoresUI.getGamerTag(5));

                driver.press(Keys.Right);
                Assert.Equal("saga", Game1.highScoresUI.getGamerTag(0));

                // Left returns to board 0 and Y leaves only the signed-in gamer, so row 1 shows
                // the placeholder.
                driver.press(Keys.Left, Keys.Y);
                Assert.Equal(me, Game1.highScoresUI.getGamerTag(0));
                Assert.Equal(".....", Game1.highScoresUI.getGamerTag(1));

                driver.press(Keys.B);
                Assert.Equal(Game1.State.selectingGame, Game1.state);
            }
        }

        [Fact]
        public void oneEntryPerGamertagKeepsTheBetterScore()
        {
            MonsterTopScoreContainer scores = new MonsterTopScoreContainer(2, 10);
            scores.addEntry(0, new TopScoreEntry("a", 100), null);
            scores.addEntry(0, new TopScoreEntry("b", 200), null);
            // A lower score for a known gamertag is ignored and a higher one replaces it, so the
            // board holds two entries, not four.
            scores.addEntry(0, new TopScoreEntry("a", 50), null);
            scores.addEntry(0, new TopScoreEntry("b", 300), null);

            TopScoreEntry[] page = new TopScoreEntry[3];
            scores.fillPageFromFullList(0, 0, page);

            Assert.Equal(2, scores.getFullListSize(0));
            Assert.Equal(new object[] { "b", 300, 1 }, new object[] { page[0].Gamertag, page[0].Score, page[0].RankAtLastPageFill });
            Assert.Equal(new object[] { "a", 100, 2 }, new object[] { page[1].Gamertag, page[1].Score, page[1].RankAtLastPageFill });
            Assert.Null(page[2]);
            Assert.Equal(0, scores.getFullListSize(1));
        }

        [Fact]
        public void fullBoardDropsTheLowestAndPagesFindAGamertag()
        {
            MonsterTopScoreContainer scores = new MonsterTopScoreContainer(1, 12);
            for (int i = 0; i < 13; i++)
            {
                // Scores run from 100 to 112, so the board of 12 drops g0. That makes g2 rank 11,
                // the first row of the second page, followed by g1.
                scores.addEntry(0, new TopScoreEntry("g" + i, 100 + i), null);
            }

            TopScoreEntry[] page = new TopScoreEntry[10];
            scores.fillPageThatContainsGamertagFromFullList(0, page, "g2");

            Assert.Equal(12, scores.getFullListSize(0));
            Assert.Equal("g2", page[0].Gamertag);
            Assert.Equal(11, page[0].RankAtLastPageFill);
            Assert.Equal("g1", page[1].Gamertag);
            Assert.Null(page[2]);

            // g0 is no longer on the board, so this fills the first page.
            scores.fillPageThatContainsGamertagFromFullList(0, page, "g0");
            Assert.Equal("g12", page[0].Gamertag);
        }

        [Fact]
        public void saveAndLoadGiveTheSameBoardsAndABadFileThrows()
        {
            MonsterTopScoreContainer scores = new MonsterTopScoreContainer(2, 100);
            scores.addEntry(0, new TopScoreEntry("a", 10), null);
            scores.addEntry(1, new TopScoreEntry("b", 20), null);
            scores.addEntry(1, new TopScoreEntry("c", 30), null);
            MemoryStream stream = new MemoryStream();
            scores.save(new BinaryWriter(stream));

            MonsterTopScoreContainer loaded = new MonsterTopScoreContainer(new BinaryReader(new MemoryStream(stream.ToArray())));
            TopScoreEntry[] page = new TopScoreEntry[2];
            loaded.fillPageFromFullList(1, 0, page);

            Assert.Equal(1, loaded.getFullListSize(0));
            Assert.Equal("c", page[0].Gamertag);
            Assert.Equal(20, page[1].Score);
            // Dropping the last 3 bytes makes the load run out of data; ThrowsAny accepts any
            // IOException subtype.
            byte[] truncated = new byte[stream.Length - 3];
            System.Array.Copy(stream.ToArray(), truncated, truncated.Length);
            Assert.ThrowsAny<IOException>(() => new MonsterTopScoreContainer(new BinaryReader(new MemoryStream(truncated))));
        }
    }
}
