namespace TestApp.Controls.Events
{
    partial class ShowDetailedJunctionOutputEvent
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
            this.txtEventTimestamp = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbJunctionNumber = new System.Windows.Forms.ComboBox();
            this.btnAddEvent = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Time (minutes):";
            // 
            // txtEventTimestamp
            // 
            this.txtEventTimestamp.Location = new System.Drawing.Point(190, 8);
            this.txtEventTimestamp.Name = "txtEventTimestamp";
            this.txtEventTimestamp.Size = new System.Drawing.Size(93, 20);
            this.txtEventTimestamp.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "Junction:";
            // 
            // cbJunctionNumber
            // 
            this.cbJunctionNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbJunctionNumber.FormattingEnabled = true;
            this.cbJunctionNumber.Location = new System.Drawing.Point(190, 34);
            this.cbJunctionNumber.Name = "cbJunctionNumber";
            this.cbJunctionNumber.Size = new System.Drawing.Size(93, 21);
            this.cbJunctionNumber.TabIndex = 1;
            // 
            // btnAddEvent
            // 
            this.btnAddEvent.Location = new System.Drawing.Point(366, 60);
            this.btnAddEvent.Name = "btnAddEvent";
            this.btnAddEvent.Size = new System.Drawing.Size(56, 23);
            this.btnAddEvent.TabIndex = 2;
            this.btnAddEvent.Text = "Add";
            this.btnAddEvent.UseVisualStyleBackColor = true;
            this.btnAddEvent.Click += new System.EventHandler(this.btnAddEvent_Click);
            // 
            // ShowDetailedJunctionOutputEvent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnAddEvent);
            this.Controls.Add(this.txtEventTimestamp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbJunctionNumber);
            this.Controls.Add(this.label2);
            this.Name = "ShowDetailedJunctionOutputEvent";
            this.Size = new System.Drawing.Size(433, 86);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtEventTimestamp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbJunctionNumber;
        private System.Windows.Forms.Button btnAddEvent;
    }
}
