using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace LibM5_AES
{
    [DesignerGenerated()]
    public class usrCodOp : System.Windows.Forms.UserControl
    {
        [AccessedThroughProperty("chkSetValSN")]
        private System.Windows.Forms.CheckBox _chkSetValSN;
        [AccessedThroughProperty("chkSetValCodProd")]
        private System.Windows.Forms.CheckBox _chkSetValCodProd;
        [AccessedThroughProperty("chkSetValHwConfig")]
        private System.Windows.Forms.CheckBox _chkSetValHwConfig;
        [AccessedThroughProperty("chkResetMem")]
        private System.Windows.Forms.CheckBox _chkResetMem;
        [AccessedThroughProperty("chkResetUnikey")]
        private System.Windows.Forms.CheckBox _chkResetUnikey;
        [AccessedThroughProperty("chkResetPwd")]
        private System.Windows.Forms.CheckBox _chkResetPwd;
        [AccessedThroughProperty("ToolTip1")]
        private System.Windows.Forms.ToolTip _ToolTip1;

        [DebuggerNonUserCode()]
        public usrCodOp()
        {
            InitializeComponent();
        }

        // UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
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

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chkSetValSN = new System.Windows.Forms.CheckBox();
            this.chkSetValCodProd = new System.Windows.Forms.CheckBox();
            this.chkSetValHwConfig = new System.Windows.Forms.CheckBox();
            this.chkResetMem = new System.Windows.Forms.CheckBox();
            this.chkResetUnikey = new System.Windows.Forms.CheckBox();
            this.chkResetPwd = new System.Windows.Forms.CheckBox();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // chkSetValSN
            // 
            this.chkSetValSN.AutoSize = true;
            this.chkSetValSN.Location = new System.Drawing.Point(3, 3);
            this.chkSetValSN.Name = "chkSetValSN";
            this.chkSetValSN.Size = new System.Drawing.Size(84, 18);
            this.chkSetValSN.TabIndex = 0;
            this.chkSetValSN.Text = "Set Val SN";
            this.ToolTip1.SetToolTip(this.chkSetValSN, "Set valore numero di serie (valore accettato solo se non è mai stato inizializzato in precedenza)[01h]");
            this.chkSetValSN.UseVisualStyleBackColor = true;
            // 
            // chkSetValCodProd
            // 
            this.chkSetValCodProd.AutoSize = true;
            this.chkSetValCodProd.Location = new System.Drawing.Point(3, 26);
            this.chkSetValCodProd.Name = "chkSetValCodProd";
            this.chkSetValCodProd.Size = new System.Drawing.Size(127, 18);
            this.chkSetValCodProd.TabIndex = 1;
            this.chkSetValCodProd.Text = "Set Val Cod. Prod.";
            this.ToolTip1.SetToolTip(this.chkSetValCodProd, "Set valore codice prodotto [02h]");
            this.chkSetValCodProd.UseVisualStyleBackColor = true;
            // 
            // chkSetValHwConfig
            // 
            this.chkSetValHwConfig.AutoSize = true;
            this.chkSetValHwConfig.Location = new System.Drawing.Point(3, 49);
            this.chkSetValHwConfig.Name = "chkSetValHwConfig";
            this.chkSetValHwConfig.Size = new System.Drawing.Size(125, 18);
            this.chkSetValHwConfig.TabIndex = 1;
            this.chkSetValHwConfig.Text = "Set Val Hw Config";
            this.ToolTip1.SetToolTip(this.chkSetValHwConfig, "Set valore configurazione hardware [04h]");
            this.chkSetValHwConfig.UseVisualStyleBackColor = true;
            // 
            // chkResetMem
            // 
            this.chkResetMem.AutoSize = true;
            this.chkResetMem.Location = new System.Drawing.Point(3, 72);
            this.chkResetMem.Name = "chkResetMem";
            this.chkResetMem.Size = new System.Drawing.Size(91, 18);
            this.chkResetMem.TabIndex = 1;
            this.chkResetMem.Text = "Reset Mem.";
            this.ToolTip1.SetToolTip(this.chkResetMem, "Reset completo della memoria, tutti i dati sono cancellati e riportati ai valori di default di prima accensione. (valore accettato\tsolo se numero di serie e codice prodotto sono diversi da zero)[08h]");
            this.chkResetMem.UseVisualStyleBackColor = true;
            // 
            // chkResetUnikey
            // 
            this.chkResetUnikey.AutoSize = true;
            this.chkResetUnikey.Location = new System.Drawing.Point(3, 95);
            this.chkResetUnikey.Name = "chkResetUnikey";
            this.chkResetUnikey.Size = new System.Drawing.Size(97, 18);
            this.chkResetUnikey.TabIndex = 1;
            this.chkResetUnikey.Text = "Reset Unikey";
            this.ToolTip1.SetToolTip(this.chkResetUnikey, "Reset valore UIKEY. (valore accettato solo se numero di serie e codice prodotto sono diversi da zero)[10h]");
            this.chkResetUnikey.UseVisualStyleBackColor = true;
            // 
            // chkResetPwd
            // 
            this.chkResetPwd.AutoSize = true;
            this.chkResetPwd.Location = new System.Drawing.Point(3, 118);
            this.chkResetPwd.Name = "chkResetPwd";
            this.chkResetPwd.Size = new System.Drawing.Size(85, 18);
            this.chkResetPwd.TabIndex = 1;
            this.chkResetPwd.Text = "Reset Pwd";
            this.ToolTip1.SetToolTip(this.chkResetPwd, "Reset password e reimpostazione ai valori di default di prima accensione. (valore accettato solo se numero di serie e codice prodotto sono diversi da zero)[20h]");
            this.chkResetPwd.UseVisualStyleBackColor = true;
            // 
            // ToolTip1
            // 
            this.ToolTip1.ShowAlways = true;
            // 
            // usrCodOp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.chkResetPwd);
            this.Controls.Add(this.chkResetUnikey);
            this.Controls.Add(this.chkResetMem);
            this.Controls.Add(this.chkSetValHwConfig);
            this.Controls.Add(this.chkSetValCodProd);
            this.Controls.Add(this.chkSetValSN);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "usrCodOp";
            this.Size = new System.Drawing.Size(131, 140);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal virtual System.Windows.Forms.CheckBox chkSetValSN
        {
            [DebuggerNonUserCode()]
            get
            {
                return _chkSetValSN;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _chkSetValSN = value;
            }
        }

        internal virtual System.Windows.Forms.CheckBox chkSetValCodProd
        {
            [DebuggerNonUserCode()]
            get
            {
                return _chkSetValCodProd;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _chkSetValCodProd = value;
            }
        }

        internal virtual System.Windows.Forms.CheckBox chkSetValHwConfig
        {
            [DebuggerNonUserCode()]
            get
            {
                return _chkSetValHwConfig;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _chkSetValHwConfig = value;
            }
        }

        internal virtual System.Windows.Forms.CheckBox chkResetMem
        {
            [DebuggerNonUserCode()]
            get
            {
                return _chkResetMem;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _chkResetMem = value;
            }
        }

        internal virtual System.Windows.Forms.CheckBox chkResetUnikey
        {
            [DebuggerNonUserCode()]
            get
            {
                return _chkResetUnikey;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _chkResetUnikey = value;
            }
        }

        internal virtual System.Windows.Forms.CheckBox chkResetPwd
        {
            [DebuggerNonUserCode()]
            get
            {
                return _chkResetPwd;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _chkResetPwd = value;
            }
        }

        internal virtual System.Windows.Forms.ToolTip ToolTip1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ToolTip1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _ToolTip1 = value;
            }
        }
    }
}
