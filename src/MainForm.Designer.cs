namespace UpdateDB_WC
{
    partial class MainForm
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
            this.btnUpdate = new System.Windows.Forms.Button();
            this.dlg = new System.Windows.Forms.OpenFileDialog();
            this.txtDbFilePath = new System.Windows.Forms.TextBox();
            this.btnDbDir = new System.Windows.Forms.Button();
            this.btnLibDir = new System.Windows.Forms.Button();
            this.txtLibFileName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(16, 135);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(4);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(148, 28);
            this.btnUpdate.TabIndex = 0;
            this.btnUpdate.Text = "Обновление";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // txtDbFilePath
            // 
            this.txtDbFilePath.Location = new System.Drawing.Point(31, 38);
            this.txtDbFilePath.Margin = new System.Windows.Forms.Padding(4);
            this.txtDbFilePath.Name = "txtDbFilePath";
            this.txtDbFilePath.Size = new System.Drawing.Size(533, 22);
            this.txtDbFilePath.TabIndex = 1;
            // 
            // btnDbDir
            // 
            this.btnDbDir.Location = new System.Drawing.Point(573, 36);
            this.btnDbDir.Margin = new System.Windows.Forms.Padding(4);
            this.btnDbDir.Name = "btnDbDir";
            this.btnDbDir.Size = new System.Drawing.Size(55, 28);
            this.btnDbDir.TabIndex = 2;
            this.btnDbDir.Text = "...";
            this.btnDbDir.UseVisualStyleBackColor = true;
            this.btnDbDir.Click += new System.EventHandler(this.btnDbDir_Click);
            // 
            // btnLibDir
            // 
            this.btnLibDir.Location = new System.Drawing.Point(572, 87);
            this.btnLibDir.Margin = new System.Windows.Forms.Padding(4);
            this.btnLibDir.Name = "btnLibDir";
            this.btnLibDir.Size = new System.Drawing.Size(55, 28);
            this.btnLibDir.TabIndex = 4;
            this.btnLibDir.Text = "...";
            this.btnLibDir.UseVisualStyleBackColor = true;
            this.btnLibDir.Click += new System.EventHandler(this.btnLibDir_Click);
            // 
            // txtLibFileName
            // 
            this.txtLibFileName.Location = new System.Drawing.Point(34, 90);
            this.txtLibFileName.Margin = new System.Windows.Forms.Padding(4);
            this.txtLibFileName.Name = "txtLibFileName";
            this.txtLibFileName.Size = new System.Drawing.Size(527, 22);
            this.txtLibFileName.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(31, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(276, 17);
            this.label1.TabIndex = 5;
            this.label1.Text = "Путь к базе данных, которую обновляем";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(31, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(386, 17);
            this.label2.TabIndex = 6;
            this.label2.Text = "Путь к программе (exe и dll файлам), которую обновляем";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(648, 178);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnLibDir);
            this.Controls.Add(this.txtLibFileName);
            this.Controls.Add(this.btnDbDir);
            this.Controls.Add(this.txtDbFilePath);
            this.Controls.Add(this.btnUpdate);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "MainForm";
            this.Text = "Обновления";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.OpenFileDialog dlg;
        private System.Windows.Forms.TextBox txtDbFilePath;
        private System.Windows.Forms.Button btnDbDir;
        private System.Windows.Forms.Button btnLibDir;
        private System.Windows.Forms.TextBox txtLibFileName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
