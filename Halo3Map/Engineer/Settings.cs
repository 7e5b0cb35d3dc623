/*
 * Holds the editor's user settings and exposes them to a PropertyGrid through category,
 * description and editor attributes. ISettingList serializes a list of settings objects as a
 * 32-bit count followed by each item's own Write output, and rebuilds them in the same order.
 * Settings ties map-image loading to map-info loading, so the image option reports false whenever
 * map info is off. Folder and file properties use the custom browse editors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Halo3Map.Settings.Controls;
using System.ComponentModel;
using System.Drawing.Design;

namespace Engineer
{
    public class ISettingList<T> : List<T> where T : ISettings
    {
        /// <summary>
        /// Items are appended to what the list already holds rather than replacing it, so reading
        /// into a non-empty list keeps the old entries ahead of the new ones. A count of zero or
        /// less reads nothing.
        /// </summary>
        public void Read(BinaryReader br)
        {
            int count = br.ReadInt32();
            for (int Index = 0; Index < count; Index++)
            {
                // Activator.CreateInstance needs T to have a public parameterless constructor;
                // without one it throws MissingMethodException.
                T t = (T)Activator.CreateInstance(typeof(T));
                t.Read(br);
                this.Add(t);
            }
        }
        public void Write(BinaryWriter bw)
        {
            // The count goes first so Read knows how many items to rebuild, and the two methods
            // must stay in step for a round trip to work.
            bw.Write(Count);
            for (int Index = 0; Index < Count; Index++)
            {
                T t = this[Index];
                t.Write(bw);
            }
        }
    }
    public class RecentFiles : ISettings
    {
        string filePath;
        [Description("Recent File Path"), Editor(typeof(UIFileNameEditor), typeof(UITypeEditor)), Category("General Settings")]
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }
        /// <summary>
        /// MenuItem is a plain field, not a property, so the PropertyGrid does not list it.
        /// </summary>
        public ToolStripMenuItem MenuItem;
    }
    public class Settings : ISettings
    {
        string settingsAuthor;
        [Category("General Settings"), Description("User that created this settings file"), ReadOnly(true)]
        public string SettingsAuthor
        {
            get { return settingsAuthor; }
            set { settingsAuthor = value; }
        }

        /// <summary>
        /// Initialized here so RecentFiles is not null on a new Settings object, although the
        /// setter accepts any value, including null.
        /// </summary>
        ISettingList<RecentFiles> recentFiles = new ISettingList<RecentFiles>();

        [Description("Collection of recent files"), Category("General Settings")]
        public ISettingList<RecentFiles> RecentFiles
        {
            get { return recentFiles; }
            set { recentFiles = value; }
        }

        /// <summary>
        /// Empty by default, so paths built from it in GetMapInfoFileName stay relative to the
        /// working directory until a folder is chosen.
        /// </summary>
        string mapFolder = "";

        [Editor(typeof(UIFolderNameEditor), typeof(UITypeEditor)), Description("Location of the maps folder containg your Halo 3 Maps"), Category("General Settings")]
        public string MapFolder
        {
            get { return mapFolder; }
            set { mapFolder = value; }
        }

        bool loadMapInfo = true;

        [Category("General Settings"), Description("Load corresponding map info (requires the info folder inside the maps directory)")]
        public bool LoadMapInfo
        {
            get { return loadMapInfo; }
            set
            {
                loadMapInfo = value;
                // Turning map info off also clears the image flag. Turning it back on leaves the
                // image flag off until it is set again.
                if (!loadMapInfo) loadMapImage = false;
            }
        }

        bool loadMapImage = true;

        [Description("Load corresponding map image (requires the images folder inside the maps directory and LoadMapInfo to be enabled)"), Category("General Settings")]
        public bool LoadMapImage
        {
            // Reading this while map info is off also resets the stored flag to false, so the
            // image option cannot report true without map info.
            get { if (!loadMapInfo) loadMapImage = false; return loadMapImage; }
            // The value passed in is stored even while map info is off, but the getter above still
            // reports false and clears it on the next read.
            set { if (!loadMapInfo) loadMapImage = false; loadMapImage = value; }
        }

        bool autoCheckForUpdates = true;

        [Description("Automatically check for updates"), Category("Program Update Settings")]
        public bool AutoCheckForUpdates
        {
            get { if (!autoCheckForUpdates)autoCheckForUpdates = false; return autoCheckForUpdates; }
            set { if (!autoCheckForUpdates) autoCheckForUpdates = false; autoCheckForUpdates = value; }
        }

        /// <summary>
        /// Backed by a byte; the members take the values 0 to 4 in declaration order.
        /// </summary>
        public enum WhenToCheck : byte
        {
            Day,
            Week,
            Month,
            Year,
            Startup
        }

        WhenToCheck checkEvery = WhenToCheck.Week;

        [Category("Program Update Settings"), Description("From this date on check every...(Auto Check Updates must be enabled to use this feature!")]
        public WhenToCheck CheckEvery
        {
            get { return checkEvery; }
            set { checkEvery = value; }
        }

        /// <summary>
        /// Defaults to the current time formatted with the current culture, and it is kept as text
        /// rather than a DateTime, so its format depends on the machine's regional settings.
        /// </summary>
        string lastCheckedOn = DateTime.Now.ToString();

        [Category("Program Update Settings"), Description("Last time that a update check was preformed")]
        public string LastCheckedOn
        {
            get { return lastCheckedOn; }
            set { lastCheckedOn = value; }
        }

        bool useSkin = false;

        [Description("Use custom skin file"), Category("Skin Settings")]
        public bool UseSkin
        {
            get { if (!useSkin) useSkin = false; return useSkin; }
            set { if (!useSkin) useSkin = false; useSkin = value; }
        }

        string skinFile = "";

        [Category("Skin Settings"), Description("Location of the skin you would like to use"), Editor(typeof(UIFileNameEditor), typeof(UITypeEditor))]
        public string SkinFile
        {
            get { return skinFile; }
            set { skinFile = value; }
        }

        bool showTipsAtStartup = true;

        [Category("Other"), Description("Do you want tips to be diplayed at startup")]
        public bool ShowTipsAtStartup
        {
            get { if (!showTipsAtStartup)showTipsAtStartup = false; return showTipsAtStartup; }
            set { if (!showTipsAtStartup)showTipsAtStartup = false; showTipsAtStartup = value; }
        }
    }
}
