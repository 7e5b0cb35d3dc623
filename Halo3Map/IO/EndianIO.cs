/*
 * Wraps one stream with a byte-order-aware reader and writer. A path-based instance opens its file
 * only when Open is called, while stream and buffer instances use the stream they are given. In
 * and Out stay null until Open runs, and Open and Close are both guarded by isOpen, so repeated
 * calls do nothing.
 */
using System.IO;
using System.Windows.Forms;

namespace Halo3Map.IO
{
    public class EndianIO
    {
        private Stream s;
        private string filepath;
        private EndianType endiantype;

        public EndianReader In;
        public EndianWriter Out;

        bool isfile = false;
        bool isOpen = false;


        public EndianIO(string filelocation, EndianType endianstyle)
        {
            endiantype = endianstyle;
            filepath = filelocation;
            isfile = true;
        }

        public EndianIO(Stream stream, EndianType endianstyle)
        {
            endiantype = endianstyle;
            s = stream;
        }

        public EndianIO(byte[] buffer, EndianType endianstyle)
            : this(new MemoryStream(buffer), endianstyle)
        {
        }

        public void Open()
        {
            if (isOpen) return;

            // The file is opened for reading and writing with ReadWrite sharing, and OpenOrCreate
            // creates an empty file if the path does not exist.
            if (isfile)
                s = new FileStream(filepath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

            // Both branches build the same reader and writer with the chosen byte order; any other
            // EndianType value leaves In and Out null.
            switch (endiantype)
            {
                case EndianType.BigEndian:
                    In = new EndianReader(s, endiantype);
                    // Reader and writer share one stream, so a write moves the position seen by
                    // the next read.
                    Out = new EndianWriter(s, endiantype);
                    break;
                case EndianType.LittleEndian:
                    In = new EndianReader(s, endiantype);
                    Out = new EndianWriter(s, endiantype);
                    break;
            }

            isOpen = true;
        }

        /// <summary>
        /// Sets the underlying stream's position directly, which moves both In and Out.
        /// </summary>
        public void SeekTo(int offset)
        {
            s.Position = offset;
        }

        public void Close()
        {
            if (!isOpen) return;

            // Instances built from a caller's stream or buffer are not closed here and keep isOpen
            // set, leaving the stream's lifetime to its owner.
            if (!isfile) return;

            In.Close();
            Out.Close();
            isOpen = false;
        }
    }
}
