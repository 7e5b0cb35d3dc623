/*
 * Reads a block of script text as ISO-8859-1 into one shared static string, then builds
 * ScriptString entries that map between an offset into that block and the null-terminated text
 * found there. Load must run before either ScriptString constructor, because both read the shared
 * field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Halo3Map.IO;
using Halo3Map.Map;

namespace Cartographer.Scripts
{
    public class ScriptStrings
    {
        public static string strings;

        public static void Load(EndianReader br, int size)
        {
            strings = Encoding.GetEncoding("iso-8859-1").GetString(br.ReadBytes(size));
        }
    }

    public class ScriptString
    {
        public string text;
        public int offset;

        #region Cached values
        public int mapNumber;
        #endregion
        public ScriptString(int pos)
        {
            offset = pos;
            string strings = ScriptStrings.strings;
            // Offsets past the first 'Í' character, or past the end when there is none, give
            // INVALID. For example, in "ab\0cd\0" offset 3 gives "cd".
            int atEnd = (strings.IndexOf('Í') >= 0) ? strings.IndexOf('Í') : strings.Length;
            if (pos > atEnd || pos < 0)
            {
                pos = -1;
                text = "INVALID";
                return;
            }
            else
                strings = strings.Substring(pos);

            if (strings.Contains('\0'.ToString()))
                strings = strings.Remove(strings.IndexOf('\0'));
            else
                strings = "INVALID";

			text = strings;
        }
        public ScriptString(string str)
        {
            text = str;
            string strings = ScriptStrings.strings;
            // Searching for the text plus its terminator matches only a whole entry, so offset is
            // -1 when the text is absent.
            offset = strings.IndexOf(str + '\0');
        }
    }
}
