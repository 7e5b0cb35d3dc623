using Halo3Map.Data;
using Halo3Map.IO;

namespace Halo3Map.Tags.Layouts
{
    [Tag("Engineer", "weap", 0.1)]
    public class weap : H3Tag
    {
        /// <summary>
        /// Only the tag's leading 16 bytes; field names give the byte offset of each member.
        /// </summary>
        public int unknown0;
        public int unknown4;
        public int unknown8;
        public int unknown12;
    }
}
