/*
 * Names the two string encodings, Ascii and Unicode, as enum values.
 */
using System.Text;

namespace Halo3Map.Data
{
    public enum StringType
    {
        Ascii,
        Unicode,
    }
}
