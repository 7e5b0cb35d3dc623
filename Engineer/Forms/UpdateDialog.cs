/*
 * Fills a fixed layout from an UpdateInfo. The window title carries the version and the label the
 * description. The picture box takes the image from a full URL or from a path under the update
 * server. The list gets one row per change. Both buttons only close the dialog with their
 * DialogResult, so the caller acts on the answer.
 */
using System;
using System.Windows.Forms;

namespace Engineer.Forms
{
    /// <summary>
    /// Shows an update's version, description, image and changes; OK downloads it.
    /// </summary>
    public class UpdateDialog : Form
    {
        #region Windows Forms Junk
        public Label lblDescription;
        public PictureBox pictureBox;
        public ListView listViewChanges;
        private ColumnHeader columnHeaderType;
        private ColumnHeader columnHeaderLevel;
        private ColumnHeader columnHeaderChange;
        private Button btnDownload;
        private Button btnCancel;
        #endregion

        public UpdateDialog(Updating.UpdateInfo Info)
        {
            InitializeComponent();
            Text = "Update " + Info.UpdateVersion;
            lblDescription.Text = Info.UpdateDes;
            // A relative image location is on the update server.
            if (!string.IsNullOrEmpty(Info.UpdateImageLocation))
                pictureBox.ImageLocation = Uri.IsWellFormedUriString(Info.UpdateImageLocation, UriKind.Absolute) ? Info.UpdateImageLocation : Updating.ServerUpdatePath + Info.UpdateImageLocation;
            // Each row holds type, level and description, matching the column order Type, Level,
            // Change. An empty Changes list leaves the list blank.
            foreach (Updating.Change change in Info.Changes)
                listViewChanges.Items.Add(new ListViewItem(new string[] { change.type.ToString(), change.lvl.ToString(), change.Des }));
        }

        #region Windows Forms Junk
        private void InitializeComponent()
        {
            lblDescription = new System.Windows.Forms.Label();
            pictureBox = new System.Windows.Forms.PictureBox();
            listViewChanges = new System.Windows.Forms.ListView();
            columnHeaderType = new System.Windows.Forms.ColumnHeader();
            columnHeaderLevel = new System.Windows.Forms.ColumnHeader();
            columnHeaderChange = new System.Windows.Forms.ColumnHeader();
            btnDownload = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(pictureBox)).BeginInit();
            SuspendLayout();
            //
            // pictureBox
            //
            pictureBox.Location = new System.Drawing.Point(12, 12);
            pictureBox.Name = "pictureBox";
            pictureBox.Size = new System.Drawing.Size(96, 96);
            pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox.TabStop = false;
            //
            // lblDescription
            //
            lblDescription.Location = new System.Drawing.Point(120, 12);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new System.Drawing.Size(312, 96);
            //
            // listViewChanges
            //
            listViewChanges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeaderType,
            columnHeaderLevel,
            columnHeaderChange});
            listViewChanges.Location = new System.Drawing.Point(12, 120);
            listViewChanges.Name = "listViewChanges";
            listViewChanges.Size = new System.Drawing.Size(420, 150);
            listViewChanges.TabIndex = 0;
            listViewChanges.View = System.Windows.Forms.View.Details;
            columnHeaderType.Text = "Type";
            columnHeaderType.Width = 70;
            columnHeaderLevel.Text = "Level";
            columnHeaderLevel.Width = 60;
            columnHeaderChange.Text = "Change";
            columnHeaderChange.Width = 280;
            //
            // btnDownload
            //
            btnDownload.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnDownload.Location = new System.Drawing.Point(276, 280);
            btnDownload.Name = "btnDownload";
            btnDownload.Size = new System.Drawing.Size(75, 23);
            btnDownload.TabIndex = 1;
            btnDownload.Text = "Download";
            //
            // btnCancel
            //
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(357, 280);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Later";
            //
            // UpdateDialog
            //
            AcceptButton = btnDownload;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(444, 315);
            Controls.Add(pictureBox);
            Controls.Add(lblDescription);
            Controls.Add(listViewChanges);
            Controls.Add(btnDownload);
            Controls.Add(btnCancel);
            Name = "UpdateDialog";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(pictureBox)).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
