/*
 * About dialog: on Load it appends one line each for the running executable's version, MFireDLL's
 * version and the .NET runtime version to a read-only rich text box. It also shows a read-only
 * text block and a logo image, both loaded from the form's resources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

namespace TestApp
{
    public class frmAbout : Form
    {
        private Button btnOk;
        private RichTextBox rtbVersionInfo;
        private TextBox textBox1;
        private PictureBox pictureBox2;
        private IContainer components = null;

        public frmAbout()
        {
            InitializeComponent();
        }

        private void frmAbout_Load(object sender, EventArgs e)
        {
            // The entry assembly is the running executable, so the first version shown is the
            // app's.
            Assembly entryAssembly = Assembly.GetEntryAssembly();

            // Each "\n" starts a new line, so the three versions stack in the 59-pixel-high box.
            string strAbout = String.Format("MFire TestApp:  v{0} \nMFireDLL:  v{1} \n.Net Framework Version:  v{2} ",
                entryAssembly.GetName().Version, MFireDLL.Version.GetVersion(), Environment.Version.ToString());
            // The designer leaves this box empty, so the text appears only once, on Load.
            rtbVersionInfo.AppendText(strAbout);
        }

        /// <summary>
        /// Wired to btnOk, which is also the form's Accept and Cancel button, so Enter and Esc
        /// close the form too.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // A non-executable string is handed to the shell, which opens it with the default
            // handler.
            System.Diagnostics.Process.Start("www.agency.example/mining");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while controls are configured and runs once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAbout));
            this.btnOk = new Button();
            this.rtbVersionInfo = new RichTextBox();
            this.textBox1 = new TextBox();
            this.pictureBox2 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.btnOk.DialogResult = DialogResult.Cancel;
            this.btnOk.Location = new Point(467, 430);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(65, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.button1_Click);
            // 
            // rtbVersionInfo
            // 
            this.rtbVersionInfo.BorderStyle = BorderStyle.None;
            this.rtbVersionInfo.Location = new Point(9, 16);
            this.rtbVersionInfo.Name = "rtbVersionInfo";
            this.rtbVersionInfo.ReadOnly = true;
            this.rtbVersionInfo.Size = new Size(239, 59);
            this.rtbVersionInfo.TabIndex = 14;
            this.rtbVersionInfo.Text = "";
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(9, 81);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new Size(533, 246);
            this.textBox1.TabIndex = 16;
            this.textBox1.Text = resources.GetString("textBox1.Text");
            this.textBox1.WordWrap = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.AccessibleDescription = "Agency, institute and office logos.";
            this.pictureBox2.Cursor = Cursors.Hand;
            this.pictureBox2.Image = ((Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new Point(105, 333);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(325, 121);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 17;
            this.pictureBox2.TabStop = false;
            // 
            // frmAbout
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.btnOk;
            this.ClientSize = new Size(544, 467);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.rtbVersionInfo);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About MFIRE 4.0";
            this.Load += new EventHandler(this.frmAbout_Load);
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
