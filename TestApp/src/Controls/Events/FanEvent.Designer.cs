namespace TestApp.Controls.Events
{
    partial class FanEvent
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.label1 = new System.Windows.Forms.Label();
            this.btnAddEvent = new System.Windows.Forms.Button();
            this.txtEventTimestamp = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtPressure1 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtAirFlow1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbDataSet1 = new System.Windows.Forms.CheckBox();
            this.cbDataSet2 = new System.Windows.Forms.CheckBox();
            this.txtPressure2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtAirFlow2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbDataSet3 = new System.Windows.Forms.CheckBox();
            this.txtPressure3 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtAirFlow3 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbDataSet4 = new System.Windows.Forms.CheckBox();
            this.txtPressure4 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtAirFlow4 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbDataSet5 = new System.Windows.Forms.CheckBox();
            this.txtPressure5 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtAirFlow5 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.pnlSubChk1 = new System.Windows.Forms.Panel();
            this.pnlSubChk2 = new System.Windows.Forms.Panel();
            this.pnlSubChk3 = new System.Windows.Forms.Panel();
            this.pnlSubChk4 = new System.Windows.Forms.Panel();
            this.cbAirwayNumber = new System.Windows.Forms.ComboBox();
            this.pnlSubChk1.SuspendLayout();
            this.pnlSubChk2.SuspendLayout();
            this.pnlSubChk3.SuspendLayout();
            this.pnlSubChk4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "Airway:";
            // 
            // btnAddEvent
            // 
            this.btnAddEvent.Location = new System.Drawing.Point(366, 203);
            this.btnAddEvent.Name = "btnAddEvent";
            this.btnAddEvent.Size = new System.Drawing.Size(56, 23);
            this.btnAddEvent.TabIndex = 7;
            this.btnAddEvent.Text = "Add";
            this.btnAddEvent.UseVisualStyleBackColor = true;
            this.btnAddEvent.Click += new System.EventHandler(this.btnAddEvent_Click);
            // 
            // txtEventTimestamp
            // 
            this.txtEventTimestamp.Location = new System.Drawing.Point(141, 8);
            this.txtEventTimestamp.Name = "txtEventTimestamp";
            this.txtEventTimestamp.Size = new System.Drawing.Size(93, 20);
            this.txtEventTimestamp.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 12);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(78, 13);
            this.label5.TabIndex = 21;
            this.label5.Text = "Time (minutes):";
            // 
            // txtPressure1
            // 
            this.txtPressure1.Location = new System.Drawing.Point(362, 67);
            this.txtPressure1.Name = "txtPressure1";
            this.txtPressure1.Size = new System.Drawing.Size(65, 20);
            this.txtPressure1.TabIndex = 4;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(263, 71);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(102, 13);
            this.label10.TabIndex = 49;
            this.label10.Text = "Pressure (IN. W.G.):";
            // 
            // txtAirFlow1
            // 
            this.txtAirFlow1.Location = new System.Drawing.Point(182, 67);
            this.txtAirFlow1.Name = "txtAirFlow1";
            this.txtAirFlow1.Size = new System.Drawing.Size(65, 20);
            this.txtAirFlow1.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(87, 71);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 13);
            this.label2.TabIndex = 41;
            this.label2.Text = "Air Flow (ft3/min):";
            // 
            // cbDataSet1
            // 
            this.cbDataSet1.AutoSize = true;
            this.cbDataSet1.Checked = true;
            this.cbDataSet1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDataSet1.Enabled = false;
            this.cbDataSet1.Location = new System.Drawing.Point(6, 69);
            this.cbDataSet1.Name = "cbDataSet1";
            this.cbDataSet1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbDataSet1.Size = new System.Drawing.Size(74, 17);
            this.cbDataSet1.TabIndex = 2;
            this.cbDataSet1.Text = "Use Data:";
            this.cbDataSet1.UseVisualStyleBackColor = true;
            this.cbDataSet1.CheckedChanged += new System.EventHandler(this.cbDataSet1_CheckedChanged);
            // 
            // cbDataSet2
            // 
            this.cbDataSet2.AutoSize = true;
            this.cbDataSet2.Checked = true;
            this.cbDataSet2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDataSet2.Enabled = false;
            this.cbDataSet2.Location = new System.Drawing.Point(0, 2);
            this.cbDataSet2.Name = "cbDataSet2";
            this.cbDataSet2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbDataSet2.Size = new System.Drawing.Size(74, 17);
            this.cbDataSet2.TabIndex = 0;
            this.cbDataSet2.Text = "Use Data:";
            this.cbDataSet2.UseVisualStyleBackColor = true;
            this.cbDataSet2.CheckedChanged += new System.EventHandler(this.cbDataSet2_CheckedChanged);
            // 
            // txtPressure2
            // 
            this.txtPressure2.Location = new System.Drawing.Point(356, 0);
            this.txtPressure2.Name = "txtPressure2";
            this.txtPressure2.Size = new System.Drawing.Size(65, 20);
            this.txtPressure2.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(257, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(102, 13);
            this.label3.TabIndex = 60;
            this.label3.Text = "Pressure (IN. W.G.):";
            // 
            // txtAirFlow2
            // 
            this.txtAirFlow2.Location = new System.Drawing.Point(176, 0);
            this.txtAirFlow2.Name = "txtAirFlow2";
            this.txtAirFlow2.Size = new System.Drawing.Size(65, 20);
            this.txtAirFlow2.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(81, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 13);
            this.label4.TabIndex = 58;
            this.label4.Text = "Air Flow (ft3/min):";
            // 
            // cbDataSet3
            // 
            this.cbDataSet3.AutoSize = true;
            this.cbDataSet3.Location = new System.Drawing.Point(0, 2);
            this.cbDataSet3.Name = "cbDataSet3";
            this.cbDataSet3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbDataSet3.Size = new System.Drawing.Size(74, 17);
            this.cbDataSet3.TabIndex = 0;
            this.cbDataSet3.Text = "Use Data:";
            this.cbDataSet3.UseVisualStyleBackColor = true;
            this.cbDataSet3.CheckedChanged += new System.EventHandler(this.cbDataSet3_CheckedChanged);
            // 
            // txtPressure3
            // 
            this.txtPressure3.Enabled = false;
            this.txtPressure3.Location = new System.Drawing.Point(356, 0);
            this.txtPressure3.Name = "txtPressure3";
            this.txtPressure3.Size = new System.Drawing.Size(65, 20);
            this.txtPressure3.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(257, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(102, 13);
            this.label6.TabIndex = 65;
            this.label6.Text = "Pressure (IN. W.G.):";
            // 
            // txtAirFlow3
            // 
            this.txtAirFlow3.Enabled = false;
            this.txtAirFlow3.Location = new System.Drawing.Point(176, 0);
            this.txtAirFlow3.Name = "txtAirFlow3";
            this.txtAirFlow3.Size = new System.Drawing.Size(65, 20);
            this.txtAirFlow3.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(81, 4);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 13);
            this.label7.TabIndex = 63;
            this.label7.Text = "Air Flow (ft3/min):";
            // 
            // cbDataSet4
            // 
            this.cbDataSet4.AutoSize = true;
            this.cbDataSet4.Location = new System.Drawing.Point(0, 2);
            this.cbDataSet4.Name = "cbDataSet4";
            this.cbDataSet4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbDataSet4.Size = new System.Drawing.Size(74, 17);
            this.cbDataSet4.TabIndex = 0;
            this.cbDataSet4.Text = "Use Data:";
            this.cbDataSet4.UseVisualStyleBackColor = true;
            this.cbDataSet4.CheckedChanged += new System.EventHandler(this.cbDataSet4_CheckedChanged);
            // 
            // txtPressure4
            // 
            this.txtPressure4.Enabled = false;
            this.txtPressure4.Location = new System.Drawing.Point(356, 1);
            this.txtPressure4.Name = "txtPressure4";
            this.txtPressure4.Size = new System.Drawing.Size(65, 20);
            this.txtPressure4.TabIndex = 2;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(257, 5);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(102, 13);
            this.label8.TabIndex = 70;
            this.label8.Text = "Pressure (IN. W.G.):";
            // 
            // txtAirFlow4
            // 
            this.txtAirFlow4.Enabled = false;
            this.txtAirFlow4.Location = new System.Drawing.Point(176, 1);
            this.txtAirFlow4.Name = "txtAirFlow4";
            this.txtAirFlow4.Size = new System.Drawing.Size(65, 20);
            this.txtAirFlow4.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(81, 5);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(89, 13);
            this.label9.TabIndex = 68;
            this.label9.Text = "Air Flow (ft3/min):";
            // 
            // cbDataSet5
            // 
            this.cbDataSet5.AutoSize = true;
            this.cbDataSet5.Location = new System.Drawing.Point(0, 2);
            this.cbDataSet5.Name = "cbDataSet5";
            this.cbDataSet5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbDataSet5.Size = new System.Drawing.Size(74, 17);
            this.cbDataSet5.TabIndex = 0;
            this.cbDataSet5.Text = "Use Data:";
            this.cbDataSet5.UseVisualStyleBackColor = true;
            this.cbDataSet5.CheckedChanged += new System.EventHandler(this.cbDataSet5_CheckedChanged);
            // 
            // txtPressure5
            // 
            this.txtPressure5.Enabled = false;
            this.txtPressure5.Location = new System.Drawing.Point(356, 0);
            this.txtPressure5.Name = "txtPressure5";
            this.txtPressure5.Size = new System.Drawing.Size(65, 20);
            this.txtPressure5.TabIndex = 2;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(257, 4);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(102, 13);
            this.label11.TabIndex = 75;
            this.label11.Text = "Pressure (IN. W.G.):";
            // 
            // txtAirFlow5
            // 
            this.txtAirFlow5.Enabled = false;
            this.txtAirFlow5.Location = new System.Drawing.Point(176, 0);
            this.txtAirFlow5.Name = "txtAirFlow5";
            this.txtAirFlow5.Size = new System.Drawing.Size(65, 20);
            this.txtAirFlow5.TabIndex = 1;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(81, 4);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(89, 13);
            this.label12.TabIndex = 73;
            this.label12.Text = "Air Flow (ft3/min):";
            // 
            // pnlSubChk1
            // 
            this.pnlSubChk1.Controls.Add(this.pnlSubChk2);
            this.pnlSubChk1.Controls.Add(this.cbDataSet2);
            this.pnlSubChk1.Controls.Add(this.txtPressure2);
            this.pnlSubChk1.Controls.Add(this.label4);
            this.pnlSubChk1.Controls.Add(this.label3);
            this.pnlSubChk1.Controls.Add(this.txtAirFlow2);
            this.pnlSubChk1.Location = new System.Drawing.Point(6, 93);
            this.pnlSubChk1.Name = "pnlSubChk1";
            this.pnlSubChk1.Size = new System.Drawing.Size(424, 98);
            this.pnlSubChk1.TabIndex = 5;
            // 
            // pnlSubChk2
            // 
            this.pnlSubChk2.Controls.Add(this.pnlSubChk3);
            this.pnlSubChk2.Controls.Add(this.cbDataSet3);
            this.pnlSubChk2.Controls.Add(this.txtPressure3);
            this.pnlSubChk2.Controls.Add(this.label7);
            this.pnlSubChk2.Controls.Add(this.label6);
            this.pnlSubChk2.Controls.Add(this.txtAirFlow3);
            this.pnlSubChk2.Location = new System.Drawing.Point(0, 26);
            this.pnlSubChk2.Name = "pnlSubChk2";
            this.pnlSubChk2.Size = new System.Drawing.Size(424, 72);
            this.pnlSubChk2.TabIndex = 6;
            // 
            // pnlSubChk3
            // 
            this.pnlSubChk3.Controls.Add(this.cbDataSet4);
            this.pnlSubChk3.Controls.Add(this.pnlSubChk4);
            this.pnlSubChk3.Controls.Add(this.label9);
            this.pnlSubChk3.Controls.Add(this.txtAirFlow4);
            this.pnlSubChk3.Controls.Add(this.txtPressure4);
            this.pnlSubChk3.Controls.Add(this.label8);
            this.pnlSubChk3.Enabled = false;
            this.pnlSubChk3.Location = new System.Drawing.Point(0, 26);
            this.pnlSubChk3.Name = "pnlSubChk3";
            this.pnlSubChk3.Size = new System.Drawing.Size(424, 46);
            this.pnlSubChk3.TabIndex = 7;
            // 
            // pnlSubChk4
            // 
            this.pnlSubChk4.Controls.Add(this.txtPressure5);
            this.pnlSubChk4.Controls.Add(this.cbDataSet5);
            this.pnlSubChk4.Controls.Add(this.label12);
            this.pnlSubChk4.Controls.Add(this.txtAirFlow5);
            this.pnlSubChk4.Controls.Add(this.label11);
            this.pnlSubChk4.Enabled = false;
            this.pnlSubChk4.Location = new System.Drawing.Point(0, 26);
            this.pnlSubChk4.Name = "pnlSubChk4";
            this.pnlSubChk4.Size = new System.Drawing.Size(424, 20);
            this.pnlSubChk4.TabIndex = 8;
            // 
            // cbAirwayNumber
            // 
            this.cbAirwayNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAirwayNumber.FormattingEnabled = true;
            this.cbAirwayNumber.Location = new System.Drawing.Point(141, 34);
            this.cbAirwayNumber.Name = "cbAirwayNumber";
            this.cbAirwayNumber.Size = new System.Drawing.Size(93, 21);
            this.cbAirwayNumber.TabIndex = 1;
            this.cbAirwayNumber.SelectedIndexChanged += new System.EventHandler(this.cbAirwayNumber_SelectedIndexChanged);
            // 
            // FanEvent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.cbAirwayNumber);
            this.Controls.Add(this.pnlSubChk1);
            this.Controls.Add(this.cbDataSet1);
            this.Controls.Add(this.txtPressure1);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtAirFlow1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnAddEvent);
            this.Controls.Add(this.txtEventTimestamp);
            this.Controls.Add(this.label5);
            this.Name = "FanEvent";
            this.Size = new System.Drawing.Size(433, 229);
            this.pnlSubChk1.ResumeLayout(false);
            this.pnlSubChk1.PerformLayout();
            this.pnlSubChk2.ResumeLayout(false);
            this.pnlSubChk2.PerformLayout();
            this.pnlSubChk3.ResumeLayout(false);
            this.pnlSubChk3.PerformLayout();
            this.pnlSubChk4.ResumeLayout(false);
            this.pnlSubChk4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnAddEvent;
        private System.Windows.Forms.TextBox txtEventTimestamp;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtPressure1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtAirFlow1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbDataSet1;
        private System.Windows.Forms.CheckBox cbDataSet2;
        private System.Windows.Forms.TextBox txtPressure2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtAirFlow2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox cbDataSet3;
        private System.Windows.Forms.TextBox txtPressure3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtAirFlow3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox cbDataSet4;
        private System.Windows.Forms.TextBox txtPressure4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtAirFlow4;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox cbDataSet5;
        private System.Windows.Forms.TextBox txtPressure5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtAirFlow5;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel pnlSubChk1;
        private System.Windows.Forms.Panel pnlSubChk2;
        private System.Windows.Forms.Panel pnlSubChk3;
        private System.Windows.Forms.Panel pnlSubChk4;
        private System.Windows.Forms.ComboBox cbAirwayNumber;
    }
}
