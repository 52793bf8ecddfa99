// Stand-in for XNA 4.0's Microsoft.Xna.Framework.Storage (StorageDevice, StorageContainer), which MonoGame 3.8 does not have.
// Only the members that Game1 and CApplicationSettings call. A container is a folder named after it under the user's
// local application data; the device is always there and the selector completes at once.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return Task.FromResult(new StorageDevice());
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return Task.FromResult(new StorageContainer(displayName));
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }
    }

    public sealed class StorageContainer
    {
        private readonly string m_szFolder;

        internal StorageContainer(string displayName)
        {
            m_szFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), displayName);
            Directory.CreateDirectory(m_szFolder);
        }

        public Stream OpenFile(string file, FileMode fileMode, FileAccess fileAccess)
        {
            return File.Open(Path.Combine(m_szFolder, file), fileMode, fileAccess);
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(m_szFolder, file));
        }
    }
}
