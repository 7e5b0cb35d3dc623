// Stand-in for Xceed.FileSystem (the file and folder types of a commercial zip library, not
// available here): items named by their full name, and the progress events of zip work.
using System;

namespace Xceed.FileSystem
{
    public abstract class FileSystemItem
    {
        private readonly string fullName;

        protected FileSystemItem(string fullName)
        {
            this.fullName = fullName;
        }

        /// <summary>
        /// A disk item's path as given; an archive item's path inside the archive, starting with a
        /// directory separator.
        /// </summary>
        public string FullName
        {
            get { return fullName; }
        }
    }

    public abstract class AbstractFile : FileSystemItem
    {
        protected AbstractFile(string fullName) : base(fullName)
        {
        }
    }

    public abstract class AbstractFolder : FileSystemItem
    {
        protected AbstractFolder(string fullName) : base(fullName)
        {
        }
    }

    public class DiskFile : AbstractFile
    {
        public DiskFile(string fullName) : base(fullName)
        {
        }
    }

    public class DiskFolder : AbstractFolder
    {
        public DiskFolder(string fullName) : base(fullName)
        {
        }
    }

    public delegate void ByteProgressionEventHandler(object sender, ByteProgressionEventArgs e);

    public delegate void ItemProgressionEventHandler(object sender, ItemProgressionEventArgs e);

    /// <summary>
    /// Raised as an item's bytes are copied: how many of the item's bytes are done.
    /// </summary>
    public class ByteProgressionEventArgs : EventArgs
    {
        public readonly FileSystemItem CurrentItem;
        public readonly object UserParams;
        public readonly long BytesProcessed;
        public readonly long BytesTotal;

        public ByteProgressionEventArgs(FileSystemItem currentItem, object userParams, long bytesProcessed, long bytesTotal)
        {
            CurrentItem = currentItem;
            UserParams = userParams;
            BytesProcessed = bytesProcessed;
            BytesTotal = bytesTotal;
        }
    }

    /// <summary>
    /// Raised before each item is copied: how many items are done before this one.
    /// </summary>
    public class ItemProgressionEventArgs : EventArgs
    {
        public readonly FileSystemItem CurrentItem;
        public readonly object UserParams;
        public readonly int ItemsProcessed;
        public readonly int ItemsTotal;

        public ItemProgressionEventArgs(FileSystemItem currentItem, object userParams, int itemsProcessed, int itemsTotal)
        {
            CurrentItem = currentItem;
            UserParams = userParams;
            ItemsProcessed = itemsProcessed;
            ItemsTotal = itemsTotal;
        }
    }
}
