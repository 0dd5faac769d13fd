using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MyFirstLibrary;
using Sliding_Threes;
using Xunit;

namespace Puzzle.Tests
{
    public class MenuTests
    {
        [Fact]
        public void optionsChangeBothVolumesAtOnceAndTheNextStartReadsThemBack()
        {
            string folder;
            using (GameDriver driver = new GameDriver())
            {
                folder = driver.saveFolder;
                driver.toMainMenu();
                // Both volumes start from 50 so the presses give known results: Left takes music
                // to 40, then Down and two Rights take effects to 70, 10 per press, and
                // MediaPlayer and SoundEffect show them at once as 0.4 and 0.7.
                Game1.options.setMusicVol = 50;
                Game1.options.setFxVol = 50;
                driver.press(Keys.Down, Keys.A);
                Assert.Equal(Game1.State.options, Game1.state);

                driver.press(Keys.Left, Keys.Down, Keys.Right, Keys.Right);
                Assert.Equal(0.4f, MediaPlayer.Volume, 3);
                Assert.Equal(0.7f, SoundEffect.MasterVolume, 3);

                driver.press(Keys.B);
                Assert.Equal(Game1.State.title, Game1.state);
                driver.waitForSaves();
                // The options file holds one byte per volume, music then effects, in the
                // AllPlayers folder that the selector called without a player uses.
                Assert.Equal(new byte[] { 40, 70 }, File.ReadAllBytes(driver.saveFile("AllPlayers", "options.sav")));
            }

            // The static options are put back to 50 before the second start, so 40 and 0.7 can
            // only come from options.sav.
            Game1.options.setMusicVol = 50;
            Game1.options.setFxVol = 50;
            using (GameDriver driver = new GameDriver(folder))
            {
                driver.toMainMenu();
                Assert.Equal(40, Game1.options.setMusicVol);
                Assert.Equal(0.7f, SoundEffect.MasterVolume, 3);
            }
        }

        [Fact]
        public void saveIconShowsOnlyWhileAStorageThreadRuns()
        {
            using (GameDriver driver = new GameDriver())
            {
                // accessStorage is set by hand with no storage work behind it; one frame is enough
                // for the icon's visible flag to follow it each way.
                SaveIcon icon = GameDriver.field<SaveIcon>(GameDriver.game, "saveIcon");
                Game1.accessStorage = true;
                driver.frames(1);
                Assert.True(GameDriver.field<bool>(icon, "visible"));
                Game1.accessStorage = false;
                driver.frames(1);
                Assert.False(GameDriver.field<bool>(icon, "visible"));
            }
        }

        [Fact]
        public void extrasCatalogCreditsTellAFriendAndBack()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.toMainMenu();
                driver.press(Keys.Down, Keys.Down, Keys.A);
                Assert.Equal(Game1.State.extras, Game1.state);
                StandardExtraMenu extras = GameDriver.field<StandardExtraMenu>(GameDriver.game, "extras");

                // A opens the catalog, and Right then B returns to the menu; in the credits three
                // more presses leave page 3 showing, and a fourth A returns to the menu.
                driver.press(Keys.A);
                Assert.Equal(StandardExtraMenu.State.catalog, extras.getState);
                driver.press(Keys.Right, Keys.B);
                Assert.Equal(StandardExtraMenu.State.menu, extras.getState);

                driver.press(Keys.Down, Keys.A);
                Assert.Equal(StandardExtraMenu.State.credits, extras.getState);
                driver.press(Keys.A, Keys.Right, Keys.A);
                Assert.Equal(StandardExtraMenu.State.credits, extras.getState);
                Assert.Equal(3, extras.credits.page);
                driver.press(Keys.A);
                Assert.Equal(StandardExtraMenu.State.menu, extras.getState);

                StringWriter console = new StringWriter();
                System.Console.SetOut(console);
                driver.press(Keys.Down, Keys.A);
                System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
                Assert.Contains("Check out", console.ToString());

                driver.press(Keys.B);
                Assert.Equal(Game1.State.title, Game1.state);
            }
        }

        [Fact]
        public void exitShowsTheExitScreenAndEndsTheProgram()
        {
            using (GameDriver driver = new GameDriver())
            {
                driver.toMainMenu();
                // Three Downs reach the fourth item, and A is held for one frame by hand rather
                // than through press, so no release frame runs after the exit is asked for.
                driver.press(Keys.Down, Keys.Down, Keys.Down);
                KeyboardPad.heldKeys = new Keys[] { Keys.A };
                GameDriver.game.RunOneFrame();
                KeyboardPad.heldKeys = new Keys[0];

                Assert.Equal(Game1.State.exiting, Game1.state);
                // Game.Exit has told the platform to leave its run loop.
                object platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameDriver.game);
                Assert.True((int)platform.GetType().GetField("_isExiting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(platform) > 0);
            }
        }

        [Fact]
        public void fullGameStartsTheSyncAndBackToTheSplashStopsItFirst()
        {
            using (GameDriver driver = new GameDriver())
            {
                Guide.SimulateTrialMode = false;
                driver.toMainMenu();
                Assert.True(Game1.onlineDataSyncManager.Enabled);

                // The stop's callback runs in the same frame, when the game updates its components.
                driver.press(Keys.B);
                // The splash state is read from Game1's private static "title" field.
                Assert.Equal(Game1.State.title, Game1.state);
                Assert.False(Game1.onlineDataSyncManager.isStopping());
                Assert.False(Game1.onlineDataSyncManager.Enabled);
                Assert.Equal(StandardTitle.State.splashScreen, GameDriver.field<StandardTitle>(null, "title").getState);
            }
        }
    }
}
