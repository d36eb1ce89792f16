namespace Serial_receive
{
    partial class Serial_receive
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Refresh_btn = new System.Windows.Forms.Button();
            this.sp_ports = new System.Windows.Forms.ComboBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.read_data_btn = new System.Windows.Forms.Button();
            this.open_sp = new System.Windows.Forms.Button();
            this.close_sp = new System.Windows.Forms.Button();
            this.save_data = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.Clear_data_pic_btn = new System.Windows.Forms.Button();
            this.Clear_terminal_btn = new System.Windows.Forms.Button();
            this.Set_time_btn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Refresh_btn
            // 
            this.Refresh_btn.Location = new System.Drawing.Point(203, 37);
            this.Refresh_btn.Margin = new System.Windows.Forms.Padding(2);
            this.Refresh_btn.Name = "Refresh_btn";
            this.Refresh_btn.Size = new System.Drawing.Size(62, 21);
            this.Refresh_btn.TabIndex = 0;
            this.Refresh_btn.Text = "Refresh";
            this.Refresh_btn.UseVisualStyleBackColor = true;
            this.Refresh_btn.Click += new System.EventHandler(this.Refresh_btn_Click);
            // 
            // sp_ports
            // 
            this.sp_ports.FormattingEnabled = true;
            this.sp_ports.Location = new System.Drawing.Point(11, 37);
            this.sp_ports.Margin = new System.Windows.Forms.Padding(2);
            this.sp_ports.Name = "sp_ports";
            this.sp_ports.Size = new System.Drawing.Size(187, 21);
            this.sp_ports.TabIndex = 1;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox1.Location = new System.Drawing.Point(10, 93);
            this.richTextBox1.Margin = new System.Windows.Forms.Padding(2);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(361, 192);
            this.richTextBox1.TabIndex = 2;
            this.richTextBox1.Text = "";
            // 
            // read_data_btn
            // 
            this.read_data_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.read_data_btn.Enabled = false;
            this.read_data_btn.Location = new System.Drawing.Point(11, 289);
            this.read_data_btn.Margin = new System.Windows.Forms.Padding(2);
            this.read_data_btn.Name = "read_data_btn";
            this.read_data_btn.Size = new System.Drawing.Size(123, 29);
            this.read_data_btn.TabIndex = 3;
            this.read_data_btn.Text = "Read data from PIC";
            this.read_data_btn.UseVisualStyleBackColor = true;
            this.read_data_btn.Click += new System.EventHandler(this.Read_btn_Click);
            // 
            // open_sp
            // 
            this.open_sp.Location = new System.Drawing.Point(10, 63);
            this.open_sp.Name = "open_sp";
            this.open_sp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.open_sp.Size = new System.Drawing.Size(91, 25);
            this.open_sp.TabIndex = 4;
            this.open_sp.Text = "Open";
            this.open_sp.UseVisualStyleBackColor = true;
            this.open_sp.Click += new System.EventHandler(this.Open_sp_btn_Click);
            // 
            // close_sp
            // 
            this.close_sp.Location = new System.Drawing.Point(107, 63);
            this.close_sp.Name = "close_sp";
            this.close_sp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.close_sp.Size = new System.Drawing.Size(91, 25);
            this.close_sp.TabIndex = 5;
            this.close_sp.Text = "Close";
            this.close_sp.UseVisualStyleBackColor = true;
            this.close_sp.Click += new System.EventHandler(this.Close_sp_btn_Click);
            // 
            // save_data
            // 
            this.save_data.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.save_data.Enabled = false;
            this.save_data.Location = new System.Drawing.Point(264, 289);
            this.save_data.Margin = new System.Windows.Forms.Padding(2);
            this.save_data.Name = "save_data";
            this.save_data.Size = new System.Drawing.Size(107, 29);
            this.save_data.TabIndex = 6;
            this.save_data.Text = "Save data";
            this.save_data.UseVisualStyleBackColor = true;
            this.save_data.Click += new System.EventHandler(this.Save_data_btn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Select COM port:";
            // 
            // Clear_data_pic_btn
            // 
            this.Clear_data_pic_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Clear_data_pic_btn.Enabled = false;
            this.Clear_data_pic_btn.Location = new System.Drawing.Point(264, 63);
            this.Clear_data_pic_btn.Name = "Clear_data_pic_btn";
            this.Clear_data_pic_btn.Size = new System.Drawing.Size(106, 23);
            this.Clear_data_pic_btn.TabIndex = 8;
            this.Clear_data_pic_btn.Text = "Clear data from pic";
            this.Clear_data_pic_btn.UseVisualStyleBackColor = true;
            this.Clear_data_pic_btn.Click += new System.EventHandler(this.Clear_data_pic_btn_Click);
            // 
            // Clear_terminal_btn
            // 
            this.Clear_terminal_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Clear_terminal_btn.Enabled = false;
            this.Clear_terminal_btn.Location = new System.Drawing.Point(150, 289);
            this.Clear_terminal_btn.Margin = new System.Windows.Forms.Padding(2);
            this.Clear_terminal_btn.Name = "Clear_terminal_btn";
            this.Clear_terminal_btn.Size = new System.Drawing.Size(99, 29);
            this.Clear_terminal_btn.TabIndex = 9;
            this.Clear_terminal_btn.Text = "Clear terminal";
            this.Clear_terminal_btn.UseVisualStyleBackColor = true;
            this.Clear_terminal_btn.Click += new System.EventHandler(this.Clear_terminal_btn_Click);
            // 
            // Set_time_btn
            // 
            this.Set_time_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Set_time_btn.Enabled = false;
            this.Set_time_btn.Location = new System.Drawing.Point(264, 9);
            this.Set_time_btn.Name = "Set_time_btn";
            this.Set_time_btn.Size = new System.Drawing.Size(106, 23);
            this.Set_time_btn.TabIndex = 10;
            this.Set_time_btn.Text = "Set current time";
            this.Set_time_btn.UseVisualStyleBackColor = true;
            this.Set_time_btn.Click += new System.EventHandler(this.Set_time_btn_Click);
            // 
            // Serial_receive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(382, 329);
            this.Controls.Add(this.Set_time_btn);
            this.Controls.Add(this.Clear_terminal_btn);
            this.Controls.Add(this.Clear_data_pic_btn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.save_data);
            this.Controls.Add(this.close_sp);
            this.Controls.Add(this.open_sp);
            this.Controls.Add(this.read_data_btn);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.sp_ports);
            this.Controls.Add(this.Refresh_btn);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "Serial_receive";
            this.Text = "Wi-Reader 1.0 Data Download";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Serial_receive_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button Refresh_btn;
        private System.Windows.Forms.ComboBox sp_ports;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Button read_data_btn;
        private System.Windows.Forms.Button open_sp;
        private System.Windows.Forms.Button close_sp;
        private System.Windows.Forms.Button save_data;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button Clear_data_pic_btn;
        private System.Windows.Forms.Button Clear_terminal_btn;
        private System.Windows.Forms.Button Set_time_btn;
    }
}
