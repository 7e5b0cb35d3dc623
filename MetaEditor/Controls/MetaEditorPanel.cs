using System;
using System.Windows.Forms;

namespace MetaEditor.Controls
{
    /// <summary>
    /// The scrolling area that holds a tag's editors. They sit in a RibbonClientPanel, docked to
    /// its top one below the other; that panel is kept as wide as this one and as tall as its
    /// editors, so a scroll bar appears when they don't fit.
    /// </summary>
    public class MetaEditorPanel : UserControl
    {
        private DevComponents.DotNetBar.Ribbon.RibbonClientPanel ribbonClientPanel1;
        private System.ComponentModel.IContainer components = null;

        public MetaEditorPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The editors shown.
        /// </summary>
        public Control.ControlCollection PanelControls
        {
            get { return ribbonClientPanel1.Controls; }
        }

        /// <summary>
        /// Removes and disposes every editor and scrolls back to the top.
        /// </summary>
        public void ClearControls()
        {
            while (ribbonClientPanel1.Controls.Count > 0)
                ribbonClientPanel1.Controls[0].Dispose();
            AutoScrollPosition = new System.Drawing.Point(0, 0);
            MetaEditorPanel_Resize(null, EventArgs.Empty);
        }

        /// <summary>
        /// Fits the editors' panel to the width shown and to the editors' total height; run when
        /// this panel is resized and when an editor changes height. sender and e are not read.
        /// </summary>
        public void MetaEditorPanel_Resize(object sender, EventArgs e)
        {
            int height = 0;
            foreach (Control control in ribbonClientPanel1.Controls)
                height += control.Height;
            // The client area without any scroll bar (the size less the border); a vertical one
            // is taken off when the editors are taller than it.
            System.Drawing.Size client = Size - SizeFromClientSize(System.Drawing.Size.Empty);
            if (height > client.Height)
                client.Width -= SystemInformation.VerticalScrollBarWidth;
            ribbonClientPanel1.Size = new System.Drawing.Size(client.Width, Math.Max(height, client.Height));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.ribbonClientPanel1 = new DevComponents.DotNetBar.Ribbon.RibbonClientPanel();
            this.SuspendLayout();
            // 
            // ribbonClientPanel1
            // 
            this.ribbonClientPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.ribbonClientPanel1.Location = new System.Drawing.Point(0, 0);
            this.ribbonClientPanel1.Name = "ribbonClientPanel1";
            this.ribbonClientPanel1.Size = new System.Drawing.Size(150, 150);
            this.ribbonClientPanel1.Style.Class = "RibbonClientPanel";
            this.ribbonClientPanel1.TabIndex = 0;
            // 
            // MetaEditorPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.ribbonClientPanel1);
            this.Name = "MetaEditorPanel";
            this.Size = new System.Drawing.Size(150, 150);
            this.Resize += new System.EventHandler(this.MetaEditorPanel_Resize);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
