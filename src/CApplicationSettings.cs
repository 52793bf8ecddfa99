using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework.Storage;

namespace WP7_Framework
{
    /// <summary>
    /// Process-wide key/integer settings kept in a storage container. Initialize must run before
    /// Save, which uses the container set there.
    /// </summary>
    public class CApplicationSettings
    {
        private static CApplicationSettings instance;

        //----------
        // This will hold all our current settings. Use a Dictionary since it's easier to search than just a vector and much faster.
        Dictionary<string, int> m_cCurrentSettings;

        // Name of the savefile to use
        string m_szSaveFileName;

        // Did we find the file or not?
        bool m_bFileFound;

        //----------
        // These are actual variables we access
        public bool m_bFullscreen;

        public int m_nXRes;
        public int m_nYRes;

        //-------------
        // File saving stuff
        StorageContainer m_cStorageContainer;
        
        private CApplicationSettings()
        {
            m_cCurrentSettings = new Dictionary<string, int>();
            m_bFileFound = false;
        }

        public static CApplicationSettings GetInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CApplicationSettings();
                }
                return instance;
            }
        }

        public void Initialize(string szSaveFileName, StorageContainer storageContainer)
        {
            m_szSaveFileName = szSaveFileName;
            m_cStorageContainer = storageContainer;

            m_bFileFound = true;    // As it stands right now, we don't need the file name at all, but I'll throw this here just to make sure it's valid
            // Settings are read only while the storage device is connected. OpenOrCreate makes an
            // empty file on first run, and the length check then skips reading.
            if (Game1.storageDevice.IsConnected)
            {
                Stream stream = m_cStorageContainer.OpenFile(m_szSaveFileName, FileMode.OpenOrCreate, FileAccess.Read);
                if (stream != null)
                {
                    BinaryReader reader = new BinaryReader(stream);

                    try
                    {
                        if (stream.Length > 0)
                        {
                            // Check the maximum number of things we're saving
                            int nSettingsCount = reader.ReadInt32();

                            // Go through loading the Key and the Value
                            for (int i = 0; i < nSettingsCount; i++)
                            {
                                // AddSetting throws on a key it already holds. A file with a
                                // repeated key, or a second Initialize call, ends the load with
                                // that exception, which is not caught here.
                                AddSetting(reader.ReadString(), reader.ReadInt32());
                            }
                        }
                    }
                    catch (EndOfStreamException)
                    {
                        // A save cut short keeps the settings read before its end; the next Save writes them whole
                    }
                    finally
                    {
                        reader.Close();
                        stream.Close();
                    }
                }
            }
        }

        public void AddSetting(string szKey, int nValue)
        {
            // Fails if the key is already present. Use SetValue to insert or overwrite.
            m_cCurrentSettings.Add(szKey, nValue);
        }

        public void RemoveSetting(string szKey)
        {
            m_cCurrentSettings.Remove(szKey);
        }

        public bool IsFullscreen
        {
            set { m_bFullscreen = value; }
            get { return m_bFullscreen; }
        }

        public int XResolution
        {
            set { m_nXRes = value; }
            get { return m_nXRes; }
        }

        public int YResolution
        {
            set { m_nYRes = value; }
            get { return m_nYRes; }
        }

        // Clears all settings from the Dictionary. Shouldn't be used.
        public void Clear()
        {
            m_cCurrentSettings.Clear();
        }

        // Checks to see if a setting exists before modifying it, mostly
        // used for error handling.
        public bool SettingExists(string szKey)
        {
            if (m_cCurrentSettings.ContainsKey(szKey))
            {
                return true;
            }
            return false;
        }

        // Sets the specified key's value.
        public void SetValue(string szKey, int nValue)
        {
            m_cCurrentSettings[szKey] = nValue;
        }

        // Gets the specified key's value, or -1 if the key doesn't exist.
        public int GetValue(string szKey)
        {
            if (SettingExists(szKey))
            {
                // A stored value of -1 cannot be told apart from a missing key.
                return m_cCurrentSettings[szKey];
            }
            return -1;
        }

        // Saves all the settings to our save file.
        public void Save()
        {
            // CreateFile replaces the whole file. It is written in the same layout Initialize
            // reads: an Int32 count, then a string key and an Int32 value for each setting.
            Stream stream = m_cStorageContainer.CreateFile(m_szSaveFileName);
            if (stream != null)
            {
                BinaryWriter writer = new BinaryWriter(stream);

                try
                {
                    // Write the amount of settings we have
                    int nSettingsCount = m_cCurrentSettings.Count;
                    writer.Write(nSettingsCount);

                    // Get the Dictionary rolling so we can save all the settings in it
                    foreach (KeyValuePair<string, int> p in m_cCurrentSettings)
                    {
                        writer.Write(p.Key);
                        writer.Write(p.Value);
                    }
                
                    writer.Flush();
                }
                finally
                {
                    writer.Close();
                    stream.Close();
                }
            }
        }
    }
}
