/*
 * Fetches an XML update manifest, downloads the zip it names into the application's startup
 * folder, unpacks it over the installed files and later removes the leftovers. DownloadUpdate
 * reads the manifest into UpdatingInfo and starts an asynchronous download whose progress and
 * completion reach callers through this class's events. UnpackUpdate opens that same local zip, so
 * it must run only after the download has completed. Installed files the archive would replace are
 * first renamed with ".old", and PerformCleanup later deletes them.
 */
using System;
using System.Net;
using System.Windows.Forms;
using Xceed.Zip;
using Xceed.FileSystem;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;

namespace Engineer
{
    public class Updating
    {
        #region "Events"
        /// <summary>
        /// These handlers are attached to the WebClient in DownloadUpdate and to the ZipEvents in
        /// UnpackUpdate at call time, so subscribers must attach before those calls to be notified.
        /// </summary>
        public event DownloadProgressChangedEventHandler DownloadProgressChangedEventHandler;
        public event AsyncCompletedEventHandler AsyncCompletedEventHandler;
        public event Xceed.FileSystem.ByteProgressionEventHandler ByteProgressionEventHandler;
        public event Xceed.FileSystem.ItemProgressionEventHandler ItemProgressionEventHandler;
        #endregion
        #region "Objects and Variables"
        public static string ServerUpdatePath = "https://updates.example/Engineer/Updating/";
        /// <summary>
        /// Built once when the type initializes, so later changes to ServerUpdatePath do not move
        /// the manifest, though DownloadUpdate still reads ServerUpdatePath when it runs.
        /// </summary>
        public static string UpdateXmlLocation = ServerUpdatePath + "Update.xml";

        /// <summary>
        /// The leading backslash is part of the name because it is appended directly to
        /// Application.StartupPath.
        /// </summary>
        private static string localUpdateName = "\\update.zip";
        public UpdateInfo UpdatingInfo;

        public enum ChangeType
        {
            Added,
            Removed,
            Fixed,
            Updated
        }

        public enum ChangeLvl
        {
            High,
            Medium,
            Low
        }

        public struct Change
        {
            public ChangeType type;
            public ChangeLvl lvl;
            public string Des;
        }

        public struct UpdateInfo
        {
            public string ZipURL;
            public double UpdateVersion;
            public string UpdateDes;
            public string UpdateImageLocation;
            public List<Change> Changes;
            public bool CleanSettings;
        }
        #endregion

        #region "Functions"
        /// <summary>
        /// The comparison is strict: a manifest version of 1.3 against a current 1.2 returns true,
        /// while 1.2 against 1.2 returns false.
        /// </summary>
        public static bool isUpdateAvailable(UpdateInfo ui, double CurrentVersion)
        {
            if (ui.UpdateVersion > CurrentVersion)
                return true;
            return false;
        }

        public void DownloadUpdate()
        {
            UpdatingInfo = GetUpdateInfo();
            WebClient wc = new WebClient();
            wc.DownloadProgressChanged += this.DownloadProgressChangedEventHandler;
            wc.DownloadFileCompleted += this.AsyncCompletedEventHandler;
            // ZipURL is resolved relative to ServerUpdatePath. The call returns immediately, and
            // completion is signalled through AsyncCompletedEventHandler.
            wc.DownloadFileAsync(new Uri(ServerUpdatePath + UpdatingInfo.ZipURL), (Application.StartupPath + localUpdateName));
        }

        public static UpdateInfo GetUpdateInfo()
        {
            var UI = new UpdateInfo();
            XmlDocument xd = new XmlDocument();
            // The manifest loads synchronously. Each "//Engineer//..." query below takes the first
            // match in the document, and a missing element yields null, so its InnerText access
            // throws.
            xd.Load(UpdateXmlLocation);
            XmlElement xel = xd.DocumentElement;

            XmlNode xn = xel.SelectSingleNode("//Engineer//version");
            // InvariantCulture makes "1.5" parse as 1.5 whatever the machine's decimal separator.
            UI.UpdateVersion = double.Parse(xn.InnerText, System.Globalization.CultureInfo.InvariantCulture);

            xn = xel.SelectSingleNode("//Engineer//description");
            UI.UpdateDes = xn.InnerText;

            xn = xel.SelectSingleNode("//Engineer//image");
            UI.UpdateImageLocation = xn.InnerText;

            xn = xel.SelectSingleNode("//Engineer//changeLog");
            UI.Changes = new List<Change>();
            foreach (XmlNode xn1 in xn)
            {
                Change c = new Change();
                // Each changeLog child becomes one Change. Enum names match case-insensitively, so
                // "fixed" becomes Fixed, and an unknown name throws.
                c.type = (ChangeType)Enum.Parse(typeof(ChangeType), xn1.Attributes["type"].Value, true);
                c.lvl = (ChangeLvl)Enum.Parse(typeof(ChangeLvl), xn1.Attributes["lvl"].Value, true);
                c.Des = xn1.Attributes["des"].Value;
                UI.Changes.Add(c);
            }
            
            xn = xel.SelectSingleNode("//Engineer//updateURL");
            UI.ZipURL = xn.InnerText;

            xn = xel.SelectSingleNode("//Engineer//cleanSettings");
            // Accepts "true" or "false" in any letter case; any other text throws FormatException.
            UI.CleanSettings = bool.Parse(xn.InnerText);
            return UI;

        }
        public void UnpackUpdate()
        {
            AbstractFile SourceFile = new DiskFile((Application.StartupPath + localUpdateName));
            ZipArchive Archive = new ZipArchive(SourceFile);

            foreach (Xceed.FileSystem.FileSystemItem fsi in Archive.GetItems(true))
            {
                string name = fsi.FullName;
                // An installed file at the item's path is renamed with ".old", keeping the
                // original on disk until PerformCleanup removes it.
                if (File.Exists(Application.StartupPath + name))
                    File.Move(Application.StartupPath + name, Application.StartupPath + name + ".old");
            }

            AbstractFolder TargetFolder = new DiskFolder(Application.StartupPath);
            Xceed.Zip.ZipEvents ze = new Xceed.Zip.ZipEvents();
            ze.ByteProgression += this.ByteProgressionEventHandler;
            ze.ItemProgression += this.ItemProgressionEventHandler;
            // Copies every item into the startup folder, relaying byte and item progress through
            // ze to this class's events.
            Archive.CopyFilesTo(ze, null, TargetFolder, true, true, "*.*");
        }

        public void DeleteUpdate()
        {
            File.Delete((Application.StartupPath + localUpdateName));
        }

        public static void PerformCleanup()
        {
            PerformCleanup(new DirectoryInfo(Application.StartupPath));
        }
        /// <summary>
        /// Recurses into subdirectories first, then deletes files whose extension is exactly
        /// ".old". For example, "app.exe.old" has the extension ".old" and is deleted.
        /// </summary>
        public static void PerformCleanup(DirectoryInfo di)
        {
            foreach (DirectoryInfo dirs in di.GetDirectories())
                PerformCleanup(dirs);
            foreach (FileInfo fi in di.GetFiles())
            {
                if (fi.Extension == ".old")
                {
                    fi.Delete();
                }
            }
        }
        #endregion
    }
}
