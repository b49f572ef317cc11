/*
 * Builds a Windows Forms user control with four tabs for a serial number, a product code, a
 * hardware configuration and an operating code. Most tabs pair a read-only hex text box with a
 * nested editor control. The constructor calls InitializeComponent, which creates the whole
 * control tree once. Each child is stored in a private field and reached through a property. The
 * UsrHwset setter also moves a Load subscription from the old nested control to the new one. A
 * Tipo property holds a Read or Write mode, defaults to Read, and is set and read from outside the
 * control.
 */
namespace LibM5_AES
{
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// DesignerGenerated marks the class as Windows Forms designer output, so the designer
    /// regenerates InitializeComponent rather than hand edits.
    /// </summary>
    [DesignerGenerated]
    public class usrHwsetVal : UserControl
    {
        /// <summary>
        /// Holds non-control components, if any. Dispose releases it only when it is non-null.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// AccessedThroughProperty tells Visual Basic tooling that this field is used through the
        /// named property. InitializeComponent assigns every child through its property, so setters
        /// such as UsrHwset's run during construction.
        /// </summary>
        [AccessedThroughProperty("TabControl1")]
        private TabControl _TabControl1;
        [AccessedThroughProperty("TabPage2")]
        private TabPage _TabPage2;
        [AccessedThroughProperty("txtSN")]
        private TextBox _txtSN;
        [AccessedThroughProperty("Label35")]
        private Label _Label35;
        [AccessedThroughProperty("TabPage3")]
        private TabPage _TabPage3;
        [AccessedThroughProperty("txtProdCod")]
        private TextBox _txtProdCod;
        [AccessedThroughProperty("Label13")]
        private Label _Label13;
        [AccessedThroughProperty("TabPage4")]
        private TabPage _TabPage4;
        [AccessedThroughProperty("GroupBox5")]
        private GroupBox _GroupBox5;
        [AccessedThroughProperty("txtHwConfigHex")]
        private TextBox _txtHwConfigHex;
        [AccessedThroughProperty("UsrHwset")]
        private usrHwset _UsrHwset;
        [AccessedThroughProperty("Label34")]
        private Label _Label34;
        [AccessedThroughProperty("TabPage5")]
        private TabPage _TabPage5;
        [AccessedThroughProperty("GroupBox6")]
        private GroupBox _GroupBox6;
        [AccessedThroughProperty("txtCodOpHex")]
        private TextBox _txtCodOpHex;
        [AccessedThroughProperty("UsrCodOp")]
        private usrCodOp _UsrCodOp;
        [AccessedThroughProperty("Label12")]
        private Label _Label12;
        [AccessedThroughProperty("GroupBox1")]
        private GroupBox _GroupBox1;
        [AccessedThroughProperty("btnSendHwset")]
        private Button _btnSendHwset;
        [AccessedThroughProperty("UsrProductCode1")]
        private usrProductCode _UsrProductCode1;
        [AccessedThroughProperty("Label1")]
        private Label _Label1;
        /// <summary>
        /// Starts as Read, which is also the enum's zero value.
        /// </summary>
        private enumTipo _tipo = enumTipo.Read;

