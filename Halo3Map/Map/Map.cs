/*
 * Opens a big-endian map file and reads its structure in dependency order. The header comes first,
 * because Magic and HeaderMagic are computed from its fields; the index header and strings table
 * follow at addresses translated by those values. Lookup methods scan the loaded metas and meta
 * classes linearly. Resign recomputes an XOR checksum over the file body and writes it into the
 * header. Open must come before Read, Resign and any lookup.
 */
using System;
using Halo3Map.IO;
using System.Windows.Forms;

namespace Halo3Map.Map
{
    /// <summary>
    /// Creates a map object from the file path.
    /// </summary>
    public class Map
    {
        EndianIO io;
        public EndianIO IO
        {
            get { return io; }
        }

        Header header;
        public Header Header
        {
            get { return header; }
        }

        IndexHeader index;
        public IndexHeader Index
        {
            get { return index; }
        }

        StringsTable stringsTable;
        public StringsTable StringsTable
        {
            get { return stringsTable; }
        }
        /// <summary>
        /// For example, base_address 0x1000000, raw_data_offset 0x200000 and raw_data_size 0x300000
        /// give 0x1000000 - 0x500000 = 0xB00000. Subtracting that from a stored address gives the
        /// file position.
        /// </summary>
        public int Magic
        {
            get { return header.base_address - (header.raw_data_offset + header.raw_data_size); }
        }

        public Map(string FilePath)
        {
            io = new EndianIO(FilePath, Halo3Map.IO.EndianType.BigEndian);
        }

        public void Open()
        {
            io.Open();
        }
        public void Close()
        {
            io.Close();
        }

        public void Read()
        {
            // Reading always restarts at offset 0, so Read can be called again on an open map.
            io.In.SeekTo(0);
            header = new Header();
            header.Map = this;
            header.Read(io.In);

            // return if its shared or single player shared
            if (header.map_type == Map_Type.shared || header.map_type == Map_Type.single_player_shared) return;

            // Shared maps return before this point, so Index and StringsTable stay null and the
            // lookup methods below cannot be used on them.
            io.In.SeekTo(header.memory_modifier - Magic);
            index = new IndexHeader();
            // Map must be assigned before Read, because IndexHeader.Read seeks using Map.Magic.
            index.Map = this;
            index.Read(io.In);

            // The strings table is located with HeaderMagic rather than Magic.
            io.In.SeekTo(header.string_table_offset - header.HeaderMagic);
            stringsTable = new StringsTable();
            stringsTable.Read(header.string_count, io.In);

        }
        /// <summary>
        /// Returns the first matching position, or -1 if there is none; only the first meta_count
        /// entries are searched.
        /// </summary>
        public int FindIndexNumberByID(int ident)
        {
            for (int i = 0; i < index.meta_count; i++)
            {
                if (ident == index.Metas[i].ident)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Class names are compared by exact, case-sensitive string equality.
        /// </summary>
        public bool TagClassExist(string tag_class)
        {
            for (int i = 0; i < index.MetaClasses.Count; i++)
            {
                if (tag_class == index.MetaClasses[i].type)
                {
                    return true;
                }
            }
            return false;
        }
        public int FindIndexNumberByFilename(string Filename)
        {
            for (int i = 0; i < index.meta_count; i++)
            {
                if (Filename == index.Metas[i].FilePath)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Resigns a map.
        /// Map file must be opened.
        /// </summary>
        public void Resign()
        {
            int newsig = 0;
            // The XOR covers every whole 32-bit word from 0x3000 (the same 12288 that HeaderMagic
            // subtracts) to the end of the file, and any trailing bytes past the last multiple of
            // 4 are skipped. For example, the words 1, 2 and 3 give 1 ^ 2 ^ 3 = 0.
            IO.In.BaseStream.Position = 0x3000;
            for (int i = 0; i < ((int)IO.In.BaseStream.Length - 0x3000) / 4; i++)
            {
                newsig ^= IO.In.ReadInt32();
            }
            // The result is written at file offset 0x2C4 through the writer on the same stream,
            // then copied into header.checksum so the loaded header matches the file.
            IO.Out.BaseStream.Seek(0x2C4, System.IO.SeekOrigin.Begin);
            IO.Out.Write(newsig);
            
            header.checksum = newsig;
        }
    }
}
