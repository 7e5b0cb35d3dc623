/*
 * Reads a map's tag index. Once the base chunk read has filled the offset fields, it derives how
 * many class and meta entries lie between those offsets. It then reads each class entry and each
 * meta entry in turn, translating stored addresses with the owning Map's Magic. Map must be set
 * before Read is called.
 */
using System;
using System.Collections.Generic;
using Halo3Map.IO;
using Halo3Map.BLF;

namespace Halo3Map.Map
{
    public class IndexHeader : Data.Chunk
    {
        int numoftabs;
        int numofmetas;

        public int meta_count;

        public int meta_type_count;

        public int meta_type_offset;

        public int meta_offset;

        public int meta_indexs_offset;

        public int meta_lookup_offset;

        private List<Meta> metaList;
        public List<Meta> Metas
        {
            get { return metaList; }
        }

        private List<MetaClass> metaClassList;
        public List<MetaClass> MetaClasses
        {
            get { return metaClassList; }
        }

        public override void Read(EndianReader br)
        {
            base.Read(br);

            // Entry counts come from the gap between tables, with class entries taken as 16 bytes
            // and meta entries as 32. For example, meta_type_offset 0x1000 and meta_offset 0x1400
            // give 0x400 / 16 = 64 classes. Integer division drops any partial entry.
            numoftabs = (int)(meta_offset - meta_type_offset) / 16;
            numofmetas = (int)(meta_indexs_offset - meta_offset) / 32;

            // Meta Classes

            br.SeekTo(meta_type_offset - Map.Magic);
            metaClassList = new List<MetaClass>();
            for (int i = 0; i < numoftabs; i++)
            {
                MetaClass tempmtc = new MetaClass(Map);
                // Position is captured before Read advances the stream, so it holds the entry's
                // own start in the file.
                tempmtc.Position = br.GetPosition();
                // Index is the entry's place in the list, the same number FindIndexNumberByID
                // returns.
                tempmtc.Index = i;
                tempmtc.Read(br);
                metaClassList.Add(tempmtc);
            }

            // Metas
            br.SeekTo(meta_offset - Map.Magic);
            metaList = new List<Meta>();

            // This loop uses numofmetas, derived from the offsets, and not the stored meta_count
            // field.
            for (int i = 0; i < numofmetas; i++)
            {
                Meta meta = new Meta(Map);
                meta.Position = br.GetPosition();
                meta.Index = i;
                meta.Read(br);
                metaList.Add(meta);
            }
        }
    }
}
