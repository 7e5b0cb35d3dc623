using System;
using Halo3Map.IO;

namespace Halo3Map.Data
{
    /// <summary>
    /// A tag's layout. Its class, version and author come from its Tag attribute; Write puts the
    /// tag back at the offset it was read from.
    /// </summary>
    public class H3Tag : Chunk
    {
        int offset;

        TagAttribute Attribute
        {
            get
            {
                object[] tag = GetType().GetCustomAttributes(typeof(TagAttribute), false);
                return tag.Length > 0 ? (TagAttribute)tag[0] : null;
            }
        }

        public string TagType
        {
            get { return Attribute == null ? "" : Attribute.TagType; }
        }

        public double Version
        {
            get { return Attribute == null ? 0 : Attribute.Version; }
        }

        public string Author
        {
            get { return Attribute == null ? "" : Attribute.Author; }
        }

        public override void Read(EndianReader br)
        {
            offset = br.GetPosition();
            base.Read(br);
        }

        public override void Write(EndianWriter bw)
        {
            bw.SeekTo(offset);
            base.Write(bw);
        }
    }
}
