namespace wsprlinux
{
    partial class Form1
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.tbMyCall = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbFriendCall = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbQthLoc = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbBand = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbQrg = new System.Windows.Forms.TextBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.panelSpots = new wsprlinux.DoubleBufferedPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.lblRxTitle = new System.Windows.Forms.Label();
            this.lbRx = new System.Windows.Forms.ListBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lblTxTitle = new System.Windows.Forms.Label();
            this.lbTx = new System.Windows.Forms.ListBox();
            this.lblStatistics = new System.Windows.Forms.Label();
            this.lblModem = new System.Windows.Forms.Label();
            this.lblModemLine = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelSpots.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Own call";
            // 
            // tbMyCall
            // 
            this.tbMyCall.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbMyCall.Location = new System.Drawing.Point(80, 12);
            this.tbMyCall.Name = "tbMyCall";
            this.tbMyCall.Size = new System.Drawing.Size(90, 20);
            this.tbMyCall.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(185, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Friend\'s call";
            // 
            // tbFriendCall
            // 
            this.tbFriendCall.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbFriendCall.Location = new System.Drawing.Point(265, 12);
            this.tbFriendCall.Name = "tbFriendCall";
            this.tbFriendCall.Size = new System.Drawing.Size(90, 20);
            this.tbFriendCall.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(370, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "QTH locator";
            // 
            // tbQthLoc
            // 
            this.tbQthLoc.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbQthLoc.Location = new System.Drawing.Point(450, 12);
            this.tbQthLoc.Name = "tbQthLoc";
            this.tbQthLoc.Size = new System.Drawing.Size(70, 20);
            this.tbQthLoc.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(535, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Band";
            // 
            // cbBand
            // 
            this.cbBand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBand.Items.AddRange(new object[] {
            "all",
            "2200",
            "630",
            "160",
            "80",
            "60",
            "40",
            "30",
            "20",
            "17",
            "15",
            "12",
            "10",
            "6",
            "4",
            "2"});
            this.cbBand.Location = new System.Drawing.Point(575, 12);
            this.cbBand.Name = "cbBand";
            this.cbBand.Size = new System.Drawing.Size(65, 21);
            this.cbBand.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(655, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "QRG MHz";
            // 
            // tbQrg
            // 
            this.tbQrg.Location = new System.Drawing.Point(725, 12);
            this.tbQrg.Name = "tbQrg";
            this.tbQrg.Size = new System.Drawing.Size(80, 20);
            this.tbQrg.TabIndex = 9;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(820, 10);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 10;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.ForeColor = System.Drawing.Color.Red;
            this.lblMessage.Location = new System.Drawing.Point(12, 40);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(0, 13);
            this.lblMessage.TabIndex = 11;
            // 
            // panelSpots
            // 
            this.panelSpots.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSpots.Controls.Add(this.label6);
            this.panelSpots.Controls.Add(this.lblRxTitle);
            this.panelSpots.Controls.Add(this.lbRx);
            this.panelSpots.Controls.Add(this.label7);
            this.panelSpots.Controls.Add(this.lblTxTitle);
            this.panelSpots.Controls.Add(this.lbTx);
            this.panelSpots.Location = new System.Drawing.Point(12, 62);
            this.panelSpots.Name = "panelSpots";
            this.panelSpots.Size = new System.Drawing.Size(936, 500);
            this.panelSpots.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(0, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(110, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "RX - stations heard";
            // 
            // lblRxTitle
            // 
            this.lblRxTitle.AutoSize = true;
            this.lblRxTitle.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.lblRxTitle.Location = new System.Drawing.Point(0, 18);
            this.lblRxTitle.Name = "lblRxTitle";
            this.lblRxTitle.Size = new System.Drawing.Size(0, 15);
            this.lblRxTitle.TabIndex = 1;
            // 
            // lbRx
            // 
            this.lbRx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbRx.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.lbRx.IntegralHeight = false;
            this.lbRx.Location = new System.Drawing.Point(0, 36);
            this.lbRx.Name = "lbRx";
            this.lbRx.Size = new System.Drawing.Size(936, 210);
            this.lbRx.TabIndex = 2;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(0, 254);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(130, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "TX - stations that heard";
            // 
            // lblTxTitle
            // 
            this.lblTxTitle.AutoSize = true;
            this.lblTxTitle.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.lblTxTitle.Location = new System.Drawing.Point(0, 272);
            this.lblTxTitle.Name = "lblTxTitle";
            this.lblTxTitle.Size = new System.Drawing.Size(0, 15);
            this.lblTxTitle.TabIndex = 4;
            // 
            // lbTx
            // 
            this.lbTx.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbTx.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.lbTx.IntegralHeight = false;
            this.lbTx.Location = new System.Drawing.Point(0, 290);
            this.lbTx.Name = "lbTx";
            this.lbTx.Size = new System.Drawing.Size(936, 210);
            this.lbTx.TabIndex = 5;
            // 
            // lblStatistics
            // 
            this.lblStatistics.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblStatistics.AutoSize = true;
            this.lblStatistics.Location = new System.Drawing.Point(12, 570);
            this.lblStatistics.Name = "lblStatistics";
            this.lblStatistics.Size = new System.Drawing.Size(0, 13);
            this.lblStatistics.TabIndex = 13;
            // 
            // lblModem
            // 
            this.lblModem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblModem.AutoSize = true;
            this.lblModem.Location = new System.Drawing.Point(12, 612);
            this.lblModem.Name = "lblModem";
            this.lblModem.Size = new System.Drawing.Size(0, 13);
            this.lblModem.TabIndex = 14;
            // 
            // lblModemLine
            // 
            this.lblModemLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblModemLine.AutoSize = true;
            this.lblModemLine.Location = new System.Drawing.Point(12, 632);
            this.lblModemLine.Name = "lblModemLine";
            this.lblModemLine.Size = new System.Drawing.Size(0, 13);
            this.lblModemLine.TabIndex = 15;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 100;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(960, 656);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbMyCall);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbFriendCall);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbQthLoc);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbBand);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbQrg);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.panelSpots);
            this.Controls.Add(this.lblStatistics);
            this.Controls.Add(this.lblModem);
            this.Controls.Add(this.lblModemLine);
            this.Name = "Form1";
            this.Text = "wsprlinux";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.panelSpots.ResumeLayout(false);
            this.panelSpots.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.TextBox tbMyCall;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.TextBox tbFriendCall;
        private System.Windows.Forms.Label label3;
        internal System.Windows.Forms.TextBox tbQthLoc;
        private System.Windows.Forms.Label label4;
        internal System.Windows.Forms.ComboBox cbBand;
        private System.Windows.Forms.Label label5;
        internal System.Windows.Forms.TextBox tbQrg;
        internal System.Windows.Forms.Button btnApply;
        internal System.Windows.Forms.Label lblMessage;
        private DoubleBufferedPanel panelSpots;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblRxTitle;
        internal System.Windows.Forms.ListBox lbRx;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblTxTitle;
        internal System.Windows.Forms.ListBox lbTx;
        internal System.Windows.Forms.Label lblStatistics;
        internal System.Windows.Forms.Label lblModem;
        private System.Windows.Forms.Label lblModemLine;
        private System.Windows.Forms.Timer timer1;
    }
}