        /// <summary>
        /// Every child property is null until InitializeComponent returns, so nothing may touch the
        /// children before this line finishes.
        /// </summary>
        public usrHwsetVal()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Releases the component container only on explicit disposal (disposing true), not from a
        /// finalizer, where managed objects may already be gone.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // The try/finally makes base.Dispose run even if components.Dispose throws, so the
            // child controls are still disposed by the base class.
            try
            {
                if (disposing && (this.components != null))
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// All controls are created first, then layout is suspended on every container while
        /// positions, sizes and parents are set, then resumed, so nothing relays out half-built.
        /// Sizes are hex pixels: TabControl1 is 0x24b by 0x10d (587 by 269) at (3,3), inside a
        /// control of 0x255 by 0x113 (597 by 275). AutoScaleMode.None keeps these pixel values
        /// fixed under other fonts or DPI. PerformLayout follows ResumeLayout(false) on containers
        /// with AutoSize labels so their sizes settle.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.TabControl1 = new TabControl();
            this.TabPage2 = new TabPage();
            this.txtSN = new TextBox();
            this.Label35 = new Label();
            this.TabPage3 = new TabPage();
            this.UsrProductCode1 = new usrProductCode();
            this.txtProdCod = new TextBox();
            this.Label1 = new Label();
            this.Label13 = new Label();
            this.TabPage4 = new TabPage();
            this.GroupBox5 = new GroupBox();
            this.txtHwConfigHex = new TextBox();
            this.UsrHwset = new usrHwset();
            this.Label34 = new Label();
            this.TabPage5 = new TabPage();
            this.GroupBox1 = new GroupBox();
            this.btnSendHwset = new Button();
            this.GroupBox6 = new GroupBox();
            this.txtCodOpHex = new TextBox();
            this.UsrCodOp = new usrCodOp();
            this.Label12 = new Label();
            this.TabControl1.SuspendLayout();
            this.TabPage2.SuspendLayout();
            this.TabPage3.SuspendLayout();
            this.TabPage4.SuspendLayout();
            this.GroupBox5.SuspendLayout();
            this.TabPage5.SuspendLayout();
            this.GroupBox1.SuspendLayout();
            this.GroupBox6.SuspendLayout();
            base.SuspendLayout();
            this.TabControl1.Controls.Add(this.TabPage2);
            this.TabControl1.Controls.Add(this.TabPage3);
            this.TabControl1.Controls.Add(this.TabPage4);
            this.TabControl1.Controls.Add(this.TabPage5);
            Point point = new Point(3, 3);
            this.TabControl1.Location = point;
            this.TabControl1.Name = "TabControl1";
            this.TabControl1.SelectedIndex = 0;
            Size size = new Size(0x24b, 0x10d);
            this.TabControl1.Size = size;
            this.TabControl1.TabIndex = 12;
            this.TabPage2.Controls.Add(this.txtSN);
            this.TabPage2.Controls.Add(this.Label35);
            point = new Point(4, 0x16);
            this.TabPage2.Location = point;
            this.TabPage2.Name = "TabPage2";
            Padding padding = new Padding(3);
            this.TabPage2.Padding = padding;
            size = new Size(0x243, 0xf3);
            this.TabPage2.Size = size;
            this.TabPage2.TabIndex = 0;
            this.TabPage2.Text = "SN";
            this.TabPage2.UseVisualStyleBackColor = true;
            point = new Point(0x24, 0x18);
            this.txtSN.Location = point;
            this.txtSN.Name = "txtSN";
            size = new Size(0x5d, 20);
            this.txtSN.Size = size;
            this.txtSN.TabIndex = 1;
            this.Label35.AutoSize = true;
            point = new Point(8, 0x1b);
            this.Label35.Location = point;
            this.Label35.Name = "Label35";
            size = new Size(0x19, 13);
            this.Label35.Size = size;
            this.Label35.TabIndex = 8;
            this.Label35.Text = "SN:";
            this.TabPage3.Controls.Add(this.UsrProductCode1);
            this.TabPage3.Controls.Add(this.txtProdCod);
            this.TabPage3.Controls.Add(this.Label1);
            this.TabPage3.Controls.Add(this.Label13);
            point = new Point(4, 0x16);
            this.TabPage3.Location = point;
            this.TabPage3.Name = "TabPage3";
            padding = new Padding(3);
            this.TabPage3.Padding = padding;
            size = new Size(0x243, 0xf3);
            this.TabPage3.Size = size;
            this.TabPage3.TabIndex = 1;
            this.TabPage3.Text = "Prod.Cod.";
            this.TabPage3.UseVisualStyleBackColor = true;
            this.UsrProductCode1.BorderStyle = BorderStyle.FixedSingle;
            this.UsrProductCode1.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            point = new Point(5, 0x21);
            this.UsrProductCode1.Location = point;
            this.UsrProductCode1.Name = "UsrProductCode1";
            size = new Size(0x20a, 0xcf);
            this.UsrProductCode1.Size = size;
            this.UsrProductCode1.TabIndex = 3;
            point = new Point(0x48, 8);
            this.txtProdCod.Location = point;
            this.txtProdCod.Name = "txtProdCod";
            this.txtProdCod.ReadOnly = true;
            size = new Size(0x5d, 20);
            this.txtProdCod.Size = size;
            this.txtProdCod.TabIndex = 1;
            this.Label1.AutoSize = true;
            point = new Point(0xab, 11);
            this.Label1.Location = point;
            this.Label1.Name = "Label1";
            size = new Size(0x18, 13);
            this.Label1.Size = size;
            this.Label1.TabIndex = 2;
            this.Label1.Text = "hex";
            this.Label13.AutoSize = true;
            point = new Point(12, 11);
            this.Label13.Location = point;
            this.Label13.Name = "Label13";
            size = new Size(0x36, 13);
            this.Label13.Size = size;
            this.Label13.TabIndex = 2;
            this.Label13.Text = "Prod.Cod:";
            this.TabPage4.Controls.Add(this.GroupBox5);
            point = new Point(4, 0x16);
            this.TabPage4.Location = point;
            this.TabPage4.Name = "TabPage4";
            padding = new Padding(3);
            this.TabPage4.Padding = padding;
            size = new Size(0x243, 0xf3);
            this.TabPage4.Size = size;
            this.TabPage4.TabIndex = 2;
            this.TabPage4.Text = "hw config";
            this.TabPage4.UseVisualStyleBackColor = true;
            this.GroupBox5.Controls.Add(this.txtHwConfigHex);
            this.GroupBox5.Controls.Add(this.UsrHwset);
            this.GroupBox5.Controls.Add(this.Label34);
            this.GroupBox5.Dock = DockStyle.Fill;
            point = new Point(3, 3);
            this.GroupBox5.Location = point;
            this.GroupBox5.Name = "GroupBox5";
            size = new Size(0x23d, 0xed);
            this.GroupBox5.Size = size;
            this.GroupBox5.TabIndex = 6;
            this.GroupBox5.TabStop = false;
            this.GroupBox5.Text = "hw config:";
            this.txtHwConfigHex.Font = new Font("Courier New", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            point = new Point(11, 0x11);
            this.txtHwConfigHex.Location = point;
            this.txtHwConfigHex.Name = "txtHwConfigHex";
            this.txtHwConfigHex.ReadOnly = true;
            size = new Size(0x87, 0x16);
            this.txtHwConfigHex.Size = size;
            this.txtHwConfigHex.TabIndex = 1;
            this.txtHwConfigHex.TextAlign = HorizontalAlignment.Center;
            this.UsrHwset.Enabled = false;
            this.UsrHwset.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            point = new Point(7, 0x2b);
            this.UsrHwset.Location = point;
            this.UsrHwset.Name = "UsrHwset";
            size = new Size(560, 0xb1);
            this.UsrHwset.Size = size;
            this.UsrHwset.TabIndex = 4;
            this.Label34.AutoSize = true;
            point = new Point(0x98, 0x15);
            this.Label34.Location = point;
            this.Label34.Name = "Label34";
            size = new Size(0x18, 13);
            this.Label34.Size = size;
            this.Label34.TabIndex = 2;
            this.Label34.Text = "hex";
            this.TabPage5.Controls.Add(this.GroupBox1);
            this.TabPage5.Controls.Add(this.GroupBox6);
            point = new Point(4, 0x16);
            this.TabPage5.Location = point;
            this.TabPage5.Name = "TabPage5";
            padding = new Padding(3);
            this.TabPage5.Padding = padding;
            size = new Size(0xc0, 0x4a);
            this.TabPage5.Size = size;
            this.TabPage5.TabIndex = 3;
            this.TabPage5.Text = "cod. oper.";
            this.TabPage5.UseVisualStyleBackColor = true;
            this.GroupBox1.Controls.Add(this.btnSendHwset);
            point = new Point(0xf9, 0x30);
            this.GroupBox1.Location = point;
            this.GroupBox1.Name = "GroupBox1";
            size = new Size(0x7c, 100);
            this.GroupBox1.Size = size;
            this.GroupBox1.TabIndex = 0x17;
            this.GroupBox1.TabStop = false;
            this.GroupBox1.Text = "HWSET:";
            this.btnSendHwset.Image = LibM5_AES.My.Resources.Resources._next;
            this.btnSendHwset.ImageAlign = ContentAlignment.MiddleLeft;
            point = new Point(0x1c, 0x20);
            this.btnSendHwset.Location = point;
            this.btnSendHwset.Name = "btnSendHwset";
            size = new Size(0x45, 0x29);
            this.btnSendHwset.Size = size;
            this.btnSendHwset.TabIndex = 0x16;
            this.btnSendHwset.Text = "SEND";
            this.btnSendHwset.TextAlign = ContentAlignment.MiddleRight;
            this.btnSendHwset.UseVisualStyleBackColor = true;
            this.GroupBox6.Controls.Add(this.txtCodOpHex);
            this.GroupBox6.Controls.Add(this.UsrCodOp);
            this.GroupBox6.Controls.Add(this.Label12);
            point = new Point(0x21, 12);
            this.GroupBox6.Location = point;
            this.GroupBox6.Name = "GroupBox6";
            size = new Size(0x85, 0xc4);
            this.GroupBox6.Size = size;
            this.GroupBox6.TabIndex = 7;
            this.GroupBox6.TabStop = false;
            this.GroupBox6.Text = "cod. operativo:";
            this.txtCodOpHex.Font = new Font("Courier New", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            point = new Point(8, 0x15);
            this.txtCodOpHex.Location = point;
            this.txtCodOpHex.Name = "txtCodOpHex";
            this.txtCodOpHex.ReadOnly = true;
            size = new Size(0x2b, 0x16);
            this.txtCodOpHex.Size = size;
            this.txtCodOpHex.TabIndex = 1;
            this.txtCodOpHex.TextAlign = HorizontalAlignment.Center;
            this.UsrCodOp.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            point = new Point(5, 0x33);
            this.UsrCodOp.Location = point;
            this.UsrCodOp.Name = "UsrCodOp";
            size = new Size(0x7f, 0x86);
            this.UsrCodOp.Size = size;
            this.UsrCodOp.TabIndex = 5;
            this.Label12.AutoSize = true;
            point = new Point(0x37, 0x19);
            this.Label12.Location = point;
            this.Label12.Name = "Label12";
            size = new Size(0x18, 13);
            this.Label12.Size = size;
            this.Label12.TabIndex = 2;
            this.Label12.Text = "hex";
            base.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.TabControl1);
            base.Name = "usrHwsetVal";
            size = new Size(0x255, 0x113);
            base.Size = size;
            this.TabControl1.ResumeLayout(false);
            this.TabPage2.ResumeLayout(false);
            this.TabPage2.PerformLayout();
            this.TabPage3.ResumeLayout(false);
            this.TabPage3.PerformLayout();
            this.TabPage4.ResumeLayout(false);
            this.GroupBox5.ResumeLayout(false);
            this.GroupBox5.PerformLayout();
            this.TabPage5.ResumeLayout(false);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox6.ResumeLayout(false);
            this.GroupBox6.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Setters marked Synchronized lock on this instance while assigning. Getters take no lock.
        /// </summary>
        internal virtual TabControl TabControl1
        {
            [DebuggerNonUserCode]
            get
            {
                return this._TabControl1;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._TabControl1 = value;
            }
        }

        internal virtual TabPage TabPage2
        {
            [DebuggerNonUserCode]
            get
            {
                return this._TabPage2;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._TabPage2 = value;
            }
        }

        /// <summary>
        /// Public and editable, unlike the other hex boxes, so host code and the user can both set
        /// the serial number here.
        /// </summary>
        public virtual TextBox txtSN
        {
            [DebuggerNonUserCode]
            get
            {
                return this._txtSN;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._txtSN = value;
            }
        }

        internal virtual Label Label35
        {
            [DebuggerNonUserCode]
            get
            {
                return this._Label35;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label35 = value;
            }
        }

        internal virtual TabPage TabPage3
        {
            [DebuggerNonUserCode]
            get
            {
                return this._TabPage3;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._TabPage3 = value;
            }
        }

        /// <summary>
        /// InitializeComponent makes this box ReadOnly, so only code can change the product code
        /// shown beside the UsrProductCode1 editor.
        /// </summary>
        public virtual TextBox txtProdCod
        {
            [DebuggerNonUserCode]
            get
            {
                return this._txtProdCod;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._txtProdCod = value;
            }
        }

        internal virtual Label Label13
        {
            [DebuggerNonUserCode]
            get
            {
                return this._Label13;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label13 = value;
            }
        }

        internal virtual TabPage TabPage4
        {
            [DebuggerNonUserCode]
            get
            {
                return this._TabPage4;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._TabPage4 = value;
            }
        }

        internal virtual GroupBox GroupBox5
        {
            [DebuggerNonUserCode]
            get
            {
                return this._GroupBox5;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox5 = value;
            }
        }

        /// <summary>
        /// Read-only, fixed-width Courier New and centered, so host code sets the hex value. The
        /// UsrHwset editor under it starts disabled.
        /// </summary>
        public virtual TextBox txtHwConfigHex
        {
            [DebuggerNonUserCode]
            get
            {
                return this._txtHwConfigHex;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._txtHwConfigHex = value;
            }
        }

        /// <summary>
        /// The only child property whose setter manages an event subscription.
        /// </summary>
        public virtual usrHwset UsrHwset
        {
            [DebuggerNonUserCode]
            get
            {
                return this._UsrHwset;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                // A new delegate is built on each call. Removal still works because delegates with
                // the same target and method compare equal.
                EventHandler handler = new EventHandler(this.UsrHwset_Load);
                // Null on the first assignment from InitializeComponent, so there is nothing to
                // detach. Detaching before the swap stops a replaced control from still calling
                // UsrHwset_Load and keeping this control reachable.
                if (this._UsrHwset != null)
                {
                    this._UsrHwset.Load -= handler;
                }
                this._UsrHwset = value;
                // Assigning null leaves the control with no Load subscription.
                if (this._UsrHwset != null)
                {
                    this._UsrHwset.Load += handler;
                }
            }
        }

        internal virtual Label Label34
        {
            [DebuggerNonUserCode]
            get
            {
                return this._Label34;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                this._Label34 = value;
            }
        }

        internal virtual TabPage TabPage5
        {
            [DebuggerNonUserCode]
            get
            {
                return this._TabPage5;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._TabPage5 = value;
            }
        }

        internal virtual GroupBox GroupBox6
        {
            [DebuggerNonUserCode]
            get
            {
                return this._GroupBox6;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._GroupBox6 = value;
            }
        }

        /// <summary>
        /// Read-only and narrow (0x2b, or 43 pixels), for a short hex value set by code next to the
        /// UsrCodOp editor.
        /// </summary>
        public virtual TextBox txtCodOpHex
        {
            [DebuggerNonUserCode]
            get
            {
                return this._txtCodOpHex;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                this._txtCodOpHex = value;
            }
        }

        public virtual usrCodOp UsrCodOp
        {
            [DebuggerNonUserCode]
            get
            {
                return this._UsrCodOp;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                this._UsrCodOp = value;
            }
        }

        internal virtual Label Label12
        {
            [DebuggerNonUserCode]
            get
            {
                return this._Label12;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                this._Label12 = value;
            }
        }

        internal virtual GroupBox GroupBox1
        {
            [DebuggerNonUserCode]
            get
            {
                return this._GroupBox1;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                this._GroupBox1 = value;
            }
        }

        /// <summary>
        /// Internal, unlike the public editors and text boxes, so code outside the assembly cannot
        /// reach the SEND button through this property.
        /// </summary>
        internal virtual Button btnSendHwset
        {
            [DebuggerNonUserCode]
            get
            {
                return this._btnSendHwset;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._btnSendHwset = value;
            }
        }

        /// <summary>
        /// Public, so host code can drive the product code editor on the "Prod.Cod." tab directly.
        /// </summary>
        public virtual usrProductCode UsrProductCode1
        {
            [DebuggerNonUserCode]
            get
            {
                return this._UsrProductCode1;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                this._UsrProductCode1 = value;
            }
        }

        internal virtual Label Label1
        {
            [DebuggerNonUserCode]
            get
            {
                return this._Label1;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label1 = value;
            }
        }

        /// <summary>
        /// A plain field accessor with no lock and no notification. Changing it does not alter any
        /// child control in the code shown.
        /// </summary>
        public enumTipo Tipo
        {
            get
            {
                return this._tipo;
            }
            set
            {
                this._tipo = value;
            }
        }

        /// <summary>
        /// Called when the nested usrHwset raises Load, through the subscription made in the
        /// UsrHwset setter.
        /// </summary>
        private void UsrHwset_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Values are implicit, Read = 0 and Write = 1, so default(enumTipo) is Read.
        /// </summary>
        public enum enumTipo
        {
            Read,
            Write
        }
    }
}
