/*
 * Small helpers. One computes how many bytes pad a length up to a chunk boundary. The other picks
 * the BLF image file for a map's internal name and type inside the configured maps folder, falling
 * back to a fixed default file.
 */
using System;
using Halo3Map.Map;
using System.IO;

namespace Engineer
{
    public static class MiscFunctions
    {
        /// <summary>
        /// Returns the bytes needed to reach the next multiple of paddingchunksize. For example,
        /// size 10 with chunk 4 leaves remainder 2 and returns 2, while size 8 returns 0. A chunk
        /// size of zero makes DivRem throw DivideByZeroException.
        /// </summary>
        public static int Padding(int size, int paddingchunksize)
        {
            int mod = 0;
            Math.DivRem(size, paddingchunksize, out mod);
            if (mod == 0)
            {
                return 0;
            }
            else
            {
                return paddingchunksize - mod;
            }
        }
        public static string GetMapInfoFileName(string internalname, Map_Type type)
        {
            string check = "";
            // MapFolder is joined by plain concatenation, so it needs its trailing separator for
            // these paths to resolve.
            string defaultname = AppSettings.Settings.MapFolder + "images\\term_8.blf";
            if (type == Map_Type.multi_player)
            {
                //multi
                check = AppSettings.Settings.MapFolder + "images\\m_" + internalname + ".blf";
                // Multiplayer lookup order is the m_ prefix, then the same name with a dlc_
                // prefix, then the default.
                if (File.Exists(check))
                    return check;
                else if (File.Exists(check.Replace("images\\m_", "images\\dlc_")))
                {
                    return check.Replace("images\\m_", "images\\dlc_");
                }
                else
                    return defaultname;
            }
            else if (type == Map_Type.single_player)
            {
                //single
                string[] nameParts = internalname.Split('_');
                // Only the text before the first underscore is used, so an internal name "ab_cd"
                // looks for c_ab.blf; a name with no underscore is used whole.
                check = AppSettings.Settings.MapFolder + "images\\c_" + nameParts[0] + ".blf";
                if (File.Exists(check))
                    return check;
                else
                    return defaultname;
            }
            else
                return defaultname;
        }
    }
}
