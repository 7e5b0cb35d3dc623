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

        public blf(string FilePath)
        {
            InputStream = new EndianIO(FilePath, EndianType.BigEndian);
        }

        public virtual void Read()
        {
            InputStream.Open();
            // The _blf chunk's size, which counts its 12-byte header too.
            InputStream.In.SeekTo(4);
            int headerSize = InputStream.In.ReadInt32();
            // Past the next chunk's 12-byte header (name, size, version) and one 4-byte field.
            InputStream.In.SeekTo(headerSize + 16);
        }
    }
}
