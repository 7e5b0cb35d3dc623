/*
 * Reads metadata from the big-endian header at the start of a package, given as a path, stream or
 * byte array, into a GameSaveInfo struct. It also copies the first 40960 bytes of that header out
 * to a file or back in from one. Read seeks to fixed offsets and replaces the whole struct on each
 * call. SaveGameInfo, CanResign and CalculatedRemotePath all read that struct, so they hold
 * defaults until Read has run.
 */
using System;
using Halo3Map.IO;
using System.IO;
using System.Drawing;

namespace Engineer.Xbox
{
    public class SaveInfo
    {
        public enum ContentType : int
        {
            TV = 0x200000,
            MusicVideo = 0x300000,
            GameVideo = 0x400000,
            PodcastVideo = 0x500000,
            ViralVideo = 0x600000,
            Movie = 0x100000,
            GameTitle = 0xA0000,
            Installer = 0xB0000,
            GameTrailer = 0xC0000,
            Arcade = 0xD0000,
            XNA = 0xE0000,
            LicenseStore = 0xF0000,
            Video = 0x90000,
            ThematicSkin = 0x30000,
            Cache = 0x40000,
            StorageDownload = 0x50000,
            XboxSavedGame = 0x60000,
            XboxDownload = 0x70000,
            GameDemo = 0x80000,
            GamerPicture = 0x20000,
            SavedGame = 0x1,
            MarketPlace = 0x2,
            Publisher = 0x3,
            IPTV_DVR = 0x1000,
            IPTV_PauseBuffer = 0x2000,
            Profile = 0x10000
        }

        public struct GameSaveInfo
        {
            public string ContainerType;
            public ContentType ContentType;
            public uint TitleID;
            public string ProfileID;
            public string DeviceID;
            public string DisplayName;
            public string Description;
            public string TitleName;
            public Image ThumbnailImage;
        }

        EndianIO io;
        GameSaveInfo saveGameInfo;
        /// <summary>
        /// The struct is returned by value, so edits to the returned copy never reach the stored
        /// fields.
        /// </summary>
        public GameSaveInfo SaveGameInfo { get { return saveGameInfo; } }
        /// <summary>
        /// The tag read at offset 0 must match these four characters exactly, including the
        /// trailing space.
        /// </summary>
        public bool CanResign { get { return saveGameInfo.ContainerType == "CON "; } }

        public string CalculatedRemotePath
        {
            get
            {
                // Both numbers print as eight hex digits; for example, TitleID 0x4D53080F with
                // ContentType Profile gives "4D53080F" and "00010000".
                return string.Format(@"\Content\{0}\{1}\{2}\", SaveGameInfo.ProfileID, SaveGameInfo.TitleID.ToString("X8"), SaveGameInfo.ContentType.ToString("X"));
            }
        }

        public SaveInfo(string SaveLocation)
        {
            io = new EndianIO(SaveLocation, EndianType.BigEndian);
        }
        public SaveInfo(Stream Stream)
        {
            io = new EndianIO(Stream, EndianType.BigEndian);
        }
        public SaveInfo(byte[] SaveHeader)
        {
            io = new EndianIO(SaveHeader, EndianType.BigEndian);
        }

        public void Open() { io.Open(); }
        public void Close() { io.Close();  }

        public void Read()
        {
            saveGameInfo = new GameSaveInfo();
            // Each field is preceded by its own seek, so the reads do not depend on the previous
            // read's position.
            io.SeekTo(0);
            saveGameInfo.ContainerType = io.In.ReadAsciiString(4);
            io.SeekTo(0x344);
            // Any 32-bit value is accepted; a value with no named member still casts and formats
            // as hex.
            saveGameInfo.ContentType = (ContentType)io.In.ReadInt32();
            io.SeekTo(0x360);
            saveGameInfo.TitleID = io.In.ReadUInt32();
            io.SeekTo(0x371);
            saveGameInfo.ProfileID = BytesToHexString(io.In.ReadBytes(8));
            io.SeekTo(0x3FD);
            saveGameInfo.DeviceID = BytesToHexString(io.In.ReadBytes(20));
            io.SeekTo(0x411);
            saveGameInfo.DisplayName = io.In.ReadUnicodeString(128);
            io.SeekTo(0xD11);
            saveGameInfo.Description = io.In.ReadUnicodeString(128);
            io.SeekTo(0x1699);
            saveGameInfo.TitleName = io.In.ReadUnicodeString(64);
            io.SeekTo(0x1712);
            int ThumbnailLen = io.In.ReadInt32();
            // The image must end within the 40960-byte header that SplitHeader and MergeHeader
            // copy: 40960 - 0x171A leaves at most 35046 bytes.
            if (ThumbnailLen < 0 || ThumbnailLen > 40960 - 0x171A)
                throw new InvalidDataException("Thumbnail length is outside the package header.");
            io.SeekTo(0x171A);
            // Image.FromStream needs its stream for the image's lifetime, so this MemoryStream is
            // not disposed here.
            MemoryStream Thumbnail = new MemoryStream(io.In.ReadBytes(ThumbnailLen));
            saveGameInfo.ThumbnailImage = Image.FromStream(Thumbnail);
        }

        /// <summary>
        /// Writes two uppercase digits per byte, so {0x0A, 0xFF} becomes "0AFF" and 8 bytes give 16
        /// characters.
        /// </summary>
        string BytesToHexString(byte[] Buffer)
        {
            string Hex = "";
            for (int i = 0; i < Buffer.Length; i++)
            {
                Hex += Buffer[i].ToString("X2");
            }
            return Hex;
        }

        public void SplitHeader(string OutLocation)
        {
            using (FileStream HeaderOut = new FileStream(OutLocation, FileMode.Create, FileAccess.Write))
            {
                BinaryWriter Writer = new BinaryWriter(HeaderOut);

                io.SeekTo(0);
                Writer.Write(io.In.ReadBytes(40960));
                Writer.Flush();
                Writer.Close();
            }
        }

        public void MergeHeader(string InLocation)
        {
            using (FileStream HeaderIn = new FileStream(InLocation, FileMode.Open, FileAccess.Read))
            {
                BinaryReader Reader = new BinaryReader(HeaderIn);

                io.SeekTo(0);
                // Overwrites the start of the package in place; a shorter input file writes only
                // the bytes BinaryReader returned.
                io.Out.Write(Reader.ReadBytes(40960));
                Reader.Close();
            }
        }
    }
}
