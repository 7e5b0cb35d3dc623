/*
 * Shows a save package's header fields and thumbnail, and writes its header out to a file or
 * replaces it from one. The package is opened in the constructor and stays open until the form
 * closes. ShowInfo rereads it every time it fills the text box, and ReplaceHeader closes and
 * reopens the package after merging so that the fields shown come from the changed file.
 */
using System;
using System.Windows.Forms;
using Engineer.Xbox;

namespace Engineer.Forms
{
    /// <summary>
    /// Shows an Xbox save package's header, and extracts or replaces its 40960-byte header.
    /// </summary>
    public class SavePackageDialog : Form
    {
        /// <summary>
        /// Open from construction until OnFormClosed closes it.
        /// </summary>
        public SaveInfo saveInfo;

        #region Windows Forms Junk
        public TextBox txtInfo;
        public PictureBox pictureBoxThumbnail;
        private Button btnExtract;
        private Button btnReplace;
        #endregion

        public SavePackageDialog(string FilePath)
        {
            InitializeComponent();
            saveInfo = new SaveInfo(FilePath);
            saveInfo.Open();
            ShowInfo();
        }

        public void ShowInfo()
        {
            saveInfo.Read();
            SaveInfo.GameSaveInfo info = saveInfo.SaveGameInfo;
            // The title ID is shown as eight hex digits; the other fields use their own ToString.
            txtInfo.Lines = new string[] {
                "Container: " + info.ContainerType,
                "Content type: " + info.ContentType,
                "Title ID: " + info.TitleID.ToString("X8"),
                "Profile ID: " + info.ProfileID,
                "Device ID: " + info.DeviceID,
                "Display name: " + info.DisplayName,
                "Description: " + info.Description,
                "Title name: " + info.TitleName,
                "Can resign: " + saveInfo.CanResign,
                "Remote path: " + saveInfo.CalculatedRemotePath };
            pictureBoxThumbnail.Image = info.ThumbnailImage;
        }

        public void ExtractHeader(string OutLocation)
        {
            saveInfo.SplitHeader(OutLocation);
        }

        public void ReplaceHeader(string InLocation)
        {
            saveInfo.MergeHeader(InLocation);
            // Reopening before ShowInfo makes the read see the merged header instead of the state
            // opened earlier.
            saveInfo.Close();
            saveInfo.Open();
            ShowInfo();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            saveInfo.Close();
            base.OnFormClosed(e);
        }

        private void btnExtract_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Header (*.bin)|*.bin|All Files (*.*)|*.*";
            if (sfd.ShowDialog(this) == DialogResult.OK)
                ExtractHeader(sfd.FileName);
        }

        private void btnReplace_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Header (*.bin)|*.bin|All Files (*.*)|*.*";
            if (ofd.ShowDialog(this) == DialogResult.OK)
                ReplaceHeader(ofd.FileName);
        }

        #region Windows Forms Junk
        private void InitializeComponent()
        {
            txtInfo = new System.Windows.Forms.TextBox();
            pictureBoxThumbnail = new System.Windows.Forms.PictureBox();
            btnExtract = new System.Windows.Forms.Button();
            btnReplace = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(pictureBoxThumbnail)).BeginInit();
            SuspendLayout();
            //
            // pictureBoxThumbnail
            //
            pictureBoxThumbnail.Location = new System.Drawing.Point(12, 12);
            pictureBoxThumbnail.Name = "pictureBoxThumbnail";
            pictureBoxThumbnail.Size = new System.Drawing.Size(64, 64);
            pictureBoxThumbnail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBoxThumbnail.TabStop = false;
            //
            // txtInfo
            //
            txtInfo.Location = new System.Drawing.Point(88, 12);
            txtInfo.Multiline = true;
            txtInfo.Name = "txtInfo";
            txtInfo.ReadOnly = true;
            txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            txtInfo.Size = new System.Drawing.Size(440, 160);
            txtInfo.TabIndex = 0;
            txtInfo.WordWrap = false;
            //
            // btnExtract
            //
            btnExtract.Location = new System.Drawing.Point(300, 182);
            btnExtract.Name = "btnExtract";
            btnExtract.Size = new System.Drawing.Size(110, 23);
            btnExtract.TabIndex = 1;
            btnExtract.Text = "Extract header...";
            btnExtract.Click += new System.EventHandler(btnExtract_Click);
            //
            // btnReplace
            //
            btnReplace.Location = new System.Drawing.Point(418, 182);
            btnReplace.Name = "btnReplace";
            btnReplace.Size = new System.Drawing.Size(110, 23);
            btnReplace.TabIndex = 2;
            btnReplace.Text = "Replace header...";
            btnReplace.Click += new System.EventHandler(btnReplace_Click);
            //
            // SavePackageDialog
            //
            ClientSize = new System.Drawing.Size(540, 217);
            Controls.Add(pictureBoxThumbnail);
            Controls.Add(txtInfo);
            Controls.Add(btnExtract);
            Controls.Add(btnReplace);
            Name = "SavePackageDialog";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Xbox Save Package";
            ((System.ComponentModel.ISupportInitialize)(pictureBoxThumbnail)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
