using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Halo3Map.Map;
using Halo3Map.IO;
using Engineer.Controls;
using Cartographer.Scripts;
using LibraryManager;

namespace Engineer.Librarys.Scnr.Scripting
{
    public class ScriptPanel : EngineerLibrary
    {
        /// <summary>
        /// Null until the first Run. The selection handler indexes it by row, but rows only exist
        /// once Run has filled the list.
        /// </summary>
        Scripts scripts;

        #region Windows Forms Junk
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        private SplitContainer splitContainer1;
        private WatermarklListView listViewScripts;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
        private ColumnHeader columnHeader12;
        private RichTextBox richTextBoxScript;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel1;

        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// The name, author and tag type are set before InitializeComponent builds the controls.
        /// </summary>
        public ScriptPanel()
        {
            LibraryName = "Script Library";
            Author = "Jane Modder";
            TagType = "scnr";
            InitializeComponent();
        }

        public override void Run(Halo3Map.Map.Map map, int MetaIndex)
        {
            base.Run(map, MetaIndex);
            // Rebuilt from the map's input stream on every Run, so row i always matches
            // scripts.scripts[i] in the fresh list.
            scripts = new Scripts(map, map.IO.In);

            // Only primes the flag; the list's erase-background handling resets it from
            // Items.Count on the next repaint.
            listViewScripts.WatermarkVisible = scripts.scriptCount <= 0;

            // Rows are built into an array and added in one AddRange, keeping row order equal to
            // script order.
            ListViewItem[] items = new ListViewItem[scripts.scriptCount];

            // With a scriptCount of 0 the array is empty, so AddRange adds nothing and the list
            // ends up cleared.
            for (int i = 0; i < scripts.scriptCount; i++)
                items[i] = new ListViewItem(new string[] { scripts.scripts[i].name, scripts.scripts[i].type.name, scripts.scripts[i].returnType.name });
            // Clear first because RefreshTag calls Run again on the same list, which would
            // otherwise duplicate every row.
            listViewScripts.Items.Clear();
            listViewScripts.Items.AddRange(items);

            // Each of the three columns is resized to its widest cell, so the designer widths of
            // 219, 136 and 137 only apply until the first Run.
            listViewScripts.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewScripts.Columns[1].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            listViewScripts.Columns[2].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        }
        public override void RefreshTag(Halo3Map.Map.Map map, int MetaIndex)
        {
            base.RefreshTag(map, MetaIndex);

            // Run calls base.Run too, so a refresh passes through both base methods.
            Run(map, MetaIndex);
        }

        /// <summary>
        /// Returns the string set in the constructor.
        /// </summary>
        public string GetName()
        {
            return LibraryName;
        }

