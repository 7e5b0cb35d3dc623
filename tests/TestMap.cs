/*
 * Builds the bytes of a small map for the tests. Callers add strings and append blocks or tags to
 * a data buffer, and they use the returned offsets plus Magic to link blocks by address. Build
 * then lays out the header, string and path tables, index, class list and tag table in front of
 * that data. Build changes no state, so repeated calls give the same bytes until more is added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Engineer.Tests
{
    /// <summary>
    /// Writes a small big-endian map file: the 0x3000-byte header, the strings, the file paths,
    /// the index header, the tag classes, the tag table, then the tags' data from DataStart on.
    /// Addresses in the map are file offsets plus Magic.
    /// </summary>
    public class TestMap
    {
        public const int Magic = 0x1000;
        public const int DataStart = 0x4000;
        /// <summary>
        /// Fixed region starts. Each region's contents must fit before the next one begins, for
        /// example all strings within 0x400 bytes, or they overrun it.
        /// </summary>
        const int StringsAt = 0x3000, PathsAt = 0x3400, IndexAt = 0x3800, ClassesAt = 0x3840, TableAt = 0x3A00;

        /// <summary>
        /// Written in order from StringsAt, each followed by a null.
        /// </summary>
        public readonly List<string> Strings = new List<string>();
        /// <summary>
        /// Written at header offset 316; the value 1 reads back as Map_Type.multi_player.
        /// </summary>
        public short MapType = 1;
        readonly List<string> classes = new List<string>();
        readonly List<string> paths = new List<string>();
        /// <summary>
        /// For each tag, the index of its class in classes.
        /// </summary>
        readonly List<short> tagClasses = new List<short>();
        readonly List<int> tagOffsets = new List<int>();
        readonly MemoryStream data = new MemoryStream();

        /// <summary>
        /// Puts bytes in the data area; returns their file offset.
        /// </summary>
        public int Append(byte[] bytes)
        {
            // Offsets start at DataStart, so the first append returns 0x4000.
            int offset = DataStart + (int)data.Length;
            data.Write(bytes, 0, bytes.Length);
            return offset;
        }

        public int AddTag(string tagClass, string path, byte[] bytes)
        {
            // Classes are numbered by first appearance: with weap added first and then two vehi
            // tags, weap is 0 and both vehi tags get 1.
            if (!classes.Contains(tagClass)) classes.Add(tagClass);
            tagClasses.Add((short)classes.IndexOf(tagClass));
            paths.Add(path);
            int offset = Append(bytes);
            tagOffsets.Add(offset);
            return offset;
        }

        /// <summary>
        /// Ident(1) = 0x01010001: 0x100 + index, the value the tag table stores beside the class,
        /// in the high half and the index in the low half.
        /// </summary>
        public static int Ident(int index) { return (0x100 + index) << 16 | index; }

        public byte[] Build()
        {
            // The array starts zero-filled, so every field left unset is zero and every string
            // gets its terminating null.
            byte[] map = new byte[DataStart + data.Length];
            Put(map, 0, "head"); Put(map, 0x2FFC, "foot");
            Put(map, 16, IndexAt + Magic);
            Put(map, 316, MapType);
            Put(map, 344, Strings.Count);
            Put(map, 352, 0x3000); // string_table_index_offset: header magic 0
            Put(map, 356, StringsAt);
            Put(map, 396, "testmap");
            Put(map, 692, paths.Count);
            Put(map, 696, PathsAt);
            Put(map, 744, 0x3000 + Magic); // base_address
            Put(map, 1136, 0x3000); // raw_data_offset, raw_data_size 0
            int at = StringsAt;
            // One zero byte follows each string, so default, sword and blue land at 0x3000, 0x3008
            // and 0x300E.
            foreach (string s in Strings) { Put(map, at, s); at += s.Length + 1; }
            at = PathsAt;
            foreach (string s in paths) { Put(map, at, s); at += s.Length + 1; }
            // Index header: the class count and address, then the tag count and address, then
            // further words, then the text tags that Index.tags reads back.
            Put(map, IndexAt, BE(classes.Count, ClassesAt + Magic, paths.Count, TableAt + Magic, 6, 0, 0, 0, 0, "tags"));
            // Each class gets a 16-byte slot that holds only its four-character name.
            for (int i = 0; i < classes.Count; i++) Put(map, ClassesAt + i * 16, classes[i]);
            for (int i = 0; i < paths.Count; i++)
                Put(map, TableAt + i * 8, BE(tagClasses[i], (short)(0x100 + i), tagOffsets[i] + Magic));
            data.ToArray().CopyTo(map, DataStart);
            return map;
        }

        public string Write(string file)
        {
            File.WriteAllBytes(file, Build());
            return file;
        }

        public static Halo3Map.Map.Map Open(string file)
        {
            Halo3Map.Map.Map map = new Halo3Map.Map.Map(file);
            // Open comes before Read; the tests use map.IO only after both.
            map.Open();
            map.Read();
            return map;
        }

        public static string TempFolder()
        {
            // A new folder per call, so files from separate tests never collide.
            string folder = Path.Combine(Path.GetTempPath(), "engineer-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Big-endian bytes of ints, shorts, floats, bytes, byte arrays and ASCII strings.
        /// </summary>
        public static byte[] BE(params object[] values)
        {
            MemoryStream ms = new MemoryStream();
            foreach (object v in values)
            {
                byte[] b;
                // Strings become ASCII with no terminator and byte arrays are copied as they are.
                // Any value that is not a byte, short or float is converted to a 4-byte int.
                if (v is string) b = Encoding.ASCII.GetBytes((string)v);
                else if (v is byte[]) b = (byte[])v;
                else if (v is byte) b = new byte[] { (byte)v };
                else if (v is short) b = BitConverter.GetBytes((short)v);
                else if (v is float) b = BitConverter.GetBytes((float)v);
                else b = BitConverter.GetBytes(Convert.ToInt32(v));
                // BitConverter gives host-order bytes, which are little-endian on little-endian
                // hosts, so reversing yields big-endian; reversing a single byte changes nothing.
                if (!(v is string) && !(v is byte[])) Array.Reverse(b);
                ms.Write(b, 0, b.Length);
            }
            return ms.ToArray();
        }

        public static void Put(byte[] target, int offset, params object[] values)
        {
            // Overwrites target from offset onwards; CopyTo throws if target is too short to hold
            // the bytes.
            BE(values).CopyTo(target, offset);
        }
    }
}
