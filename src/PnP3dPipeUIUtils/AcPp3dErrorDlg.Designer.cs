partial class AcPp3dErrorDlg
{
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.panel1 = new System.Windows.Forms.Panel();
        this.IconPicBox = new System.Windows.Forms.PictureBox();
        this.LabelText = new System.Windows.Forms.Label();
        this.GridView = new System.Windows.Forms.DataGridView();
        this.Error = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.BtnClose = new System.Windows.Forms.Button();
        this.panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.IconPicBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.GridView)).BeginInit();
        this.SuspendLayout();
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.IconPicBox);
        this.panel1.Controls.Add(this.LabelText);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(434, 48);
        this.panel1.TabIndex = 0;
        // 
        // IconPicBox
        // 
        this.IconPicBox.Location = new System.Drawing.Point(8, 8);
        this.IconPicBox.Name = "IconPicBox";
        this.IconPicBox.Size = new System.Drawing.Size(32, 32);
        this.IconPicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.IconPicBox.TabIndex = 0;
        this.IconPicBox.TabStop = false;
        // 
        // LabelText
        // 
        this.LabelText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.LabelText.Location = new System.Drawing.Point(48, 8);
        this.LabelText.Name = "LabelText";
        this.LabelText.Size = new System.Drawing.Size(378, 32);
        this.LabelText.TabIndex = 1;
        this.LabelText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // GridView
        // 
        this.GridView.AllowUserToAddRows = false;
        this.GridView.AllowUserToDeleteRows = false;
        this.GridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.GridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.GridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.GridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Error});
        this.GridView.Location = new System.Drawing.Point(8, 52);
        this.GridView.Name = "GridView";
        this.GridView.ReadOnly = true;
        this.GridView.RowHeadersVisible = false;
        this.GridView.Size = new System.Drawing.Size(418, 170);
        this.GridView.TabIndex = 1;
        // 
        // Error
        // 
        this.Error.HeaderText = "Error";
        this.Error.Name = "Error";
        this.Error.ReadOnly = true;
        // 
        // BtnClose
        // 
        this.BtnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.BtnClose.Location = new System.Drawing.Point(351, 230);
        this.BtnClose.Name = "BtnClose";
        this.BtnClose.Size = new System.Drawing.Size(75, 23);
        this.BtnClose.TabIndex = 2;
        this.BtnClose.Text = "Close";
        this.BtnClose.UseVisualStyleBackColor = true;
        this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
        // 
        // AcPp3dErrorDlg
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(434, 261);
        this.Controls.Add(this.BtnClose);
        this.Controls.Add(this.GridView);
        this.Controls.Add(this.panel1);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "AcPp3dErrorDlg";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Error";
        this.panel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.IconPicBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.GridView)).EndInit();
        this.ResumeLayout(false);

    }

    #endregion
}
