/*
 * Loads a map preview image from a BLF file: the base reader consumes the BLF data first, then a
 * 32-bit length and that many bytes, which GDI+ decodes into an Image.
 */
using Halo3Map.IO;
using Halo3Map.BLF;

namespace Halo3Map.BLF
{
    // this is for mapimages
    public class mapImage : blf
    {
        public int imageSize;
        public System.Drawing.Image image;
        public mapImage(string FilePath) : base (FilePath)
        {
        }

        public override void Read()
        {
            base.Read();

            imageSize = InputStream.In.ReadInt32();
            System.IO.Stream imageStream = InputStream.In.BaseStream;
            // A negative length, or one running past the end of the stream, is rejected before
            // ReadBytes allocates a buffer.
            if (imageSize < 0 || imageSize > imageStream.Length - imageStream.Position)
                throw new System.IO.InvalidDataException("Map image size exceeds the data in the file.");
            image = System.Drawing.Image.FromStream(new System.IO.MemoryStream(InputStream.In.ReadBytes(imageSize)));
        }
    }
}