        private void listViewScripts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Deselecting also raises this event; with zero rows selected the last script text
            // stays shown.
            if (listViewScripts.SelectedIndices.Count == 1)
            {
                try
                {
                    scripts.scripts[listViewScripts.SelectedIndices[0]].Decompile();
                    richTextBoxScript.Text = scripts.scripts[listViewScripts.SelectedIndices[0]].scriptText;
                    // Writes the commands and value types met so far beside the program.
                    if (Scripts.logDatabase) ScriptDatabase.Flush();
                }
                catch
                {
                    richTextBoxScript.Text = "[ERROR]";
                    MessageBox.Show("Oh man... There was a error while decompiling this script =[", "=[", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        #region Windows Forms Junk
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here and only
            // base.Dispose does any work.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            columnHeader4 = new System.Windows.Forms.ColumnHeader();
            columnHeader5 = new System.Windows.Forms.ColumnHeader();
            columnHeader6 = new System.Windows.Forms.ColumnHeader();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            columnHeader3 = new System.Windows.Forms.ColumnHeader();
            columnHeader7 = new System.Windows.Forms.ColumnHeader();
            columnHeader8 = new System.Windows.Forms.ColumnHeader();
            columnHeader9 = new System.Windows.Forms.ColumnHeader();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            listViewScripts = new Engineer.Controls.WatermarklListView();
            columnHeader10 = new System.Windows.Forms.ColumnHeader();
            columnHeader11 = new System.Windows.Forms.ColumnHeader();
            columnHeader12 = new System.Windows.Forms.ColumnHeader();
            richTextBoxScript = new System.Windows.Forms.RichTextBox();
            expandablePanel1 = new DevComponents.DotNetBar.ExpandablePanel();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            expandablePanel1.SuspendLayout();
            SuspendLayout();
            //
            // columnHeader4
            //
            columnHeader4.Text = "Name";
            columnHeader4.Width = 219;
            //
            // columnHeader5
            //
            columnHeader5.Text = "Type";
            columnHeader5.Width = 136;
            //
            // columnHeader6
            //
            columnHeader6.Text = "Return";
            columnHeader6.Width = 137;
            //
            // columnHeader1
            //
            columnHeader1.Text = "Name";
            columnHeader1.Width = 219;
            //
            // columnHeader2
            //
            columnHeader2.Text = "Type";
            columnHeader2.Width = 136;
            //
            // columnHeader3
            //
            columnHeader3.Text = "Return";
            columnHeader3.Width = 137;
            //
            // columnHeader7
            //
            columnHeader7.Text = "Name";
            columnHeader7.Width = 219;
            //
            // columnHeader8
            //
            columnHeader8.Text = "Type";
            columnHeader8.Width = 136;
            //
            // columnHeader9
            //
            columnHeader9.Text = "Return";
            columnHeader9.Width = 137;
            //
            // splitContainer1
            //
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            //
            // splitContainer1.Panel1
            //
            splitContainer1.Panel1.Controls.Add(listViewScripts);
            //
            // splitContainer1.Panel2
            //
            splitContainer1.Panel2.Controls.Add(richTextBoxScript);
            splitContainer1.Size = new System.Drawing.Size(564, 355);
            splitContainer1.SplitterDistance = 145;
            splitContainer1.SplitterWidth = 1;
            splitContainer1.TabIndex = 8;
            //
            // listViewScripts
            //
            listViewScripts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader10, columnHeader11, columnHeader12 });
            listViewScripts.Dock = System.Windows.Forms.DockStyle.Fill;
            listViewScripts.DoubleBuffering = true;
            listViewScripts.FullRowSelect = true;
            listViewScripts.Location = new System.Drawing.Point(0, 0);
            listViewScripts.Name = "listViewScripts";
            listViewScripts.Size = new System.Drawing.Size(564, 145);
            listViewScripts.TabIndex = 5;
            listViewScripts.UseCompatibleStateImageBehavior = false;
            listViewScripts.View = System.Windows.Forms.View.Details;
            listViewScripts.WatermarkMessage = "There are no scripts for this map";
            listViewScripts.WatermarkVisible = true;
            listViewScripts.SelectedIndexChanged += new System.EventHandler(listViewScripts_SelectedIndexChanged);
            //
            // columnHeader10
            //
            columnHeader10.Text = "Name";
            columnHeader10.Width = 219;
            //
            // columnHeader11
            //
            columnHeader11.Text = "Type";
            columnHeader11.Width = 136;
            //
            // columnHeader12
            //
            columnHeader12.Text = "Return";
            columnHeader12.Width = 137;
            //
            // richTextBoxScript
            //
            richTextBoxScript.BackColor = System.Drawing.Color.White;
            richTextBoxScript.Dock = System.Windows.Forms.DockStyle.Fill;
            richTextBoxScript.Location = new System.Drawing.Point(0, 0);
            richTextBoxScript.Name = "richTextBoxScript";
            richTextBoxScript.ReadOnly = true;
            richTextBoxScript.Size = new System.Drawing.Size(564, 209);
            richTextBoxScript.TabIndex = 5;
            richTextBoxScript.Text = "";
            richTextBoxScript.WordWrap = false;
            //
            // expandablePanel1
            //
            expandablePanel1.CanvasColor = System.Drawing.SystemColors.Control;
            expandablePanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            expandablePanel1.Controls.Add(splitContainer1);
            expandablePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            expandablePanel1.ExpandButtonVisible = false;
            expandablePanel1.Location = new System.Drawing.Point(0, 0);
            expandablePanel1.Name = "expandablePanel1";
            expandablePanel1.Size = new System.Drawing.Size(564, 355);
            expandablePanel1.Style.Alignment = System.Drawing.StringAlignment.Center;
            expandablePanel1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            expandablePanel1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            expandablePanel1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            expandablePanel1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            expandablePanel1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            expandablePanel1.Style.GradientAngle = 90;
            expandablePanel1.TabIndex = 9;
            expandablePanel1.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
            expandablePanel1.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            expandablePanel1.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            expandablePanel1.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            expandablePanel1.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            expandablePanel1.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            expandablePanel1.TitleStyle.GradientAngle = 90;
            expandablePanel1.TitleText = "Script Viewer";
            //
            // ScriptPanel
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(expandablePanel1);
            Name = "ScriptPanel";
            Size = new System.Drawing.Size(564, 355);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            expandablePanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
