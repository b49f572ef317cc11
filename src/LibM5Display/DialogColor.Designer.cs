using LibM5Display;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace LibM5Display
{
	[DesignerGenerated()]
	public partial class DialogColor : Form
	{
		//Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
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

		//Required by the Windows Form Designer
		private IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.TableLayoutPanel1 = new TableLayoutPanel();
			this.OK_Button = new Button();
			this.Cancel_Button = new Button();
			this.TableLayoutPanel2 = new TableLayoutPanel();
			this.Usrcolor1 = new usrcolor();
			this.Usrcolor2 = new usrcolor();
			this.Usrcolor13 = new usrcolor();
			this.Usrcolor15 = new usrcolor();
			this.Usrcolor16 = new usrcolor();
			this.Usrcolor14 = new usrcolor();
			this.Usrcolor3 = new usrcolor();
			this.Usrcolor4 = new usrcolor();
			this.Usrcolor5 = new usrcolor();
			this.Usrcolor6 = new usrcolor();
			this.Usrcolor7 = new usrcolor();
			this.Usrcolor8 = new usrcolor();
			this.Usrcolor9 = new usrcolor();
			this.Usrcolor10 = new usrcolor();
			this.Usrcolor11 = new usrcolor();
			this.Usrcolor12 = new usrcolor();
			this.GroupBox1 = new GroupBox();
			this.TabControl1 = new TabControl();
			this.TabPage1 = new TabPage();
			this.TabPage2 = new TabPage();
			this.GroupBox2 = new GroupBox();
			this.TableLayoutPanel3 = new TableLayoutPanel();
			this.usrBackColor00 = new usrcolor();
			this.usrBackColor01 = new usrcolor();
			this.usrBackColor02 = new usrcolor();
			this.usrBackColor03 = new usrcolor();
			this.usrBackColor04 = new usrcolor();
			this.usrBackColor05 = new usrcolor();
			this.usrBackColor06 = new usrcolor();
			this.usrBackColor07 = new usrcolor();
			this.Button1 = new Button();
			this.TabPage3 = new TabPage();
			this.GroupBox3 = new GroupBox();
			this.UsrcolorBack = new usrcolor();
			this.TableLayoutPanel1.SuspendLayout();
			this.TableLayoutPanel2.SuspendLayout();
			this.GroupBox1.SuspendLayout();
			this.TabControl1.SuspendLayout();
			this.TabPage1.SuspendLayout();
			this.TabPage2.SuspendLayout();
			this.GroupBox2.SuspendLayout();
			this.TableLayoutPanel3.SuspendLayout();
			this.TabPage3.SuspendLayout();
			this.GroupBox3.SuspendLayout();
			this.SuspendLayout();
			//
			//TableLayoutPanel1
			//
			this.TableLayoutPanel1.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
			this.TableLayoutPanel1.ColumnCount = 2;
			this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.0f));
			this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.0f));
			this.TableLayoutPanel1.Controls.Add(this.OK_Button, 0, 0);
			this.TableLayoutPanel1.Controls.Add(this.Cancel_Button, 1, 0);
			this.TableLayoutPanel1.Location = new Point(352, 381);
			this.TableLayoutPanel1.Name = "TableLayoutPanel1";
			this.TableLayoutPanel1.RowCount = 1;
			this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50.0f));
			this.TableLayoutPanel1.Size = new Size(146, 29);
			this.TableLayoutPanel1.TabIndex = 0;
			//
			//OK_Button
			//
			this.OK_Button.Anchor = AnchorStyles.None;
			this.OK_Button.Location = new Point(3, 3);
			this.OK_Button.Name = "OK_Button";
			this.OK_Button.Size = new Size(67, 23);
			this.OK_Button.TabIndex = 0;
			this.OK_Button.Text = "OK";
			//
			//Cancel_Button
			//
			this.Cancel_Button.Anchor = AnchorStyles.None;
			this.Cancel_Button.DialogResult = DialogResult.Cancel;
			this.Cancel_Button.Location = new Point(76, 3);
			this.Cancel_Button.Name = "Cancel_Button";
			this.Cancel_Button.Size = new Size(67, 23);
			this.Cancel_Button.TabIndex = 1;
			this.Cancel_Button.Text = "Annulla";
			//
			//TableLayoutPanel2
			//
			this.TableLayoutPanel2.CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset;
			this.TableLayoutPanel2.ColumnCount = 4;
			this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.00062f));
			this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.00063f));
			this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.00063f));
			this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 24.99813f));
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor1, 0, 0);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor2, 0, 1);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor13, 3, 0);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor15, 3, 2);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor16, 3, 3);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor14, 3, 1);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor3, 0, 2);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor4, 0, 3);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor5, 1, 0);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor6, 1, 1);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor7, 1, 2);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor8, 1, 3);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor9, 2, 0);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor10, 2, 1);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor11, 2, 2);
			this.TableLayoutPanel2.Controls.Add(this.Usrcolor12, 2, 3);
			this.TableLayoutPanel2.Location = new Point(7, 19);
			this.TableLayoutPanel2.Name = "TableLayoutPanel2";
			this.TableLayoutPanel2.RowCount = 4;
			this.TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 25.0f));
			this.TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 25.0f));
			this.TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 25.0f));
			this.TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 25.0f));
			this.TableLayoutPanel2.Size = new Size(489, 311);
			this.TableLayoutPanel2.TabIndex = 1;
			//
			//Usrcolor1
			//
			this.Usrcolor1.Desc = "";
			this.Usrcolor1.Dock = DockStyle.Fill;
			this.Usrcolor1.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor1.Indice = 0;
			this.Usrcolor1.Location = new Point(5, 5);
			this.Usrcolor1.Name = "Usrcolor1";
			this.Usrcolor1.Size = new Size(113, 69);
			this.Usrcolor1.TabIndex = 0;
			this.Usrcolor1.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor2
			//
			this.Usrcolor2.Desc = "";
			this.Usrcolor2.Dock = DockStyle.Fill;
			this.Usrcolor2.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor2.Indice = 1;
			this.Usrcolor2.Location = new Point(5, 82);
			this.Usrcolor2.Name = "Usrcolor2";
			this.Usrcolor2.Size = new Size(113, 69);
			this.Usrcolor2.TabIndex = 0;
			this.Usrcolor2.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor13
			//
			this.Usrcolor13.Desc = "";
			this.Usrcolor13.Dock = DockStyle.Fill;
			this.Usrcolor13.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor13.Indice = 12;
			this.Usrcolor13.Location = new Point(368, 5);
			this.Usrcolor13.Name = "Usrcolor13";
			this.Usrcolor13.Size = new Size(116, 69);
			this.Usrcolor13.TabIndex = 0;
			this.Usrcolor13.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor15
			//
			this.Usrcolor15.Desc = "";
			this.Usrcolor15.Dock = DockStyle.Fill;
			this.Usrcolor15.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor15.Indice = 14;
			this.Usrcolor15.Location = new Point(368, 159);
			this.Usrcolor15.Name = "Usrcolor15";
			this.Usrcolor15.Size = new Size(116, 69);
			this.Usrcolor15.TabIndex = 0;
			this.Usrcolor15.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor16
			//
			this.Usrcolor16.Desc = "";
			this.Usrcolor16.Dock = DockStyle.Fill;
			this.Usrcolor16.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor16.Indice = 15;
			this.Usrcolor16.Location = new Point(368, 236);
			this.Usrcolor16.Name = "Usrcolor16";
			this.Usrcolor16.Size = new Size(116, 70);
			this.Usrcolor16.TabIndex = 0;
			this.Usrcolor16.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor14
			//
			this.Usrcolor14.Desc = "";
			this.Usrcolor14.Dock = DockStyle.Fill;
			this.Usrcolor14.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor14.Indice = 13;
			this.Usrcolor14.Location = new Point(368, 82);
			this.Usrcolor14.Name = "Usrcolor14";
			this.Usrcolor14.Size = new Size(116, 69);
			this.Usrcolor14.TabIndex = 0;
			this.Usrcolor14.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor3
			//
			this.Usrcolor3.Desc = "";
			this.Usrcolor3.Dock = DockStyle.Fill;
			this.Usrcolor3.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor3.Indice = 2;
			this.Usrcolor3.Location = new Point(5, 159);
			this.Usrcolor3.Name = "Usrcolor3";
			this.Usrcolor3.Size = new Size(113, 69);
			this.Usrcolor3.TabIndex = 0;
			this.Usrcolor3.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor4
			//
			this.Usrcolor4.Desc = "";
			this.Usrcolor4.Dock = DockStyle.Fill;
			this.Usrcolor4.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor4.Indice = 3;
			this.Usrcolor4.Location = new Point(5, 236);
			this.Usrcolor4.Name = "Usrcolor4";
			this.Usrcolor4.Size = new Size(113, 70);
			this.Usrcolor4.TabIndex = 0;
			this.Usrcolor4.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor5
			//
			this.Usrcolor5.Desc = "";
			this.Usrcolor5.Dock = DockStyle.Fill;
			this.Usrcolor5.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor5.Indice = 4;
			this.Usrcolor5.Location = new Point(126, 5);
			this.Usrcolor5.Name = "Usrcolor5";
			this.Usrcolor5.Size = new Size(113, 69);
			this.Usrcolor5.TabIndex = 0;
			this.Usrcolor5.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor6
			//
			this.Usrcolor6.Desc = "";
			this.Usrcolor6.Dock = DockStyle.Fill;
			this.Usrcolor6.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor6.Indice = 5;
			this.Usrcolor6.Location = new Point(126, 82);
			this.Usrcolor6.Name = "Usrcolor6";
			this.Usrcolor6.Size = new Size(113, 69);
			this.Usrcolor6.TabIndex = 0;
			this.Usrcolor6.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor7
			//
			this.Usrcolor7.Desc = "";
			this.Usrcolor7.Dock = DockStyle.Fill;
			this.Usrcolor7.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor7.Indice = 6;
			this.Usrcolor7.Location = new Point(126, 159);
			this.Usrcolor7.Name = "Usrcolor7";
			this.Usrcolor7.Size = new Size(113, 69);
			this.Usrcolor7.TabIndex = 0;
			this.Usrcolor7.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor8
			//
			this.Usrcolor8.Desc = "";
			this.Usrcolor8.Dock = DockStyle.Fill;
			this.Usrcolor8.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor8.Indice = 7;
			this.Usrcolor8.Location = new Point(126, 236);
			this.Usrcolor8.Name = "Usrcolor8";
			this.Usrcolor8.Size = new Size(113, 70);
			this.Usrcolor8.TabIndex = 0;
			this.Usrcolor8.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor9
			//
			this.Usrcolor9.Desc = "";
			this.Usrcolor9.Dock = DockStyle.Fill;
			this.Usrcolor9.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor9.Indice = 8;
			this.Usrcolor9.Location = new Point(247, 5);
			this.Usrcolor9.Name = "Usrcolor9";
			this.Usrcolor9.Size = new Size(113, 69);
			this.Usrcolor9.TabIndex = 0;
			this.Usrcolor9.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor10
			//
			this.Usrcolor10.Desc = "";
			this.Usrcolor10.Dock = DockStyle.Fill;
			this.Usrcolor10.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor10.Indice = 9;
			this.Usrcolor10.Location = new Point(247, 82);
			this.Usrcolor10.Name = "Usrcolor10";
			this.Usrcolor10.Size = new Size(113, 69);
			this.Usrcolor10.TabIndex = 0;
			this.Usrcolor10.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor11
			//
			this.Usrcolor11.Desc = "";
			this.Usrcolor11.Dock = DockStyle.Fill;
			this.Usrcolor11.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor11.Indice = 10;
			this.Usrcolor11.Location = new Point(247, 159);
			this.Usrcolor11.Name = "Usrcolor11";
			this.Usrcolor11.Size = new Size(113, 69);
			this.Usrcolor11.TabIndex = 0;
			this.Usrcolor11.Vista = usrcolor.enumView.ColorIndex;
			//
			//Usrcolor12
			//
			this.Usrcolor12.Desc = "";
			this.Usrcolor12.Dock = DockStyle.Fill;
			this.Usrcolor12.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.Usrcolor12.Indice = 11;
			this.Usrcolor12.Location = new Point(247, 236);
			this.Usrcolor12.Name = "Usrcolor12";
			this.Usrcolor12.Size = new Size(113, 70);
			this.Usrcolor12.TabIndex = 0;
			this.Usrcolor12.Vista = usrcolor.enumView.ColorIndex;
			//
			//GroupBox1
			//
			this.GroupBox1.Controls.Add(this.TableLayoutPanel2);
			this.GroupBox1.Location = new Point(0, 0);
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.Size = new Size(503, 338);
			this.GroupBox1.TabIndex = 2;
			this.GroupBox1.TabStop = false;
			//
			//TabControl1
			//
			this.TabControl1.Controls.Add(this.TabPage1);
			this.TabControl1.Controls.Add(this.TabPage2);
			this.TabControl1.Controls.Add(this.TabPage3);
			this.TabControl1.Location = new Point(0, 0);
			this.TabControl1.Name = "TabControl1";
			this.TabControl1.SelectedIndex = 0;
			this.TabControl1.Size = new Size(513, 369);
			this.TabControl1.TabIndex = 3;
			//
			//TabPage1
			//
			this.TabPage1.Controls.Add(this.GroupBox1);
			this.TabPage1.Location = new Point(4, 22);
			this.TabPage1.Name = "TabPage1";
			this.TabPage1.Padding = new Padding(3);
			this.TabPage1.Size = new Size(505, 343);
			this.TabPage1.TabIndex = 0;
			this.TabPage1.Text = "Foreground colors:";
			this.TabPage1.UseVisualStyleBackColor = true;
			//
			//TabPage2
			//
			this.TabPage2.Controls.Add(this.GroupBox2);
			this.TabPage2.Location = new Point(4, 22);
			this.TabPage2.Name = "TabPage2";
			this.TabPage2.Padding = new Padding(3);
			this.TabPage2.Size = new Size(505, 343);
			this.TabPage2.TabIndex = 1;
			this.TabPage2.Text = "Background colors:";
			this.TabPage2.UseVisualStyleBackColor = true;
			//
			//GroupBox2
			//
			this.GroupBox2.Controls.Add(this.TableLayoutPanel3);
			this.GroupBox2.Location = new Point(0, 0);
			this.GroupBox2.Name = "GroupBox2";
			this.GroupBox2.Size = new Size(503, 338);
			this.GroupBox2.TabIndex = 2;
			this.GroupBox2.TabStop = false;
			//
			//TableLayoutPanel3
			//
			this.TableLayoutPanel3.CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset;
			this.TableLayoutPanel3.ColumnCount = 4;
			this.TableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.00062f));
			this.TableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.00063f));
			this.TableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.00063f));
			this.TableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 24.99813f));
			this.TableLayoutPanel3.Controls.Add(this.usrBackColor00, 0, 0);
			this.TableLayoutPanel3.Controls.Add(this.usrBackColor01, 0, 1);
			this.TableLayoutPanel3.Controls.Add(this.usrBackColor02, 0, 2);
			this.TableLayoutPanel3.Controls.Add(this.usrBackColor03, 0, 3);
			this.TableLayoutPanel3.Controls.Add(this.usrBackColor04, 1, 0);
			this.TableLayoutPanel3.Controls.Add(this.usrBackColor05, 1, 1);
			this.TableLayoutPanel3.Controls.Add(this.usrBackColor06, 1, 2);
			this.TableLayoutPanel3.Controls.Add(this.usrBackColor07, 1, 3);
			this.TableLayoutPanel3.Location = new Point(7, 19);
			this.TableLayoutPanel3.Name = "TableLayoutPanel3";
			this.TableLayoutPanel3.RowCount = 4;
			this.TableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 25.0f));
			this.TableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 25.0f));
			this.TableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 25.0f));
			this.TableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 25.0f));
			this.TableLayoutPanel3.Size = new Size(489, 311);
			this.TableLayoutPanel3.TabIndex = 1;
			//
			//usrBackColor00
			//
			this.usrBackColor00.Desc = "";
			this.usrBackColor00.Dock = DockStyle.Fill;
			this.usrBackColor00.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.usrBackColor00.Indice = 0;
			this.usrBackColor00.Location = new Point(5, 5);
			this.usrBackColor00.Name = "usrBackColor00";
			this.usrBackColor00.Size = new Size(113, 69);
			this.usrBackColor00.TabIndex = 0;
			this.usrBackColor00.Vista = usrcolor.enumView.ColorIndex;
			//
			//usrBackColor01
			//
			this.usrBackColor01.Desc = "";
			this.usrBackColor01.Dock = DockStyle.Fill;
			this.usrBackColor01.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.usrBackColor01.Indice = 1;
			this.usrBackColor01.Location = new Point(5, 82);
			this.usrBackColor01.Name = "usrBackColor01";
			this.usrBackColor01.Size = new Size(113, 69);
			this.usrBackColor01.TabIndex = 0;
			this.usrBackColor01.Vista = usrcolor.enumView.ColorIndex;
			//
			//usrBackColor02
			//
			this.usrBackColor02.Desc = "";
			this.usrBackColor02.Dock = DockStyle.Fill;
			this.usrBackColor02.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.usrBackColor02.Indice = 2;
			this.usrBackColor02.Location = new Point(5, 159);
			this.usrBackColor02.Name = "usrBackColor02";
			this.usrBackColor02.Size = new Size(113, 69);
			this.usrBackColor02.TabIndex = 0;
			this.usrBackColor02.Vista = usrcolor.enumView.ColorIndex;
			//
			//usrBackColor03
			//
			this.usrBackColor03.Desc = "";
			this.usrBackColor03.Dock = DockStyle.Fill;
			this.usrBackColor03.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.usrBackColor03.Indice = 3;
			this.usrBackColor03.Location = new Point(5, 236);
			this.usrBackColor03.Name = "usrBackColor03";
			this.usrBackColor03.Size = new Size(113, 70);
			this.usrBackColor03.TabIndex = 0;
			this.usrBackColor03.Vista = usrcolor.enumView.ColorIndex;
			//
			//usrBackColor04
			//
			this.usrBackColor04.Desc = "";
			this.usrBackColor04.Dock = DockStyle.Fill;
			this.usrBackColor04.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.usrBackColor04.Indice = 4;
			this.usrBackColor04.Location = new Point(126, 5);
			this.usrBackColor04.Name = "usrBackColor04";
			this.usrBackColor04.Size = new Size(113, 69);
			this.usrBackColor04.TabIndex = 0;
			this.usrBackColor04.Vista = usrcolor.enumView.ColorIndex;
			//
			//usrBackColor05
			//
			this.usrBackColor05.Desc = "";
			this.usrBackColor05.Dock = DockStyle.Fill;
			this.usrBackColor05.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.usrBackColor05.Indice = 5;
			this.usrBackColor05.Location = new Point(126, 82);
			this.usrBackColor05.Name = "usrBackColor05";
			this.usrBackColor05.Size = new Size(113, 69);
			this.usrBackColor05.TabIndex = 0;
			this.usrBackColor05.Vista = usrcolor.enumView.ColorIndex;
			//
			//usrBackColor06
			//
			this.usrBackColor06.Desc = "";
			this.usrBackColor06.Dock = DockStyle.Fill;
			this.usrBackColor06.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.usrBackColor06.Indice = 6;
			this.usrBackColor06.Location = new Point(126, 159);
			this.usrBackColor06.Name = "usrBackColor06";
			this.usrBackColor06.Size = new Size(113, 69);
			this.usrBackColor06.TabIndex = 0;
			this.usrBackColor06.Vista = usrcolor.enumView.ColorIndex;
			//
			//usrBackColor07
			//
			this.usrBackColor07.Desc = "";
			this.usrBackColor07.Dock = DockStyle.Fill;
			this.usrBackColor07.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.usrBackColor07.Indice = 7;
			this.usrBackColor07.Location = new Point(126, 236);
			this.usrBackColor07.Name = "usrBackColor07";
			this.usrBackColor07.Size = new Size(113, 70);
			this.usrBackColor07.TabIndex = 0;
			this.usrBackColor07.Vista = usrcolor.enumView.ColorIndex;
			//
			//TabPage3
			//
			this.TabPage3.Controls.Add(this.GroupBox3);
			this.TabPage3.Location = new Point(4, 22);
			this.TabPage3.Name = "TabPage3";
			this.TabPage3.Padding = new Padding(3);
			this.TabPage3.Size = new Size(505, 343);
			this.TabPage3.TabIndex = 2;
			this.TabPage3.Text = "Back panel";
			this.TabPage3.UseVisualStyleBackColor = true;
			//
			//GroupBox3
			//
			this.GroupBox3.Controls.Add(this.UsrcolorBack);
			this.GroupBox3.Location = new Point(12, 17);
			this.GroupBox3.Name = "GroupBox3";
			this.GroupBox3.Size = new Size(129, 87);
			this.GroupBox3.TabIndex = 0;
			this.GroupBox3.TabStop = false;
			//
			//UsrcolorBack
			//
			this.UsrcolorBack.Desc = "";
			this.UsrcolorBack.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			this.UsrcolorBack.Indice = 0;
			this.UsrcolorBack.Location = new Point(6, 9);
			this.UsrcolorBack.Name = "UsrcolorBack";
			this.UsrcolorBack.Size = new Size(113, 69);
			this.UsrcolorBack.TabIndex = 1;
			this.UsrcolorBack.Vista = usrcolor.enumView.ColorName;
			//
			//Button1
			//
			this.Button1.Location = new Point(16, 387);
			this.Button1.Name = "Button1";
			this.Button1.Size = new Size(87, 23);
			this.Button1.TabIndex = 4;
			this.Button1.Text = "Load Default";
			this.Button1.UseVisualStyleBackColor = true;
			//
			//DialogColor
			//
			this.AcceptButton = this.OK_Button;
			this.AutoScaleDimensions = new SizeF(6.0f, 13.0f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.Cancel_Button;
			this.ClientSize = new Size(510, 422);
			this.Controls.Add(this.Button1);
			this.Controls.Add(this.TabControl1);
			this.Controls.Add(this.TableLayoutPanel1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogColor";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select colors:";
			this.TableLayoutPanel1.ResumeLayout(false);
			this.TableLayoutPanel2.ResumeLayout(false);
			this.GroupBox1.ResumeLayout(false);
			this.TabControl1.ResumeLayout(false);
			this.TabPage1.ResumeLayout(false);
			this.TabPage2.ResumeLayout(false);
			this.GroupBox2.ResumeLayout(false);
			this.TableLayoutPanel3.ResumeLayout(false);
			this.TabPage3.ResumeLayout(false);
			this.GroupBox3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		private TableLayoutPanel _TableLayoutPanel1;

		internal virtual TableLayoutPanel TableLayoutPanel1
		{
			get { return _TableLayoutPanel1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TableLayoutPanel1 = value; }
		}
		private Button _OK_Button;

		internal virtual Button OK_Button
		{
			get { return _OK_Button; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_OK_Button != null)
				{
					_OK_Button.Click -= OK_Button_Click;
				}
				_OK_Button = value;
				if (_OK_Button != null)
				{
					_OK_Button.Click += OK_Button_Click;
				}
			}
		}
		private Button _Cancel_Button;

		internal virtual Button Cancel_Button
		{
			get { return _Cancel_Button; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Cancel_Button != null)
				{
					_Cancel_Button.Click -= Cancel_Button_Click;
				}
				_Cancel_Button = value;
				if (_Cancel_Button != null)
				{
					_Cancel_Button.Click += Cancel_Button_Click;
				}
			}
		}
		private TableLayoutPanel _TableLayoutPanel2;

		internal virtual TableLayoutPanel TableLayoutPanel2
		{
			get { return _TableLayoutPanel2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TableLayoutPanel2 = value; }
		}
		private usrcolor _Usrcolor1;

		internal virtual usrcolor Usrcolor1
		{
			get { return _Usrcolor1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor1 != null)
				{
					_Usrcolor1.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor1 = value;
				if (_Usrcolor1 != null)
				{
					_Usrcolor1.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor2;

		internal virtual usrcolor Usrcolor2
		{
			get { return _Usrcolor2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor2 != null)
				{
					_Usrcolor2.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor2 = value;
				if (_Usrcolor2 != null)
				{
					_Usrcolor2.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor3;

		internal virtual usrcolor Usrcolor3
		{
			get { return _Usrcolor3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor3 != null)
				{
					_Usrcolor3.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor3 = value;
				if (_Usrcolor3 != null)
				{
					_Usrcolor3.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor4;

		internal virtual usrcolor Usrcolor4
		{
			get { return _Usrcolor4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor4 != null)
				{
					_Usrcolor4.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor4 = value;
				if (_Usrcolor4 != null)
				{
					_Usrcolor4.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor5;

		internal virtual usrcolor Usrcolor5
		{
			get { return _Usrcolor5; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor5 != null)
				{
					_Usrcolor5.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor5 = value;
				if (_Usrcolor5 != null)
				{
					_Usrcolor5.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor6;

		internal virtual usrcolor Usrcolor6
		{
			get { return _Usrcolor6; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor6 != null)
				{
					_Usrcolor6.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor6 = value;
				if (_Usrcolor6 != null)
				{
					_Usrcolor6.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor7;

		internal virtual usrcolor Usrcolor7
		{
			get { return _Usrcolor7; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor7 != null)
				{
					_Usrcolor7.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor7 = value;
				if (_Usrcolor7 != null)
				{
					_Usrcolor7.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor8;

		internal virtual usrcolor Usrcolor8
		{
			get { return _Usrcolor8; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor8 != null)
				{
					_Usrcolor8.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor8 = value;
				if (_Usrcolor8 != null)
				{
					_Usrcolor8.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor9;

		internal virtual usrcolor Usrcolor9
		{
			get { return _Usrcolor9; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor9 != null)
				{
					_Usrcolor9.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor9 = value;
				if (_Usrcolor9 != null)
				{
					_Usrcolor9.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor10;

		internal virtual usrcolor Usrcolor10
		{
			get { return _Usrcolor10; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor10 != null)
				{
					_Usrcolor10.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor10 = value;
				if (_Usrcolor10 != null)
				{
					_Usrcolor10.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor11;

		internal virtual usrcolor Usrcolor11
		{
			get { return _Usrcolor11; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor11 != null)
				{
					_Usrcolor11.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor11 = value;
				if (_Usrcolor11 != null)
				{
					_Usrcolor11.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor12;

		internal virtual usrcolor Usrcolor12
		{
			get { return _Usrcolor12; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor12 != null)
				{
					_Usrcolor12.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor12 = value;
				if (_Usrcolor12 != null)
				{
					_Usrcolor12.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor13;

		internal virtual usrcolor Usrcolor13
		{
			get { return _Usrcolor13; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor13 != null)
				{
					_Usrcolor13.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor13 = value;
				if (_Usrcolor13 != null)
				{
					_Usrcolor13.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor15;

		internal virtual usrcolor Usrcolor15
		{
			get { return _Usrcolor15; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor15 != null)
				{
					_Usrcolor15.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor15 = value;
				if (_Usrcolor15 != null)
				{
					_Usrcolor15.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor16;

		internal virtual usrcolor Usrcolor16
		{
			get { return _Usrcolor16; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor16 != null)
				{
					_Usrcolor16.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor16 = value;
				if (_Usrcolor16 != null)
				{
					_Usrcolor16.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private usrcolor _Usrcolor14;

		internal virtual usrcolor Usrcolor14
		{
			get { return _Usrcolor14; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Usrcolor14 != null)
				{
					_Usrcolor14.ColoreCambiato -= Usrcolorx_ColoreCambiato;
				}
				_Usrcolor14 = value;
				if (_Usrcolor14 != null)
				{
					_Usrcolor14.ColoreCambiato += Usrcolorx_ColoreCambiato;
				}
			}
		}
		private GroupBox _GroupBox1;

		internal virtual GroupBox GroupBox1
		{
			get { return _GroupBox1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _GroupBox1 = value; }
		}
		private TabControl _TabControl1;

		internal virtual TabControl TabControl1
		{
			get { return _TabControl1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TabControl1 = value; }
		}
		private TabPage _TabPage1;

		internal virtual TabPage TabPage1
		{
			get { return _TabPage1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TabPage1 = value; }
		}
		private TabPage _TabPage2;

		internal virtual TabPage TabPage2
		{
			get { return _TabPage2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TabPage2 = value; }
		}
		private GroupBox _GroupBox2;

		internal virtual GroupBox GroupBox2
		{
			get { return _GroupBox2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _GroupBox2 = value; }
		}
		private TableLayoutPanel _TableLayoutPanel3;

		internal virtual TableLayoutPanel TableLayoutPanel3
		{
			get { return _TableLayoutPanel3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TableLayoutPanel3 = value; }
		}
		private usrcolor _usrBackColor00;

		internal virtual usrcolor usrBackColor00
		{
			get { return _usrBackColor00; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_usrBackColor00 != null)
				{
					_usrBackColor00.ColoreCambiato -= usrBackColor0x_ColoreCambiato;
				}
				_usrBackColor00 = value;
				if (_usrBackColor00 != null)
				{
					_usrBackColor00.ColoreCambiato += usrBackColor0x_ColoreCambiato;
				}
			}
		}
		private usrcolor _usrBackColor01;

		internal virtual usrcolor usrBackColor01
		{
			get { return _usrBackColor01; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_usrBackColor01 != null)
				{
					_usrBackColor01.ColoreCambiato -= usrBackColor0x_ColoreCambiato;
				}
				_usrBackColor01 = value;
				if (_usrBackColor01 != null)
				{
					_usrBackColor01.ColoreCambiato += usrBackColor0x_ColoreCambiato;
				}
			}
		}
		private usrcolor _usrBackColor02;

		internal virtual usrcolor usrBackColor02
		{
			get { return _usrBackColor02; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_usrBackColor02 != null)
				{
					_usrBackColor02.ColoreCambiato -= usrBackColor0x_ColoreCambiato;
				}
				_usrBackColor02 = value;
				if (_usrBackColor02 != null)
				{
					_usrBackColor02.ColoreCambiato += usrBackColor0x_ColoreCambiato;
				}
			}
		}
		private usrcolor _usrBackColor03;

		internal virtual usrcolor usrBackColor03
		{
			get { return _usrBackColor03; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_usrBackColor03 != null)
				{
					_usrBackColor03.ColoreCambiato -= usrBackColor0x_ColoreCambiato;
				}
				_usrBackColor03 = value;
				if (_usrBackColor03 != null)
				{
					_usrBackColor03.ColoreCambiato += usrBackColor0x_ColoreCambiato;
				}
			}
		}
		private usrcolor _usrBackColor04;

		internal virtual usrcolor usrBackColor04
		{
			get { return _usrBackColor04; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_usrBackColor04 != null)
				{
					_usrBackColor04.ColoreCambiato -= usrBackColor0x_ColoreCambiato;
				}
				_usrBackColor04 = value;
				if (_usrBackColor04 != null)
				{
					_usrBackColor04.ColoreCambiato += usrBackColor0x_ColoreCambiato;
				}
			}
		}
		private usrcolor _usrBackColor05;

		internal virtual usrcolor usrBackColor05
		{
			get { return _usrBackColor05; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_usrBackColor05 != null)
				{
					_usrBackColor05.ColoreCambiato -= usrBackColor0x_ColoreCambiato;
				}
				_usrBackColor05 = value;
				if (_usrBackColor05 != null)
				{
					_usrBackColor05.ColoreCambiato += usrBackColor0x_ColoreCambiato;
				}
			}
		}
		private usrcolor _usrBackColor06;

		internal virtual usrcolor usrBackColor06
		{
			get { return _usrBackColor06; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_usrBackColor06 != null)
				{
					_usrBackColor06.ColoreCambiato -= usrBackColor0x_ColoreCambiato;
				}
				_usrBackColor06 = value;
				if (_usrBackColor06 != null)
				{
					_usrBackColor06.ColoreCambiato += usrBackColor0x_ColoreCambiato;
				}
			}
		}
		private usrcolor _usrBackColor07;

		internal virtual usrcolor usrBackColor07
		{
			get { return _usrBackColor07; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_usrBackColor07 != null)
				{
					_usrBackColor07.ColoreCambiato -= usrBackColor0x_ColoreCambiato;
				}
				_usrBackColor07 = value;
				if (_usrBackColor07 != null)
				{
					_usrBackColor07.ColoreCambiato += usrBackColor0x_ColoreCambiato;
				}
			}
		}
		private Button _Button1;

		internal virtual Button Button1
		{
			get { return _Button1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_Button1 != null)
				{
					_Button1.Click -= Button1_Click;
				}
				_Button1 = value;
				if (_Button1 != null)
				{
					_Button1.Click += Button1_Click;
				}
			}
		}
		private TabPage _TabPage3;

		internal virtual TabPage TabPage3
		{
			get { return _TabPage3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TabPage3 = value; }
		}
		private GroupBox _GroupBox3;

		internal virtual GroupBox GroupBox3
		{
			get { return _GroupBox3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _GroupBox3 = value; }
		}
		private usrcolor _UsrcolorBack;

		internal virtual usrcolor UsrcolorBack
		{
			get { return _UsrcolorBack; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_UsrcolorBack != null)
				{
					_UsrcolorBack.Load -= Usrcolor17_Load;
					_UsrcolorBack.ColoreCambiato -= Usrcolor17_ColoreCambiato;
				}
				_UsrcolorBack = value;
				if (_UsrcolorBack != null)
				{
					_UsrcolorBack.Load += Usrcolor17_Load;
					_UsrcolorBack.ColoreCambiato += Usrcolor17_ColoreCambiato;
				}
			}
		}
	}
}
