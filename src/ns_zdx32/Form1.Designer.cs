namespace ns_zdx32
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.labelNI = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonND = new System.Windows.Forms.Button();
            this.listBoxNode = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxCmd = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxValue = new System.Windows.Forms.TextBox();
            this.buttonAT = new System.Windows.Forms.Button();
            this.listBoxLog = new System.Windows.Forms.ListBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxData = new System.Windows.Forms.TextBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "ポート";
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPort.FormattingEnabled = true;
            this.comboBoxPort.Location = new System.Drawing.Point(95, 12);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(400, 20);
            this.comboBoxPort.TabIndex = 1;
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(505, 10);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(107, 23);
            this.buttonOpen.TabIndex = 2;
            this.buttonOpen.Text = "オープン";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "ノード識別名";
            // 
            // labelNI
            // 
            this.labelNI.AutoSize = true;
            this.labelNI.Location = new System.Drawing.Point(95, 44);
            this.labelNI.Name = "labelNI";
            this.labelNI.Size = new System.Drawing.Size(0, 12);
            this.labelNI.TabIndex = 4;
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(12, 420);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(0, 12);
            this.labelStatus.TabIndex = 5;
            // 
            // buttonND
            // 
            this.buttonND.Location = new System.Drawing.Point(12, 68);
            this.buttonND.Name = "buttonND";
            this.buttonND.Size = new System.Drawing.Size(107, 23);
            this.buttonND.TabIndex = 6;
            this.buttonND.Text = "ノード検索(ND)";
            this.buttonND.UseVisualStyleBackColor = true;
            this.buttonND.Click += new System.EventHandler(this.buttonND_Click);
            // 
            // listBoxNode
            // 
            this.listBoxNode.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F);
            this.listBoxNode.FormattingEnabled = true;
            this.listBoxNode.ItemHeight = 15;
            this.listBoxNode.Location = new System.Drawing.Point(12, 97);
            this.listBoxNode.Name = "listBoxNode";
            this.listBoxNode.Size = new System.Drawing.Size(600, 88);
            this.listBoxNode.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 196);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "コマンド";
            // 
            // textBoxCmd
            // 
            this.textBoxCmd.Location = new System.Drawing.Point(71, 193);
            this.textBoxCmd.MaxLength = 2;
            this.textBoxCmd.Name = "textBoxCmd";
            this.textBoxCmd.Size = new System.Drawing.Size(30, 19);
            this.textBoxCmd.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(112, 196);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 12);
            this.label4.TabIndex = 10;
            this.label4.Text = "値(16進)";
            // 
            // textBoxValue
            // 
            this.textBoxValue.Location = new System.Drawing.Point(175, 193);
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.Size = new System.Drawing.Size(60, 19);
            this.textBoxValue.TabIndex = 11;
            // 
            // buttonAT
            // 
            this.buttonAT.Location = new System.Drawing.Point(245, 191);
            this.buttonAT.Name = "buttonAT";
            this.buttonAT.Size = new System.Drawing.Size(107, 23);
            this.buttonAT.TabIndex = 12;
            this.buttonAT.Text = "リモートAT送信";
            this.buttonAT.UseVisualStyleBackColor = true;
            this.buttonAT.Click += new System.EventHandler(this.buttonAT_Click);
            // 
            // listBoxLog
            // 
            this.listBoxLog.FormattingEnabled = true;
            this.listBoxLog.ItemHeight = 15;
            this.listBoxLog.Location = new System.Drawing.Point(12, 251);
            this.listBoxLog.Name = "listBoxLog";
            this.listBoxLog.Size = new System.Drawing.Size(600, 160);
            this.listBoxLog.TabIndex = 13;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 225);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 14;
            this.label5.Text = "送信文字列";
            // 
            // textBoxData
            // 
            this.textBoxData.Location = new System.Drawing.Point(83, 222);
            this.textBoxData.MaxLength = 18;
            this.textBoxData.Name = "textBoxData";
            this.textBoxData.Size = new System.Drawing.Size(152, 19);
            this.textBoxData.TabIndex = 15;
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(245, 220);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(107, 23);
            this.buttonSend.TabIndex = 16;
            this.buttonSend.Text = "送信";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.textBoxData);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.listBoxLog);
            this.Controls.Add(this.buttonAT);
            this.Controls.Add(this.textBoxValue);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxCmd);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.listBoxNode);
            this.Controls.Add(this.buttonND);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelNI);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.label1);
            this.Name = "Form1";
            this.Text = "ns_zdx32";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxPort;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelNI;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonND;
        private System.Windows.Forms.ListBox listBoxNode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxCmd;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxValue;
        private System.Windows.Forms.Button buttonAT;
        private System.Windows.Forms.ListBox listBoxLog;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxData;
        private System.Windows.Forms.Button buttonSend;
    }
}
