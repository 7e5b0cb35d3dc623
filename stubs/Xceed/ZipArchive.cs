// Stand-in for Xceed.Zip (a commercial zip library, not available here): ZipArchive over a zip
// file, and ZipEvents. Opening an archive checks the licence first, and that check accepts no key
// (see Licenser), so the constructor always throws; the listing and extracting behind it are done
// by System.IO.Compression.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xceed.FileSystem;
using Compression = System.IO.Compression;

namespace Xceed.Zip
{
    /// <summary>
    /// The events raised while files are copied out of an archive.
    /// </summary>
    public class ZipEvents
    {
        public event ByteProgressionEventHandler ByteProgression;
        public event ItemProgressionEventHandler ItemProgression;

        internal void OnByteProgression(object sender, ByteProgressionEventArgs e)
        {
            ByteProgressionEventHandler handler = ByteProgression;
            if (handler != null)
                handler(sender, e);
        }

        internal void OnItemProgression(object sender, ItemProgressionEventArgs e)
        {
            ItemProgressionEventHandler handler = ItemProgression;
            if (handler != null)
                handler(sender, e);
        }
    }

    public class ZipArchive
    {
        private readonly AbstractFile zipFile;

        /// <summary>
        /// Checks the licence, then keeps the file; the file is read by each call.
        /// </summary>
        /// <exception cref="InvalidLicenseException">Always: the stand-in accepts no key.</exception>
        public ZipArchive(AbstractFile zipFile)
        {
            Licenser.Check();
            this.zipFile = zipFile;
        }

        /// <summary>
        /// The archive's files and folders; without recursive, only those at its top level.
        /// </summary>
        public FileSystemItem[] GetItems(bool recursive)
        {
            List<FileSystemItem> items = new List<FileSystemItem>();
            using (Compression.ZipArchive zip = Compression.ZipFile.OpenRead(zipFile.FullName))
            {
                foreach (Compression.ZipArchiveEntry entry in zip.Entries)
                {
                    if (recursive || IsTopLevel(entry))
                        items.Add(ToItem(entry));
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// Extracts the files whose names match filter (wildcards * and ?) into destFolder, keeping
        /// their folders; without recursive, only the top-level files. An existing file is skipped
        /// unless replaceExistingFiles. userParams is handed to the events.
        /// </summary>
        public void CopyFilesTo(ZipEvents events, object userParams, AbstractFolder destFolder, bool recursive, bool replaceExistingFiles, string filter)
        {
            string pattern = filter == "*.*" ? "*" : filter;
            Regex match = new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            string root = Path.GetFullPath(destFolder.FullName).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (Compression.ZipArchive zip = Compression.ZipFile.OpenRead(zipFile.FullName))
            {
                List<Compression.ZipArchiveEntry> files = new List<Compression.ZipArchiveEntry>();
                foreach (Compression.ZipArchiveEntry entry in zip.Entries)
                {
                    if (entry.Name != "" && (recursive || IsTopLevel(entry)) && match.IsMatch(entry.Name))
                        files.Add(entry);
                }
                for (int i = 0; i < files.Count; i++)
                {
                    Compression.ZipArchiveEntry entry = files[i];
                    FileSystemItem item = ToItem(entry);
                    string target = root + entry.FullName.Replace('/', Path.DirectorySeparatorChar);
                    if (events != null)
                        events.OnItemProgression(this, new ItemProgressionEventArgs(item, userParams, i, files.Count));
                    if (File.Exists(target) && !replaceExistingFiles)
                        continue;
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (Stream input = entry.Open())
                    using (FileStream output = File.Create(target))
                    {
                        byte[] buffer = new byte[81920];
                        long done = 0;
                        int read;
                        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            done += read;
                            if (events != null)
                                events.OnByteProgression(this, new ByteProgressionEventArgs(item, userParams, done, entry.Length));
                        }
                    }
                }
            }
        }

        private static bool IsTopLevel(Compression.ZipArchiveEntry entry)
        {
            return entry.FullName.TrimEnd('/').IndexOf('/') < 0;
        }

        /// <summary>
        /// An entry as an item whose FullName is its path inside the archive after a separator, so
        /// that a folder's path followed by it names where the entry goes.
        /// </summary>
        private static FileSystemItem ToItem(Compression.ZipArchiveEntry entry)
        {
            string name = Path.DirectorySeparatorChar + entry.FullName.TrimEnd('/').Replace('/', Path.DirectorySeparatorChar);
            if (entry.FullName.EndsWith("/"))
                return new ZippedFolder(name);
            return new ZippedFile(name);
        }

        private class ZippedFile : AbstractFile
        {
            public ZippedFile(string fullName) : base(fullName)
            {
            }
        }

        private class ZippedFolder : AbstractFolder
        {
            public ZippedFolder(string fullName) : base(fullName)
            {
            }
        }
    }
}
