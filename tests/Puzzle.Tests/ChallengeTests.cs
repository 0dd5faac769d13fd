/*
 * Drives the shared game through GameDriver to check the world map of challenge levels: unlocking
 * and saving after a passed level, finishing level 100, stepping between unlocked levels, the
 * trial lock on level 21 and each challenge goal. Map and gameplay states are private ints read by
 * reflection through GameDriver.field, so the tests pin their numeric values as they stand. The
 * first test runs two drivers on one save folder, so the second start has to read back what the
 * first one saved.
 */
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Sliding_Threes;
using Xunit;

namespace Puzzle.Tests
{
    public class ChallengeTests
    {
        /// <summary>
        /// Reads the world map's private int field "state"; the values 0 to 3 that the tests expect
        /// after each key are fixed only by the assertions below.
        /// </summary>
        static int mapState()
        {
            return GameDriver.field<int>(Game1.worldMap, "state");
        }

        /// <summary>
        /// A 0-based index into Game1.worldMap.levels; the tests compare it with the index they
        /// activate, such as 99 after levels[99].
        /// </summary>
        static int levelSelection()
        {
            return GameDriver.field<int>(Game1.worldMap, "levelSelection");
        }

        [Fact]
        public void passingLevelOneUnlocksAndSavesLevelTwo()
        {
            // Declared outside the first using block so that the second driver can reopen the same
            // save folder.
            string folder;
            using (GameDriver driver = new GameDriver())
            {
                folder = driver.saveFolder;
                driver.toMainMenu();
                // PLAY, then one Down, picks the second mode; on fresh saves the map opens on
                // index 0.
                driver.selectGame(1);
                Assert.Equal(Game1.State.worldMap, Game1.state);
                Assert.Equal(0, levelSelection());

                // The first A moves the map to state 1 and the second starts the level; the third
                // moves gameplay on from state 0, and runUntil then gives it up to 300 frames to
                // reach state 2.
                driver.press(Keys.A);
                Assert.Equal(1, mapState());
                driver.press(Keys.A);
                Assert.Equal(Game1.State.playingGame, Game1.state);
                Assert.Equal(0, GameDriver.field<int>(Game1.gameplay, "state"));
                driver.press(Keys.A);
                Assert.True(driver.runUntil(() => GameDriver.field<int>(Game1.gameplay, "state") == 2, 300));

                // The score is set straight on the HUD rather than earned; START, Down, A then
                // ends the level, and the map has to come back within 300 frames.
                Game1.gameplay.hud.score = 120;
                driver.press(Keys.Enter, Keys.Down, Keys.A);
                Assert.True(driver.runUntil(() => Game1.state == Game1.State.worldMap, 300));

                Assert.Equal(2, mapState());
                Assert.True(Game1.worldMap.levels[0].levelPassed);
                Assert.Equal(120, Game1.worldMap.levels[0].bestScore);
                Assert.Equal(1, Game1.worldMap.levels[0].stars);
                Assert.False(Game1.worldMap.levels[1].locked);
                // Runs frames until Game1.accessStorage and storageRequest are both false, so the
                // board size and the save file are checked only after the writes.
                driver.waitForSaves();
                Assert.Equal(1, Game1.globalScoreBoards.getFullListSize(1));
                Assert.True(File.Exists(driver.saveFile("One", "playerData.sav")));
            }

            // The same folder is passed in, and the driver clears storage and score boards and
            // returns to the splash screen, so the unlock and the 120 below can only come from the
            // saved file.
            using (GameDriver driver = new GameDriver(folder))
            {
                driver.toMainMenu();
                Assert.False(Game1.worldMap.levels[1].locked);
                Assert.Equal(120, Game1.worldMap.levels[0].bestScore);
                Assert.Equal(120, Game1.worldMap.sagaScoreTotal);
            }
        }

        [Fact]
        public void passingLevelOneHundredShowsTheCompletionMessage()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.toMainMenu();
                // Only level 100 is activated, skipping 2 to 99, and the map then opens on index
                // 99.
                Game1.worldMap.levels[99].activate();
                driver.selectGame(1);
                Assert.Equal(99, levelSelection());

