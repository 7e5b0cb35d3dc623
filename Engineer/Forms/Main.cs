/*
 * Hosts one open map at a time. OpenMap closes any previous map, reads the new one and fills the
 * tag tree with one node per tag class, each holding a child per tag; selecting a child runs
 * SelectTag, which reads that tag into the meta editor and lists the libraries for its class. The
 * map, the selected tag index, the running library and the image viewer are shared fields that
 * CloseMap resets together, so every path that replaces or ends a map goes through it. Settings
 * are loaded once at construction and feed the skin, recent-file and update code, and updates run
 * as check, dialog, asynchronous download and install, in that order.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Halo3Map.BLF;
using Halo3Map.Data;
using Halo3Map.Map;
using Halo3Map.Tags;
using Engineer.Controls;
using Engineer.Skinning;
using LibraryManager;

namespace Engineer.Forms
{
    /// <summary>
    /// The program's main window: the open map's tags by class, the meta editor, the libraries
    /// and the map image.
    /// </summary>
    public partial class Main : Form
    {
        /// <summary>
        /// Null while no map is open; OpenMap sets it and CloseMap clears it.
        /// </summary>
        public Map map;
        public LibraryManager.LibraryManager libraryManager = new LibraryManager.LibraryManager();
        /// <summary>
        /// The library last started from the Libraries menu; it is told about later selections only
        /// while they share its tag class.
        /// </summary>
        public EngineerLibrary activeLibrary;
        /// <summary>
        /// Set only when LoadMapImage finds an info file; otherwise it stays null, which CloseMap
        /// checks before closing its stream.
        /// </summary>
        public PreviewImageViewer previewImageViewer;
        /// <summary>
        /// Kept as a field because the download finishes asynchronously and InstallUpdate then
        /// unpacks and deletes through the same instance.
        /// </summary>
        public Updating updating;
        /// <summary>
        /// Index into map.Index.Metas of the selected tag, or -1 when none is selected.
        /// </summary>
        public int selectedMeta = -1;

        public static double ProgramVersion
        {
            get
            {
                Version v = Assembly.GetExecutingAssembly().GetName().Version;
                return double.Parse(v.Major + "." + v.Minor, CultureInfo.InvariantCulture);
            }
        }

        public Main()
        {
            InitializeComponent();
            // Settings must be loaded before the skin, the recent files and the update check read
            // them.
            AppSettings.Load();
            Updating.PerformCleanup();
            // The program's .config may point the update check at another server.
            string server = ConfigurationManager.AppSettings["ServerUpdatePath"];
            // The XML location is made by appending the file name, so a configured path needs its
            // trailing separator.
            if (!string.IsNullOrEmpty(server))
            {
                Updating.ServerUpdatePath = server;
                Updating.UpdateXmlLocation = server + "Update.xml";
            }
            ApplySkin();
            // Libraries come from a Librarys folder beside the executable; when it is missing, no
            // library is ever offered.
            string libraries = Path.Combine(Application.StartupPath, "Librarys");
            if (Directory.Exists(libraries))
                libraryManager.Library.Add(libraries);
            LoadRecentFiles();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The check time is saved before the check runs, so a failed check still waits a full
            // interval before the next automatic one.
            if (UpdateCheckDue(DateTime.Now))
            {
                AppSettings.Settings.LastCheckedOn = DateTime.Now.ToString();
                AppSettings.Save();
                CheckForUpdates(true);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Releases the map's and the image's files when the window goes away.
            CloseMap();
            base.OnFormClosed(e);
        }

        #region Map
        public void OpenMap(string FilePath)
        {
            // Only one map is open at a time, so the previous one's files, tree and pages are
            // released first.
            CloseMap();
            map = new Map(FilePath);
            map.Open();
            map.Read();
            Text = "Engineer - " + map.Header.map_name;
            // Redraws are held back while every tag is added; EndUpdate redraws once.
            tagTree.BeginUpdate();
            if (map.Index != null)
            {
                foreach (Meta meta in map.Index.Metas)
                {
                    // Tags without a class have no node to sit under and are left out of the tree.
                    if (meta.TagClass == null) continue;
                    // Class nodes are keyed by the class name, so the indexer returns an existing
                    // node or null, in which case a new one is added; each class appears once
                    // however many tags it has.
                    TreeNode classNode = tagTree.Nodes[meta.TagClass] ?? tagTree.Nodes.Add(meta.TagClass, meta.TagClass);
                    // The child shows the tag's path, is keyed by its index, and carries the index
                    // as an int in Tag, which tagTree_AfterSelect uses to tell tag nodes from
                    // class nodes.
                    classNode.Nodes.Add(meta.MetaIndex.ToString(), meta.FilePath).Tag = meta.MetaIndex;
                }
                // Sorts the class nodes, and the tags within each, by their text.
                tagTree.Sort();
            }
            tagTree.EndUpdate();
            AddRecentFile(FilePath);
            LoadMapImage();
            // Resign and Close act on the open map, so they are enabled only between OpenMap and
            // CloseMap.
            resignToolStripMenuItem.Enabled = closeToolStripMenuItem.Enabled = true;
            statusLabel.Text = FilePath;
        }

        public void CloseMap()
        {
            // With nothing open the null checks skip the closing while the reset below still runs,
            // so both OpenMap and the window's close can call this unconditionally.
            if (map != null)
                map.Close();
            if (previewImageViewer != null)
                previewImageViewer.blfStream.Close();
            map = null;
            previewImageViewer = null;
            activeLibrary = null;
            selectedMeta = -1;
            tagTree.Nodes.Clear();
            // The library menu belongs to the selected tag, so it is emptied along with the tree.
            librarysToolStripMenuItem.DropDownItems.Clear();
            libraryPage.Controls.Clear();
            imagePage.Controls.Clear();
            // Passing null clears the meta editor.
            metaView.LoadNewTag(null);
            resignToolStripMenuItem.Enabled = closeToolStripMenuItem.Enabled = false;
            Text = "Engineer";
        }

        public void ResignMap()
        {
            // Reached only from the menu item, which is enabled only while a map is open; the
            // flush puts the new checksum on disk before it is shown as eight hex digits.
            map.Resign();
            map.IO.Out.Flush();
            statusLabel.Text = "Resigned: " + map.Header.checksum.ToString("X8");
        }

        /// <summary>
        /// Shows the tag in the meta editor, offers the libraries for its class, and hands it to
        /// the library that is open for that class.
        /// </summary>
        public void SelectTag(int MetaIndex)
        {
            selectedMeta = MetaIndex;
            Meta meta = map.Index.Metas[MetaIndex];
            // A plugin layout for the class is preferred and the hard-coded one is the fallback;
            // with neither, the editor is cleared and the status names the class.
            H3Tag tag = TagHandler.GetTag(meta.TagClass, TagHandler.TagType.Plugin);
            if (tag == null)
                tag = TagHandler.GetTag(meta.TagClass, TagHandler.TagType.HardCoded);
            if (tag != null)
            {
                tag.Map = map;
                // The tag is read from its offset in the map, so the reader must be positioned
                // first.
                map.IO.In.SeekTo(meta.Offset);
                tag.Read(map.IO.In);
            }
            metaView.LoadNewTag(tag);
            statusLabel.Text = tag == null ? "No layout for " + meta.TagClass : meta.FilePath;

            // Rebuilt on each selection, listing only libraries whose TagType equals the selected
            // tag's class.
            librarysToolStripMenuItem.DropDownItems.Clear();
            foreach (EngineerLibrary library in libraryManager.Library)
            {
                if (library.TagType != meta.TagClass) continue;
                ToolStripItem item = librarysToolStripMenuItem.DropDownItems.Add(library.GetName());
                item.Tag = library;
                item.Click += new EventHandler(libraryItem_Click);
            }
            // A running library follows the selection only while the new tag has its class; tags
            // of other classes leave it as it is.
            if (activeLibrary != null && activeLibrary.TagType == meta.TagClass)
                activeLibrary.RefreshTag(map, MetaIndex);
        }

        public void RunLibrary(EngineerLibrary library)
        {
            // Library items exist only after SelectTag has set selectedMeta, so the library always
            // runs on a selected tag; its control replaces whatever the page held and is brought
            // to the front first.
            activeLibrary = library;
            libraryPage.Controls.Clear();
            libraryPage.Controls.Add(library);
            tabControl.SelectedTab = libraryPage;
            library.Run(map, selectedMeta);
        }

        public void LoadMapImage()
        {
            // Does nothing when the setting is off or the map has no info file, leaving the Map
            // Image page empty.
            if (!AppSettings.Settings.LoadMapImage) return;
            string file = MiscFunctions.GetMapInfoFileName(map.Header.map_name, map.Header.map_type);
            if (!File.Exists(file)) return;
            mapImage mi = new mapImage(file);
            mi.Read();
            previewImageViewer = new PreviewImageViewer(mi);
            previewImageViewer.Dock = DockStyle.Fill;
            imagePage.Controls.Add(previewImageViewer);
        }
        #endregion

        #region Recent Files
        void LoadRecentFiles()
        {
            // Each entry gets a fresh menu item holding its path in Tag for recentFile_Click.
            recentFilesToolStripMenuItem.DropDownItems.Clear();
            foreach (RecentFiles recent in AppSettings.Settings.RecentFiles)
            {
                recent.MenuItem = new ToolStripMenuItem(recent.FilePath);
                recent.MenuItem.Tag = recent.FilePath;
                recent.MenuItem.Click += new EventHandler(recentFile_Click);
                recentFilesToolStripMenuItem.DropDownItems.Add(recent.MenuItem);
            }
        }

        void AddRecentFile(string FilePath)
        {
            // A reopened file is moved to the front instead of being listed twice; the list is
            // saved and the menu rebuilt on every open.
            RecentFiles recent = AppSettings.Settings.RecentFiles.Find(r => r.FilePath == FilePath);
            if (recent != null)
                AppSettings.Settings.RecentFiles.Remove(recent);
            recent = new RecentFiles();
            recent.FilePath = FilePath;
            AppSettings.Settings.RecentFiles.Insert(0, recent);
            AppSettings.Save();
            LoadRecentFiles();
        }
        #endregion

        #region Skin
        /// <summary>
        /// Applies a skin file's colours, fonts and images to the window.
        /// </summary>
        public void ApplySkin()
        {
            if (!AppSettings.Settings.UseSkin || !File.Exists(AppSettings.Settings.SkinFile)) return;
            formData skin;
            using (FileStream fs = File.OpenRead(AppSettings.Settings.SkinFile))
                skin = (formData)new BinaryFormatter().Deserialize(fs);
            foreach (object entry in skin.ar)
            {
                if (entry is Color)
                    BackColor = (Color)entry;
                else if (entry is Font)
                    Font = (Font)entry;
                else if (entry is Image)
                    BackgroundImage = (Image)entry;
            }
        }
        #endregion

        #region Updates
        public static bool UpdateCheckDue(DateTime Now)
        {
            Settings settings = AppSettings.Settings;
            // Example: with a weekly interval and a last check at noon on day 1, noon on day 8 is
            // due and one minute earlier is not.
            if (!settings.AutoCheckForUpdates) return false;
            DateTime last;
            // A missing or unreadable stored time counts as due, and so does an interval value
            // that none of the cases match.
            if (!DateTime.TryParse(settings.LastCheckedOn, out last)) return true;
            switch (settings.CheckEvery)
            {
                case Settings.WhenToCheck.Day: return Now >= last.AddDays(1);
                case Settings.WhenToCheck.Week: return Now >= last.AddDays(7);
                case Settings.WhenToCheck.Month: return Now >= last.AddMonths(1);
                case Settings.WhenToCheck.Year: return Now >= last.AddYears(1);
            }
            return true;
        }

        /// <summary>
        /// Asks the update server for its update; a quiet check tells only when there is one.
        /// </summary>
        public void CheckForUpdates(bool Quiet)
        {
            Updating.UpdateInfo info;
            try
            {
                // Any failure fetching the update info is caught here; a quiet check reports it
                // only in the status label.
                info = Updating.GetUpdateInfo();
            }
            catch (Exception ex)
            {
                statusLabel.Text = "Update check failed";
                if (!Quiet) MessageBox.Show(this, "The update check failed: " + ex.Message, "Updates");
                return;
            }
            if (!Updating.isUpdateAvailable(info, ProgramVersion))
            {
                statusLabel.Text = "No update available";
                if (!Quiet) MessageBox.Show(this, "You have the latest version.", "Updates");
                return;
            }
            // Downloads only when the user accepts the dialog.
            if (new UpdateDialog(info).ShowDialog(this) == DialogResult.OK)
                DownloadUpdate();
        }

        public void DownloadUpdate()
        {
            updating = new Updating();
            updating.DownloadProgressChangedEventHandler += new System.Net.DownloadProgressChangedEventHandler(updating_DownloadProgressChanged);
            updating.AsyncCompletedEventHandler += new System.ComponentModel.AsyncCompletedEventHandler(updating_DownloadCompleted);
            // The bar runs from 0 to 100 as updating_DownloadProgressChanged copies each reported
            // percentage.
            progressBar.Value = 0;
            statusLabel.Text = "Downloading update";
            updating.DownloadUpdate();
        }

        void updating_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
        }

        void updating_DownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Download errors arrive in e.Error and are passed on for InstallUpdate to report.
            InstallUpdate(e.Error);
        }

        /// <summary>
        /// Unpacks the downloaded update over the program, then deletes the download.
        /// </summary>
        public void InstallUpdate(Exception DownloadError)
        {
            // A failed download returns before the try block, so nothing is unpacked or deleted.
            if (DownloadError != null)
            {
                statusLabel.Text = "Download failed";
                MessageBox.Show(this, "The update could not be downloaded: " + DownloadError.Message, "Updates");
                return;
            }
            progressBar.Value = 100;
            try
            {
                updating.UnpackUpdate();
                statusLabel.Text = "Update installed; restart the program to use it";
            }
            catch (Exception ex)
            {
                statusLabel.Text = "Update not installed";
                MessageBox.Show(this, "The update could not be unpacked: " + ex.Message, "Updates");
            }
            finally
            {
                // The download is deleted whether the unpack worked or failed.
                updating.DeleteUpdate();
            }
        }
        #endregion

        #region Events
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Map Files (*.map)|*.map|All Files (*.*)|*.*";
            ofd.InitialDirectory = AppSettings.Settings.MapFolder;
            if (ofd.ShowDialog(this) == DialogResult.OK)
                OpenMap(ofd.FileName);
        }

        private void recentFile_Click(object sender, EventArgs e)
        {
            string file = (string)((ToolStripItem)sender).Tag;
            // A missing file is reported but stays in the recent list.
            if (File.Exists(file))
                OpenMap(file);
            else
                MessageBox.Show(this, file + " was not found.", "Recent Files");
        }

        private void resignToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResignMap();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseMap();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void tagTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Class nodes carry no int, so selecting them does nothing.
            if (e.Node.Tag is int)
                SelectTag((int)e.Node.Tag);
        }

        private void libraryItem_Click(object sender, EventArgs e)
        {
            RunLibrary((EngineerLibrary)((ToolStripItem)sender).Tag);
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new SettingsDialog().ShowDialog(this);
            // Rebuilds the recent menu from the settings as they stand after the dialog closes.
            LoadRecentFiles();
        }

        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CheckForUpdates(false);
        }

        private void savePackageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "All Files (*.*)|*.*";
            // Any file can be chosen; the dialog reads it as a save package.
            if (ofd.ShowDialog(this) == DialogResult.OK)
                new SavePackageDialog(ofd.FileName).ShowDialog(this);
        }
        #endregion
    }
}
