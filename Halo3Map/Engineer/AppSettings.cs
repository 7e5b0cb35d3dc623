using System;
using System.IO;
using System.Windows.Forms;

namespace Engineer
{
    /// <summary>
    /// The program's settings, kept in a file beside the executable.
    /// </summary>
    public static class AppSettings
    {
        static Settings settings = new Settings();
        public static Settings Settings
        {
            get { return settings; }
        }

        public static string SettingsFile
        {
            get { return Path.Combine(Application.StartupPath, "Settings.dat"); }
        }

        /// <summary>
        /// Loads the settings file; without one the defaults stay.
        /// </summary>
        public static void Load()
        {
            settings = new Settings();
            if (!File.Exists(SettingsFile)) return;
            using (BinaryReader br = new BinaryReader(File.OpenRead(SettingsFile)))
                settings.Read(br);
        }

        public static void Save()
        {
            using (BinaryWriter bw = new BinaryWriter(File.Create(SettingsFile)))
                settings.Write(bw);
        }
    }
}
