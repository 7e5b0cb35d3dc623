/*
 * Tests the tag libraries loaded from the built Librarys folder and the script text rebuilt from
 * scenario syntax records. Each test writes a small temporary map whose ninth tag is a scenario.
 * The helpers below assemble that scenario's script strings, script and global records and 24-byte
 * syntax records. The map is then opened, the script reader or a library is run on it, and the
 * asserts check the text, list rows or fields that result. Syntax records point to each other by
 * record number: a group names its first child, and each record names its next sibling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Cartographer.Scripts;
using Engineer.Controls;
using Halo3Map.Map;
using LibraryManager;
using Xunit;

namespace Engineer.Tests
{
    /// <summary>
    /// The tag libraries as the program runs them (loaded from the Librarys folder beside
    /// Engineer.exe, run for the ninth tag, the scenario), and the script decompiler's rules.
    /// </summary>
    public class LibrariesTests
    {
        /// <summary>
        /// Sibling value that ends a chain of records; cast to short it is stored as FF FF, that is
        /// -1.
        /// </summary>
        const int End = 0xFFFF;

        /// <summary>
        /// A 24-byte syntax record: a group's value holds its first child's record number, a
        /// value's string pointer an offset into the script strings.
        /// </summary>
        static byte[] Node(int identity, int valueType, int expType, int sibling, int str, byte[] value)
        {
            // Layout: short 0, identity, value type, expression type, short 0, sibling, int string
            // offset, four value bytes, int 0, which makes 2*6 + 4 + 4 + 4 = 24 bytes; value must
            // be exactly four bytes to keep that size.
            return TestMap.BE((short)0, (short)identity, (short)valueType, (short)expType, (short)0, (short)sibling, str, value, 0);
        }
        /// <summary>
        /// Expression type 8 marks a call group; its four value bytes hold the record number of its
        /// first child, usually the command word.
        /// </summary>
        static byte[] Group(int identity, int valueType, int child, int sibling) { return Node(identity, valueType, 8, sibling, 0, TestMap.BE(child)); }
        /// <summary>
        /// Expression type 9 with zero value bytes; the text comes only from the string offset, so
        /// value type alone decides how the word is rendered (2 for a command name, 9 or 19 for
        /// quoted words in the tests below).
        /// </summary>
        static byte[] Word(string strings, string word, int valueType, int sibling) { return Node(0, valueType, 9, sibling, At(strings, word), new byte[4]); }
        /// <summary>
        /// A literal with no string offset; the value bytes are decoded according to value type,
        /// for example Value(6, End, 2.5f) renders as 2.5.
        /// </summary>
        static byte[] Value(int valueType, int sibling, params object[] value) { return Node(0, valueType, 9, sibling, 0, TestMap.BE(value)); }
        /// <summary>
        /// Offset of the word's first character: in "\0begin\0sleep\0", begin gives 0 + 1 = 1 and
        /// sleep gives 6 + 1 = 7; the surrounding nulls keep one word from matching inside another.
        /// </summary>
        static int At(string strings, string word) { return strings.IndexOf("\0" + word + "\0", StringComparison.Ordinal) + 1; }

        /// <summary>
        /// Fixed 32-byte name field, zero-padded; a name longer than 32 bytes makes CopyTo throw.
        /// </summary>
        static byte[] Name(string name)
        {
            byte[] bytes = new byte[32];
            Encoding.ASCII.GetBytes(name).CopyTo(bytes, 0);
            return bytes;
        }
        /// <summary>
        /// chunk is the number of the syntax record where the script's body starts; type 0 renders
        /// as startup, 1 as dormant and 2 as continuous, and return type 4 as void and 5 as bool,
        /// as the asserts below show.
        /// </summary>
        static byte[] ScriptRecord(string name, int type, int returnType, int chunk) { return TestMap.BE(Name(name), (short)type, (short)returnType, (short)0, (short)chunk, 0, 0, 0); }
        /// <summary>
        /// chunk is the syntax record holding this global's initial value.
        /// </summary>
        static byte[] GlobalRecord(string name, int type, int chunk) { return TestMap.BE(Name(name), (short)type, 0, (short)chunk); }

        /// <summary>
        /// Writes a map whose ninth tag is a scenario with these script strings and records.
        /// </summary>
        static string ScenarioMap(string strings, byte[][] scripts, byte[][] globals, byte[][] syntax)
        {
            // Eight filler tags come first so the scenario added last is tag index 8, the index
            // every library Run below is given.
            TestMap tm = new TestMap();
            for (int i = 0; i < 8; i++) tm.AddTag("bitm", @"objects\thing" + i, new byte[4]);
            byte[] scnr = new byte[0x4AC];
            // The string count goes at 0x3E0 and the strings' pointer at 0x3EC; each pointer is
            // the appended block's offset plus TestMap.Magic.
            TestMap.Put(scnr, 0x3E0, strings.Length);
            TestMap.Put(scnr, 0x3EC, tm.Append(Encoding.ASCII.GetBytes(strings)) + TestMap.Magic);
            // Put writes a count followed by a pointer, so scripts occupy 0x3F4 and 0x3F8, globals
            // 0x400 and 0x404, and syntax 0x4A4 and 0x4A8.
            TestMap.Put(scnr, 0x3F4, scripts.Length, tm.Append(TestMap.BE(scripts)) + TestMap.Magic);
            TestMap.Put(scnr, 0x400, globals.Length, tm.Append(TestMap.BE(globals)) + TestMap.Magic);
            TestMap.Put(scnr, 0x4A4, syntax.Length, tm.Append(TestMap.BE(syntax)) + TestMap.Magic);
            tm.AddTag("scnr", @"levels\test\test", scnr);
            return tm.Write(TestMap.TempFolder() + "test.map");
        }

        static Scripts ReadScripts(string strings, byte[][] scripts, byte[][] globals, byte[][] syntax)
        {
            Map map = TestMap.Open(ScenarioMap(strings, scripts, globals, syntax));
            // The script reader takes the opened map and its input stream; the map is left open
            // here.
            Scripts read = new Scripts(map, map.IO.In);
            return read;
        }

        /// <summary>
        /// The text of one script whose syntax starts at record 0.
        /// </summary>
        static string Decompile(string strings, params byte[][] syntax)
        {
            // A single startup script returning void whose body starts at record 0, so the
            // caller's first syntax record is the outermost group.
            Script script = ReadScripts(strings, new[] { ScriptRecord("s", 0, 4, 0) }, new byte[0][], syntax).scripts[0];
            script.Decompile();
            return script.scriptText;
        }

        /// <summary>
        /// The library the program lists for a scenario under this name, loaded by LibraryManager
        /// from the Librarys folder that the build writes beside Engineer.exe.
        /// </summary>
        static EngineerLibrary Library(string name)
        {
            // BaseDirectory ends in a separator; trimming it lets GetDirectoryName drop the
            // framework folder. For example, a base of ...\tests\bin\Debug\net48\ gives config
            // Debug, and four .. steps climb back to the folder above tests.
            string tests = AppDomain.CurrentDomain.BaseDirectory;
            string config = Path.GetFileName(Path.GetDirectoryName(tests.TrimEnd(Path.DirectorySeparatorChar)));
            string folder = Path.Combine(tests, "..", "..", "..", "..", "Engineer", "bin", config, "net48", "Librarys");
            LibraryManager.LibraryManager manager = new LibraryManager.LibraryManager();
            // Every library found in the folder is loaded; Single then throws unless exactly one
            // scenario library has this name.
            manager.Library.Add(folder);
            return manager.Library.Single(l => l.TagType == "scnr" && l.LibraryName == name);
        }

        /// <summary>
        /// Puts the library on a shown window under the virtual display, as the main window does.
        /// </summary>
        static Form Host(EngineerLibrary library)
        {
            Form form = new Form { Size = new Size(600, 420) };
            form.Controls.Add(library);
            // Showing the form and pumping messages creates the library's handles before Run fills
            // its controls.
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Script strings shared by PanelMap's records; the word at each offset is looked up with
        /// At.
        /// </summary>
        const string PanelStrings = "\0begin\0sleep\0print\0hello world\0set_real\0ghost\0";

        static string PanelMap()
        {
            string s = PanelStrings;
            // Two scripts: intro starts at record 0 and tick at record 8. intro's begin holds
            // sleep, print and set_real groups chained by siblings 2 → 5 → 8; record 11 has value
            // type 3, which has no decoding here, so its text ghost is kept.
            return ScenarioMap(s, new[] { ScriptRecord("intro", 1, 4, 0), ScriptRecord("tick", 2, 5, 8) }, new byte[0][], new[] {
                Group(0, 4, 1, End), Word(s, "begin", 2, 2),
                Group(5, 4, 3, 5), Word(s, "sleep", 2, 4), Value(7, End, (short)30, (short)0),
                Group(7, 4, 6, 8), Word(s, "print", 2, 7), Word(s, "hello world", 9, End),
                Group(9, 4, 9, End), Word(s, "set_real", 2, 10), Value(6, 11, 1.5f), Node(0, 3, 9, End, At(s, "ghost"), TestMap.BE(7)) });
        }

        [Fact]
        public void ScriptLibrary_ListsScriptsAndDecompilesTheSelectedOne()
        {
            // Both log files are deleted first so their contents come only from this run's
            // selection.
            string commands = Path.Combine(Application.StartupPath, "commands.txt"), valueTypes = Path.Combine(Application.StartupPath, "valueTypes.txt");
            File.Delete(commands);
            File.Delete(valueTypes);
            EngineerLibrary library = Library("Script Library");
            Form form = Host(library);
            Map map = TestMap.Open(PanelMap());
            // 8 is the scenario's tag index.
            library.Run(map, 8);
            ListView list = Dialogs.All(library).OfType<ListView>().Single();
            // Each row joins the name, the script type and the return type columns, as the records
            // in PanelMap set them.
            Assert.Equal(new[] { "intro dormant void", "tick continuous bool" },
                list.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));

            using (Dialogs dialogs = new Dialogs())
            {
                // Selecting a row is what renders its script; DoEvents lets the selection event
                // run while the Dialogs scope is open, so that no message box is expected.
                list.Items[0].Selected = true;
                Application.DoEvents();
                Assert.Empty(dialogs.Messages);
            }
            // The text follows the record chain: begin's three calls each sit on their own line at
            // five spaces, 30 comes from the short value, hello world is quoted as value type 9,
            // and 1.5 comes from the real value.
            Assert.Equal("(script dormant intro\n    (begin \n     (sleep 30) \n     (print \"hello world\") \n     (set_real 1.5 ghost)\n    )\n)",
                Dialogs.All(library).OfType<RichTextBox>().Single().Text);
            string logged = File.ReadAllText(commands);
            // The log line records the identity, the command word, the return type and one entry
            // per argument value type; begin lists three voids because its three groups have value
            // type 4.
            Assert.Contains("0\tbegin\n\tvoid\t<void> <void> <void> \n", logged);
            Assert.Contains("5\tsleep\n\tvoid\t<short> \n", logged);
            Assert.Contains("9\tset_real\n\tvoid\t<real> <unknown (3)> \n", logged);
            // The unknown value type 3 is logged with its text and its raw value 7 as eight hex
            // digits.
            Assert.Contains("3\tghost\t\t0x00000007", File.ReadAllText(valueTypes));
            File.Delete(commands);
            File.Delete(valueTypes);
            form.Close();
            map.Close();
        }

        [Fact]
        public void ScriptLibrary_MapWithoutScriptsShowsTheEmptyMessage()
        {
            EngineerLibrary library = Library("Script Library");
            Form form = Host(library);
            // A string table holding only a null, with no scripts, globals or syntax records.
            Map map = TestMap.Open(ScenarioMap("\0", new byte[0][], new byte[0][], new byte[0][]));
            library.Run(map, 8);
            WatermarklListView list = Dialogs.All(library).OfType<WatermarklListView>().Single();
            // Refresh and DoEvents force a paint so the watermark state is up to date before it is
            // checked.
            list.Refresh();
            Application.DoEvents();
            Assert.Empty(list.Items);
            Assert.True(list.WatermarkVisible);
            Assert.Equal("There are no scripts for this map", list.WatermarkMessage);
            form.Close();
            map.Close();
        }

        /// <summary>
        /// Follows a dotted path of public fields by reflection, for example header.mapName;
        /// GetField finds only public fields, so a misspelled or non-public name returns null and
        /// the next step throws.
        /// </summary>
        static object Get(object o, string path)
        {
            foreach (string name in path.Split('.'))
                o = o.GetType().GetField(name).GetValue(o);
            return o;
        }

        [Fact]
        public void ForgePatch_ReadsTheMapVariantPickedInItsFileDialog()
        {
            // PlacementInfo reads its 84-byte slot, so the reader stops at the end of the last slot
            // (at 320 + 639*84); the tag table starts 16 bytes after that.
            int tagsAt = 320 + 640 * 84 + 16;
            // 57168 bytes in all: the header, world info and 640 placement slots, then 256 tag
            // entries of 12 bytes.
            byte[] bytes = new byte[tagsAt + 256 * 12];
            byte[] mapName = new byte[32];
            Encoding.BigEndianUnicode.GetBytes("Island Edit").CopyTo(mapName, 0);
            // mapv, the total size, 8, twelve zero bytes, the 32-byte UTF-16 big-endian map name
            // from offset 24, then the description from offset 56.
            TestMap.Put(bytes, 0, "mapv", bytes.Length, 8, new byte[12], mapName, "A test variant");
            TestMap.Put(bytes, 184, "tester");
            // Each int from 200 to 260 holds its own offset, so reading 240 back as
            // placementOffset proves the field is read from offset 240.
            for (int at = 200; at < 264; at += 4) TestMap.Put(bytes, at, at);
            // World info at 264: three ints, the six bounds, then 36 at relative offset 36, which
            // is what unknown36 is checked against.
            TestMap.Put(bytes, 264, 0, 4, 8, -10f, 10f, -20f, 20f, -30f, 30f, 36);
            // Slot i holds i, 4, 8, then i % 256 as tagsIndex, X = i, Y = 2, Z = 3, then ints
            // equal to their offsets 28 through 80; slot 639 therefore has tagsIndex 639 - 512 =
            // 127.
            for (int i = 0; i < 640; i++) TestMap.Put(bytes, 320 + i * 84, i, 4, 8, i % 256, (float)i, 2f, 3f, 28, 32, 36, 40, 44, 48, 52, 56, 60, 64, 68, 72, 76, 80);
            // Each 12-byte entry holds short i, short 0x100 + i, then 4 and 8, so entry 255 has
            // Index 0x1FF and Unknown8 8.
            for (int i = 0; i < 256; i++) TestMap.Put(bytes, tagsAt + i * 12, (short)i, (short)(0x100 + i), 4, 8);
            string file = TestMap.TempFolder() + "variant.mapv";
            File.WriteAllBytes(file, bytes);

            EngineerLibrary patch = Library("Apply Forge Patch");
            Form form = Host(patch);
            Map map = TestMap.Open(ScenarioMap("\0", new byte[0][], new byte[0][], new byte[0][]));
            using (Dialogs dialogs = new Dialogs())
            {
                // The queued name answers the file dialog that Run opens, so the patch reads this
                // file.
                dialogs.FileNames.Enqueue(file);
                patch.Run(map, 8);
            }
            form.Close();
            map.Close();

            // The fields are read after the form and map are closed, so they hold what was parsed
            // during Run.
            Assert.Equal("mapv", new string((char[])Get(patch, "header.mapv")));
            Assert.Equal(bytes.Length, Get(patch, "header.size"));
            Assert.Equal("Island Edit", Get(patch, "header.mapName"));
            Assert.Equal("A test variant", Get(patch, "header.mapDescription"));
            Assert.Equal("tester", Get(patch, "header.profileName"));
            Assert.Equal(200, Get(patch, "header.unknown200"));
            Assert.Equal(240, Get(patch, "header.placementOffset"));
            Assert.Equal(260, Get(patch, "header.unknown260"));
            Assert.Equal(-10f, Get(patch, "worldInfo.worldBoundsXMin"));
            Assert.Equal(30f, Get(patch, "worldInfo.worldBoundsZMax"));
            Assert.Equal(36, Get(patch, "worldInfo.unknown36"));
            System.Collections.IList placements = (System.Collections.IList)Get(patch, "placementInfo");
            Assert.Equal(640, placements.Count);
            Assert.Equal(1, Get(placements[1], "unknown"));
            Assert.Equal(639, Get(placements[639], "unknown"));
            Assert.Equal(127, Get(placements[639], "tagsIndex"));
            Assert.Equal(639f, Get(placements[639], "X"));
            Assert.Equal(3f, Get(placements[639], "Z"));
            Assert.Equal(28, Get(placements[639], "unknown28"));
            Assert.Equal(80, Get(placements[639], "unknown80"));
            System.Collections.IList tags = (System.Collections.IList)Get(patch, "tags");
            Assert.Equal(256, tags.Count);
            Assert.Equal((short)0, Get(tags[0], "Ident"));
            Assert.Equal((short)0x1FF, Get(tags[255], "Index"));
            Assert.Equal(8, Get(tags[255], "Unknown8"));
        }

        [Fact]
        public void Decompile_BeginBlocksPutEachCallOnAnIndentedLine_IfBranchesTheirOwnLine_OtherCallsNestInline()
        {
            string s = "\0begin\0wake\0if\0go\0crouch\0";
            // begin puts each call on its own line one space deeper than its parent (4, 5, 6
            // spaces); if keeps its condition (go) inline and puts the branch (crouch) on the next
            // line one space deeper still.
            Assert.Equal("(script startup s\n    (begin \n     (wake) \n     (begin \n      (if (go) \n       (crouch)\n      )\n     )\n    )\n)", Decompile(s,
                Group(0, 4, 1, End), Word(s, "begin", 2, 2), Group(3, 4, 3, 4), Word(s, "wake", 2, End),
                Group(0, 4, 5, End), Word(s, "begin", 2, 6), Group(2, 4, 7, End), Word(s, "if", 2, 8),
                Group(4, 5, 9, 10), Word(s, "go", 2, End), Group(6, 4, 11, End), Word(s, "crouch", 2, End)));
            // The offset found for the name crouch matches At, which relies on the script strings
            // read just above.
            Assert.Equal(At(s, "crouch"), new ScriptString("crouch").offset);
        }

        [Fact]
        public void Decompile_FollowsSiblingPointersAndRecordsEachCommandOncePerIdentity()
        {
            string s = "\0begin\0print\0wait\0a\0b\0";
            // The records are out of order on purpose: 0 → 5 (begin) → 3 → 9 → 2, so the output
            // order comes only from child and sibling pointers. Records 3 and 2 are both identity
            // 300, one void with two value-type-19 words and one bool with a value-type-10 word.
            Script script = ReadScripts(s, new[] { ScriptRecord("s", 0, 4, 0) }, new byte[0][], new[] {
                Group(0, 4, 5, End), Word(s, "print", 2, 4), Group(300, 5, 7, End), Group(300, 4, 1, 9),
                Word(s, "a", 19, 6), Word(s, "begin", 2, 3), Word(s, "b", 19, End), Word(s, "print", 2, 8),
                Word(s, "b", 10, End), Group(250, 4, 10, 2), Word(s, "wait", 2, End) }).scripts[0];
            script.Decompile();
            // Rendering twice must not add a second entry for identity 300 or repeat its return
            // types and argument lists.
            script.Decompile();
            // a and b are value type 19 without spaces, so they stay unquoted.
            Assert.Equal("(script startup s\n    (begin \n     (print a b) \n     (wait) \n     (print b)\n    )\n)", script.scriptText);

            // discovered is static, shared by every test that renders syntax records, so only the
            // identity this test uses is checked exactly.
            Command print = ScriptDatabase.discovered.db.Single(c => c.identity == 300);
            Assert.Equal("print", print.name);
            Assert.Equal(new[] { "void", "bool" }, print.returnTypes.Select(t => t.name));
            // One argument list per distinct call shape: two ai arguments from record 3, one
            // stringid from record 2.
            Assert.Equal(new[] { "ai ai", "stringid" }, print.discoveredParams.Select(p => string.Join(" ", p.Select(t => t.name))));
            ScriptDatabase.discovered.Sort();
            List<int> identities = ScriptDatabase.discovered.db.Select(c => c.identity).ToList();
            // After Sort the identities must be ascending with no duplicates.
            Assert.Equal(identities.Distinct().OrderBy(i => i), identities);
        }

        /// <summary>
        /// Each value is a global's initial value, a top-level syntax record.
        /// </summary>
        static string[] GlobalValues(string strings, params byte[][] values)
        {
            // Global i starts at syntax record i, so values must hold exactly one top-level record
            // per global.
            byte[][] globals = values.Select((v, i) => GlobalRecord("g" + i, 0, i)).ToArray();
            GlobalList read = ReadScripts(strings, new byte[0][], globals, values).globals;
            // Each global's initial value is rendered before its inner text is read.
            return Enumerable.Range(0, read.GlobalCount).Select(i => { read[i].Decompile(); return read[i].innerText; }).ToArray();
        }

        [Fact]
        public void Decompile_DecodesBoolRealShortIntAndVoid_KeepsTheTextOfOtherTypes()
        {
            string s = "\0ghost\0";
            // Bool reads the first byte, real the float, short only the first two bytes (the
            // 0x7777 half is ignored) and int all four; the last record has expression type 13, so
            // even value type 7 keeps its text ghost rather than being decoded.
            Assert.Equal(new[] { "True", "2.5", "-3", "70000", "void", "ghost", "ghost" }, GlobalValues(s,
                Value(5, End, (byte)1, (byte)0, (short)0), Value(6, End, 2.5f), Value(7, End, (short)-3, (short)0x7777),
                Value(8, End, 70000), Value(4, End, 0), Node(0, 3, 9, End, At(s, "ghost"), TestMap.BE(7)),
                Node(0, 7, 13, End, At(s, "ghost"), TestMap.BE(7))));
        }

        [Fact]
        public void Decompile_QuotesStringsAndTextWithASpace()
        {
            string s = "\0two words\0word\0";
            // Value type 9 is always quoted; value type 19 is quoted only when its text holds a
            // space, whether it is written with expression type 9 or 13.
            Assert.Equal(new[] { "\"two words\"", "\"word\"", "\"two words\"", "word", "\"two words\"" }, GlobalValues(s,
                Word(s, "two words", 9, End), Word(s, "word", 9, End), Word(s, "two words", 19, End), Word(s, "word", 19, End),
                Node(0, 19, 13, End, At(s, "two words"), new byte[4])));
        }
    }
}
