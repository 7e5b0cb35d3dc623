using System;
using Halo3Map.IO;
using Halo3Map.Data;

namespace Halo3Map.Map
{
    /// <summary>
    /// One 8-byte entry of the tag table: the index of its class, a salt and the tag's address.
    /// </summary>
    public class Meta : Chunk
    {
        public short classIndex;
        public short salt;
        public int address;

        int metaIndex;
        /// <summary>
        /// The entry's position in the tag table.
        /// </summary>
        public int MetaIndex
        {
            get { return metaIndex; }
            set { metaIndex = value; }
        }

        public int ident
        {
            get { return (salt << 16) | (metaIndex & 0xFFFF); }
        }

        /// <summary>
        /// The tag's position in the file: its address less the map magic.
        /// </summary>
        public int Offset
        {
            get { return address - Map.Magic; }
        }

        public string FilePath
        {
            get { return Map.Header.FilePaths[metaIndex]; }
        }

        /// <summary>
        /// The 4-character class of the tag; null for an empty entry.
        /// </summary>
        public string TagClass
        {
            get { return classIndex < 0 ? null : Map.Index.MetaClasses[classIndex].type; }
        }
    }
}
