// Stand-in for the Xbox 360's storage devices (Microsoft.Xna.Framework.Storage), which MonoGame does
// not have. The selector picks at once a device that is always connected; a container is a real
// folder, <LocalApplicationData>/SavedGames/<AllPlayers or the player's index>/<container name>/.
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        string folder;

        StorageDevice(string Folder)
        {
            folder = Folder;
        }

        public bool IsConnected { get { return true; } }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return new CompletedResult(new StorageDevice("AllPlayers"), callback, state);
        }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return new CompletedResult(new StorageDevice(player.ToString()), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SavedGames", folder, displayName);
            Directory.CreateDirectory(path);
            return new CompletedResult(new StorageContainer(path), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).value;
        }
    }

    public class StorageContainer : IDisposable
    {
        string path;

        public StorageContainer(string Path)
        {
            path = Path;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(path, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(path, file));
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(path, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(path, file), mode);
        }

        /// <summary>
        /// Does nothing in this stub, unlike XNA, where disposing the container commits its writes
        /// to the device; here each file goes straight to disk through its own stream.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
