/*
 * Reads a map's tag index: after the header's own fields are read, it seeks to two tables and
 * builds the tag-type list and the tag list from them. Each stored offset is turned into a file
 * position by subtracting Map.Magic. It then reads tag_type_count MetaClass entries and meta_count
 * Meta entries in order. Each Meta is given its map and its position in the list before it reads
 * itself.
 */
using System;
using System.Collections.Generic;
using Halo3Map.IO;
using Halo3Map.Data;

namespace Halo3Map.Map
{
    public class IndexHeader:Chunk
    {
        /// <summary>
        /// tag_type_count * 16 (h3) tag type count
        /// </summary>
        public Int32 tag_type_count;

        /// <summary>
        /// tag_type_index_offset - map magic
        /// </summary>
        public Int32 tag_type_index_offset;

        /// <summary>
        /// count of tags
        /// </summary>
        public Int32 meta_count;

        /// <summary>
        /// tag_info_offset - map magic
        /// </summary>
        public Int32 tag_info_offset;

        public Int32 unkown_six;

        public Int32 main_tags;

        public Int32 unkown_zero;

        public Int32 main_tags_2;

        public Int32 unknown;

        [Size(4)]
        public string tags;

        private List<MetaClass> metaClasses;
        private IList<Meta> metas;
        public List<MetaClass> MetaClasses
        {
            get { return metaClasses; }
        }

        public IList<Meta> Metas
        {
            get { return metas; }
        }

        public override void Read(EndianReader br)
        {
            // This runs before the seeks because they use the count and offset fields.
            base.Read(br);

            // For example, an offset of 0x1000 with a magic of 0x800 seeks to file position 0x800.
            br.SeekTo(tag_type_index_offset - Map.Magic);
            metaClasses = new List<MetaClass>();
            for (int i = 0; i < tag_type_count; i++)
            {
                MetaClass mc = new MetaClass();
                mc.Read(br);
                metaClasses.Add(mc);
            }

            br.SeekTo(tag_info_offset - Map.Magic);
            metas = new List<Meta>();
            for (int i = 0; i < meta_count; i++)
            {
                Meta m = new Meta();
                // These are set before Read so the entry already knows its map and index while
                // reading; MetaIndex equals its position in Metas.
                m.Map = this.Map;
                m.MetaIndex = i;
                m.Read(br);
                metas.Add(m);
            }
        }
    }
    /// <summary>
    /// One tag-type table entry: its attributes declare a four-character type code followed by 12
    /// raw bytes, 16 bytes in all.
    /// </summary>
    public class MetaClass:Chunk
    {
        [String(4)]
        public string type;

        [Size(12)]
        public byte[] unknown;
    }
}
