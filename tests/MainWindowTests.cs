/*
 * Tests the main window and its dialogs against temporary maps, saved settings and a local update
 * server. The constructor and Dispose delete the settings file so that every test starts from
 * default settings, and Dispose also removes any CSPlugins folder written during the test. Tests
 * that need other settings save them through SaveSettings before the window is created, because
 * Main reads settings when it starts. Each window is shown and its messages pumped before it is
 * driven through menus, tag selection or dialogs. The Dialogs scope answers the file and other
 * dialogs those actions open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Engineer.Controls;
using Engineer.Forms;
using Engineer.Skinning;
using Halo3Map.BLF;
using Xunit;

namespace Engineer.Tests
{
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Ends in a separator so file and folder names can be appended directly.
        /// </summary>
        readonly string startup = Application.StartupPath + Path.DirectorySeparatorChar;

        public MainWindowTests()
        {
            File.Delete(AppSettings.SettingsFile);
            AppSettings.Load();
        }

        public void Dispose()
        {
            File.Delete(AppSettings.SettingsFile);
            if (Directory.Exists(startup + "CSPlugins")) Directory.Delete(startup + "CSPlugins", true);
        }

        /// <summary>
        /// Resets to defaults, applies the change and saves it, so the next Main reads the change
        /// from the file.
        /// </summary>
        static void SaveSettings(Action<Settings> change)
        {
            File.Delete(AppSettings.SettingsFile);
            AppSettings.Load();
            change(AppSettings.Settings);
            AppSettings.Save();
        }

        static Main Show()
        {
            // Showing the window and pumping messages lets its load handlers (settings, cleanup,
            // libraries, skin) run before the test goes on.
            Main main = new Main();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>
        /// Nine tags, the ninth a scenario with no scripts, and an ugh! tag with reflexives.
        /// </summary>
        static string NineTagMap(string folder)
        {
            int ughOffset;
            // The loop adds tags from index 2 onward, so the scenario added after it is the ninth
            // tag, index 8.
            TestMap tm = MapLibraryTests.UghMap(out ughOffset);
            for (int i = 2; i < 8; i++)
                tm.AddTag("bitm", @"objects\tag" + i, TestMap.BE(i, 0, 0, 0));
            byte[] scnr = new byte[0x500];
            // A single shared 4-byte block; each field below gets only a pointer to it.
            int empty = tm.Append(new byte[4]) + TestMap.Magic;
            // These are the pointer halves of the string, script, global and syntax fields; their
            // counts stay zero, so the scenario has no scripts.
            foreach (int at in new[] { 0x3EC, 0x3F8, 0x404, 0x4A8 })
                TestMap.Put(scnr, at, empty);
            tm.AddTag("scnr", @"levels\test", scnr);
            return tm.Write(folder + "test.map");
        }

        [Fact]
        public void Start_LoadsSettingsCleansOldFilesAndLoadsLibraries()
        {
            // Saved before start, so the assert checks that start loaded it from the file.
            SaveSettings(s => s.MapFolder = "/maps/");
            Directory.CreateDirectory(startup + "old");
            File.WriteAllText(startup + "old" + Path.DirectorySeparatorChar + "a.dll.old", "");
            using (Main main = Show())
            {
                Assert.Equal("/maps/", AppSettings.Settings.MapFolder);
                Assert.False(File.Exists(startup + "old" + Path.DirectorySeparatorChar + "a.dll.old"));
                Assert.Contains(main.libraryManager.Library, l => l.GetName() == "Script Library");
                // The update address must point at the local stub server that the update test
                // starts on port 8765.
                Assert.Equal("http://127.0.0.1:8765/Engineer/Updating/Update.xml", Updating.UpdateXmlLocation);
            }
        }

        [Fact]
        public void UpdateCheckDue_FollowsCheckEveryFromLastCheck()
        {
            DateTime last = new DateTime(2020, 1, 1);
            AppSettings.Settings.LastCheckedOn = last.ToString();
            AppSettings.Settings.CheckEvery = Settings.WhenToCheck.Week;
            // With a weekly check, six days after the last check is not due and seven days is.
            Assert.False(Main.UpdateCheckDue(last.AddDays(6)));
            Assert.True(Main.UpdateCheckDue(last.AddDays(7)));
            AppSettings.Settings.CheckEvery = Settings.WhenToCheck.Startup;
            Assert.True(Main.UpdateCheckDue(last));
            AppSettings.Settings.AutoCheckForUpdates = false;
            // With automatic checks off, no elapsed time makes a check due.
            Assert.False(Main.UpdateCheckDue(last.AddYears(2)));
        }

        [Fact]
        public void OpenMap_ListsTagsByClassAndAddsARecentFile()
        {
            string map = NineTagMap(TestMap.TempFolder());
            using (Main main = Show())
            {
                main.OpenMap(map);
                // One tree node per tag class, in the order bitm, scnr, ugh!.
                Assert.Equal(new[] { "bitm", "scnr", "ugh!" }, new[] { main.tagTree.Nodes[0].Text, main.tagTree.Nodes[1].Text, main.tagTree.Nodes[2].Text });
                Assert.Equal(7, main.tagTree.Nodes["bitm"].Nodes.Count);
                Assert.Equal(@"globals\ugh", main.tagTree.Nodes["ugh!"].Nodes[0].Text);
                Assert.Equal(map, main.recentFilesToolStripMenuItem.DropDownItems[0].Text);
                Assert.Same(main.recentFilesToolStripMenuItem.DropDownItems[0], AppSettings.Settings.RecentFiles[0].MenuItem);
                // Clicking the recent-file entry after closing must reopen the map and rebuild all
                // three class nodes.
                main.CloseMap();
                main.recentFilesToolStripMenuItem.DropDownItems[0].PerformClick();
                Assert.Equal(3, main.tagTree.Nodes.Count);
            }
            // Reloading from the file shows that opening the map saved the recent-file entry.
            AppSettings.Load();
            Assert.Equal(map, AppSettings.Settings.RecentFiles[0].FilePath);
        }

        [Fact]
        public void SelectTag_ShowsThePluginLayoutElseTheHardCodedOne()
        {
            string map = NineTagMap(TestMap.TempFolder());
            using (Main main = Show())
            {
                main.OpenMap(map);
                main.tagTree.SelectedNode = main.tagTree.Nodes["ugh!"].Nodes[0];
                Assert.Equal("ugh!", main.metaView.tag.TagType);
                Directory.CreateDirectory(startup + "CSPlugins");
                // A C# plugin source declaring author tester for bitm with one int field; once it
                // is written, selecting tag 0 must use it instead of the built-in layout.
                File.WriteAllText(startup + "CSPlugins" + Path.DirectorySeparatorChar + "bitm.cs", "using Halo3Map.Data;\n[Tag(\"tester\", \"bitm\", 2.0)]\npublic class bitmPlugin : H3Tag\n{\n public int first;\n}\n");
                main.SelectTag(0);
                Assert.Equal("tester", main.metaView.tag.Author);
                // The plugin's field first is filled from the tag's data.
                Assert.Equal(7, main.metaView.tag.GetType().GetField("first").GetValue(main.metaView.tag));
            }
        }

        [Fact]
        public void Libraries_OfferedForTheTagClassRunAndRefresh()
        {
            string map = NineTagMap(TestMap.TempFolder());
            using (Main main = Show())
            {
                main.OpenMap(map);
                main.SelectTag(0);
                // Tag 0 is not a scenario, so no library is offered for it.
                Assert.Equal(0, main.librarysToolStripMenuItem.DropDownItems.Count);
                main.SelectTag(8);
                ToolStripItem item = null;
                foreach (ToolStripItem i in main.librarysToolStripMenuItem.DropDownItems)
                    if (i.Text == "Script Library") item = i;
                item.PerformClick();
                Assert.Equal("Script Library", main.activeLibrary.GetName());
                Assert.Same(main.activeLibrary, main.libraryPage.Controls[0]);
            }
        }

        [Fact]
        public void MapImage_ShownAndAnInjectedImageReadsBackWhole()
        {
            string folder = TestMap.TempFolder();
            Directory.CreateDirectory(folder + "images");
            // The image goes in the images folder of the map folder saved below, so opening a map
            // from that folder finds it.
            string blf = MapLibraryTests.WriteBlf(folder + "images" + Path.DirectorySeparatorChar + "m_testmap.blf", Color.Red);
            string png = folder + "new.png";
            using (Bitmap b = new Bitmap(20, 10)) { b.SetPixel(0, 0, Color.Blue); b.Save(png, ImageFormat.Png); }
            SaveSettings(s => s.MapFolder = folder);
            using (Dialogs dialogs = new Dialogs())
            using (Main main = Show())
            {
                main.OpenMap(NineTagMap(folder));
                Assert.Same(main.previewImageViewer, main.imagePage.Controls[0]);
                ((TabControl)main.imagePage.Parent).SelectedTab = main.imagePage;
                dialogs.FileNames.Enqueue(png);
                Dialogs.Find<Button>(main.previewImageViewer, b => b.Name == "btnInject").PerformClick();
                // Flushed so the injected bytes are on disk before the file is read again.
                main.previewImageViewer.blfStream.Out.Flush();
                mapImage mi = new mapImage(blf);
                mi.Read();
                Assert.Equal(new Size(20, 10), mi.image.Size);
                Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)mi.image).GetPixel(0, 0).ToArgb());
                // Closed so the temporary file is not held open after the test.
                mi.InputStream.Close();
            }
        }

        [Fact]
        public void Resign_FromTheMenuWritesTheChecksum()
        {
            string map = NineTagMap(TestMap.TempFolder());
            using (Main main = Show())
            {
                main.OpenMap(map);
                Assert.Equal(0, main.map.Header.checksum);
                ((ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems[2].PerformClick();
                Assert.NotEqual(0, main.map.Header.checksum);
            }
        }

        [Fact]
        public void SettingsDialog_EditsAndSavesTheSettings()
        {
            using (SettingsDialog dialog = new SettingsDialog())
            {
                dialog.Show();
                // The grid edits the live settings object, so a change made to
                // AppSettings.Settings is what OK saves.
                Assert.Same(AppSettings.Settings, dialog.propertyGrid.SelectedObject);
                AppSettings.Settings.MapFolder = "/other/";
                dialog.btnOK.PerformClick();
            }
            AppSettings.Load();
            Assert.Equal("/other/", AppSettings.Settings.MapFolder);
        }

        /// <summary>
        /// Minimal context whose Instance is the settings; it is passed as both context and service
        /// provider, and GetService returns null for every service.
        /// </summary>
        class Context : System.ComponentModel.ITypeDescriptorContext
        {
            public System.ComponentModel.IContainer Container { get { return null; } }
            public object Instance { get { return AppSettings.Settings; } }
            public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void FolderEditor_ReturnsThePickedFolderWithATrailingSeparator()
        {
            string folder = TestMap.TempFolder().TrimEnd(Path.DirectorySeparatorChar);
            using (Dialogs dialogs = new Dialogs())
            {
                // Accepts the folder dialog as shown, so the value returned is the folder passed
                // in.
                dialogs.Other = f => { ((Button)f.AcceptButton).PerformClick(); return true; };
                Assert.Equal(folder + Path.DirectorySeparatorChar, new Halo3Map.Settings.Controls.UIFolderNameEditor().EditValue(new Context(), new Context(), folder));
            }
        }

        [Fact]
        public void Update_DownloadedThenRefusedByTheZipLicence()
        {
            string script = Path.GetFullPath(startup + "../../../../stubs/UpdateServer/serve.py");
            // Starts the stub update server on port 8765, the address checked in the start test.
            Process server = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" 8765") { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // Waits for the server's first output line before any request is made.
                server.StandardOutput.ReadLine();
                using (Dialogs dialogs = new Dialogs())
                using (Main main = Show())
                {
                    UpdateDialog shown = null;
                    // Waits until the dialog's image has loaded, then answers OK so the download
                    // goes ahead.
                    dialogs.Other = f => { shown = f as UpdateDialog; Dialogs.WaitFor(() => shown.pictureBox.Image != null); f.DialogResult = DialogResult.OK; return true; };
                    main.CheckForUpdates(false);
                    Assert.Contains("test update", shown.lblDescription.Text);
                    Assert.Equal(2, shown.listViewChanges.Items.Count);
                    Assert.NotNull(shown.pictureBox.Image);
                    // The message arrives after the download, so the test waits for it.
                    Dialogs.WaitFor(() => dialogs.Messages.Count > 0);
                    Assert.Contains("licence", dialogs.Messages[0]);
                    Assert.Equal("Update not installed", main.statusLabel.Text);
                    // A refused update must leave no update.zip behind.
                    Assert.False(File.Exists(startup + "update.zip"));
                }
                CultureInfo culture = CultureInfo.CurrentCulture;
                // Under a culture whose decimal separator is a comma, the version must still parse
                // as 1.1.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try { Assert.Equal(1.1, Updating.GetUpdateInfo().UpdateVersion); }
                finally { CultureInfo.CurrentCulture = culture; }
            }
            finally
            {
                // Kills the server even when an assert fails, so the port is freed for later runs.
                server.Kill();
            }
        }

        [Fact]
        public void SavePackage_ShowsItsHeaderAndExtractsAndReplacesIt()
        {
            string folder = TestMap.TempFolder();
            byte[] package = new byte[50000];
            MemoryStream thumb = new MemoryStream();
            using (Bitmap b = new Bitmap(8, 8)) b.Save(thumb, ImageFormat.Png);
            // The magic bytes at offset 0 are what makes the package show as resignable.
            TestMap.Put(package, 0, "CON ");
            TestMap.Put(package, 0x344, 0x1);
            TestMap.Put(package, 0x360, 0x4D5307E6);
            // The remote path is built from these fields: the eight bytes at 0x371 as
            // E000000000000012, the int at 0x360 as 4D5307E6 and the int at 0x344 as 00000001.
            TestMap.Put(package, 0x371, new byte[] { 0xE0, 0, 0, 0, 0, 0, 0, 0x12 });
            TestMap.Put(package, 0x411, System.Text.Encoding.BigEndianUnicode.GetBytes("Slot 1"));
            // The thumbnail's length and a zero int, then the PNG bytes themselves.
            TestMap.Put(package, 0x1712, (int)thumb.Length, 0, thumb.ToArray());
            File.WriteAllBytes(folder + "save", package);
            using (SavePackageDialog dialog = new SavePackageDialog(folder + "save"))
            {
                Assert.Contains("Display name: Slot 1", dialog.txtInfo.Lines);
                Assert.Contains("Can resign: True", dialog.txtInfo.Lines);
                Assert.Contains(@"Remote path: \Content\E000000000000012\4D5307E6\00000001\", dialog.txtInfo.Lines);
                Assert.Equal(new Size(8, 8), dialog.pictureBoxThumbnail.Image.Size);
                dialog.ExtractHeader(folder + "header.bin");
                byte[] header = File.ReadAllBytes(folder + "header.bin");
                // The extracted header is the first 40960 bytes of the package.
                Assert.Equal(40960, header.Length);
                // Changing the magic must make the replaced package show as not resignable.
                TestMap.Put(header, 0, "LIVE");
                File.WriteAllBytes(folder + "header.bin", header);
                dialog.ReplaceHeader(folder + "header.bin");
                Assert.Contains("Can resign: False", dialog.txtInfo.Lines);
            }
            // Replacing the header overwrites the bytes in place, so the file keeps its size.
            Assert.Equal(50000, new FileInfo(folder + "save").Length);
        }

        [Fact]
        public void Skin_AppliedWhenSet()
        {
            string skin = TestMap.TempFolder() + "skin.bin";
            formData data = new formData();
            // The skin list holds a colour, a font and a background image, in that order, which is
            // what the asserts below check.
            data.ar.Add(Color.DarkRed);
            data.ar.Add(new Font(FontFamily.GenericSansSerif, 11f));
            data.ar.Add(new Bitmap(2, 2));
            using (FileStream fs = File.Create(skin))
                new BinaryFormatter().Serialize(fs, data);
            // Saved before Main is created, because the skin is applied when the window starts.
            SaveSettings(s => { s.UseSkin = true; s.SkinFile = skin; });
            using (Main main = Show())
            {
                Assert.Equal(Color.DarkRed, main.BackColor);
                Assert.Equal(11f, main.Font.Size);
                Assert.Equal(new Size(2, 2), main.BackgroundImage.Size);
            }
        }
    }
}
