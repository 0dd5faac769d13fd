/*
 * Checks what starting the game loads from the save folder. Each test writes, corrupts or leaves
 * out files at the driver.saveFile paths, then runs to the main menu and reads the options, score
 * boards and world map progress. The writers follow the binary layouts the loader reads, so
 * changing those layouts means changing these writers too.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using MyFirstLibrary;
using Sliding_Threes;
using Xunit;

namespace Puzzle.Tests
{
    public class SetupTests
    {
        static BinaryWriter create(string path)
        {
            // File.Create does not make missing folders. The returned writer owns the stream and
            // must be disposed to close the file.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return new BinaryWriter(File.Create(path));
        }

        [Fact]
        public void startLoadsScoresOptionsAndProgressFromTheSaveFolder()
        {
            using (GameDriver driver = new GameDriver())
            {
                using (BinaryWriter bw = create(driver.saveFile("AllPlayers", "options.sav")))
                {
                    // The first byte is the music volume and the second the effects volume; music
                    // at 30 later shows as MediaPlayer.Volume 0.3.
                    bw.Write((byte)30);
                    bw.Write((byte)70);
                }
                MonsterTopScoreContainer scores = new MonsterTopScoreContainer(Game1.numberScoreBoards, Game1.scoresPerBoard);
                scores.addEntry(0, new TopScoreEntry("saved", 640), null);
                using (BinaryWriter bw = create(driver.saveFile("AllPlayers", "highscores.sav")))
                {
                    scores.save(bw);
                }
                using (BinaryWriter bw = create(driver.saveFile("One", "playerData.sav")))
                {
                    // There are 100 (bool, int) pairs, one per level: the bool is the locked flag,
                    // true from level 3 on, and the int is the best score, 500 for levels 0 and 1.
                    // Two ints follow, and the 640 is read as the classic best.
                    for (int i = 0; i < 100; i++)
                    {
                        bw.Write(i > 2);
                        bw.Write(i < 2 ? 500 : 0);
                    }
                    bw.Write(1000);
                    bw.Write(640);
                }

                driver.toMainMenu();

                Assert.Equal(StandardTitle.State.mainMenu, GameDriver.field<StandardTitle>(null, "title").getState);
                Assert.Equal(PlayerIndex.One, Game1.controllingPlayers.returnControllingPlayer[0]);
                Assert.Same(Gamer.SignedInGamers[PlayerIndex.One], Game1.controllingPlayers.returnGamer[0]);
                Assert.Equal(30, Game1.options.setMusicVol);
                Assert.Equal(70, Game1.options.setFxVol);
                Assert.Equal(0.3f, MediaPlayer.Volume, 3);
                Assert.Equal(1, Game1.globalScoreBoards.getFullListSize(0));
                Assert.False(Game1.worldMap.levels[2].locked);
                Assert.True(Game1.worldMap.levels[3].locked);
                Assert.Equal(500, Game1.worldMap.levels[1].bestScore);
                Assert.Equal(640, Game1.worldMap.classicScoreBest);
            }
        }

        [Fact]
        public void startWithNoSavesGivesFreshBoardsAndOnlyLevelOne()
        {
            using (GameDriver driver = new GameDriver())
            {
                // Unlocking level 5 first shows that starting with no progress file locks it
                // again.
                Game1.worldMap.levels[5].activate();

                driver.toMainMenu();

                Assert.Equal(0, Game1.globalScoreBoards.getFullListSize(0));
                Assert.Equal(0, Game1.globalScoreBoards.getFullListSize(1));
                Assert.False(Game1.worldMap.levels[0].locked);
                Assert.True(Game1.worldMap.levels[1].locked);
                Assert.True(Game1.worldMap.levels[5].locked);
                Assert.Equal(0, Game1.worldMap.classicScoreBest);
            }
        }

        [Fact]
        public void badSaveFilesStartFreshBoardsAndAreClosedAgain()
        {
            using (GameDriver driver = new GameDriver())
            {
                string[] files = { driver.saveFile("AllPlayers", "highscores.sav"), driver.saveFile("AllPlayers", "options.sav"), driver.saveFile("One", "playerData.sav") };
                using (BinaryWriter bw = create(files[0]))
                {
                    // Every file is short of a full layout: the scores file holds three ints,
                    // options holds one of its two bytes, and progress holds one bool.
                    bw.Write(2);
                    bw.Write(10000);
                    bw.Write(-5);
                }
                using (BinaryWriter bw = create(files[1]))
                {
                    bw.Write((byte)30);
                }
                using (BinaryWriter bw = create(files[2]))
                {
                    bw.Write(false);
                }

                driver.toMainMenu();

                Assert.Equal(0, Game1.globalScoreBoards.getFullListSize(0));
                // A load that breaks on a file still lets go of it.
                foreach (string file in files)
                {
                    // Opening with FileShare.None throws while the game still holds a file open.
                    File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                }
            }
        }
    }
}
