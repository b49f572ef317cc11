namespace LibM5
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class DiagSearchFlist : global::System.Windows.Forms.Form
    {

        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Richiesto da Progettazione Windows Form
        private global::System.ComponentModel.IContainer components;

        // NOTA: la procedura che segue è richiesta da Progettazione Windows Form.
        // Può essere modificata in Progettazione Windows Form. 
        // Non modificarla mediante l'editor del codice.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new global::System.ComponentModel.Container();
            var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DiagSearchFlist));
            Cancel_Button = new global::System.Windows.Forms.Button();
            Cancel_Button.Click += new global::System.EventHandler(Cancel_Button_Click);
            GroupBox1 = new global::System.Windows.Forms.GroupBox();
            PictureBox1 = new global::System.Windows.Forms.PictureBox();
            Label1 = new global::System.Windows.Forms.Label();
            btnSearchCommand = new global::System.Windows.Forms.Button();
            btnSearchCommand.Click += new global::System.EventHandler(btnSearchCommand_Click);
            txtRenrorixCommand = new global::System.Windows.Forms.TextBox();
            TreeView1 = new global::System.Windows.Forms.TreeView();
            ImageList1 = new global::System.Windows.Forms.ImageList(components);
            GroupBox2 = new global::System.Windows.Forms.GroupBox();
            TableLayoutPanel1 = new global::System.Windows.Forms.TableLayoutPanel();
            TableLayoutPanel2 = new global::System.Windows.Forms.TableLayoutPanel();
            GroupBox3 = new global::System.Windows.Forms.GroupBox();
            PictureBox2 = new global::System.Windows.Forms.PictureBox();
            Label2 = new global::System.Windows.Forms.Label();
            btnSearchDesc = new global::System.Windows.Forms.Button();
            btnSearchDesc.Click += new global::System.EventHandler(Button1_Click_1);
            txtRenrorixDesc = new global::System.Windows.Forms.TextBox();
            GroupBox1.SuspendLayout();
            (( global::System.ComponentModel.ISupportInitialize )PictureBox1).BeginInit();
            GroupBox2.SuspendLayout();
            TableLayoutPanel1.SuspendLayout();
            TableLayoutPanel2.SuspendLayout();
            GroupBox3.SuspendLayout();
            (( global::System.ComponentModel.ISupportInitialize )PictureBox2).BeginInit();
            SuspendLayout();
            // 
            // Cancel_Button
            // 
            Cancel_Button.Anchor = global::System.Windows.Forms.AnchorStyles.None;
            Cancel_Button.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            Cancel_Button.Location = new global::System.Drawing.Point(293, 297);
            Cancel_Button.Name = "Cancel_Button";
            Cancel_Button.Size = new global::System.Drawing.Size(67, 23);
            Cancel_Button.TabIndex = 3;
            Cancel_Button.TabStop = false;
            Cancel_Button.Text = "Annulla";
            // 
            // GroupBox1
            // 
            GroupBox1.Controls.Add(PictureBox1);
            GroupBox1.Controls.Add(Label1);
            GroupBox1.Controls.Add(btnSearchCommand);
            GroupBox1.Controls.Add(txtRenrorixCommand);
            GroupBox1.Location = new global::System.Drawing.Point(3, 3);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new global::System.Drawing.Size(293, 57);
            GroupBox1.TabIndex = 0;
            GroupBox1.TabStop = false;
            // 
            // PictureBox1
            // 
            PictureBox1.Location = new global::System.Drawing.Point(53, 29);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new global::System.Drawing.Size(16, 16);
            PictureBox1.TabIndex = 4;
            PictureBox1.TabStop = false;
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new global::System.Drawing.Point(81, 13);
            Label1.Name = "Label1";
            Label1.Size = new global::System.Drawing.Size(57, 13);
            Label1.TabIndex = 3;
            Label1.Text = "Command:";
            // 
            // btnSearchCommand
            // 
            btnSearchCommand.Location = new global::System.Drawing.Point(181, 27);
            btnSearchCommand.Name = "btnSearchCommand";
            btnSearchCommand.Size = new global::System.Drawing.Size(75, 23);
            btnSearchCommand.TabIndex = 2;
            btnSearchCommand.Text = "Search";
            btnSearchCommand.UseVisualStyleBackColor = true;
            // 
            // txtRenrorixCommand
            // 
            txtRenrorixCommand.Location = new global::System.Drawing.Point(75, 29);
            txtRenrorixCommand.Name = "txtRenrorixCommand";
            txtRenrorixCommand.Size = new global::System.Drawing.Size(100, 20);
            txtRenrorixCommand.TabIndex = 1;
            // 
            // TreeView1
            // 
            TreeView1.ImageIndex = 0;
            TreeView1.ImageList = ImageList1;
            TreeView1.Location = new global::System.Drawing.Point(18, 29);
            TreeView1.Name = "TreeView1";
            TreeView1.SelectedImageIndex = 0;
            TreeView1.Size = new global::System.Drawing.Size(241, 148);
            TreeView1.TabIndex = 3;
            // 
            // ImageList1
            // 
            ImageList1.ImageStream = (global::System.Windows.Forms.ImageListStreamer)resources.GetObject("ImageList1.ImageStream");
            ImageList1.TransparentColor = global::System.Drawing.Color.Transparent;
            ImageList1.Images.SetKeyName(0, "1452630841_icon-ios7-folder-outline.png");
            ImageList1.Images.SetKeyName(1, "bullet_blue_smallpng.png");
            ImageList1.Images.SetKeyName(2, "help_browser.png");
            ImageList1.Images.SetKeyName(3, "InterfaceExpendet0324.png");
            ImageList1.Images.SetKeyName(4, "bullet_blue.png");
            ImageList1.Images.SetKeyName(5, "Folder.ico");
            ImageList1.Images.SetKeyName(6, "1452630827_folder-close.png");
            ImageList1.Images.SetKeyName(7, "questionmark.png");
            ImageList1.Images.SetKeyName(8, "services.ico");
            ImageList1.Images.SetKeyName(9, "help.png");
            ImageList1.Images.SetKeyName(10, "view_text 16.png");
            ImageList1.Images.SetKeyName(11, "text_list_bullets.png");
            ImageList1.Images.SetKeyName(12, "lock.png");
            // 
            // GroupBox2
            // 
            GroupBox2.Controls.Add(TreeView1);
            GroupBox2.Location = new global::System.Drawing.Point(3, 73);
            GroupBox2.Name = "GroupBox2";
            GroupBox2.Size = new global::System.Drawing.Size(278, 192);
            GroupBox2.TabIndex = 0;
            GroupBox2.TabStop = false;
            // 
            // TableLayoutPanel1
            // 
            TableLayoutPanel1.AutoScroll = true;
            TableLayoutPanel1.ColumnCount = 1;
            TableLayoutPanel1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            TableLayoutPanel1.Controls.Add(TableLayoutPanel2, 0, 0);
            TableLayoutPanel1.Controls.Add(Cancel_Button, 0, 2);
            TableLayoutPanel1.Controls.Add(GroupBox2, 0, 1);
            TableLayoutPanel1.Location = new global::System.Drawing.Point(0, 0);
            TableLayoutPanel1.Name = "TableLayoutPanel1";
            TableLayoutPanel1.RowCount = 3;
            TableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 70.0f));
            TableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            TableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            TableLayoutPanel1.Size = new global::System.Drawing.Size(654, 323);
            TableLayoutPanel1.TabIndex = 0;
            // 
            // TableLayoutPanel2
            // 
            TableLayoutPanel2.ColumnCount = 2;
            TableLayoutPanel2.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50.0f));
            TableLayoutPanel2.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50.0f));
            TableLayoutPanel2.Controls.Add(GroupBox1, 0, 0);
            TableLayoutPanel2.Controls.Add(GroupBox3, 1, 0);
            TableLayoutPanel2.Location = new global::System.Drawing.Point(3, 3);
            TableLayoutPanel2.Name = "TableLayoutPanel2";
            TableLayoutPanel2.RowCount = 1;
            TableLayoutPanel2.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            TableLayoutPanel2.Size = new global::System.Drawing.Size(616, 64);
            TableLayoutPanel2.TabIndex = 0;
            // 
            // GroupBox3
            // 
            GroupBox3.Controls.Add(PictureBox2);
            GroupBox3.Controls.Add(Label2);
            GroupBox3.Controls.Add(btnSearchDesc);
            GroupBox3.Controls.Add(txtRenrorixDesc);
            GroupBox3.Location = new global::System.Drawing.Point(311, 3);
            GroupBox3.Name = "GroupBox3";
            GroupBox3.Size = new global::System.Drawing.Size(293, 57);
            GroupBox3.TabIndex = 0;
            GroupBox3.TabStop = false;
            // 
            // PictureBox2
            // 
            PictureBox2.Location = new global::System.Drawing.Point(62, 29);
            PictureBox2.Name = "PictureBox2";
            PictureBox2.Size = new global::System.Drawing.Size(16, 16);
            PictureBox2.TabIndex = 4;
            PictureBox2.TabStop = false;
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.Location = new global::System.Drawing.Point(91, 13);
            Label2.Name = "Label2";
            Label2.Size = new global::System.Drawing.Size(63, 13);
            Label2.TabIndex = 3;
            Label2.Text = "Description:";
            // 
            // btnSearchDesc
            // 
            btnSearchDesc.Location = new global::System.Drawing.Point(190, 27);
            btnSearchDesc.Name = "btnSearchDesc";
            btnSearchDesc.Size = new global::System.Drawing.Size(75, 23);
            btnSearchDesc.TabIndex = 2;
            btnSearchDesc.Text = "Search";
            btnSearchDesc.UseVisualStyleBackColor = true;
            // 
            // txtRenrorixDesc
            // 
            txtRenrorixDesc.Location = new global::System.Drawing.Point(84, 29);
            txtRenrorixDesc.Name = "txtRenrorixDesc";
            txtRenrorixDesc.Size = new global::System.Drawing.Size(100, 20);
            txtRenrorixDesc.TabIndex = 2;
            // 
            // DiagSearchFlist
            // 
            AutoScaleDimensions = new global::System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = Cancel_Button;
            ClientSize = new global::System.Drawing.Size(660, 331);
            Controls.Add(TableLayoutPanel1);
            Icon = (global::System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DiagSearchFlist";
            ShowInTaskbar = false;
            StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Renrorix command search";
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            (( global::System.ComponentModel.ISupportInitialize )PictureBox1).EndInit();
            GroupBox2.ResumeLayout(false);
            TableLayoutPanel1.ResumeLayout(false);
            TableLayoutPanel2.ResumeLayout(false);
            GroupBox3.ResumeLayout(false);
            GroupBox3.PerformLayout();
            (( global::System.ComponentModel.ISupportInitialize )PictureBox2).EndInit();
            ResumeLayout(false);
        }

        internal virtual global::System.Windows.Forms.Button Cancel_Button { get; set; }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox1 { get; set; }

        internal virtual global::System.Windows.Forms.TextBox txtRenrorixCommand { get; set; }

        internal virtual global::System.Windows.Forms.Button btnSearchCommand { get; set; }

        internal virtual global::System.Windows.Forms.TreeView TreeView1 { get; set; }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox2 { get; set; }

        internal virtual global::System.Windows.Forms.ImageList ImageList1 { get; set; }

        private global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
        internal virtual global::System.Windows.Forms.Label Label1 { get; set; }

        internal virtual global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel2 { get; set; }

        internal virtual global::System.Windows.Forms.GroupBox GroupBox3 { get; set; }

        internal virtual global::System.Windows.Forms.Label Label2 { get; set; }

        internal virtual global::System.Windows.Forms.Button btnSearchDesc { get; set; }

        internal virtual global::System.Windows.Forms.TextBox txtRenrorixDesc { get; set; }

        internal virtual global::System.Windows.Forms.PictureBox PictureBox1 { get; set; }

        internal virtual global::System.Windows.Forms.PictureBox PictureBox2 { get; set; }
    }
}
