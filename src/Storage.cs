using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Threading;
using System.IO;

namespace Sliding_Threes
{
    /// <summary>
    /// Wraps storage-device selection and the blocking save and load of high scores, options and
    /// player data; every save and load method clears Game1.accessStorage when it finishes, whether
    /// it succeeds or fails.
    /// </summary>
    public class Storage
    {
        /// <summary>
        /// Every file for both devices lives in this one container, so renaming it leaves saves
        /// written under the old name unreadable.
        /// </summary>
        static string containerName = "Match-A-Monster Save";

        bool GameSaveRequested = false;
        bool actionRequested = false;
        IAsyncResult result;
        object stateobj;
        GamePadState currentState;
        public StorageDevice deviceForAll;
        public StorageDevice deviceForOne;


        /// <summary>
        /// Call once per frame until it returns true. The selector is started only once while
        /// actionRequested is set, and the flag is cleared when the result is collected so that a
        /// later call can open the selector again.
        /// </summary>
        public bool getStorageForAll()
        {
            if (!Guide.IsVisible)
            {
                if (!actionRequested)
                {
                    result = StorageDevice.BeginShowSelector(null, null);
                    actionRequested = true;
                }
            }
            // Only a selector started here is collected: while the Guide was visible on the first
            // call none has been started, and result is null or left from an earlier selector.
            if (actionRequested && result.IsCompleted)
            {
                // EndShowSelector can hand back null when the player cancels, and this still
                // returns true, so callers have to check deviceForAll themselves.
                deviceForAll = StorageDevice.EndShowSelector(result);
                actionRequested = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same polling pattern as getStorageForAll, but the selector is tied to the first
        /// controlling player, so per-player data goes to that player's chosen device.
        /// </summary>
        public bool getStorageForOne()
        {
            if (!Guide.IsVisible)
            {
                if (!actionRequested)
                {
                    // Shares result and actionRequested with getStorageForAll, so the two must not
                    // be polled at the same time.
                    result = StorageDevice.BeginShowSelector(Game1.controllingPlayers.returnControllingPlayer[0], null, null);
                    actionRequested = true;
                }
            }
            if (actionRequested && result.IsCompleted)
            {
                deviceForOne = StorageDevice.EndShowSelector(result);
                actionRequested = false;
                return true;
            }

            return false;
        }

        protected void Update(GameTime gameTime)
        {
            // Get the pad state
            GamePadState lastState = currentState;
            currentState = GamePad.GetState(PlayerIndex.One);

            // Acting on the frame where A goes from released to pressed keeps a held button from
            // opening the selector again on every frame.
            if (currentState.Buttons.A == ButtonState.Pressed && lastState.Buttons.A == ButtonState.Released)
            {
                // Take action if the guide is not already showing.
                if (!Guide.IsVisible && false == GameSaveRequested)
                {
                    GameSaveRequested = true;
                    result = StorageDevice.BeginShowSelector(PlayerIndex.One, null, null);
                }
            }
            if (currentState.Buttons.B == ButtonState.Pressed && lastState.Buttons.B == ButtonState.Released)
            {
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsVisible == false)
                {
                    this.deviceForAll = null;
                    stateobj = "GetDevice for Player One";
                    // This selector finishes through the GetDevice callback rather than by
                    // polling, so nothing waits on it in Update.
                    StorageDevice.BeginShowSelector(PlayerIndex.One, this.GetDevice, stateobj);
                }
            }

            // Saving first and then loading reads back exactly what was just written.
            if (GameSaveRequested && result.IsCompleted)
            {
                StorageDevice device = StorageDevice.EndShowSelector(result);
                if (device != null)
                {
                    if (device.IsConnected)
                    {
                        deviceForAll = device;
                        saveHighScores();
                        loadHighScores();
                    }
                }
                GameSaveRequested = false;
            }
        }
        private void GetDevice(IAsyncResult result)
        {
            this.deviceForAll = StorageDevice.EndShowSelector(result);
            if (this.deviceForAll != null)
            {
                if (this.deviceForAll.IsConnected)
                {
                    saveHighScores();
                    loadHighScores();
                }
            }
        }

        public void saveHighScores()
        {
            // Pins this thread to hardware thread 4; SetProcessorAffinity exists only on the Xbox
            // build of the framework.
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });
            StorageContainer container = null;
            Stream stream = null;
            try
            {
                // Open a storage container.
                IAsyncResult resultN = deviceForAll.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                resultN.AsyncWaitHandle.WaitOne();
                // The wait above blocks the calling thread until the container opens, so this
                // should run off the game loop.
                container = deviceForAll.EndOpenContainer(resultN);
                // Close the wait handle.
                resultN.AsyncWaitHandle.Close();

                // Deleting and recreating the file, rather than overwriting it, means a shorter
                // save never leaves old bytes at the end.
                string filename = "highscores.sav";

                // Check to see whether the save exists.
                if (container.FileExists(filename))
                    // Delete it so that we can create one fresh.
                    container.DeleteFile(filename);

                // Create the file.
                stream = container.CreateFile(filename);

                BinaryWriter bw = new BinaryWriter(stream);

                // The container must be disposed for the write to be committed; on an exception
                // the catch closes and disposes them instead.
                Game1.globalScoreBoards.save(bw);

                // Close the file.
                stream.Close();

                // Dispose the container, to commit changes.
                container.Dispose();
            }
            catch (Exception e)
            {
                // Release what was opened before the failure.
                if (stream != null)
                    stream.Close();
                if (container != null)
                    container.Dispose();
                // Failures are swallowed, and the flag is cleared after the catch as well, so
                // accessStorage ends up false on every path.
                Game1.accessStorage = false;
            }
            Game1.accessStorage = false;
        }