                // The summary is fed straight from updateLevelData(true, 5000), which passes level
                // 100 without playing it; A leads to map state 3 and B back to state 0.
                Game1.worldMap.showLevelSummary(Game1.worldMap.levels[99].updateLevelData(true, 5000));
                driver.press(Keys.A);
                Assert.Equal(3, mapState());
                driver.press(Keys.B);
                Assert.Equal(0, mapState());
            }
        }

        [Fact]
        public void upStepsToTheNextUnlockedLevelAndDownBackTowardsLevelOne()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.toMainMenu();
                Game1.worldMap.levels[1].activate();
                Game1.worldMap.levels[2].activate();
                driver.selectGame(1);
                Assert.Equal(2, levelSelection());

                // With levels 0 to 2 unlocked and the cursor on 2, Up stays on 2, two Downs reach
                // 0, a third Down stays on 0 and Up moves to 1, so the selection stops at both
                // ends.
                driver.press(Keys.Up);
                Assert.Equal(2, levelSelection());
                driver.press(Keys.Down, Keys.Down);
                Assert.Equal(0, levelSelection());
                driver.press(Keys.Down);
                Assert.Equal(0, levelSelection());
                driver.press(Keys.Up);
                Assert.Equal(1, levelSelection());
            }
        }

        [Fact]
        public void trialShowsTheUnlockPromptOnLevelTwentyOneAndOnlyTheFullGamePlaysIt()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.toMainMenu();
                // Levels 0 to 20 are activated, so the cursor starts on index 20, the 21st level.
                for (int i = 0; i < 21; i++)
                {
                    Game1.worldMap.levels[i].activate();
                }
                driver.selectGame(1);
                Assert.Equal(20, levelSelection());

                // In trial mode two A presses and three more frames still leave the game on the
                // world map, with the static Game1 field waitingResult false.
                driver.press(Keys.A, Keys.A);
                driver.frames(3);
                Assert.Equal(Game1.State.worldMap, Game1.state);
                Assert.True(Guide.IsTrialMode);
                Assert.False(GameDriver.field<bool>(null, "waitingResult"));

                // Each new GameDriver sets SimulateTrialMode back to true, so this change lasts
                // only for this test.
                Guide.SimulateTrialMode = false;
                driver.press(Keys.A);
                Assert.Equal(Game1.State.playingGame, Game1.state);
            }
        }

        /// <summary>
        /// Each goal of checkChallengeComplete on a level whose only filled cell is (0,0), scored
        /// against a first star score of 100.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 100, 1, 0, 0, true)]
        [InlineData(0, 0, 90, 1, 0, 0, false)]
        [InlineData(1, 0, 0, 1, 9, 0, false)]
        [InlineData(1, 0, 0, 1, 0, 0, true)]
        [InlineData(2, 0, 100, 1, 9, 0, true)]
        [InlineData(2, 0, 100, 1, 0, 0, false)]
        [InlineData(2, 2, 100, 1, 9, 0, false)]
        [InlineData(3, 0, 0, 1, 0, 7, false)]
        [InlineData(3, 0, 0, 1, 0, 0, true)]
        [InlineData(4, 0, 100, 1, 0, 3, true)]
        [InlineData(4, 0, 90, 1, 0, 3, false)]
        [InlineData(5, 0, 0, 8, 0, 0, false)]
        [InlineData(5, 0, 0, 7, 0, 0, true)]
        [InlineData(6, 0, 0, 1, 11, 0, false)]
        [InlineData(6, 0, 0, 1, 0, 7, false)]
        [InlineData(6, 0, 0, 8, 0, 0, false)]
        [InlineData(6, 0, 0, 1, 0, 0, true)]
        public void challengeGoals(int goal, int type, int score, int monster, int special, int floor, bool complete)
        {
            using (GameDriver driver = new GameDriver())
            {
                // Every field that the goal check reads is set by hand: 10 moves, star scores 100,
                // 200 and 300, and 6x6 maps that are all zero but cell (0,0). With goal 0, for
                // example, a score of 100 passes and 90 fails, in line with the first star score.
                Level level = new Level(1);
                level.challengeGoal = goal;
                level.challengeType = type;
                level.moves = 10;
                level.scores = new int[] { 100, 200, 300 };
                level.monsterMap = new int[6, 6];
                level.specialMap = new int[6, 6];
                level.floorMap = new int[6, 6];
                level.monsterMap[0, 0] = monster;
                level.specialMap[0, 0] = special;
                level.floorMap[0, 0] = floor;
                Game1.gameplay.setUpChallenge(level);
                Game1.gameplay.hud.score = score;

                // The method is private, so it is found by reflection and invoked with no
                // arguments on the shared gameplay object once setUpChallenge has run.
                bool result = (bool)typeof(Gameplay).GetMethod("checkChallengeComplete", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game1.gameplay, null);

                Assert.Equal(complete, result);
            }
        }
    }
}
