using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using MyFirstLibrary;
using Sliding_Threes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Puzzle.Tests
{
    /// <summary>
    /// Steps the real Game1 frame by frame, holding keys through the keyboard stand-in of player
    /// one's pad. One game serves the whole run (a second game in one process loses its OpenAL
    /// context); each driver gives it a save folder of its own and returns it to the splash screen
    /// with no storage chosen and no scores loaded, as at a new start.
    /// </summary>
    public class GameDriver : IDisposable
    {
        public static Game1 game;
        public string saveFolder;

        public GameDriver(string SaveFolder = null)
        {
            saveFolder = SaveFolder ?? Path.Combine(Path.GetTempPath(), "puzzle-tests-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", saveFolder);
            KeyboardPad.heldKeys = new Keys[0];
            if (game == null)
            {
                game = new Game1();
                game.RunOneFrame();
            }
            Game1.storage = new Storage();
            Game1.globalScoreBoards = null;
            Guide.SimulateTrialMode = true;
            Game1.returnToSplashScreen();
        }

        public void frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                game.RunOneFrame();
            }
        }

        /// <summary>
        /// Each key goes down for one frame and up for the next.
        /// </summary>
        public void press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                KeyboardPad.heldKeys = new Keys[] { key };
                game.RunOneFrame();
                KeyboardPad.heldKeys = new Keys[0];
                game.RunOneFrame();
            }
        }

        public bool runUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                game.RunOneFrame();
            }
            return condition();
        }

        /// <summary>
        /// Presses START on the splash screen and waits for setup and its
        /// loads to finish, leaving the main menu open.
        /// </summary>
        public void toMainMenu()
        {
            press(Keys.Enter);
            Assert.True(runUntil(() => Game1.state == Game1.State.title && !Game1.accessStorage));
        }

        public string saveFile(string device, string name)
        {
            string container = (string)typeof(Storage).GetField("containerName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return Path.Combine(saveFolder, "SavedGames", device, container, name);
        }

        /// <summary>
        /// From the main menu: PLAY, then the mode at that place in the list.
        /// </summary>
        public void selectGame(int mode)
        {
            press(Keys.A);
            for (int i = 0; i < mode; i++)
            {
                press(Keys.Down);
            }
            press(Keys.A);
        }

        public void waitForSaves()
        {
            Assert.True(runUntil(() => !Game1.accessStorage && !Game1.storageRequest));
        }

        /// <summary>
        /// A private field of the owner, or a private static field of Game1 when owner is null.
        /// </summary>
        public static T field<T>(object owner, string name)
        {
            Type type = owner == null ? typeof(Game1) : owner.GetType();
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(owner);
        }

        public void Dispose()
        {
            waitForSaves();
        }
    }
}
