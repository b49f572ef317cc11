using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5_AES
{
	[DesignerGenerated()]
	public class usrUikey : System.Windows.Forms.UserControl
	{
		[DebuggerNonUserCode()]
		public usrUikey()
		{
			InitializeComponent();
		}

		//UserControl overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try {
				if (disposing && components != null) {
					components.Dispose();
				}
			}
			finally {
				base.Dispose(disposing);
			}
		}

		private IContainer components;

		[AccessedThroughProperty("GroupBox9")]
		private System.Windows.Forms.GroupBox _GroupBox9;
		[AccessedThroughProperty("btnGetIVDefault")]
		private System.Windows.Forms.Button _btnGetIVDefault;
		[AccessedThroughProperty("btnSendUikey")]
		private System.Windows.Forms.Button _btnSendUikey;
		[AccessedThroughProperty("PictureBox9")]
		private System.Windows.Forms.PictureBox _PictureBox9;
		[AccessedThroughProperty("PictureBox10")]
		private System.Windows.Forms.PictureBox _PictureBox10;
		[AccessedThroughProperty("txtUnikeyDefaultEnc")]
		private System.Windows.Forms.TextBox _txtUnikeyDefaultEnc;
		[AccessedThroughProperty("Label39")]
		private System.Windows.Forms.Label _Label39;
		[AccessedThroughProperty("Label40")]
		private System.Windows.Forms.Label _Label40;
		[AccessedThroughProperty("txtUnikeyDefaultDec")]
		private System.Windows.Forms.TextBox _txtUnikeyDefaultDec;
		[AccessedThroughProperty("GroupBox3")]
		private System.Windows.Forms.GroupBox _GroupBox3;
		[AccessedThroughProperty("PictureBox1")]
		private System.Windows.Forms.PictureBox _PictureBox1;
		[AccessedThroughProperty("PictureBox3")]
		private System.Windows.Forms.PictureBox _PictureBox3;
		[AccessedThroughProperty("Label4")]
		private System.Windows.Forms.Label _Label4;
		[AccessedThroughProperty("txtUnikeyReadEnc")]
		private System.Windows.Forms.TextBox _txtUnikeyReadEnc;
		[AccessedThroughProperty("Label26")]
		private System.Windows.Forms.Label _Label26;
		[AccessedThroughProperty("txtUnikeyDecoded")]
		private System.Windows.Forms.TextBox _txtUnikeyDecoded;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.GroupBox9 = new System.Windows.Forms.GroupBox();
			this.btnGetIVDefault = new System.Windows.Forms.Button();
			this.btnSendUikey = new System.Windows.Forms.Button();
			this.PictureBox9 = new System.Windows.Forms.PictureBox();
			this.PictureBox10 = new System.Windows.Forms.PictureBox();
			this.txtUnikeyDefaultEnc = new System.Windows.Forms.TextBox();
			this.Label39 = new System.Windows.Forms.Label();
			this.Label40 = new System.Windows.Forms.Label();
			this.txtUnikeyDefaultDec = new System.Windows.Forms.TextBox();
			this.GroupBox3 = new System.Windows.Forms.GroupBox();
			this.PictureBox1 = new System.Windows.Forms.PictureBox();
			this.PictureBox3 = new System.Windows.Forms.PictureBox();
			this.Label4 = new System.Windows.Forms.Label();
			this.txtUnikeyReadEnc = new System.Windows.Forms.TextBox();
			this.Label26 = new System.Windows.Forms.Label();
			this.txtUnikeyDecoded = new System.Windows.Forms.TextBox();
			this.GroupBox9.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.PictureBox9).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.PictureBox10).BeginInit();
			this.GroupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.PictureBox1).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.PictureBox3).BeginInit();
			this.SuspendLayout();
			// 
			// GroupBox9
			// 
			this.GroupBox9.Controls.Add(this.btnGetIVDefault);
			this.GroupBox9.Controls.Add(this.btnSendUikey);
			this.GroupBox9.Controls.Add(this.PictureBox9);
			this.GroupBox9.Controls.Add(this.PictureBox10);
			this.GroupBox9.Controls.Add(this.txtUnikeyDefaultEnc);
			this.GroupBox9.Controls.Add(this.Label39);
			this.GroupBox9.Controls.Add(this.Label40);
			this.GroupBox9.Controls.Add(this.txtUnikeyDefaultDec);
			this.GroupBox9.Location = new System.Drawing.Point(7, 98);
			this.GroupBox9.Name = "GroupBox9";
			this.GroupBox9.Size = new System.Drawing.Size(465, 137);
			this.GroupBox9.TabIndex = 8;
			this.GroupBox9.TabStop = false;
			this.GroupBox9.Text = "WRITE";
			// 
			// btnGetIVDefault
			// 
			this.btnGetIVDefault.Location = new System.Drawing.Point(11, 83);
			this.btnGetIVDefault.Name = "btnGetIVDefault";
			this.btnGetIVDefault.Size = new System.Drawing.Size(105, 23);
			this.btnGetIVDefault.TabIndex = 22;
			this.btnGetIVDefault.Text = "Default";
			this.btnGetIVDefault.UseVisualStyleBackColor = true;
			// 
			// btnSendUikey
			// 
			this.btnSendUikey.Enabled = false;
			this.btnSendUikey.Image = global::LibM5_AES.My.Resources.Resources._next;
			this.btnSendUikey.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSendUikey.Location = new System.Drawing.Point(387, 86);
			this.btnSendUikey.Name = "btnSendUikey";
			this.btnSendUikey.Size = new System.Drawing.Size(69, 41);
			this.btnSendUikey.TabIndex = 21;
			this.btnSendUikey.Text = "SEND";
			this.btnSendUikey.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnSendUikey.UseVisualStyleBackColor = true;
			// 
			// PictureBox9
			// 
			this.PictureBox9.Image = global::LibM5_AES.My.Resources.Resources.unlock;
			this.PictureBox9.Location = new System.Drawing.Point(9, 27);
			this.PictureBox9.Name = "PictureBox9";
			this.PictureBox9.Size = new System.Drawing.Size(24, 24);
			this.PictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.PictureBox9.TabIndex = 7;
			this.PictureBox9.TabStop = false;
			// 
			// PictureBox10
			// 
			this.PictureBox10.Image = global::LibM5_AES.My.Resources.Resources.lock2;
			this.PictureBox10.Location = new System.Drawing.Point(422, 27);
			this.PictureBox10.Name = "PictureBox10";
			this.PictureBox10.Size = new System.Drawing.Size(24, 24);
			this.PictureBox10.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.PictureBox10.TabIndex = 7;
			this.PictureBox10.TabStop = false;
			// 
			// txtUnikeyDefaultEnc
			// 
			this.txtUnikeyDefaultEnc.BackColor = System.Drawing.SystemColors.Control;
			this.txtUnikeyDefaultEnc.Font = new System.Drawing.Font("Courier New", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtUnikeyDefaultEnc.Location = new System.Drawing.Point(160, 57);
			this.txtUnikeyDefaultEnc.Name = "txtUnikeyDefaultEnc";
			this.txtUnikeyDefaultEnc.ReadOnly = true;
			this.txtUnikeyDefaultEnc.Size = new System.Drawing.Size(296, 22);
			this.txtUnikeyDefaultEnc.TabIndex = 1;
			// 
			// Label39
			// 
			this.Label39.AutoSize = true;
			this.Label39.Location = new System.Drawing.Point(39, 38);
			this.Label39.Name = "Label39";
			this.Label39.Size = new System.Drawing.Size(41, 14);
			this.Label39.TabIndex = 2;
			this.Label39.Text = "UIKEY";
			// 
			// Label40
			// 
			this.Label40.AutoSize = true;
			this.Label40.Location = new System.Drawing.Point(132, 60);
			this.Label40.Name = "Label40";
			this.Label40.Size = new System.Drawing.Size(25, 14);
			this.Label40.TabIndex = 20;
			this.Label40.Text = "=>";
			// 
			// txtUnikeyDefaultDec
			// 
			this.txtUnikeyDefaultDec.BackColor = System.Drawing.Color.White;
			this.txtUnikeyDefaultDec.Location = new System.Drawing.Point(11, 57);
			this.txtUnikeyDefaultDec.Name = "txtUnikeyDefaultDec";
			this.txtUnikeyDefaultDec.Size = new System.Drawing.Size(118, 22);
			this.txtUnikeyDefaultDec.TabIndex = 1;
			// 
			// GroupBox3
			// 
			this.GroupBox3.Controls.Add(this.PictureBox1);
			this.GroupBox3.Controls.Add(this.PictureBox3);
			this.GroupBox3.Controls.Add(this.Label4);
			this.GroupBox3.Controls.Add(this.txtUnikeyReadEnc);
			this.GroupBox3.Controls.Add(this.Label26);
			this.GroupBox3.Controls.Add(this.txtUnikeyDecoded);
			this.GroupBox3.Location = new System.Drawing.Point(7, 3);
			this.GroupBox3.Name = "GroupBox3";
			this.GroupBox3.Size = new System.Drawing.Size(465, 85);
			this.GroupBox3.TabIndex = 7;
			this.GroupBox3.TabStop = false;
			this.GroupBox3.Text = "READ:";
			// 
			// PictureBox1
			// 
			this.PictureBox1.Image = global::LibM5_AES.My.Resources.Resources.unlock;
			this.PictureBox1.Location = new System.Drawing.Point(422, 19);
			this.PictureBox1.Name = "PictureBox1";
			this.PictureBox1.Size = new System.Drawing.Size(24, 24);
			this.PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.PictureBox1.TabIndex = 7;
			this.PictureBox1.TabStop = false;
			// 
			// PictureBox3
			// 
			this.PictureBox3.Image = global::LibM5_AES.My.Resources.Resources.@lock;
			this.PictureBox3.Location = new System.Drawing.Point(9, 20);
			this.PictureBox3.Name = "PictureBox3";
			this.PictureBox3.Size = new System.Drawing.Size(24, 24);
			this.PictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.PictureBox3.TabIndex = 7;
			this.PictureBox3.TabStop = false;
			// 
			// Label4
			// 
			this.Label4.AutoSize = true;
			this.Label4.Location = new System.Drawing.Point(39, 31);
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size(41, 14);
			this.Label4.TabIndex = 2;
			this.Label4.Text = "UIKEY";
			// 
			// txtUnikeyReadEnc
			// 
			this.txtUnikeyReadEnc.BackColor = System.Drawing.SystemColors.Control;
			this.txtUnikeyReadEnc.Font = new System.Drawing.Font("Courier New", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtUnikeyReadEnc.Location = new System.Drawing.Point(9, 50);
			this.txtUnikeyReadEnc.Name = "txtUnikeyReadEnc";
			this.txtUnikeyReadEnc.ReadOnly = true;
			this.txtUnikeyReadEnc.Size = new System.Drawing.Size(296, 22);
			this.txtUnikeyReadEnc.TabIndex = 1;
			// 
			// Label26
			// 
			this.Label26.AutoSize = true;
			this.Label26.Location = new System.Drawing.Point(310, 54);
			this.Label26.Name = "Label26";
			this.Label26.Size = new System.Drawing.Size(25, 14);
			this.Label26.TabIndex = 20;
			this.Label26.Text = "=>";
			// 
			// txtUnikeyDecoded
			// 
			this.txtUnikeyDecoded.BackColor = System.Drawing.SystemColors.Control;
			this.txtUnikeyDecoded.Location = new System.Drawing.Point(338, 50);
			this.txtUnikeyDecoded.Name = "txtUnikeyDecoded";
			this.txtUnikeyDecoded.ReadOnly = true;
			this.txtUnikeyDecoded.Size = new System.Drawing.Size(118, 22);
			this.txtUnikeyDecoded.TabIndex = 1;
			// 
			// usrUikey
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.GroupBox9);
			this.Controls.Add(this.GroupBox3);
			this.Font = new System.Drawing.Font("Tahoma", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "usrUikey";
			this.Size = new System.Drawing.Size(478, 238);
			this.GroupBox9.ResumeLayout(false);
			this.GroupBox9.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.PictureBox9).EndInit();
			((System.ComponentModel.ISupportInitialize)this.PictureBox10).EndInit();
			this.GroupBox3.ResumeLayout(false);
			this.GroupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.PictureBox1).EndInit();
			((System.ComponentModel.ISupportInitialize)this.PictureBox3).EndInit();
			this.ResumeLayout(false);
		}
		
		internal virtual System.Windows.Forms.GroupBox GroupBox9 {
			[DebuggerNonUserCode()]
			get { return _GroupBox9; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _GroupBox9 = value; }
		}
		internal virtual System.Windows.Forms.Button btnGetIVDefault {
			[DebuggerNonUserCode()]
			get { return _btnGetIVDefault; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _btnGetIVDefault = value; }
		}
		public virtual System.Windows.Forms.Button btnSendUikey {
			[DebuggerNonUserCode()]
			get { return _btnSendUikey; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _btnSendUikey = value; }
		}
		internal virtual System.Windows.Forms.PictureBox PictureBox9 {
			[DebuggerNonUserCode()]
			get { return _PictureBox9; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _PictureBox9 = value; }
		}
		internal virtual System.Windows.Forms.PictureBox PictureBox10 {
			[DebuggerNonUserCode()]
			get { return _PictureBox10; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _PictureBox10 = value; }
		}
		public virtual System.Windows.Forms.TextBox txtUnikeyDefaultEnc {
			[DebuggerNonUserCode()]
			get { return _txtUnikeyDefaultEnc; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _txtUnikeyDefaultEnc = value; }
		}
		internal virtual System.Windows.Forms.Label Label39 {
			[DebuggerNonUserCode()]
			get { return _Label39; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _Label39 = value; }
		}
		internal virtual System.Windows.Forms.Label Label40 {
			[DebuggerNonUserCode()]
			get { return _Label40; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _Label40 = value; }
		}
		public virtual System.Windows.Forms.TextBox txtUnikeyDefaultDec {
			[DebuggerNonUserCode()]
			get { return _txtUnikeyDefaultDec; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _txtUnikeyDefaultDec = value; }
		}
		internal virtual System.Windows.Forms.GroupBox GroupBox3 {
			[DebuggerNonUserCode()]
			get { return _GroupBox3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _GroupBox3 = value; }
		}
		
		internal virtual System.Windows.Forms.PictureBox PictureBox1 {
			[DebuggerNonUserCode()]
			get { return _PictureBox1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _PictureBox1 = value; }
		}

		internal virtual System.Windows.Forms.PictureBox PictureBox3 {
			[DebuggerNonUserCode()]
			get { return _PictureBox3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _PictureBox3 = value; }
		}
		internal virtual System.Windows.Forms.Label Label4 {
			[DebuggerNonUserCode()]
			get { return _Label4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _Label4 = value; }
		}
		public virtual System.Windows.Forms.TextBox txtUnikeyReadEnc {
			[DebuggerNonUserCode()]
			get { return _txtUnikeyReadEnc; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _txtUnikeyReadEnc = value; }
		}
		internal virtual System.Windows.Forms.Label Label26 {
			[DebuggerNonUserCode()]
			get { return _Label26; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _Label26 = value; }
		}
		public virtual System.Windows.Forms.TextBox txtUnikeyDecoded {
			[DebuggerNonUserCode()]
			get { return _txtUnikeyDecoded; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			[DebuggerNonUserCode()]
			set { _txtUnikeyDecoded = value; }
		}
	}
}
