/*
 * Shows the public instance fields of a loaded tag as a column of typed editor controls, refreshes
 * them, and writes edited values back into the tag. LoadNewTag updates the header labels. When the
 * tag type differs from lastTagType it rebuilds the controls through LoadControls; when it
 * matches, it refreshes them in place through ReloadValues. ReloadValues and Save pair each
 * control with a field by its exact runtime control type and by comparing ReturnName() with
 * Field.Name. The Save button copies control values into the tag by reflection and then serializes
 * the tag to the map's output stream. The fields array is shared state: LoadControls and
 * ReloadValues fill it, and Save only reads it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Halo3Map.Data;
using System.Reflection;
using MetaEditor.Controls;
using Enum = System.Enum;
using StringID = Halo3Map.Data.StringID;
namespace MetaEditor
{
    /// <summary>
    /// User control with a header holding a Save button and plugin, version and author labels. The
    /// editor panel below it holds one generated control per supported field, and its context menu
    /// offers a screenshot of that panel.
    /// </summary>
    public class MetaView : UserControl
    {
        private Label lblPluginType;
        private Label lblVersion;
        private Label lblAuthor;
        private Panel panel3;
        private ContextMenuStrip contextMenuStrip1;
        private System.ComponentModel.IContainer components = null;
        private ToolStripMenuItem screenShotMetaEditorToolStripMenuItem;
        private DevComponents.DotNetBar.ControlContainerItem controlContainerItem2;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel1;
        /// <summary>
        /// Holds the TagType of the last non-null tag passed to LoadNewTag. Comparing it with the
        /// next tag's type decides whether the existing controls can be reused or must be rebuilt.
        /// </summary>
        public string lastTagType = "";
        private DevComponents.DotNetBar.ButtonItem buttonItem1;
        private DevComponents.DotNetBar.ButtonX btnSave;
        private MetaEditorPanel metaEditorPanel1;
        /// <summary>
        /// The tag being edited. LoadControls, ReloadValues and the Save button do nothing while it
        /// is null; Save itself does not check it.
        /// </summary>
        public H3Tag tag;

        /// <summary>
        /// Reflected public instance fields of the current tag. Save walks this array, so
        /// LoadControls or ReloadValues must have filled it for the same tag first.
        /// </summary>
        public FieldInfo[] fields;

        

        public MetaView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Entry point for showing a tag. A null tag only resets the labels to their bare captions;
        /// the editor panel, the fields array and lastTagType keep whatever the previous tag left
        /// there.
        /// </summary>
        public void LoadNewTag(H3Tag Tag)
        {
            tag = Tag;
            if (tag != null)
            {
                lblPluginType.Text = "CS Plugin - " + tag.TagType;
                lblVersion.Text = "Version: " + tag.Version;
                lblAuthor.Text = "Author: " + tag.Author;
            }
            else
            {
                lblPluginType.Text = "CS Plugin -";
                lblVersion.Text = "Version:";
                lblAuthor.Text = "Author:";
            }
            if (tag != null)
            {
                // Tags of the same type expose the same set of public fields, so the existing
                // controls can take new values. Any other type needs a fresh set of controls.
                if(lastTagType == tag.TagType)
                    ReloadValues();
                else
                {
                    // The view is hidden while the panel is cleared and refilled, then shown again
                    // once every control has been added.
                    Hide();
                    LoadControls();
                    Show();
                }
                // Recorded after either path, so the next call compares against the tag now shown.
                lastTagType = tag.TagType;
            }
        }

        /// <summary>
        /// Loads all controls into the MetaEditor based on public fields
        /// </summary>
        public void LoadControls()
        {
            // Clearing happens before the null check, so calling this with no tag leaves an empty
            // panel.
            metaEditorPanel1.ClearControls();
            if (tag == null) return;
            // Only public instance fields are reflected; private fields, properties and static
            // fields get no editor.
            fields = tag.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            // Each field type maps to one control class, and the label is the field name with
            // underscores turned into spaces, e.g. Max_Count becomes "Max Count". A field whose
            // type matches no branch, such as bool, gets no control, so ReloadValues and Save also
            // leave it untouched.
            foreach (FieldInfo Field in fields)
            {
                // This byte test stands alone rather than starting the chain below. A byte field
                // still matches none of the later tests, so it produces exactly one control.
                if (Field.FieldType == typeof(byte))
                {
                    Controls.Byte TempnumericByte = new MetaEditor.Controls.Byte((byte)Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempnumericByte.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempnumericByte);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                if (Field.FieldType == typeof(char))
                {
                    MetaEditor.Controls.String TempString = new MetaEditor.Controls.String((char)Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempString.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempString);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType == typeof(short))
                {
                    // Signed and unsigned 16-bit fields share the Short control; ReloadValues
                    // reads the control's type member to pick the matching unboxing cast.
                    MetaEditor.Controls.Short TempnumericShort = new Short((short)Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempnumericShort.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempnumericShort);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType == typeof(ushort))
                {
                    MetaEditor.Controls.Short TempnumericShort = new Short((ushort)Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempnumericShort.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempnumericShort);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType == typeof(int))
                {
                    // The Int control serves int, uint, long and ulong fields. Its type member
                    // later tells ReloadValues which of the four casts to apply to the boxed field
                    // value.
                    Int TempnumericInt = new Int((int)Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempnumericInt.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempnumericInt);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType == typeof(uint))
                {
                    Int TempnumericInt = new Int((uint)Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempnumericInt.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempnumericInt);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType == typeof(long))
                {
                    Int TempnumericInt = new Int((long)Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempnumericInt.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempnumericInt);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType == typeof(ulong))
                {
                    Int TempnumericInt = new Int((ulong)Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempnumericInt.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempnumericInt);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType == typeof(double))
                {
                    // The Float control takes both double and float fields; ReloadValues chooses
                    // the cast by the control's type member.
                    MetaEditor.Controls.Float TempnumericFloat = new MetaEditor.Controls.Float((double)Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempnumericFloat.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempnumericFloat);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType == typeof(float))
                {
                    MetaEditor.Controls.Float TempnumericFloat = new MetaEditor.Controls.Float((float)Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempnumericFloat.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempnumericFloat);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType.IsEnum)
                {
                    // GetValue returns the enum boxed, and the CLR lets a boxed enum be unboxed as
                    // its underlying integral type. That is why each branch casts to byte, short,
                    // int or long. Enums based on sbyte, ushort, uint or ulong match no branch and
                    // get no control.
                    Type Underlying = Enum.GetUnderlyingType(Field.FieldType);

                    if (Underlying == typeof(byte))
                    {
                        // The control receives the raw numeric value together with the enum's
                        // member names from Enum.GetNames.
                        Controls.Enum TempnumericEnum = new MetaEditor.Controls.Enum((byte)Field.GetValue(tag), Enum.GetNames(Field.FieldType), Field.Name.Replace('_', ' '));
                        TempnumericEnum.Dock = DockStyle.Top;
                        metaEditorPanel1.PanelControls.Add(TempnumericEnum);
                        metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                    }
                    else if (Underlying == typeof(short))
                    {
                        Controls.Enum TempnumericEnum = new MetaEditor.Controls.Enum((short)Field.GetValue(tag), Enum.GetNames(Field.FieldType), Field.Name.Replace('_', ' '));
                        TempnumericEnum.Dock = DockStyle.Top;
                        metaEditorPanel1.PanelControls.Add(TempnumericEnum);
                        metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                    }
                    else if (Underlying == typeof(int))
                    {
                        Controls.Enum TempnumericEnum = new MetaEditor.Controls.Enum((int)Field.GetValue(tag), Enum.GetNames(Field.FieldType), Field.Name.Replace('_', ' '));
                        TempnumericEnum.Dock = DockStyle.Top;
                        metaEditorPanel1.PanelControls.Add(TempnumericEnum);
                        metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                    }
                    else if (Underlying == typeof(long))
                    {
                        Controls.Enum TempnumericEnum = new MetaEditor.Controls.Enum((long)Field.GetValue(tag), Enum.GetNames(Field.FieldType), Field.Name.Replace('_', ' '));
                        TempnumericEnum.Dock = DockStyle.Top;
                        metaEditorPanel1.PanelControls.Add(TempnumericEnum);
                        metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                    }
                }
                else if (Field.FieldType == typeof(char[]))
                {
                    // char, char[] and string fields all use the String control; its type member
                    // later selects the matching Reload and Return method.
                    Controls.String TempString = new MetaEditor.Controls.String((char[])Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempString.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempString);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType == typeof(byte[]))
                {

                }
                else if (Field.FieldType == typeof(string))
                {
                    MetaEditor.Controls.String TempString = new MetaEditor.Controls.String((string)Field.GetValue(tag), Field.Name.Replace('_', ' '));
                    TempString.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(TempString);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType == typeof(StringID))
                {
                    // Only the index of the StringID is handed to the control, along with the
                    // tag's map.
                    StringID id = (StringID)Field.GetValue(tag);
                    Controls.StringID stringid = new Controls.StringID(id.Index,Field.Name.Replace('_', ' '), tag.Map);
                    stringid.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(stringid);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType == typeof(TagReference))
                {
                    TagReference reference = (TagReference)Field.GetValue(tag);
                    // Only the Ident of the TagReference goes to the control, together with the
                    // tag's map.
                    Controls.Ident ident = new Controls.Ident(reference.Ident,Field.Name.Replace('_', ' '), tag.Map);
                    ident.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(ident);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                }
                else if (Field.FieldType.IsGenericType && Field.FieldType.GetGenericTypeDefinition() == typeof(H3Reflexive<>))
                {
                    // The reflexive is read through the non-generic IList, so one path handles
                    // H3Reflexive<T> for any element type T.
                    System.Collections.IList list = (System.Collections.IList)Field.GetValue(tag);
                    // A non-empty list builds the control from the list and the map. An empty one
                    // uses the name-only constructor, which receives neither.
                    if(list.Count != 0){
                    Controls.Reflexive reflexive = new Controls.Reflexive(list,Field.Name.Replace('_',' '), tag.Map);
                    reflexive.Dock = DockStyle.Top;
                    metaEditorPanel1.PanelControls.Add(reflexive);
                    metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                    }
                    else{
                       Controls.Reflexive reflexive = new Controls.Reflexive(Field.Name.Replace('_',' '));
                       reflexive.Dock = DockStyle.Top;
                       metaEditorPanel1.PanelControls.Add(reflexive);
                       metaEditorPanel1.PanelControls[metaEditorPanel1.PanelControls.Count - 1].BringToFront();
                    }
                }
            }

            // The panel's resize handler is called directly, with null sender and args, so the new
            // controls are laid out without waiting for an actual resize.
            metaEditorPanel1.MetaEditorPanel_Resize(null, null);
        }

        /// <summary>
        /// Refreshes existing controls from the current tag without recreating them. For each field
        /// it scans every control, so the work grows with fields times controls. A control pairs
        /// with a field only when its exact type matches and ReturnName() equals Field.Name;
        /// controls that pair with nothing keep their old values.
        /// </summary>
        public void ReloadValues()
        {
            if (tag == null) return;
            // Re-reading the fields here also refreshes the array that Save later walks.
            fields = tag.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (FieldInfo Field in fields)
            {
                foreach (Control control in metaEditorPanel1.PanelControls)
                {
                    if (control.GetType() == typeof(Controls.Byte) && ((Controls.Byte)control).ReturnName() == Field.Name)
                        ((Controls.Byte)control).Reload((byte)Field.GetValue(tag));
                    else if (control.GetType() == typeof(Controls.Short) && ((Controls.Short)control).ReturnName() == Field.Name)
                    {
                        // The control's type member records which field type it was built from.
                        // The boxed value must be unboxed with exactly that type, because unboxing
                        // a ushort as short throws InvalidCastException.
                        if (((Controls.Short)control).type == typeof(short))
                            ((Controls.Short)control).Reload((short)Field.GetValue(tag));
                        else if (((Controls.Short)control).type == typeof(ushort))
                            ((Controls.Short)control).Reload((ushort)Field.GetValue(tag));
                    }
                    else if (control.GetType() == typeof(Controls.Int) && ((Controls.Int)control).ReturnName() == Field.Name)
                    {
                        if (((Controls.Int)control).type == typeof(int))
                            ((Controls.Int)control).Reload((int)Field.GetValue(tag));
                        else if (((Controls.Int)control).type == typeof(uint))
                            ((Controls.Int)control).Reload((uint)Field.GetValue(tag));
                        else if (((Controls.Int)control).type == typeof(long))
                            ((Controls.Int)control).Reload((long)Field.GetValue(tag));
                        else if (((Controls.Int)control).type == typeof(ulong))
                            ((Controls.Int)control).Reload((ulong)Field.GetValue(tag));
                    }
                    else if (control.GetType() == typeof(Controls.Float) && ((Controls.Float)control).ReturnName() == Field.Name)
                    {
                        if (((Controls.Float)control).type == typeof(float))
                            ((Controls.Float)control).Reload((float)Field.GetValue(tag));
                        else if (((Controls.Float)control).type == typeof(double))
                            ((Controls.Float)control).Reload((double)Field.GetValue(tag));
                    }
                    else if (control.GetType() == typeof(Controls.Enum) && ((Controls.Enum)control).ReturnName() == Field.Name)
                    {
                        // The enum value is unboxed as the underlying type stored on the control,
                        // and the member names are re-read from the field's enum type.
                        if (((Controls.Enum)control).type == typeof(byte))
                            ((Controls.Enum)control).Reload((byte)Field.GetValue(tag), Enum.GetNames(Field.FieldType));
                        else if (((Controls.Enum)control).type == typeof(short))
                            ((Controls.Enum)control).Reload((short)Field.GetValue(tag), Enum.GetNames(Field.FieldType));
                        else if (((Controls.Enum)control).type == typeof(int))
                            ((Controls.Enum)control).Reload((int)Field.GetValue(tag), Enum.GetNames(Field.FieldType));
                        else if (((Controls.Enum)control).type == typeof(long))
                            ((Controls.Enum)control).Reload((long)Field.GetValue(tag), Enum.GetNames(Field.FieldType));

                    }
                    else if (control.GetType() == typeof(Controls.String) && ((Controls.String)control).ReturnName() == Field.Name)
                    {
                        // Chooses the cast for the three field kinds the String control was
                        // created for: string, char or char[].
                        if (((Controls.String)control).type == typeof(string))
                            ((Controls.String)control).Reload((string)Field.GetValue(tag));
                        else if (((Controls.String)control).type == typeof(char))
                            ((Controls.String)control).Reload((char)Field.GetValue(tag));
                        else if (((Controls.String)control).type == typeof(char[]))
                            ((Controls.String)control).Reload((char[])Field.GetValue(tag));
                    }
                    else if (control.GetType() == typeof(Controls.Ident) && ((Controls.Ident)control).ReturnName() == Field.Name)
                    {
                        ((Controls.Ident)control).Reload(((TagReference)Field.GetValue(tag)).Ident);
                    }
                    else if (control.GetType() == typeof(Controls.StringID) && ((Controls.StringID)control).ReturnName() == Field.Name)
                        ((Controls.StringID)control).Reload(((StringID)Field.GetValue(tag)).Index);
                    else if (control.GetType() == typeof(Controls.Reflexive) && ((Controls.Reflexive)control).ReturnName() == Field.Name)
                    {
                        ((Controls.Reflexive)control).Reload((System.Collections.IList)Field.GetValue(tag));
                    }
                }
            }
        }

        /// <summary>
        /// The order matters here: Save copies the edited values into the tag's fields first, then
        /// Write serializes the tag to the map's output stream. The success box appears only if
        /// Write returns without throwing.
        /// </summary>
        private void btnSave_Click_1(object sender, EventArgs e)
        {
            // Nothing is loaded, so there is nothing to write.
            if (tag == null) return;
            Save();
            tag.Write(tag.Map.IO.Out);
            MessageBox.Show("Success", "Done");
        }

        /// <summary>
        /// Copies each control's value back into its field by the same type-and-name pairing used
        /// in ReloadValues. FieldInfo.SetValue throws if the returned object cannot be assigned to
        /// the field's type. There is no StringID branch, so StringID fields keep their existing
        /// values.
        /// </summary>
        public void Save()
        {
            // Relies on fields already having been filled. The method reads neither tag nor fields
            // for null itself.
            foreach (FieldInfo Field in fields)
            {
                foreach (Control control in metaEditorPanel1.PanelControls)
                {
                    if (control.GetType() == typeof(Controls.Byte) && ((Controls.Byte)control).ReturnName() == Field.Name)
                    {
                        Field.SetValue(tag, ((Controls.Byte)control).ReturnValue());
                    }
                    else if (control.GetType() == typeof(Controls.Short) && ((Controls.Short)control).ReturnName() == Field.Name)
                    {
                        // The Short control returns a single object whatever its type member
                        // holds, so unlike ReloadValues no cast is chosen here.
                        Field.SetValue(tag, ((Controls.Short)control).ReturnValue());
                    }
                    else if (control.GetType() == typeof(Controls.Int) && ((Controls.Int)control).ReturnName() == Field.Name)
                    {
                        Field.SetValue(tag, ((Controls.Int)control).ReturnValue());
                    }
                    else if (control.GetType() == typeof(Controls.Float) && ((Controls.Float)control).ReturnName() == Field.Name)
                    {
                        Field.SetValue(tag, ((Controls.Float)control).ReturnValue());
                    }
                    else if (control.GetType() == typeof(Controls.Enum) && ((Controls.Enum)control).ReturnName() == Field.Name)
                    {
                        // The enum's underlying type picks which Return method supplies the value.
                        // The four tests are separate ifs, but a control holds only one type, so
                        // at most one of them runs.
                        if (((Controls.Enum)control).type == typeof(byte))
                        {
                            Field.SetValue(tag, ((Controls.Enum)control).ReturnByteValue());
                        }
                        if (((Controls.Enum)control).type == typeof(short))
                        {
                            Field.SetValue(tag, ((Controls.Enum)control).ReturnShortValue());
                        }
                        if (((Controls.Enum)control).type == typeof(int))
                        {
                            Field.SetValue(tag, ((Controls.Enum)control).ReturnIntValue());
                        }
                        if (((Controls.Enum)control).type == typeof(long))
                        {
                            Field.SetValue(tag, ((Controls.Enum)control).ReturnLongValue());
                        }
                    }
                    else if (control.GetType() == typeof(Controls.String) && ((Controls.String)control).ReturnName() == Field.Name)
                    {
                        // string, char and char[] fields each read back through their own Return
                        // method, matching the constructor that built the control.
                        if (((Controls.String)control).type == typeof(string))
                            Field.SetValue(tag, ((Controls.String)control).ReturnStringValue());
                        else if (((Controls.String)control).type == typeof(char))
                            Field.SetValue(tag, ((Controls.String)control).ReturnCharValue());
                        else if (((Controls.String)control).type == typeof(char[]))
                            Field.SetValue(tag, ((Controls.String)control).ReturnCharArrayValue());
                    }
                    else if (control.GetType() == typeof(Controls.Ident) && ((Controls.Ident)control).ReturnName() == Field.Name)
                    {
                        // The Ident control's returned value is assigned to the whole TagReference
                        // field, not only to its Ident part.
                        Field.SetValue(tag, ((Controls.Ident)control).ReturnValue());
                    }
                    else if (control.GetType() == typeof(Controls.Reflexive) && ((Controls.Reflexive)control).ReturnName() == Field.Name)
                    {
                        // The reflexive control's returned value replaces the whole list field on
                        // the tag.
                        Field.SetValue(tag, ((Controls.Reflexive)control).ReturnValue());
                    }
                }
            }
        }

        /// <summary>
        /// Saves a JPEG of the editor panel at its current on-screen width and height. Cancelling
        /// the dialog writes nothing, and the dialog is disposed in either case.
        /// </summary>
        private void screenShotMetaEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "JPEG Image (*.jpg)|*.jpg";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                Bitmap bmp = new Bitmap(metaEditorPanel1.Width, metaEditorPanel1.Height);
                // DrawToBitmap paints the panel into the bitmap through the full rectangle, which
                // has the same size as the panel.
                metaEditorPanel1.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                bmp.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                // The bitmap is disposed right after saving, so its memory is freed before the
                // dialog goes away.
                bmp.Dispose();
            }
            sfd.Dispose();
        }



        /// <summary>
        /// Disposes the designer's component container, which owns the context menu, and then lets
        /// the base class dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MetaView));
            this.lblPluginType = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblAuthor = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.expandablePanel1 = new DevComponents.DotNetBar.ExpandablePanel();
            this.btnSave = new DevComponents.DotNetBar.ButtonX();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.screenShotMetaEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.controlContainerItem2 = new DevComponents.DotNetBar.ControlContainerItem();
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.metaEditorPanel1 = new MetaEditorPanel();
            this.panel3.SuspendLayout();
            this.expandablePanel1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPluginType
            // 
            this.lblPluginType.AutoSize = true;
            this.lblPluginType.Location = new System.Drawing.Point(67, 36);
            this.lblPluginType.Name = "lblPluginType";
            this.lblPluginType.Size = new System.Drawing.Size(59, 13);
            this.lblPluginType.TabIndex = 1;
            this.lblPluginType.Text = "CS Plugin -";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(179, 36);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(45, 13);
            this.lblVersion.TabIndex = 2;
            this.lblVersion.Text = "Version:";
            // 
            // lblAuthor
            // 
            this.lblAuthor.AutoSize = true;
            this.lblAuthor.Location = new System.Drawing.Point(279, 36);
            this.lblAuthor.Name = "lblAuthor";
            this.lblAuthor.Size = new System.Drawing.Size(41, 13);
            this.lblAuthor.TabIndex = 3;
            this.lblAuthor.Text = "Author:";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.expandablePanel1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(549, 65);
            this.panel3.TabIndex = 1;
            // 
            // expandablePanel1
            // 
            this.expandablePanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.expandablePanel1.ColorScheme.ItemDesignTimeBorder = System.Drawing.Color.Black;
            this.expandablePanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.expandablePanel1.Controls.Add(this.btnSave);
            this.expandablePanel1.Controls.Add(this.lblPluginType);
            this.expandablePanel1.Controls.Add(this.lblAuthor);
            this.expandablePanel1.Controls.Add(this.lblVersion);
            this.expandablePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.expandablePanel1.ExpandButtonVisible = false;
            this.expandablePanel1.Location = new System.Drawing.Point(0, 0);
            this.expandablePanel1.Name = "expandablePanel1";
            this.expandablePanel1.Size = new System.Drawing.Size(549, 65);
            this.expandablePanel1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.expandablePanel1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandablePanel1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.expandablePanel1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.expandablePanel1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.expandablePanel1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expandablePanel1.Style.GradientAngle = 90;
            this.expandablePanel1.TabIndex = 0;
            this.expandablePanel1.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
            this.expandablePanel1.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandablePanel1.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.expandablePanel1.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this.expandablePanel1.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandablePanel1.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.expandablePanel1.TitleStyle.GradientAngle = 90;
            this.expandablePanel1.TitleText = "Meta Editor";
            // 
            // btnSave
            // 
            this.btnSave.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSave.Location = new System.Drawing.Point(7, 33);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(54, 21);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click_1);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.screenShotMetaEditorToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(165, 26);
            // 
            // screenShotMetaEditorToolStripMenuItem
            // 
            this.screenShotMetaEditorToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("screenShotMetaEditorToolStripMenuItem.Image")));
            this.screenShotMetaEditorToolStripMenuItem.Name = "screenShotMetaEditorToolStripMenuItem";
            this.screenShotMetaEditorToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.screenShotMetaEditorToolStripMenuItem.Text = "Take Screen Shot";
            this.screenShotMetaEditorToolStripMenuItem.Click += new System.EventHandler(this.screenShotMetaEditorToolStripMenuItem_Click);
            // 
            // controlContainerItem2
            // 
            this.controlContainerItem2.AllowItemResize = false;
            this.controlContainerItem2.Control = null;
            this.controlContainerItem2.MenuVisibility = DevComponents.DotNetBar.eMenuVisibility.VisibleAlways;
            this.controlContainerItem2.Name = "controlContainerItem2";
            // 
            // buttonItem1
            // 
            this.buttonItem1.Checked = true;
            this.buttonItem1.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem1.Image")));
            this.buttonItem1.ImageFixedSize = new System.Drawing.Size(16, 16);
            this.buttonItem1.ImagePaddingHorizontal = 8;
            this.buttonItem1.Name = "buttonItem1";
            this.buttonItem1.OptionGroup = "navBar";
            this.buttonItem1.Text = "buttonItem1";
            // 
            // metaEditorPanel1
            // 
            this.metaEditorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.metaEditorPanel1.ContextMenuStrip = this.contextMenuStrip1;
            this.metaEditorPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.metaEditorPanel1.Location = new System.Drawing.Point(0, 65);
            this.metaEditorPanel1.Name = "metaEditorPanel1";
            this.metaEditorPanel1.Size = new System.Drawing.Size(549, 332);
            this.metaEditorPanel1.TabIndex = 2;
            // 
            // MetaView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.metaEditorPanel1);
            this.Controls.Add(this.panel3);
            this.Name = "MetaView";
            this.Size = new System.Drawing.Size(549, 397);
            this.panel3.ResumeLayout(false);
            this.expandablePanel1.ResumeLayout(false);
            this.expandablePanel1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
