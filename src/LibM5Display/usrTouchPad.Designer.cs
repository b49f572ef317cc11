using LibM5DriverInstall;
using LibM5Display.My;
namespace LibM5Display
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class usrTouchPad : System.Windows.Forms.UserControl
    {
        public usrM5Display disp;

        [System.Diagnostics.DebuggerNonUserCode()]
        public usrTouchPad()
        {
            InitializeComponent();
        }

        //UserControl overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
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
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            grpBoxBtnTouch = new System.Windows.Forms.GroupBox();
            btnUp = new System.Windows.Forms.Button();
            btnLeft = new System.Windows.Forms.Button();
            btnesc = new System.Windows.Forms.Button();
            btnEnter = new System.Windows.Forms.Button();
            btnRight = new System.Windows.Forms.Button();
            btnDown = new System.Windows.Forms.Button();
            grpBoxBtnTouch.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBoxBtnTouch
            // 
            grpBoxBtnTouch.Controls.Add(btnUp);
            grpBoxBtnTouch.Controls.Add(btnLeft);
            grpBoxBtnTouch.Controls.Add(btnesc);
            grpBoxBtnTouch.Controls.Add(btnEnter);
            grpBoxBtnTouch.Controls.Add(btnRight);
            grpBoxBtnTouch.Controls.Add(btnDown);
            grpBoxBtnTouch.Location = new System.Drawing.Point(0, -6);
            grpBoxBtnTouch.Name = "grpBoxBtnTouch";
            grpBoxBtnTouch.Size = new System.Drawing.Size(140, 212);
            grpBoxBtnTouch.TabIndex = 74;
            grpBoxBtnTouch.TabStop = false;
            // 
            // btnUp
            // 
            btnUp.FlatAppearance.BorderSize = 0;
            btnUp.Image = global::LibM5Display.My.Resources.Resources.up;
            btnUp.Location = new System.Drawing.Point(46, 9);
            btnUp.Name = "btnUp";
            btnUp.Size = new System.Drawing.Size(48, 48);
            btnUp.TabIndex = 69;
            btnUp.TabStop = false;
            btnUp.UseVisualStyleBackColor = true;
            // 
            // btnLeft
            // 
            btnLeft.FlatAppearance.BorderSize = 0;
            btnLeft.Image = global::LibM5Display.My.Resources.Resources.left;
            btnLeft.Location = new System.Drawing.Point(1, 54);
            btnLeft.Name = "btnLeft";
            btnLeft.Size = new System.Drawing.Size(48, 48);
            btnLeft.TabIndex = 69;
            btnLeft.TabStop = false;
            btnLeft.UseVisualStyleBackColor = true;
            // 
            // btnesc
            // 
            btnesc.FlatAppearance.BorderSize = 0;
            btnesc.Image = global::LibM5Display.My.Resources.Resources.esc;
            btnesc.Location = new System.Drawing.Point(1, 158);
            btnesc.Name = "btnesc";
            btnesc.Size = new System.Drawing.Size(48, 48);
            btnesc.TabIndex = 69;
            btnesc.TabStop = false;
            btnesc.UseVisualStyleBackColor = true;
            // 
            // btnEnter
            // 
            btnEnter.FlatAppearance.BorderSize = 0;
            btnEnter.Image = global::LibM5Display.My.Resources.Resources._return;
            btnEnter.Location = new System.Drawing.Point(61, 158);
            btnEnter.Name = "btnEnter";
            btnEnter.Size = new System.Drawing.Size(77, 48);
            btnEnter.TabIndex = 69;
            btnEnter.TabStop = false;
            btnEnter.UseVisualStyleBackColor = true;
            // 
            // btnRight
            // 
            btnRight.FlatAppearance.BorderSize = 0;
            btnRight.Image = global::LibM5Display.My.Resources.Resources.dx;
            btnRight.Location = new System.Drawing.Point(91, 54);
            btnRight.Name = "btnRight";
            btnRight.Size = new System.Drawing.Size(48, 48);
            btnRight.TabIndex = 69;
            btnRight.TabStop = false;
            btnRight.UseVisualStyleBackColor = true;
            // 
            // btnDown
            // 
            btnDown.FlatAppearance.BorderSize = 0;
            btnDown.Image = global::LibM5Display.My.Resources.Resources.down;
            btnDown.Location = new System.Drawing.Point(46, 99);
            btnDown.Name = "btnDown";
            btnDown.Size = new System.Drawing.Size(48, 48);
            btnDown.TabIndex = 69;
            btnDown.TabStop = false;
            btnDown.UseVisualStyleBackColor = true;
            // 
            // usrTouchPad
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(grpBoxBtnTouch);
            Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Name = "usrTouchPad";
            Size = new System.Drawing.Size(143, 211);
            grpBoxBtnTouch.ResumeLayout(false);
            ResumeLayout(false);
        }
        internal virtual System.Windows.Forms.GroupBox grpBoxBtnTouch { get; set; }
        private System.Windows.Forms.Button _btnUp;

        internal virtual System.Windows.Forms.Button btnUp
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _btnUp;
            }

            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_btnUp != null)
                {
                    _btnUp.Click -= btnUp_Click;
                }

                _btnUp = value;
                if (_btnUp != null)
                {
                    _btnUp.Click += btnUp_Click;
                }
            }
        }

        private System.Windows.Forms.Button _btnLeft;

        internal virtual System.Windows.Forms.Button btnLeft
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _btnLeft;
            }

            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_btnLeft != null)
                {
                    _btnLeft.Click -= btnLeft_Click;
                }

                _btnLeft = value;
                if (_btnLeft != null)
                {
                    _btnLeft.Click += btnLeft_Click;
                }
            }
        }

        private System.Windows.Forms.Button _btnesc;

        internal virtual System.Windows.Forms.Button btnesc
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _btnesc;
            }

            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_btnesc != null)
                {
                    _btnesc.Click -= Button2_Click;
                }

                _btnesc = value;
                if (_btnesc != null)
                {
                    _btnesc.Click += Button2_Click;
                }
            }
        }

        private System.Windows.Forms.Button _btnEnter;

        internal virtual System.Windows.Forms.Button btnEnter
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _btnEnter;
            }

            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_btnEnter != null)
                {
                    _btnEnter.Click -= Button1_Click;
                }

                _btnEnter = value;
                if (_btnEnter != null)
                {
                    _btnEnter.Click += Button1_Click;
                }
            }
        }

        private System.Windows.Forms.Button _btnRight;

        internal virtual System.Windows.Forms.Button btnRight
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _btnRight;
            }

            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_btnRight != null)
                {
                    _btnRight.Click -= btnRight_Click;
                }

                _btnRight = value;
                if (_btnRight != null)
                {
                    _btnRight.Click += btnRight_Click;
                }
            }
        }

        private System.Windows.Forms.Button _btnDown;

        internal virtual System.Windows.Forms.Button btnDown
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _btnDown;
            }

            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_btnDown != null)
                {
                    _btnDown.Click -= btnDown_Click;
                }

                _btnDown = value;
                if (_btnDown != null)
                {
                    _btnDown.Click += btnDown_Click;
                }
            }
        }

        private void btnUp_Click(object sender, System.EventArgs e)
        {
            if (disp != null)
            {
                disp.setValTasti(0, 1);
            }
        }

        private void btnRight_Click(object sender, System.EventArgs e)
        {
            if (disp != null)
            {
                disp.setValTasti(0, 2);
            }
        }

        private void btnDown_Click(object sender, System.EventArgs e)
        {
            if (disp != null)
            {
                disp.setValTasti(0, 4);
            }
        }

        private void btnLeft_Click(object sender, System.EventArgs e)
        {
            if (disp != null)
            {
                disp.setValTasti(0, 5);
            }
        }

        private void Button1_Click(object sender, System.EventArgs e)
        {
            if (disp != null)
            {
                disp.setValTasti(0, 3);
            }
        }

        private void Button2_Click(object sender, System.EventArgs e)
        {
            if (disp != null)
            {
                disp.setValTasti(0, 6);
            }
        }
    }
}
