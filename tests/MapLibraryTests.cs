/*
 * Tests the map library against small maps that TestMap builds in memory. The tests cover opening
 * and indexing a map, reading and rewriting a tag through its hard-coded layout, re-signing,
 * compiling a plugin layout, saving settings, choosing a map-info file and reading a map image.
 * Each map test writes the built bytes to a fresh temp folder and opens them. It then compares
 * what the library reads or writes with the bytes the builder produced. Every tag read follows the
 * same order: set the tag's Map, seek the input to the tag's offset, then call Read.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Halo3Map.BLF;
using Halo3Map.Data;
using Halo3Map.Map;
using Halo3Map.Tags;
using Halo3Map.Tags.Layouts;
using Xunit;

namespace Engineer.Tests
{
    public class MapLibraryTests
    {
        /// <summary>
        /// A map with an ugh! tag whose first reflexive has two blocks and whose eighth holds a
        /// block with a nested reflexive, and a plain bitm tag.
        /// </summary>
        public static TestMap UghMap(out int ughOffset)
        {
            TestMap tm = new TestMap();
            tm.Strings.AddRange(new[] { "default", "sword", "blue" });
            // Appended first, so u0 is DataStart (0x4000). It holds two 4-byte blocks, (1,2) and
            // (3,4), so block 1's first short sits at 0x4004, where the write test later reads
            // back 42.
            int u0 = tm.Append(TestMap.BE((short)1, (short)2, (short)3, (short)4));
            // One 72-byte block for the nested reflexive. Its last float pair ends with 6f at
            // offset 44 (8+4+4+8+4+4+8+4), the value expected in unknown44.
            int nested = tm.Append(TestMap.BE(new byte[8], 1.5f, 2.5f, new byte[8], 3f, 4f, new byte[8], 5f, 6f, new byte[24]));
            // A 72-byte block whose reflexive at offset 24 has count 1 and points at nested; every
            // address is a file offset plus Magic.
            int u84 = tm.Append(TestMap.BE(new byte[24], 1, nested + TestMap.Magic, 0, new byte[36]));
            // The ugh! body: a reflexive at 0 with two blocks at u0, then 72 zero bytes, which
            // also leave the reflexive at 12 empty, then the reflexive at 84 with one block at
            // u84. Each reflexive is a count, an address and a zero word.
            object[] ugh = new object[] { 2, u0 + TestMap.Magic, 0, new byte[72], 1, u84 + TestMap.Magic, 0, new byte[24], new byte[28], new byte[12], new byte[12], new byte[12] };
            // Added before ugh!, so bitm is tag 0 and ugh! is tag 1, the indexes the tests use.
            tm.AddTag("bitm", @"objects\sword", TestMap.BE(7, 8, 9, 10));
            ughOffset = tm.AddTag("ugh!", @"globals\ugh", TestMap.BE(ugh));
            return tm;
        }

        static Map OpenMap(TestMap tm)
        {
            return TestMap.Open(tm.Write(TestMap.TempFolder() + "test.map"));
        }

        [Fact]
        public void OpenMap_ReadsHeaderIndexTagsAndStrings()
        {
            int ughOffset;
            Map map = OpenMap(UghMap(out ughOffset));
            Assert.Equal("head", map.Header.head);
            Assert.Equal("foot", map.Header.foot);
            // The builder's MapType of 1 reads back as multi_player.
            Assert.Equal(Map_Type.multi_player, map.Header.map_type);
            Assert.Equal("testmap", map.Header.map_name);
            Assert.Equal(TestMap.Magic, map.Magic);
            Assert.Equal(2, map.Index.meta_count);
            Assert.Equal("tags", map.Index.tags);
            Assert.Equal("ugh!", map.Index.Metas[1].TagClass);
            Assert.Equal(@"globals\ugh", map.Index.Metas[1].FilePath);
            Assert.Equal(ughOffset, map.Index.Metas[1].Offset);
            // Ident(1) is 0x01010001: the 0x100 + 1 that the tag table stores for tag 1 in the
            // high half, and index 1 in the low half.
            Assert.Equal(1, map.FindIndexNumberByID(TestMap.Ident(1)));
            Assert.Equal(0, map.FindIndexNumberByFilename(@"objects\sword"));
            Assert.True(map.TagClassExist("bitm"));
            Assert.Equal("blue", map.StringsTable[2]);
            map.Close();
        }

        [Fact]
        public void HardCodedLayout_ReadsReflexivesAndWritesBackByteForByte()
        {
            int ughOffset;
            TestMap tm = UghMap(out ughOffset);
            Map map = OpenMap(tm);
            H3Tag tag = TagHandler.GetTag("ugh!", TagHandler.TagType.HardCoded);
            Assert.Equal("ugh!", tag.TagType);
            tag.Map = map;
            map.IO.In.SeekTo(ughOffset);
            tag.Read(map.IO.In);
            ugh_ ugh = (ugh_)tag;
            Assert.Equal(2, ugh.unknown0.Count);
            Assert.Equal((short)3, ugh.unknown0[1].unknown);
            Assert.Empty(ugh.unknown12);
            Assert.Equal(6f, ugh.unknown84[0].unknown24[0].unknown44);

            // Writing the unchanged tag must leave the whole file identical to the builder's
            // bytes, reflexive blocks included.
            tag.Write(map.IO.Out);
            // Flushed so that reads through the input stream see the written bytes.
            map.IO.Out.Flush();
            map.IO.In.SeekTo(0);
            Assert.Equal(tm.Build(), map.IO.In.ReadBytes((int)map.IO.In.BaseStream.Length));

            ugh.unknown0[1].unknown = 42;
            tag.Write(map.IO.Out);
            map.IO.Out.Flush();
            // Block 1 of the first reflexive starts at DataStart + 4, so its short now holds the
            // edited 42.
            map.IO.In.SeekTo(TestMap.DataStart + 4);
            Assert.Equal(42, map.IO.In.ReadInt16());
            map.Close();
        }

        [Fact]
        public void Resign_WritesXorOfTheDataAtChecksum()
        {
            int ughOffset;
            TestMap tm = UghMap(out ughOffset);
            Map map = OpenMap(tm);
            map.Resign();
            map.IO.Out.Flush();
            // The checksum at 0x2C4 lies inside the header, below 0x3000, so an XOR over freshly
            // built bytes is unaffected by what Resign wrote there.
            byte[] bytes = tm.Build();
            int expected = 0;
            // XOR of the big-endian 32-bit words from 0x3000 to the end; the i + 4 bound skips any
            // trailing partial word.
            for (int i = 0x3000; i + 4 <= bytes.Length; i += 4)
                expected ^= bytes[i] << 24 | bytes[i + 1] << 16 | bytes[i + 2] << 8 | bytes[i + 3];
            map.IO.In.SeekTo(0x2C4);
            Assert.Equal(expected, map.IO.In.ReadInt32());
            Assert.Equal(expected, map.Header.checksum);
            map.Close();
        }

        [Fact]
        public void PluginLayout_CompilesAndReadsTheTag()
        {
            string plugin = TestMap.TempFolder() + "bitm.cs";
            // The plugin reads a 4-byte int, a 4-byte StringID and a short from the bitm body,
            // which holds the ints 7, 8, 9, 10.
            File.WriteAllText(plugin, "using Halo3Map.Data;\n[Tag(\"tester\", \"bitm\", 2.0)]\npublic class bitmPlugin : H3Tag\n{\n public int first;\n public StringID name;\n public short third;\n}\n");
            H3Tag tag = pluginCompiler.CompileTagPlugin(plugin);
            Assert.Equal("tester", tag.Author);
            Assert.Equal(2.0, tag.Version);
            int ughOffset;
            Map map = OpenMap(UghMap(out ughOffset));
            tag.Map = map;
            map.IO.In.SeekTo(map.Index.Metas[0].Offset);
            tag.Read(map.IO.In);
            Assert.Equal(7, (int)tag.GetType().GetField("first").GetValue(tag));
            Assert.Equal(8, ((StringID)tag.GetType().GetField("name").GetValue(tag)).Index);
            // The short third reads the high half of the big-endian 9 (00 00 00 09), hence 0.
            Assert.Equal((short)0, (short)tag.GetType().GetField("third").GetValue(tag));
            map.Close();
        }

        [Fact]
        public void Settings_SavedAndLoaded()
        {
            // Deleting the file first makes Load start from defaults instead of from another
            // test's saved values.
            File.Delete(AppSettings.SettingsFile);
            AppSettings.Load();
            AppSettings.Settings.MapFolder = "/maps/";
            AppSettings.Settings.CheckEvery = Settings.WhenToCheck.Month;
            AppSettings.Settings.LoadMapInfo = false;
            AppSettings.Settings.RecentFiles.Add(new RecentFiles { FilePath = "/maps/a.map" });
            AppSettings.Save();
            AppSettings.Load();
            // Deleted before the asserts, so a failing assert still leaves no settings file
            // behind.
            File.Delete(AppSettings.SettingsFile);
            Assert.Equal("/maps/", AppSettings.Settings.MapFolder);
            Assert.Equal(Settings.WhenToCheck.Month, AppSettings.Settings.CheckEvery);
            Assert.False(AppSettings.Settings.LoadMapImage);
            Assert.Equal("/maps/a.map", AppSettings.Settings.RecentFiles[0].FilePath);
        }

        [Fact]
        public void GetMapInfoFileName_ChoosesByMapTypeAndWhatExists()
        {
            string folder = TestMap.TempFolder();
            Directory.CreateDirectory(folder + "images");
            File.Delete(AppSettings.SettingsFile);
            AppSettings.Load();
            AppSettings.Settings.MapFolder = folder;
            string images = folder + "images" + Path.DirectorySeparatorChar;
            // With no candidate file present, the result falls back to term_8.blf.
            Assert.Equal(folder + "images\\term_8.blf", MiscFunctions.GetMapInfoFileName("riverworld", Map_Type.multi_player));
            File.WriteAllText(images + "dlc_riverworld.blf", "");
            // dlc_riverworld.blf is chosen once it exists.
            Assert.Equal(folder + "images\\dlc_riverworld.blf", MiscFunctions.GetMapInfoFileName("riverworld", Map_Type.multi_player));
            File.WriteAllText(images + "m_riverworld.blf", "");
            // m_riverworld.blf wins over dlc_riverworld.blf when both exist.
            Assert.Equal(folder + "images\\m_riverworld.blf", MiscFunctions.GetMapInfoFileName("riverworld", Map_Type.multi_player));
            File.WriteAllText(images + "c_010.blf", "");
            // For a single_player map, the leading 010 of 010_jungle selects c_010.blf.
            Assert.Equal(folder + "images\\c_010.blf", MiscFunctions.GetMapInfoFileName("010_jungle", Map_Type.single_player));
            // A mainmenu map gets term_8.blf.
            Assert.Equal(folder + "images\\term_8.blf", MiscFunctions.GetMapInfoFileName("mainmenu", Map_Type.mainmenu));
        }

        public static string WriteBlf(string file, Color color)
        {
            MemoryStream png = new MemoryStream();
            // A 4x3 bitmap with pixel (0,0) set to color, so the reader's size and colour can be
            // checked.
            using (Bitmap b = new Bitmap(4, 3)) { b.SetPixel(0, 0, color); b.Save(png, ImageFormat.Png); }
            byte[] image = png.ToArray();
            // A _blf chunk whose 48 equals its own length (4 + 4 + 2 + 2 + 36), then a mapi chunk
            // with the PNG's length written just before its bytes.
            File.WriteAllBytes(file, TestMap.BE("_blf", 48, (short)1, (short)2, new byte[36], "mapi", 16 + image.Length, (short)1, (short)1, 0, image.Length, image));
            return file;
        }

        [Fact]
        public void MapImage_ReadsTheImageAfterTheHeaders()
        {
            mapImage mi = new mapImage(WriteBlf(TestMap.TempFolder() + "m_test.blf", Color.Red));
            mi.Read();
            Assert.Equal(new Size(4, 3), mi.image.Size);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)mi.image).GetPixel(0, 0).ToArgb());
            // Closing the input stream releases the file.
            mi.InputStream.Close();
        }
    }
}
