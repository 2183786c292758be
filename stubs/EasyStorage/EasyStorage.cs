// Stand-in for the EasyStorage library (console storage devices), which cannot be had here. A
// small working replacement: the "device" is a folder on disk, under the user's data directory
// or the folder that the environment variable PERFECTSHOT_SAVE_DIR names. Each container is a
// subfolder and each file a real file in it.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    /// <summary>Writes or reads a file's content through the stream it is given.</summary>
    public delegate void FileAction(Stream stream);

    public enum Language
    {
        English
    }

    public enum SaveDeviceEventResponse
    {
        Nothing,
        Force
    }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    public static class EasyStorageSettings
    {
        /// <summary>The languages of the device selector's messages; the folder device shows none.</summary>
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }

    public interface IAsyncSaveDevice
    {
        void Save(string containerName, string fileName, FileAction saveAction);
        void Load(string containerName, string fileName, FileAction loadAction);
        bool FileExists(string containerName, string fileName);
    }

    /// <summary>A save device shared by every player of the game.</summary>
    public class SharedSaveDevice : IAsyncSaveDevice, IGameComponent
    {
        string root;

        /// <summary>Raised when the player cancels the device selector; a folder is never cancelled.</summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled { add { } remove { } }

        /// <summary>Raised when the device is removed; a folder is never removed.</summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected { add { } remove { } }

        public void Initialize()
        {
        }

        /// <summary>Selects the save folder at once, as there is only one.</summary>
        public void PromptForDevice()
        {
            root = Environment.GetEnvironmentVariable("PERFECTSHOT_SAVE_DIR");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PerfectShot");
            }
        }

        public void Save(string containerName, string fileName, FileAction saveAction)
        {
            Directory.CreateDirectory(Path.Combine(Root, containerName));
            using (FileStream stream = File.Create(PathOf(containerName, fileName)))
            {
                saveAction(stream);
            }
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(PathOf(containerName, fileName)))
            {
                loadAction(stream);
            }
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(PathOf(containerName, fileName));
        }

        string Root
        {
            get
            {
                if (root == null)
                {
                    throw new InvalidOperationException("No storage device has been selected.");
                }
                return root;
            }
        }

        string PathOf(string containerName, string fileName)
        {
            return Path.Combine(Root, containerName, fileName);
        }
    }
}
