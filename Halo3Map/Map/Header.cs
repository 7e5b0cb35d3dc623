/*
 * Maps the fixed-layout header of a map file as public fields, with Size and String attributes
 * giving the width of byte and text fields. After the base chunk read, Read follows
 * file_table_offset to collect file_table_count null-terminated names, translating the stored
 * address with HeaderMagic. Shared and single-player-shared maps skip that table, so FilePaths
 * stays null for them.
 */
using System;
using System.Collections.Generic;
using Halo3Map.IO;
using Halo3Map.Data;

namespace Halo3Map.Map
{
    public class Header : Chunk
    {
        /// <summary>
        /// For example, a string_table_index_offset of 0x5000 gives 0x5000 - 12288 (0x3000) =
        /// 0x2000, and a stored file_table_offset of 0x7000 then maps to file position 0x5000.
        /// </summary>
        public int HeaderMagic
        {
            get { return string_table_index_offset - 12288; }
        }

        [String(4)]
        public string head;

        public int build;

        public int map_size;

        [Size(4)]
        public byte[] unused1;

        public int memory_modifier;
        public int index_header_offset;

        [Size(260)]
        public byte[] unknown1;

        [String(32)]
        public string time_stamp;

        public Map_Type map_type;

        [Size(26)]
        public byte[] unknown2;

        public int string_count;
        public int string_table_size;
        public int string_table_index_offset;
        public int string_table_offset;

        [Size(36)]
        public byte[] unknown3;

        [String(32)]
        public string map_name;

        [Size(4)]
        public byte[] unknown4;

        [String(256)]
        public string scenario_name;

        [Size(4)]
        public byte[] unknown5;

        public int file_table_count;
        public int file_table_offset;
        public int file_index_offset;
        public int file_index_strings_offset;

        public int checksum;

        [Size(32)]
        public byte[] unknown6;

        public int base_address;

        [Size(388)]
        public byte[] unknown8;

        /// <summary>
        /// Raw data starting location.
        /// </summary>
        public int raw_data_offset;

        [Size(20)]
        public byte[] unknown10;

        /// <summary>
        /// Total size of the raw data.
        /// </summary>
        public int raw_data_size;

        [Size(11120)]
        public byte[] unknown12;

        [String(4)]
        public string foot;

        List<string> filePaths;
        public List<string> FilePaths
        {
            get { return filePaths; }
        }

        public override void Read(EndianReader br)
        {
            base.Read(br);

            if (map_type == Map_Type.shared || map_type == Map_Type.single_player_shared) return;

            // Names are read back to back from this one position, so each name starts where the
            // previous terminator ended.
            br.SeekTo(file_table_offset - HeaderMagic);
            filePaths = new List<string>();
            for (int i = 0; i < file_table_count; i++)
            {
                string path = br.ReadNullTerminatedString();
                // Empty names get a "{NO NAME}" placeholder so that FilePaths keeps one non-empty
                // entry per file table slot.
                if (path == "") path = "{NO NAME}";
                filePaths.Add(path);
            }
        }
    }
}
