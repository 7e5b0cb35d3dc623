/*
 * Shows a list of records as one editable block: a header with an expand button, a picker listing
 * each record by index and a name label, above a panel of inputs built by reflection from a
 * record's public instance fields. Picking a record saves the inputs into the record shown before
 * it, then either builds the inputs or reloads their values from the new record. Save and
 * LoadChunk pair each input with its field by exact control class and by ReturnName equalling the
 * field name. Fields holding an H3Reflexive list get a nested Reflexive, so saving and reloading
 * recurse through it. ReturnValue saves the shown record and returns the list, and expanding or
 * collapsing refits each enclosing Reflexive up to the editor panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Halo3Map.Data;
using System.Collections;
using Halo3Map.Map;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Both constructors run InitializeComponent before touching label1 or cmbChunkSelect, because
    /// those fields are null until it has run.
    /// </summary>
    public class Reflexive : UserControl
    {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Holds the field inputs. Save and LoadChunk scan only its direct children, and the picker
        /// handler reads an empty panel2 as "inputs not built yet".
        /// </summary>
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Its text is the state: "+" while collapsed and "-" while expanded, as read by the click
        /// handler.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX btnExpandContract;
        /// <summary>
        /// Item i labels list[i], so SelectedIndex is used directly as a record index.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ComboBoxEx cmbChunkSelect;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The records being edited, each read and written through reflection; ReturnValue returns
        /// this same object.
        /// </summary>
        public System.Collections.IList list;
        /// <summary>
        /// Passed on to the StringID and Ident inputs and to every nested Reflexive.
        /// </summary>
        public Map map;
        // The record of list whose values the inputs hold, or -1 when they hold none of its.
        int shownChunk = -1;

        /// <summary>
        /// Disposes the designer container, if there is one, before the base class disposes the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 37-pixel header docked to the top, holding the expand button, the picker and
        /// the name label, with panel2 filling the rest. The control starts 45 pixels high with an
        /// empty panel2, so at first only the header shows.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnExpandContract = new DevComponents.DotNetBar.ButtonX();
            this.cmbChunkSelect = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnExpandContract);
            this.panel1.Controls.Add(this.cmbChunkSelect);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(370, 37);
            this.panel1.TabIndex = 0;
            // 
            // btnExpandContract
            // 
            this.btnExpandContract.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnExpandContract.Location = new System.Drawing.Point(3, 6);
            this.btnExpandContract.Name = "btnExpandContract";
            this.btnExpandContract.Size = new System.Drawing.Size(32, 23);
            this.btnExpandContract.TabIndex = 3;
            this.btnExpandContract.Text = "+";
            this.btnExpandContract.Click += new System.EventHandler(this.btnExpandContract_Click_1);
            // 
            // cmbChunkSelect
            // 
            this.cmbChunkSelect.DisplayMember = "Text";
            this.cmbChunkSelect.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbChunkSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbChunkSelect.FormattingEnabled = true;
            this.cmbChunkSelect.Location = new System.Drawing.Point(41, 8);
            this.cmbChunkSelect.Name = "cmbChunkSelect";
            this.cmbChunkSelect.Size = new System.Drawing.Size(242, 21);
            this.cmbChunkSelect.TabIndex = 2;
            this.cmbChunkSelect.SelectedIndexChanged += new System.EventHandler(this.cmbChunkSelect_SelectedIndexChanged_1);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(289, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 37);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(370, 8);
            this.panel2.TabIndex = 1;
            // 
            // Reflexive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "Reflexive";
            this.Size = new System.Drawing.Size(370, 45);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// map is set before InitializeComponent and list after it. No record is selected here, so
        /// panel2 stays empty until the user picks one. For example, a three-record list gives the
        /// items "Chunk # 0", "Chunk # 1" and "Chunk # 2".
        /// </summary>
        public Reflexive(System.Collections.IList l, string name, Map Map)
        {
            map = Map;
            InitializeComponent();
            list = l;
            label1.Text = name;
            for (int i = 0; i < l.Count; i++)
                cmbChunkSelect.Items.Add("Chunk # " + i);
        }

        /// <summary>
        /// A named placeholder that is disabled and has a null list and an empty picker.
        /// </summary>
        public Reflexive(string name)
        {
            InitializeComponent();
            this.label1.Text = name;
            this.Enabled = false;
        }

        /// <summary>
        /// Swaps in a new list, such as when the enclosing record changes, and rebuilds the picker
        /// with one item per record.
        /// </summary>
        public void Reload(System.Collections.IList l)
        {
            list = l;
            // Clearing shownChunk stops the next pick from saving the old inputs into a record of
            // the new list.
            shownChunk = -1;
            // Read before the items are cleared, so it tells whether a record was showing under
            // the old list.
            int selected = this.cmbChunkSelect.SelectedIndex;
            this.cmbChunkSelect.Text = "";
            this.cmbChunkSelect.Items.Clear();
            for (int i = 0; i < l.Count; i++)
                cmbChunkSelect.Items.Add("Chunk # " + i);
            // The first record is picked only when one was showing before and the new list has
            // records. Otherwise the picker stays empty and the inputs keep their old values.
            if (selected != -1 && l.Count > 0)
            {
                this.Enabled = true;
                // This fires the picker handler, which reloads record 0 into the existing inputs
                // without saving, since shownChunk is -1.
                cmbChunkSelect.SelectedIndex = 0;
            }
        }

        private void cmbChunkSelect_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // The first pick builds the inputs. Later picks reuse them and only reload values, so
            // every record in list is expected to have the same public fields. The record on screen
            // is saved first, so its edits are kept.
            if (shownChunk != -1)
                Save(shownChunk);
            // If a record type yields no supported fields, panel2 stays empty and each pick calls
            // LoadControls again.
            if (panel2.Controls.Count == 0)
                LoadControls(cmbChunkSelect.SelectedIndex);
            else
                LoadChunk(cmbChunkSelect.SelectedIndex);
            // Remembered so that the next pick, or a later Save, knows which record the inputs
            // hold.
            shownChunk = cmbChunkSelect.SelectedIndex;
        }

        /// <summary>
        /// Builds one input per supported field of list[chunk], labelled with the field name, which
        /// Save and LoadChunk later match on.
        /// </summary>
        public void LoadControls(int chunk)
        {
            panel2.Controls.Clear();

            // Only public instance fields are read, so properties and static fields get no input.
            System.Reflection.FieldInfo[] fields = list[chunk].GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (System.Reflection.FieldInfo f in fields)
            {

                // This byte test stands alone, and the char test below starts a new if/else chain.
                // A byte field matches nothing in that chain, so it still gets exactly one input.
                if (f.FieldType == typeof(byte))
                {
                    MetaEditor.Controls.Byte c = new Byte((byte)f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    // Each input is docked to the top and then brought to the front, which keeps
                    // fields in GetFields order. Adding A, B and C leaves the collection as [C, B,
                    // A], and docking from the back places A at the top, then B, then C.
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }
                if (f.FieldType == typeof(char))
                {
                    MetaEditor.Controls.String c = new MetaEditor.Controls.String((char)f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }
                else if (f.FieldType == typeof(Int16))
                {
                    MetaEditor.Controls.Short c = new MetaEditor.Controls.Short((Int16)f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }
                else if (f.FieldType == typeof(UInt16))
                {
                    // UInt16 fields share the Short input. Save later passes that input's value to
                    // FieldInfo.SetValue, which throws unless the value fits the field's type.
                    MetaEditor.Controls.Short c = new MetaEditor.Controls.Short((UInt16)f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }
                else if (f.FieldType == typeof(Int32))
                {
                    MetaEditor.Controls.Int c = new MetaEditor.Controls.Int((Int32)f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }
                else if (f.FieldType == typeof(UInt32))
                {
                    MetaEditor.Controls.Int c = new MetaEditor.Controls.Int((UInt32)f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }
                else if (f.FieldType == typeof(Int64))
                {
                    MetaEditor.Controls.Int c = new MetaEditor.Controls.Int((Int64)f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }
                else if (f.FieldType == typeof(UInt64))
                {
                    MetaEditor.Controls.Int c = new MetaEditor.Controls.Int((UInt64)f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }
                else if (f.FieldType == typeof(Double))
                {
                    // Double and Single fields both use the Float input, and LoadChunk picks the
                    // cast from the input's type member.
                    Float c = new Float((Double)f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }
                else if (f.FieldType == typeof(Single))
                {
                    Float c = new Float((Single)f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }

                else if (f.FieldType.IsEnum)
                {
                    // The boxed enum is unboxed straight to its underlying type, which the runtime
                    // allows, and passed in with the enum's member names. Only enums over byte,
                    // Int16, Int32 or Int64 get an input.
                    System.Type t = System.Enum.GetUnderlyingType(f.FieldType);

                    if (t == typeof(byte))
                    {
                        MetaEditor.Controls.Enum c = new MetaEditor.Controls.Enum((byte)f.GetValue(list[chunk]), System.Enum.GetNames(f.FieldType), f.Name);
                        c.Dock = DockStyle.Top;
                        panel2.Controls.Add(c);
                        panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                    }
                    else if (t == typeof(Int16))
                    {
                        MetaEditor.Controls.Enum c = new MetaEditor.Controls.Enum((Int16)f.GetValue(list[chunk]), System.Enum.GetNames(f.FieldType), f.Name);
                        c.Dock = DockStyle.Top;
                        panel2.Controls.Add(c);
                        panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                    }
                    else if (t == typeof(Int32))
                    {
                        MetaEditor.Controls.Enum c = new MetaEditor.Controls.Enum((Int32)f.GetValue(list[chunk]), System.Enum.GetNames(f.FieldType), f.Name);
                        c.Dock = DockStyle.Top;
                        panel2.Controls.Add(c);
                        panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                    }
                    else if (t == typeof(Int64))
                    {
                        MetaEditor.Controls.Enum c = new MetaEditor.Controls.Enum((Int64)f.GetValue(list[chunk]), System.Enum.GetNames(f.FieldType), f.Name);
                        c.Dock = DockStyle.Top;
                        panel2.Controls.Add(c);
                        panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                    }
                }

                // A second chain covers char[], string, StringID, TagReference and H3Reflexive<>.
                // A field type that matches neither chain gets no input, and Save and LoadChunk
                // then leave that field alone.
                if (f.FieldType == typeof(char[]))
                {
                    MetaEditor.Controls.String c = new MetaEditor.Controls.String((char[])f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }
                else if (f.FieldType == typeof(string))
                {
                    MetaEditor.Controls.String c = new MetaEditor.Controls.String((string)f.GetValue(list[chunk]), f.Name);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }

                else if (f.FieldType == typeof(Halo3Map.Data.StringID))
                {
                    Halo3Map.Data.StringID stringId = (Halo3Map.Data.StringID)f.GetValue(list[chunk]);

                    // The StringID input gets only the Index of the value, plus map.
                    MetaEditor.Controls.StringID c = new MetaEditor.Controls.StringID(stringId.Index, f.Name, map);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }
                else if (f.FieldType == typeof(TagReference))
                {
                    Halo3Map.Data.TagReference reference = (TagReference)f.GetValue(list[chunk]);

                    // The Ident input gets only the Ident of the reference, plus map.
                    MetaEditor.Controls.Ident c = new MetaEditor.Controls.Ident(reference.Ident, f.Name, map);
                    c.Dock = DockStyle.Top;
                    panel2.Controls.Add(c);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();

                }
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(H3Reflexive<>))
                {
                    // The nested Reflexive keeps this same list object as its list, and its picker
                    // starts empty, so its inputs are built only when a record is picked in it.
                    IList records = (IList)f.GetValue(list[chunk]);

                    MetaEditor.Controls.Reflexive nested = new MetaEditor.Controls.Reflexive(records, f.Name, map);
                    nested.Dock = DockStyle.Top;
                    panel2.Controls.Add(nested);
                    panel2.Controls[panel2.Controls.Count - 1].BringToFront();
                }


            }


        }

        /// <summary>
        /// Loads record chunk's values into the inputs that already exist, without rebuilding them.
        /// For each field it scans every input for the same class and name, so fields without an
        /// input and inputs without a field are skipped. A nested Reflexive receives the new
        /// record's list through Reload.
        /// </summary>
        public void LoadChunk(int chunk)
        {
            System.Reflection.FieldInfo[] fields = list[chunk].GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (System.Reflection.FieldInfo f in fields)
            {
                foreach (Control c in panel2.Controls)
                {
                    if (c.GetType() == typeof(Byte) && ((MetaEditor.Controls.Byte)c).ReturnName() == f.Name)
                        ((MetaEditor.Controls.Byte)c).Reload((byte)f.GetValue(list[chunk]));
                    else if (c.GetType() == typeof(Short) && ((Short)c).ReturnName() == f.Name)
                    {
                        // The cast follows the type stored in the input, so a record whose field
                        // has a different type would throw when unboxed.
                        if (((Short)c).type == typeof(Int16))
                            ((Short)c).Reload((Int16)f.GetValue(list[chunk]));
                        else if (((Short)c).type == typeof(UInt16))
                            ((Short)c).Reload((UInt16)f.GetValue(list[chunk]));
                    }
                    else if (c.GetType() == typeof(Int) && ((Int)c).ReturnName() == f.Name)
                    {
                        if (((Int)c).type == typeof(Int32))
                            ((Int)c).Reload((Int32)f.GetValue(list[chunk]));
                        else if (((Int)c).type == typeof(UInt32))
                            ((Int)c).Reload((UInt32)f.GetValue(list[chunk]));
                        else if (((Int)c).type == typeof(Int64))
                            ((Int)c).Reload((Int64)f.GetValue(list[chunk]));
                        else if (((Int)c).type == typeof(UInt64))
                            ((Int)c).Reload((UInt64)f.GetValue(list[chunk]));
                    }
                    else if (c.GetType() == typeof(Float) && ((Float)c).ReturnName() == f.Name)
                    {
                        if (((Float)c).type == typeof(Single))
                            ((Float)c).Reload((Single)f.GetValue(list[chunk]));
                        else if (((Float)c).type == typeof(Double))
                            ((Float)c).Reload((Double)f.GetValue(list[chunk]));
                    }
                    else if (c.GetType() == typeof(Enum) && ((Enum)c).ReturnName() == f.Name)
                    {
                        // The enum names are read again from this record's field type and passed
                        // along with the value.
                        if (((Enum)c).type == typeof(byte))
                            ((Enum)c).Reload((System.Byte)f.GetValue(list[chunk]), System.Enum.GetNames(f.FieldType));
                        else if (((Enum)c).type == typeof(Int16))
                            ((Enum)c).Reload((Int16)f.GetValue(list[chunk]), System.Enum.GetNames(f.FieldType));
                        else if (((Enum)c).type == typeof(Int32))
                            ((Enum)c).Reload((Int32)f.GetValue(list[chunk]), System.Enum.GetNames(f.FieldType));
                        else if (((Enum)c).type == typeof(Int64))
                            ((Enum)c).Reload((Int64)f.GetValue(list[chunk]), System.Enum.GetNames(f.FieldType));
                    }
                    else if (c.GetType() == typeof(String) && ((String)c).ReturnName() == f.Name)
                    {
                        // One String input class serves three field shapes, and its type member
                        // chooses the Reload overload.
                        if (((String)c).type == typeof(string))
                            ((String)c).Reload((string)f.GetValue(list[chunk]));
                        else if (((String)c).type == typeof(char))
                            ((String)c).Reload((char)f.GetValue(list[chunk]));
                        else if (((String)c).type == typeof(char[]))
                            ((String)c).Reload((char[])f.GetValue(list[chunk]));
                    }
                    else if (c.GetType() == typeof(Ident) && ((Ident)c).ReturnName() == f.Name)
                    {
                        ((Ident)c).Reload(((TagReference)f.GetValue(list[chunk])).Ident);
                    }
                    else if (c.GetType() == typeof(StringID) && ((StringID)c).ReturnName() == f.Name)
                        ((StringID)c).Reload(((Halo3Map.Data.StringID)f.GetValue(list[chunk])).Index);
                    else if (c.GetType() == typeof(Reflexive) && ((Reflexive)c).ReturnName() == f.Name)
                    {
                        ((Reflexive)c).Reload((IList)f.GetValue(list[chunk]));
                    }
                }
            }
        }

        /// <summary>
        /// The parent Reflexive compares this with field names, so a name with spaces, such as "my
        /// list", matches a field called my_list.
        /// </summary>
        public string ReturnName()
        {
            return label1.Text.Replace(' ', '_');
        }

        /// <summary>
        /// Only the record on screen needs saving here, because the picker handler already saved
        /// each earlier record when the user moved away from it.
        /// </summary>
        public IList ReturnValue()
        {
            if (this.cmbChunkSelect.SelectedIndex != -1)
            {
                Save(cmbChunkSelect.SelectedIndex);
            }
            // This is the same object that was passed in or given to Reload, not a copy.
            return list;
        }

        /// <summary>
        /// Writes the inputs back into list[chunk], pairing them with fields as LoadChunk does,
        /// through FieldInfo.SetValue. For a nested Reflexive, its ReturnValue first saves its own
        /// shown record, and its list is then set on the field, so saving recurses down the tree.
        /// </summary>
        private void Save(int chunk)
        {
            System.Reflection.FieldInfo[] fields = list[chunk].GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (System.Reflection.FieldInfo f in fields)
            {
                foreach (Control c in panel2.Controls)
                {
                    if (c.GetType() == typeof(Byte) && ((MetaEditor.Controls.Byte)c).ReturnName() == f.Name)
                        f.SetValue(list[chunk], ((MetaEditor.Controls.Byte)c).ReturnValue());
                    else if (c.GetType() == typeof(Short) && ((Short)c).ReturnName() == f.Name)
                        f.SetValue(list[chunk], ((Short)c).ReturnValue());
                    else if (c.GetType() == typeof(Int) && ((Int)c).ReturnName() == f.Name)
                        f.SetValue(list[chunk], ((Int)c).ReturnValue());
                    else if (c.GetType() == typeof(Float) && ((Float)c).ReturnName() == f.Name)
                        f.SetValue(list[chunk], ((Float)c).ReturnValue());
                    else if (c.GetType() == typeof(Enum) && ((Enum)c).ReturnName() == f.Name)
                    {
                        // The underlying type stored in the input picks the Return method of the
                        // matching width; for example, an enum over Int16 is written from
                        // ReturnShortValue.
                        if (((Enum)c).type == typeof(byte))
                            f.SetValue(list[chunk], ((Enum)c).ReturnByteValue());
                        if (((Enum)c).type == typeof(Int16))
                            f.SetValue(list[chunk], ((Enum)c).ReturnShortValue());
                        if (((Enum)c).type == typeof(Int32))
                            f.SetValue(list[chunk], ((Enum)c).ReturnIntValue());
                        if (((Enum)c).type == typeof(Int64))
                            f.SetValue(list[chunk], ((Enum)c).ReturnLongValue());

                    }
                    else if (c.GetType() == typeof(String) && ((String)c).ReturnName() == f.Name)
                    {
                        // The value is read back in the same shape the field holds: a string, a
                        // single char or a char array.
                        if (((String)c).type == typeof(string))
                            f.SetValue(list[chunk], ((String)c).ReturnStringValue());
                        else if (((String)c).type == typeof(char))
                            f.SetValue(list[chunk], ((String)c).ReturnCharValue());
                        else if (((String)c).type == typeof(char[]))
                            f.SetValue(list[chunk], ((String)c).ReturnCharArrayValue());
                    }
                    else if (c.GetType() == typeof(Ident) && ((Ident)c).ReturnName() == f.Name)
                        f.SetValue(list[chunk], ((Ident)c).ReturnValue());
                    else if (c.GetType() == typeof(Reflexive) && ((Reflexive)c).ReturnName() == f.Name)
                        f.SetValue(list[chunk], ((Reflexive)c).ReturnValue());
                }
            }
        }

        /// <summary>
        /// Expanding sets the height to PreferredSize, which includes panel2's inputs. Collapsing
        /// sets a fixed 41 pixels (20 + 21), a little less than the 45 the control starts at.
        /// </summary>
        private void btnExpandContract_Click_1(object sender, EventArgs e)
        {
            if (this.btnExpandContract.Text == "+")
            {
                this.btnExpandContract.Text = "-";
                this.Height = this.PreferredSize.Height;
            }
            else if (this.btnExpandContract.Text == "-")
            {
                this.btnExpandContract.Text = "+";
                this.Height = 20 + 21;
            }

            // Passing false keeps the height just set and only makes the enclosing controls refit
            // around it.
            RecursiveResize(false);
        }

        /// <summary>
        /// Walks up the nesting. With expand true, this control first refits to PreferredSize. A
        /// Panel parent is taken to be panel2 of an enclosing Reflexive, which refits and goes on
        /// upward. A RibbonClientPanel parent ends the walk by running the resize handler of the
        /// MetaEditorPanel above it, and any other parent just ends it. For example, a Reflexive
        /// two levels deep refits its parent, then the outer Reflexive, then the editor panel.
        /// </summary>
        public void RecursiveResize(bool expand)
        {
            if (expand)
                this.Height = this.PreferredSize.Height;

            // The control must have a parent when this runs.
            Type t = this.Parent.GetType();
            if (t == typeof(System.Windows.Forms.Panel))
            {
                (this.Parent.Parent as Reflexive).RecursiveResize(true);
            }
            else if (t == typeof(DevComponents.DotNetBar.Ribbon.RibbonClientPanel))
            {
                (this.Parent.Parent as MetaEditorPanel).MetaEditorPanel_Resize(null, EventArgs.Empty);
            }
        }
    }
}
