using global::Microsoft.VisualBasic.CompilerServices;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Drawing;
using global::System.Runtime.CompilerServices;
using global::System.Windows.Forms;

namespace LibM5_AES
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
	public class usrProductCode : UserControl
	{
		internal virtual IContainer components
		{
			get;
			set;
		}

		public virtual ComboBox ComboBox1
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		public virtual ComboBox ComboBox2
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		public virtual ComboBox ComboBox3
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		public virtual ComboBox ComboBox4
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		public virtual ComboBox ComboBox5
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		public virtual ComboBox ComboBox6
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		public virtual ComboBox ComboBox7
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		public virtual ComboBox ComboBox8
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		public virtual ComboBox ComboBox9
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		public virtual ComboBox ComboBox10
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual Label Label11
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual FlowLayoutPanel FlowLayoutPanel1
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual GroupBox GroupBox1
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual GroupBox GroupBox3
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual GroupBox GroupBox2
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual GroupBox GroupBox4
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual GroupBox GroupBox5
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual GroupBox GroupBox6
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual GroupBox GroupBox7
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual GroupBox GroupBox8
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual GroupBox GroupBox9
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual GroupBox GroupBox10
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		internal virtual GroupBox GroupBox11
		{
			get;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set;
		}

		[DebuggerNonUserCode]
		public usrProductCode()
		{
			InitializeComponent();
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.ComboBox1 = new ComboBox();
			this.ComboBox2 = new ComboBox();
			this.ComboBox3 = new ComboBox();
			this.ComboBox4 = new ComboBox();
			this.ComboBox5 = new ComboBox();
			this.ComboBox6 = new ComboBox();
			this.ComboBox7 = new ComboBox();
			this.ComboBox8 = new ComboBox();
			this.ComboBox9 = new ComboBox();
			this.ComboBox10 = new ComboBox();
			this.Label11 = new Label();
			this.FlowLayoutPanel1 = new FlowLayoutPanel();
			this.GroupBox1 = new GroupBox();
			this.GroupBox4 = new GroupBox();
			this.GroupBox7 = new GroupBox();
			this.GroupBox3 = new GroupBox();
			this.GroupBox10 = new GroupBox();
			this.GroupBox5 = new GroupBox();
			this.GroupBox8 = new GroupBox();
			this.GroupBox9 = new GroupBox();
			this.GroupBox2 = new GroupBox();
			this.GroupBox6 = new GroupBox();
			this.GroupBox11 = new GroupBox();
			this.FlowLayoutPanel1.SuspendLayout();
			this.GroupBox1.SuspendLayout();
			this.GroupBox4.SuspendLayout();
			this.GroupBox7.SuspendLayout();
			this.GroupBox3.SuspendLayout();
			this.GroupBox10.SuspendLayout();
			this.GroupBox5.SuspendLayout();
			this.GroupBox8.SuspendLayout();
			this.GroupBox9.SuspendLayout();
			this.GroupBox2.SuspendLayout();
			this.GroupBox6.SuspendLayout();
			this.GroupBox11.SuspendLayout();
			base.SuspendLayout();
			this.ComboBox1.FormattingEnabled = true;
			this.ComboBox1.Location = new Point(7, 17);
			this.ComboBox1.Name = "ComboBox1";
			this.ComboBox1.Size = new Size(153, 21);
			this.ComboBox1.TabIndex = 0;
			this.ComboBox2.FormattingEnabled = true;
			this.ComboBox2.Location = new Point(7, 17);
			this.ComboBox2.Name = "ComboBox2";
			this.ComboBox2.Size = new Size(153, 21);
			this.ComboBox2.TabIndex = 2;
			this.ComboBox3.FormattingEnabled = true;
			this.ComboBox3.Location = new Point(7, 17);
			this.ComboBox3.Name = "ComboBox3";
			this.ComboBox3.Size = new Size(153, 21);
			this.ComboBox3.TabIndex = 3;
			this.ComboBox4.FormattingEnabled = true;
			this.ComboBox4.Location = new Point(7, 17);
			this.ComboBox4.Name = "ComboBox4";
			this.ComboBox4.Size = new Size(153, 21);
			this.ComboBox4.TabIndex = 3;
			this.ComboBox5.FormattingEnabled = true;
			this.ComboBox5.Location = new Point(7, 17);
			this.ComboBox5.Name = "ComboBox5";
			this.ComboBox5.Size = new Size(153, 21);
			this.ComboBox5.TabIndex = 0;
			this.ComboBox6.FormattingEnabled = true;
			this.ComboBox6.Location = new Point(7, 17);
			this.ComboBox6.Name = "ComboBox6";
			this.ComboBox6.Size = new Size(153, 21);
			this.ComboBox6.TabIndex = 0;
			this.ComboBox7.FormattingEnabled = true;
			this.ComboBox7.Location = new Point(7, 18);
			this.ComboBox7.Name = "ComboBox7";
			this.ComboBox7.Size = new Size(153, 21);
			this.ComboBox7.TabIndex = 0;
			this.ComboBox8.FormattingEnabled = true;
			this.ComboBox8.Location = new Point(7, 17);
			this.ComboBox8.Name = "ComboBox8";
			this.ComboBox8.Size = new Size(153, 21);
			this.ComboBox8.TabIndex = 0;
			this.ComboBox9.FormattingEnabled = true;
			this.ComboBox9.Location = new Point(7, 17);
			this.ComboBox9.Name = "ComboBox9";
			this.ComboBox9.Size = new Size(153, 21);
			this.ComboBox9.TabIndex = 0;
			this.ComboBox10.FormattingEnabled = true;
			this.ComboBox10.Location = new Point(7, 17);
			this.ComboBox10.Name = "ComboBox10";
			this.ComboBox10.Size = new Size(153, 21);
			this.ComboBox10.TabIndex = 0;
			this.Label11.Dock = DockStyle.Fill;
			this.Label11.Font = new Font("Arial Narrow", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Label11.Location = new Point(3, 17);
			this.Label11.Name = "Label11";
			this.Label11.Size = new Size(332, 25);
			this.Label11.TabIndex = 4;
			this.Label11.Text = "Label11";
			this.FlowLayoutPanel1.Controls.Add(this.GroupBox1);
			this.FlowLayoutPanel1.Controls.Add(this.GroupBox4);
			this.FlowLayoutPanel1.Controls.Add(this.GroupBox7);
			this.FlowLayoutPanel1.Controls.Add(this.GroupBox3);
			this.FlowLayoutPanel1.Controls.Add(this.GroupBox10);
			this.FlowLayoutPanel1.Controls.Add(this.GroupBox5);
			this.FlowLayoutPanel1.Controls.Add(this.GroupBox8);
			this.FlowLayoutPanel1.Controls.Add(this.GroupBox9);
			this.FlowLayoutPanel1.Controls.Add(this.GroupBox2);
			this.FlowLayoutPanel1.Controls.Add(this.GroupBox6);
			this.FlowLayoutPanel1.Controls.Add(this.GroupBox11);
			this.FlowLayoutPanel1.Dock = DockStyle.Fill;
			this.FlowLayoutPanel1.Location = new Point(0, 0);
			this.FlowLayoutPanel1.Name = "FlowLayoutPanel1";
			this.FlowLayoutPanel1.Size = new Size(520, 209);
			this.FlowLayoutPanel1.TabIndex = 5;
			this.GroupBox1.Controls.Add(this.ComboBox1);
			this.GroupBox1.Location = new Point(3, 3);
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.Size = new Size(166, 45);
			this.GroupBox1.TabIndex = 6;
			this.GroupBox1.TabStop = false;
			this.GroupBox1.Text = " Power supply type:\t";
			this.GroupBox4.Controls.Add(this.ComboBox2);
			this.GroupBox4.Location = new Point(175, 3);
			this.GroupBox4.Name = "GroupBox4";
			this.GroupBox4.Size = new Size(166, 45);
			this.GroupBox4.TabIndex = 7;
			this.GroupBox4.TabStop = false;
			this.GroupBox4.Text = "Solar panel power supply\t:";
			this.GroupBox7.Controls.Add(this.ComboBox3);
			this.GroupBox7.Location = new Point(347, 3);
			this.GroupBox7.Name = "GroupBox7";
			this.GroupBox7.Size = new Size(166, 45);
			this.GroupBox7.TabIndex = 7;
			this.GroupBox7.TabStop = false;
			this.GroupBox7.Text = "Battery 1 type:";
			this.GroupBox3.Controls.Add(this.ComboBox5);
			this.GroupBox3.Location = new Point(3, 54);
			this.GroupBox3.Name = "GroupBox3";
			this.GroupBox3.Size = new Size(166, 45);
			this.GroupBox3.TabIndex = 7;
			this.GroupBox3.TabStop = false;
			this.GroupBox3.Text = "Outputs 3/4 type:";
			this.GroupBox10.Controls.Add(this.ComboBox4);
			this.GroupBox10.Location = new Point(175, 54);
			this.GroupBox10.Name = "GroupBox10";
			this.GroupBox10.Size = new Size(166, 45);
			this.GroupBox10.TabIndex = 7;
			this.GroupBox10.TabStop = false;
			this.GroupBox10.Text = "Battery 2 type:";
			this.GroupBox5.Controls.Add(this.ComboBox6);
			this.GroupBox5.Location = new Point(347, 54);
			this.GroupBox5.Name = "GroupBox5";
			this.GroupBox5.Size = new Size(166, 45);
			this.GroupBox5.TabIndex = 7;
			this.GroupBox5.TabStop = false;
			this.GroupBox5.Text = "Analog input 1 type:";
			this.GroupBox8.Controls.Add(this.ComboBox7);
			this.GroupBox8.Location = new Point(3, 105);
			this.GroupBox8.Name = "GroupBox8";
			this.GroupBox8.Size = new Size(166, 45);
			this.GroupBox8.TabIndex = 7;
			this.GroupBox8.TabStop = false;
			this.GroupBox8.Text = "Analog input 2 type:";
			this.GroupBox9.Controls.Add(this.ComboBox8);
			this.GroupBox9.Location = new Point(175, 105);
			this.GroupBox9.Name = "GroupBox9";
			this.GroupBox9.Size = new Size(166, 45);
			this.GroupBox9.TabIndex = 7;
			this.GroupBox9.TabStop = false;
			this.GroupBox9.Text = "Radio modem type:\t";
			this.GroupBox2.Controls.Add(this.ComboBox9);
			this.GroupBox2.Location = new Point(347, 105);
			this.GroupBox2.Name = "GroupBox2";
			this.GroupBox2.Size = new Size(166, 45);
			this.GroupBox2.TabIndex = 7;
			this.GroupBox2.TabStop = false;
			this.GroupBox2.Text = "Meter data:";
			this.GroupBox6.Controls.Add(this.ComboBox10);
			this.GroupBox6.Location = new Point(3, 156);
			this.GroupBox6.Name = "GroupBox6";
			this.GroupBox6.Size = new Size(166, 45);
			this.GroupBox6.TabIndex = 7;
			this.GroupBox6.TabStop = false;
			this.GroupBox6.Text = "BIV:";
			this.GroupBox11.Controls.Add(this.Label11);
			this.GroupBox11.Location = new Point(175, 156);
			this.GroupBox11.Name = "GroupBox11";
			this.GroupBox11.Size = new Size(338, 45);
			this.GroupBox11.TabIndex = 7;
			this.GroupBox11.TabStop = false;
			base.AutoScaleMode = AutoScaleMode.None;
			base.BorderStyle = BorderStyle.FixedSingle;
			base.Controls.Add(this.FlowLayoutPanel1);
			this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Name = "usrProductCode";
			base.Size = new Size(520, 209);
			this.FlowLayoutPanel1.ResumeLayout(false);
			this.GroupBox1.ResumeLayout(false);
			this.GroupBox4.ResumeLayout(false);
			this.GroupBox7.ResumeLayout(false);
			this.GroupBox3.ResumeLayout(false);
			this.GroupBox10.ResumeLayout(false);
			this.GroupBox5.ResumeLayout(false);
			this.GroupBox8.ResumeLayout(false);
			this.GroupBox9.ResumeLayout(false);
			this.GroupBox2.ResumeLayout(false);
			this.GroupBox6.ResumeLayout(false);
			this.GroupBox11.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
