/*
 * Plays quick play end to end through GameDriver. Each test starts a game from the main menu and
 * writes a board straight into the gameplay's private block grid. It then sends keys and runs
 * until the move settles, and checks private gameplay fields, the HUD score and the saved data.
 * The helpers reach private fields by name through GameDriver.field, so renaming a field in
 * Gameplay breaks them at run time rather than at compile time. setBoard and the checks assume the
 * countdown has ended, which startQuickPlay waits for.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Sliding_Threes;
using Xunit;

namespace Puzzle.Tests
{
    public class QuickPlayTests
    {
        /// <summary>
        /// Starts quick play from the main menu and waits out the countdown.
        /// </summary>
        static GameDriver startQuickPlay()
        {
            GameDriver driver = new GameDriver();
            driver.toMainMenu();
            driver.selectGame(0);
            Assert.Equal(Game1.State.playingGame, Game1.state);
            // If the private state never reads 2 within the limit of 300, runUntil returns false
            // and the test fails here rather than on a half-started game.
            Assert.True(driver.runUntil(() => GameDriver.field<int>(Game1.gameplay, "state") == 2, 300));
            return driver;
        }

        /// <summary>
        /// Lays out the board: each row of the array is one row of the board, top to bottom.
        /// </summary>
        static void setBoard(int[,] rows)
        {
            Monster[,] blocks = GameDriver.field<Monster[,]>(Game1.gameplay, "blocks");
            Vector2[,] gridVects = GameDriver.field<Vector2[,]>(Game1.gameplay, "gridVects");
            for (int x = 0; x < Gameplay.gridSize; x++)
            {
                for (int y = 0; y < Gameplay.gridSize; y++)
                {
                    // The input is indexed [row, column] while blocks is indexed [column, row], so
                    // board[3, 4] = 5 lands in blocks[4, 3]. An index of 0 leaves the cell empty.
                    // rows must span Gameplay.gridSize in both directions, or this throws.
                    blocks[x, y].reallocate(rows[y, x], 0, gridVects[x, y]);
                }
            }
        }

        static int monsterCount()
        {
            int count = 0;
            foreach (Monster monster in GameDriver.field<Monster[,]>(Game1.gameplay, "blocks"))
            {
                // Index 0 counts as an empty cell.
                count += monster.index > 0 ? 1 : 0;
            }
            return count;
        }

        static bool moveDone()
        {
            // The tests treat gamePlayState 1 as a move in progress, so any other value ends the
            // wait, including the game-over value 2.
            return GameDriver.field<int>(Game1.gameplay, "gamePlayState") != 1;
        }

        [Fact]
        public void arrowSlidesMonstersOneCellAndANewOneEntersOppositeEdge()
        {
            using (GameDriver driver = startQuickPlay())
            {
                int[,] board = new int[6, 6];
                board[0, 0] = 2;
                // After Right, the monster at the top-left should move to blocks[1, 0] and the one
                // at row 3, column 4 should move to blocks[5, 3].
                board[3, 4] = 5;
                setBoard(board);

                driver.press(Keys.Right);
                Assert.True(driver.runUntil(moveDone));

                Monster[,] blocks = GameDriver.field<Monster[,]>(Game1.gameplay, "blocks");
                Assert.Equal(2, blocks[1, 0].index);
                Assert.Equal(5, blocks[5, 3].index);
                Assert.Equal(3, monsterCount());
                // The two moved monsters plus one newcomer make 3, and exactly one of them must
                // sit in column 0, the edge opposite Right.
                int entered = 0;
                for (int y = 0; y < Gameplay.gridSize; y++)
                {
                    entered += blocks[0, y].index > 0 ? 1 : 0;
                }
                Assert.Equal(1, entered);
            }
        }

        [Fact]
        public void lineOfThreePopsAndScoresThirty()
        {
            using (GameDriver driver = startQuickPlay())
            {
                int[,] board = new int[6, 6];
                // Three 1s sit in the bottom row at columns 0, 1 and 3, so Left must close the gap
                // at column 2 to line them up. The one monster left afterwards is the newcomer.
                board[5, 0] = 1;
                board[5, 1] = 1;
                board[5, 3] = 1;
                setBoard(board);

                driver.press(Keys.Left);
                Assert.True(driver.runUntil(moveDone));

                Assert.Equal(30, Game1.gameplay.hud.score);
                Assert.Equal(1, monsterCount());
            }
        }

        [Fact]
        public void fullBoardEndsGameKeepsAndSavesBestThenAReplays()
        {
            using (GameDriver driver = startQuickPlay())
            {
                int[,] board = new int[6, 6];
                for (int x = 0; x < 6; x++)
                {
                    for (int y = 0; y < 6; y++)
                    {
                        // Every cell gets a value from 1 to 6, and neighbours differ by 1 across a
                        // row and by 2 down a column. For example, row 0 reads 1 2 3 4 5 6 and row
                        // 1 reads 3 4 5 6 1 2. The result is a full board with no two alike side
                        // by side.
                        board[y, x] = (x + 2 * y) % 6 + 1;
                    }
                }
                setBoard(board);
                Game1.gameplay.hud.score = 450;

                driver.press(Keys.Up);
                Assert.True(driver.runUntil(moveDone));

                Assert.Equal(2, GameDriver.field<int>(Game1.gameplay, "gamePlayState"));
                Assert.True(GameDriver.field<bool>(Game1.gameplay, "newHighScoreClassic"));
                Assert.Equal(450, Game1.worldMap.classicScoreBest);
                MyFirstLibrary.TopScoreEntry[] page = new MyFirstLibrary.TopScoreEntry[10];
                Game1.globalScoreBoards.fillPageFromFullList(0, 0, page);
                Assert.Equal(450, page[0].Score);
                // The file checks wait for the saves so they don't race the writing.
                driver.waitForSaves();
                Assert.True(System.IO.File.Exists(driver.saveFile("AllPlayers", "highscores.sav")));
                Assert.True(System.IO.File.Exists(driver.saveFile("One", "playerData.sav")));

                // A is expected to replay: state 1, an empty board, a zero score and a cleared
                // new-best flag.
                driver.press(Keys.A);
                Assert.True(driver.runUntil(() => GameDriver.field<int>(Game1.gameplay, "state") == 1, 300));
                Assert.Equal(0, monsterCount());
                Assert.Equal(0, Game1.gameplay.hud.score);
                Assert.False(GameDriver.field<bool>(Game1.gameplay, "newHighScoreClassic"));
            }
        }

        [Fact]
        public void pauseMenuEndGameThenBReturnsToTitle()
        {
            using (GameDriver driver = startQuickPlay())
            {
                driver.press(Keys.Enter);
                Assert.True(GameDriver.field<bool>(Game1.gameplay, "paused"));

                // Down, Down, A should give pauseState 1. Then B, Up, A should leave the game
                // unpaused with gamePlayState 2, the same value the full-board test reaches.
                driver.press(Keys.Down, Keys.Down, Keys.A);
                Assert.Equal(1, GameDriver.field<int>(Game1.gameplay, "pauseState"));
                driver.press(Keys.B, Keys.Up, Keys.A);

                Assert.False(GameDriver.field<bool>(Game1.gameplay, "paused"));
                Assert.Equal(2, GameDriver.field<int>(Game1.gameplay, "gamePlayState"));

                driver.press(Keys.B);
                Assert.Equal(Game1.State.title, Game1.state);
            }
        }
    }
}