        public void DoSaveGameOptions()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });
            StorageContainer container = null;
            Stream stream = null;
            try
            {
                // Open a storage container.
                IAsyncResult resultN = deviceForAll.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                resultN.AsyncWaitHandle.WaitOne();
                container = deviceForAll.EndOpenContainer(resultN);
                // Close the wait handle.
                resultN.AsyncWaitHandle.Close();

                string filename = "options.sav";

                // Check to see whether the save exists.
                if (container.FileExists(filename))
                    // Delete it so that we can create one fresh.
                    container.DeleteFile(filename);

                // Create the file.
                stream = container.CreateFile(filename);

                BinaryWriter bw = new BinaryWriter(stream);

                // Two values are written in this order, and DoLoadGameOptions reads them back with
                // ReadByte, so both fields have to stay one byte wide.
                bw.Write(Game1.options.setMusicVol);
                bw.Write(Game1.options.setFxVol);

                // Close the file.
                stream.Close();

                // Dispose the container, to commit changes.
                container.Dispose();
            }
            catch (Exception e)
            {
                // Release what was opened before the failure.
                if (stream != null)
                    stream.Close();
                if (container != null)
                    container.Dispose();
                Game1.accessStorage = false;
            }
            Game1.accessStorage = false;
        }

        public void DoSavePlayerData()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });
            StorageContainer container = null;
            Stream stream = null;
            try
            {
                // Open a storage container.
                IAsyncResult resultN = deviceForOne.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                resultN.AsyncWaitHandle.WaitOne();
                container = deviceForOne.EndOpenContainer(resultN);
                // Close the wait handle.
                resultN.AsyncWaitHandle.Close();

                string filename = "playerData.sav";

                // Check to see whether the save exists.
                if (container.FileExists(filename))
                    // Delete it so that we can create one fresh.
                    container.DeleteFile(filename);

                // Create the file.
                stream = container.CreateFile(filename);

                BinaryWriter bw = new BinaryWriter(stream);

                // The layout here is set by WorldMap.save and must match WorldMap.load exactly.
                Game1.worldMap.save(bw);

                // Close the file.
                stream.Close();

                // Dispose the container, to commit changes.
                container.Dispose();
            }
            catch (Exception e)
            {
                // Release what was opened before the failure.
                if (stream != null)
                    stream.Close();
                if (container != null)
                    container.Dispose();
                Game1.accessStorage = false;
            }
            Game1.accessStorage = false;
        }

        public void loadHighScores()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });
            StorageContainer container = null;
            Stream stream = null;
            try
            {
                // Open a storage container.
                IAsyncResult resultN = deviceForAll.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                resultN.AsyncWaitHandle.WaitOne();
                container = deviceForAll.EndOpenContainer(resultN);
                // Close the wait handle.
                resultN.AsyncWaitHandle.Close();

                string filename = "highscores.sav";

                // Check to see whether the save exists.
                if (!container.FileExists(filename))
                {
                    // If not, dispose of the container and return.
                    container.Dispose();
                    // With no file present, a fresh scoreboard is built with these arguments so
                    // that later addEntry calls still have somewhere to write.
                    Game1.globalScoreBoards = new MonsterTopScoreContainer(Game1.numberScoreBoards, Game1.scoresPerBoard);
                    Game1.accessStorage = false;
                    return;
                }

                // Open the file.
                stream = container.OpenFile(filename, FileMode.Open);

                BinaryReader br = new BinaryReader(stream);

                Game1.globalScoreBoards = new MonsterTopScoreContainer(br);

                // Close the file.
                stream.Close();

                // Dispose the container.
                container.Dispose();
                Game1.accessStorage = false;
            }
            catch (Exception e)
            {
                // Release what was opened before the failure.
                if (stream != null)
                    stream.Close();
                if (container != null)
                    container.Dispose();
                // A corrupt or unreadable file also falls back to a fresh scoreboard, which drops
                // any scores that were stored.
                Game1.globalScoreBoards = new MonsterTopScoreContainer(Game1.numberScoreBoards, Game1.scoresPerBoard);
                Game1.accessStorage = false;
            }
        }

        public void DoLoadGameOptions()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });
            StorageContainer container = null;
            Stream stream = null;
            try
            {
                // Open a storage container.
                IAsyncResult resultN = deviceForAll.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                resultN.AsyncWaitHandle.WaitOne();
                container = deviceForAll.EndOpenContainer(resultN);
                // Close the wait handle.
                resultN.AsyncWaitHandle.Close();

                string filename = "options.sav";

                // Check to see whether the save exists.
                if (!container.FileExists(filename))
                {
                    // If not, dispose of the container and return.
                    container.Dispose();
                    // Without a file the current volume settings stay as they are.
                    Game1.accessStorage = false;
                    return;
                }

                // Open the file.
                stream = container.OpenFile(filename, FileMode.Open);

                BinaryReader br = new BinaryReader(stream);

                // The order must match DoSaveGameOptions: music volume first, then effects volume.
                Game1.options.setMusicVol = br.ReadByte();
                Game1.options.setFxVol = br.ReadByte();

                // Close the file.
                stream.Close();

                // Dispose the container.
                container.Dispose();
                Game1.accessStorage = false;
            }
            catch (Exception e)
            {
                // Release what was opened before the failure.
                if (stream != null)
                    stream.Close();
                if (container != null)
                    container.Dispose();
                Game1.accessStorage = false;
            }
        }

        public void DoLoadPlayerData()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });
            StorageContainer container = null;
            Stream stream = null;
            try
            {
                // Open a storage container.
                IAsyncResult resultN = deviceForOne.BeginOpenContainer(containerName, null, null);

                // Wait for the WaitHandle to become signaled.
                resultN.AsyncWaitHandle.WaitOne();
                container = deviceForOne.EndOpenContainer(resultN);
                // Close the wait handle.
                resultN.AsyncWaitHandle.Close();

                string filename = "playerData.sav";

                // Check to see whether the save exists.
                if (!container.FileExists(filename))
                {
                    // If not, dispose of the container and return.
                    container.Dispose();
                    // Without a file the levels keep their in-memory state, which is the
                    // new-player default unless something set it earlier.
                    Game1.accessStorage = false;
                    return;
                }

                // Open the file.
                stream = container.OpenFile(filename, FileMode.Open);

                BinaryReader br = new BinaryReader(stream);

                // A truncated file throws partway through the level loop, so the levels read
                // before the failure keep their loaded values while the rest keep their old ones.
                Game1.worldMap.load(br);

                // Close the file.
                stream.Close();

                // Dispose the container.
                container.Dispose();
                Game1.accessStorage = false;
            }
            catch (Exception e)
            {
                // Release what was opened before the failure.
                if (stream != null)
                    stream.Close();
                if (container != null)
                    container.Dispose();
                Game1.accessStorage = false;
            }
        }
    }
}
