using Halo3Map.IO;

namespace Halo3Map.BLF
{
    /// <summary>
    /// A .blf file: a _blf chunk, then the file's own chunk. Read leaves the reader on the first
    /// field after that chunk's header.
    /// </summary>
    public class blf
    {
        public EndianIO InputStream;

        public string headerName;
        public int headerSize;
        public string chunkName;
        public int chunkSize;

        public blf(string FilePath)
        {
            InputStream = new EndianIO(FilePath, EndianType.BigEndian);
        }

        public virtual void Read()
        {
            InputStream.Open();
            InputStream.In.SeekTo(0);
            headerName = InputStream.In.ReadAsciiString(4);
            headerSize = InputStream.In.ReadInt32();
            // The chunk's size counts its 12-byte header too.
            InputStream.In.SeekTo(headerSize);
            chunkName = InputStream.In.ReadAsciiString(4);
            chunkSize = InputStream.In.ReadInt32();
            // Past the chunk's version and one 4-byte field.
            InputStream.In.SeekTo(headerSize + 16);
        }
    }
}
