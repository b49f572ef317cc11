/*
 * Builds a fixed-size strip of four bit8 controls placed left to right inside a FlowLayoutPanel
 * that fills this control. The constructor runs InitializeComponent, which creates the children
 * and stores them through the Bit80 to Bit83 properties, and Dispose later releases the component
 * container. Each bit8 is 134 pixels wide with a 1-pixel margin on each side, so they sit 136
 * pixels apart (x = 1, 137, 273, 409), and the last one ends at 544, inside the 547-pixel width.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5_AES
{
    [DesignerGenerated()]
    public class usrHwset : UserControl
    {
        //UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // components stays null if InitializeComponent never ran. The container owns
                // ToolTip1, so disposing it releases the tooltip, while child controls are
                // released by base.Dispose.
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                // Kept in finally so the base control is still disposed even if disposing the
                // container throws.
                base.Dispose(disposing);
            }
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTip1 = new ToolTip(this.components);
            this.Bit83 = new bit8();
            this.Bit82 = new bit8();
            this.Bit81 = new bit8();
            this.Bit80 = new bit8();
            this.FlowLayoutPanel1 = new FlowLayoutPanel();
            this.FlowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            //Bit83
            //
            this.Bit83.Location = new Point(409, 1);
            this.Bit83.Margin = new Padding(1);
            this.Bit83.Name = "Bit83";
            this.Bit83.Padding = new Padding(3);
            this.Bit83.Size = new Size(134, 169);
            this.Bit83.TabIndex = 3;
            //
            //Bit82
            //
            this.Bit82.Location = new Point(273, 1);
            this.Bit82.Margin = new Padding(1);
            this.Bit82.Name = "Bit82";
            this.Bit82.Padding = new Padding(3);
            this.Bit82.Size = new Size(134, 169);
            this.Bit82.TabIndex = 2;
            //
            //Bit81
            //
            this.Bit81.Location = new Point(137, 1);
            this.Bit81.Margin = new Padding(1);
            this.Bit81.Name = "Bit81";
            this.Bit81.Padding = new Padding(3);
            this.Bit81.Size = new Size(134, 169);
            this.Bit81.TabIndex = 1;
            //
            //Bit80
            //
            this.Bit80.Location = new Point(1, 1);
            this.Bit80.Margin = new Padding(1);
            this.Bit80.Name = "Bit80";
            this.Bit80.Padding = new Padding(5);
            this.Bit80.Size = new Size(134, 169);
            this.Bit80.TabIndex = 0;
            //
            //FlowLayoutPanel1
            //
            this.FlowLayoutPanel1.Controls.Add(this.Bit80);
            this.FlowLayoutPanel1.Controls.Add(this.Bit81);
            this.FlowLayoutPanel1.Controls.Add(this.Bit82);
            this.FlowLayoutPanel1.Controls.Add(this.Bit83);
            this.FlowLayoutPanel1.Dock = DockStyle.Fill;
            this.FlowLayoutPanel1.Location = new Point(0, 0);
            this.FlowLayoutPanel1.Name = "FlowLayoutPanel1";
            this.FlowLayoutPanel1.Size = new Size(547, 173);
            this.FlowLayoutPanel1.TabIndex = 4;
            //
            //usrHwset
            //
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.FlowLayoutPanel1);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.Name = "usrHwset";
            this.Size = new Size(547, 173);
            this.FlowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Created with the components container in InitializeComponent, so its lifetime ends when
        /// that container is disposed.
        /// </summary>
        internal virtual ToolTip ToolTip1 { [DebuggerNonUserCode()] get; [MethodImpl(MethodImplOptions.Synchronized)] [DebuggerNonUserCode()] set; }

        private bit8 _Bit80;

        public virtual bit8 Bit80
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._Bit80;
            }

            // Synchronized locks on this instance, so setters called on the same control run one
            // at a time. The getter takes no lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._Bit80 = value;
            }
        }

        private bit8 _Bit81;

        public virtual bit8 Bit81
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._Bit81;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._Bit81 = value;
            }
        }

        private bit8 _Bit82;

        public virtual bit8 Bit82
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._Bit82;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._Bit82 = value;
            }
        }

        private bit8 _Bit83;

        public virtual bit8 Bit83
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._Bit83;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._Bit83 = value;
            }
        }

        internal virtual FlowLayoutPanel FlowLayoutPanel1 { [DebuggerNonUserCode()] get; [MethodImpl(MethodImplOptions.Synchronized)] [DebuggerNonUserCode()] set; }
        [DebuggerNonUserCode()]
        public usrHwset() : base()
        {
            // Until this runs, Bit80 to Bit83 and FlowLayoutPanel1 return null.
            InitializeComponent();
        }
    }
}
