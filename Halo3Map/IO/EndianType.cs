/*
 * Picks the byte order that EndianWriter applies to numeric writes.
 */
namespace Halo3Map.IO
{
    public enum EndianType
    {
        BigEndian,
        LittleEndian,
    }
}
