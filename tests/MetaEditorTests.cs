/*
 * Drives the meta editor the way the program does. A MetaView docked on a shown form is given tags
 * read from a TestMap file, and the tests inspect and change the controls it builds. Layouts come
 * from the hard-coded weap layout or from Plugin, compiled at run time into a vehi type. Helpers
 * walk the control tree and order editors by their Top. They also separate a reflexive's own
 * chooser, button and field panel from the editors nested inside it. Each test opens its own map
 * and closes both the form and the map at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Halo3Map.Data;
using Halo3Map.Map;
using Halo3Map.Tags;
using MetaEditor;
using MetaEditor.Controls;
using Xunit;

namespace Engineer.Tests
{
    /// <summary>
    /// The meta editor as the program uses it: a MetaView on a form, given tags read from a map.
    /// </summary>
    public class MetaEditorTests
    {
        /// <summary>
        /// Sizes in the map: team takes 1 byte, display_name 8, label 4 and weapon 16 (class, 8
        /// bytes, ident). count takes 1, and each reflexive takes 12 (count, address, zero word),
        /// so spare starts at offset 30. A Seat is 2 + 4 + 12 = 18 bytes and a Part is 4 + 4 = 8,
        /// matching their Size attributes.
        /// </summary>
        const string Plugin = @"using Halo3Map.Data;
[Tag(""tester"", ""vehi"", 1.5)]
public class vehi : H3Tag
{
    public enum Team : byte { Red, Blue, Green }
    public Team team;
    [String(8)] public string display_name;
    public StringID label;
    public TagReference weapon;
    public byte count;
    public H3Reflexive<Part> spare;
    public H3Reflexive<Seat> seats;
    [Size(18)] public class Seat : Chunk { public short x; public float y; public H3Reflexive<Part> parts; }
    [Size(8)] public class Part : Chunk { public int id; public StringID name; }
}";

        /// <summary>
        /// Tag 0 a weap (hard-coded layout), tags 1 and 2 vehi (the plugin): the first with two
        /// seats of one and two parts, the second with one seat of one part; both with no spares.
        /// </summary>
        static string WriteMap()
        {
            TestMap tm = new TestMap();
            tm.Strings.AddRange(new[] { "default", "warthog", "mongoose" });
            // 8-byte parts, each an id then a string index: parts0 holds (100, default), and
            // parts1 holds (200, warthog) and (201, mongoose).
            int parts0 = tm.Append(TestMap.BE(100, 0)), parts1 = tm.Append(TestMap.BE(200, 1, 201, 2)), parts2 = tm.Append(TestMap.BE(300, 2));
            // Two 18-byte seats: (10, 1.5) with one part at parts0, and (20, 2.5) with two parts
            // at parts1.
            int seats1 = tm.Append(TestMap.BE((short)10, 1.5f, 1, parts0 + TestMap.Magic, 0, (short)20, 2.5f, 2, parts1 + TestMap.Magic, 0));
            int seats2 = tm.Append(TestMap.BE((short)30, 3.5f, 1, parts2 + TestMap.Magic, 0));
            tm.AddTag("weap", @"objects\weapons\gun", TestMap.BE(1, 2, 3, 4));
            // team 1 (Blue), then hog padded to 8 bytes and label 1 (warthog), then a weap
            // reference to Ident(0) and count 7. After that comes spare, with count 0 but non-zero
            // address words, and then two seats.
            tm.AddTag("vehi", @"objects\vehicles\warthog", TestMap.BE((byte)1, "hog\0\0\0\0\0", 1, "weap", new byte[8], TestMap.Ident(0), (byte)7, 0, 0x5EA7, 0x5EA7, 2, seats1 + TestMap.Magic, 0));
            // team 2 (Green), then goose and label 2, then a vehi reference to Ident(1), count 3
            // and a single seat.
            tm.AddTag("vehi", @"objects\vehicles\mongoose", TestMap.BE((byte)2, "goose\0\0\0", 2, "vehi", new byte[8], TestMap.Ident(1), (byte)3, 0, 0x5EA7, 0x5EA7, 1, seats2 + TestMap.Magic, 0));
            return tm.Write(TestMap.TempFolder() + "test.map");
        }

        /// <summary>
        /// Reads tag i of the map with the given layout, the way the program's SelectTag does.
        /// </summary>
        static H3Tag ReadTag(Map map, int i, H3Tag tag)
        {
            tag.Map = map;
            map.IO.In.SeekTo(map.Index.Metas[i].Offset);
            tag.Read(map.IO.In);
            return tag;
        }

        static H3Tag PluginTag()
        {
            string file = TestMap.TempFolder() + "vehi.cs";
            File.WriteAllText(file, Plugin);
            // Each call writes the plugin source into a new temp folder and compiles it from
            // there.
            return pluginCompiler.CompileTagPlugin(file);
        }

        static MetaView ShowView(out Form form)
        {
            form = new Form();
            form.ClientSize = new Size(600, 320);
            MetaView view = new MetaView();
            view.Dock = DockStyle.Fill;
            form.Controls.Add(view);
            // Showing the form and then calling DoEvents processes pending window messages, so the
            // controls exist and are laid out before tests read their sizes.
            form.Show();
            Application.DoEvents();
            return view;
        }

        static IEnumerable<T> Find<T>(Control root) where T : Control
        {
            return Dialogs.All(root).OfType<T>();
        }

        /// <summary>
        /// The editors of a panel from top to bottom.
        /// </summary>
        static Control[] Editors(Control.ControlCollection controls)
        {
            // Sorted by Top, so indexes follow the on-screen order rather than the collection
            // order.
            return controls.Cast<Control>().OrderBy(c => c.Top).ToArray();
        }

        static Control[] Editors(MetaView view)
        {
            return Editors(Find<MetaEditorPanel>(view).First().PanelControls);
        }

        static Control[] Editors(Reflexive reflexive)
        {
            // A reflexive's field editors live in its own panel docked Fill.
            return Editors(Own<Panel>(reflexive).First(p => p.Dock == DockStyle.Fill).Controls);
        }

        /// <summary>
        /// The controls of an editor itself (a reflexive's in its header and its fields' panel),
        /// not of the editors it holds.
        /// </summary>
        static IEnumerable<T> Own<T>(Control editor) where T : Control
        {
            // Parent or grandparent must be the editor. Header controls and the direct children of
            // its panels count, while controls inside nested editors lie deeper and do not.
            return Find<T>(editor).Where(c => c.Parent == editor || c.Parent.Parent == editor);
        }

        static string Text(Control editor)
        {
            // The first of the editor's own labels carries the field name.
            return Own<Label>(editor).First().Text;
        }

        static string Shown(Control editor)
        {
            // The text of the first input found under the editor, whether a text box, combo box or
            // up-down.
            return Find<Control>(editor).First(c => c is TextBoxBase || c is ComboBox || c is UpDownBase).Text;
        }

        static ComboBox Chooser(Reflexive reflexive)
        {
            // The first of the reflexive's own combo boxes is its chunk chooser.
            return Own<ComboBox>(reflexive).First();
        }

        [Fact]
        public void LoadNewTag_ShowsALabelledInputPerFieldInOrder()
        {
            Form form;
            MetaView view = ShowView(out form);
            Map map = TestMap.Open(WriteMap());
            // weap uses the hard-coded layout: four ints, read from the body 1, 2, 3, 4.
            view.LoadNewTag(ReadTag(map, 0, TagHandler.GetTag("weap", TagHandler.TagType.HardCoded)));
            Control[] editors = Editors(view);
            Assert.Equal(new[] { "unknown0", "unknown4", "unknown8", "unknown12" }, editors.Select(Text));
            Assert.All(editors, e => Assert.IsType<Int>(e));
            Assert.Equal(new object[] { 1, 2, 3, 4 }, editors.Select(e => ((Int)e).ReturnValue()));

            view.LoadNewTag(ReadTag(map, 1, PluginTag()));
            editors = Editors(view);
            // Field names appear with underscores shown as spaces.
            Assert.Equal(new[] { "team", "display name", "label", "weapon", "count", "spare", "seats" }, editors.Select(Text));
            Assert.Equal(new[] { typeof(MetaEditor.Controls.Enum), typeof(MetaEditor.Controls.String), typeof(MetaEditor.Controls.StringID), typeof(Ident), typeof(MetaEditor.Controls.Byte), typeof(Reflexive), typeof(Reflexive) }, editors.Select(e => e.GetType()));
            // Expected values: team 1 as Blue, and the string without its padding nulls. Label
            // index 1 shows as warthog, the reference as tag 0's class in brackets followed by its
            // path, and count as 7.
            Assert.Equal(new[] { "Blue", "hog", "warthog", @"[weap] objects\weapons\gun", "7" }, editors.Take(5).Select(Shown));
            // One chooser entry per seat chunk, named by its index.
            Assert.Equal(new[] { "Chunk # 0", "Chunk # 1" }, Chooser((Reflexive)editors[6]).Items.Cast<string>());
            form.Close();
            map.Close();
        }

        [Fact]
        public void ChunkChooser_FillsTheInputsAndTheNestedReflexive()
        {
            Form form;
            MetaView view = ShowView(out form);
            Map map = TestMap.Open(WriteMap());
            view.LoadNewTag(ReadTag(map, 1, PluginTag()));
            Reflexive seats = (Reflexive)Editors(view)[6];
            // Choosing chunk 1 fills the seat inputs from the second seat, and its nested parts
            // reflexive from that seat's two parts.
            Chooser(seats).SelectedIndex = 1;
            Control[] fields = Editors(seats);
            Assert.Equal(new[] { "x", "y", "parts" }, fields.Select(Text));
            Assert.Equal(new[] { "20", "2.5" }, fields.Take(2).Select(Shown));
            Reflexive parts = (Reflexive)fields[2];
            Assert.Equal(new[] { "Chunk # 0", "Chunk # 1" }, Chooser(parts).Items.Cast<string>());
            Chooser(parts).SelectedIndex = 0;
            Chooser(parts).SelectedIndex = 1;
            // Part 1 of seat 1 is id 201 with string index 2, shown as mongoose.
            Assert.Equal(new[] { "201", "mongoose" }, Editors(parts).Select(Shown));

            // fields still holds the same controls. Switching seats refills them instead of
            // creating new ones, and refills parts' chooser with seat 0's single part, showing
            // chunk 0.
            Chooser(seats).SelectedIndex = 0;
            Assert.Equal(new[] { "10", "1.5" }, fields.Take(2).Select(Shown));
            Assert.Equal(new[] { "Chunk # 0" }, Chooser(parts).Items.Cast<string>());
            Assert.Equal(new[] { "100", "default" }, Editors(parts).Select(Shown));
            form.Close();
            map.Close();
        }

        [Fact]
        public void ExpandAndContract_ResizeUpTheChain()
        {
            Form form;
            MetaView view = ShowView(out form);
            Map map = TestMap.Open(WriteMap());
            view.LoadNewTag(ReadTag(map, 1, PluginTag()));
            MetaEditorPanel panel = Find<MetaEditorPanel>(view).First();
            // inner is the container of the top-level editors; its height is what grows past the
            // panel's client area.
            Control inner = panel.PanelControls[0].Parent;
            Reflexive seats = (Reflexive)Editors(view)[6];
            Chooser(seats).SelectedIndex = 1;
            Reflexive parts = (Reflexive)Editors(seats)[2];
            Chooser(parts).SelectedIndex = 0;
            // Heights before expanding, kept for comparison afterwards.
            int seatsHeight = seats.Height, innerHeight = inner.Height;

            // The first of parts' own buttons toggles it, and its text becomes - while the
            // reflexive is open.
            Own<Button>(parts).First().PerformClick();
            Application.DoEvents();
            Assert.Equal("-", Own<Button>(parts).First().Text);
            // Expanding must grow parts to cover its fields, grow seats to cover parts, and make
            // inner exactly the sum of the top-level editor heights.
            Assert.True(parts.Height > 45 && parts.Height >= Editors(parts)[0].Bottom + 37);
            Assert.True(seats.Height > seatsHeight && seats.Height >= parts.Bottom + 37);
            Assert.Equal(Editors(view).Sum(e => e.Height), inner.Height);
            Assert.True(inner.Height > innerHeight && inner.Height > panel.ClientSize.Height);
            int expanded = inner.Height;

            Own<Button>(parts).First().PerformClick();
            Application.DoEvents();
            // When closed, parts returns to 41 pixels and seats shrinks back. inner never falls
            // below the panel's client height.
            Assert.Equal(41, parts.Height);
            Assert.True(seats.Height < parts.Bottom + 37 + Editors(parts)[0].Height);
            Assert.Equal(Math.Max(Editors(view).Sum(e => e.Height), panel.ClientSize.Height), inner.Height);
            Assert.True(inner.Height < expanded);
            form.Close();
            map.Close();
        }

        [Fact]
        public void Save_WritesTheEditedValuesIntoTheMap()
        {
            Form form;
            MetaView view = ShowView(out form);
            string file = WriteMap();
            Map map = TestMap.Open(file);
            H3Tag tag = PluginTag();
            view.LoadNewTag(ReadTag(map, 1, tag));
            Control[] editors = Editors(view);
            // Edits: team to index 2 and the display name to jeep. The reference chooser goes to
            // index 3, which is expected to store tag 2 as a vehi, and count goes to 9.
            Find<ComboBox>(editors[0]).First().SelectedIndex = 2;
            Find<TextBox>(editors[1]).First().Text = "jeep";
            Find<ComboBox>(editors[3]).First().SelectedIndex = 3;
            Find<NumericUpDown>(editors[4]).First().Value = 9;
            Reflexive seats = (Reflexive)editors[6];
            Chooser(seats).SelectedIndex = 1;
            Find<TextBox>(Editors(seats)[1]).First().Text = "-4.25";
            Reflexive parts = (Reflexive)Editors(seats)[2];
            // Part 0 is edited, then the chooser moves to part 1 and that part is edited too; both
            // edits must reach the saved file.
            Chooser(parts).SelectedIndex = 0;
            Find<NumericUpDown>(Editors(parts)[0]).First().Value = 250;
            Chooser(parts).SelectedIndex = 1;
            Find<NumericUpDown>(Editors(parts)[0]).First().Value = 301;

            // Inside this scope, message boxes are recorded, so the save's outcome appears in
            // Messages.
            using (Dialogs dialogs = new Dialogs())
            {
                Find<Button>(view).First(b => b.Text == "Save").PerformClick();
                Assert.Equal(new[] { "Success" }, dialogs.Messages);
            }
            // Closed and reopened, so the checks read what actually reached the file.
            map.Close();

            map = TestMap.Open(file);
            map.IO.In.SeekTo(map.Index.Metas[1].Offset + 30);
            // The spare reflexive at offset 30, with count 0, must come back with its address
            // words unchanged.
            Assert.Equal(TestMap.BE(0, 0x5EA7, 0x5EA7), map.IO.In.ReadBytes(12));
            // A fresh instance of the compiled type, so the values come from the file and not from
            // the edited object.
            H3Tag saved = ReadTag(map, 1, (H3Tag)Activator.CreateInstance(tag.GetType()));
            Func<string, object> field = name => saved.GetType().GetField(name).GetValue(saved);
            Assert.Equal(2, Convert.ToInt32(field("team")));
            Assert.Equal("jeep", field("display_name"));
            Assert.Equal(1, ((Halo3Map.Data.StringID)field("label")).Index);
            TagReference weapon = (TagReference)field("weapon");
            Assert.Equal("vehi", weapon.TagClass);
            Assert.Equal(TestMap.Ident(2), weapon.Ident);
            Assert.Equal((byte)9, field("count"));
            System.Collections.IList seatList = (System.Collections.IList)field("seats");
            Func<int, string, object> seat = (i, name) => seatList[i].GetType().GetField(name).GetValue(seatList[i]);
            // Seat 0 keeps its values; only seat 1's y was changed.
            Assert.Equal(new object[] { (short)10, 1.5f, (short)20, -4.25f }, new[] { seat(0, "x"), seat(0, "y"), seat(1, "x"), seat(1, "y") });
            System.Collections.IList partList = (System.Collections.IList)seat(1, "parts");
            Assert.Equal(new object[] { 250, 301 }, partList.Cast<object>().Select(p => p.GetType().GetField("id").GetValue(p)));
            form.Close();
            map.Close();
        }

        [Fact]
        public void LoadingAnotherTagOfTheClass_ReloadsTheValues()
        {
            Form form;
            MetaView view = ShowView(out form);
            Map map = TestMap.Open(WriteMap());
            H3Tag tag = PluginTag();
            view.LoadNewTag(ReadTag(map, 1, tag));
            Control[] editors = Editors(view);
            Reflexive seats = (Reflexive)editors[6];
            Chooser(seats).SelectedIndex = 1;

            // A new instance of the same compiled type for tag 2. The view keeps the same editor
            // controls and only reloads their values.
            view.LoadNewTag(ReadTag(map, 2, (H3Tag)Activator.CreateInstance(tag.GetType())));
            Assert.Equal(editors, Editors(view));
            Assert.Equal(new[] { "Green", "goose", "mongoose", @"[vehi] objects\vehicles\warthog", "3" }, editors.Take(5).Select(Shown));
            // seats drops from two chunks to one, and the inputs show tag 2's seat 0 although
            // chunk 1 was selected before.
            Assert.Equal(new[] { "Chunk # 0" }, Chooser(seats).Items.Cast<string>());
            Assert.Equal(new[] { "30", "3.5" }, Editors(seats).Take(2).Select(Shown));
            form.Close();
            map.Close();
        }

        [Fact]
        public void ScreenShotItem_WritesAJpegOfTheEditors()
        {
            Form form;
            MetaView view = ShowView(out form);
            Map map = TestMap.Open(WriteMap());
            view.LoadNewTag(ReadTag(map, 1, PluginTag()));
            Application.DoEvents();
            MetaEditorPanel panel = Find<MetaEditorPanel>(view).First();
            string file = TestMap.TempFolder() + "shot.jpg";
            using (Dialogs dialogs = new Dialogs())
            {
                // The queued name is where the screenshot is expected to be written.
                dialogs.FileNames.Enqueue(file);
                // The panel's first context-menu item takes the screenshot.
                panel.ContextMenuStrip.Items[0].PerformClick();
            }
            byte[] bytes = File.ReadAllBytes(file);
            // FF D8 is the JPEG start-of-image marker.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, bytes.Take(2));
            using (Image image = Image.FromFile(file))
                Assert.Equal(panel.Size, image.Size);
            form.Close();
            map.Close();
        }
    }
}
