namespace LibM5
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public partial class usrBarDownMulti : global::System.Windows.Forms.UserControl
	{
		//UserControl overrides dispose to clean up the component list.
		[global::System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try {
				if (disposing && components != null) {
					components.Dispose();
				}
			} finally {
				base.Dispose(disposing);
			}
		}

		[global::System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.pbarDownloadUpload = new global::SPB.SmoothProgressBar();
			this.lblProgBarDownUpload = new global::System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			//pbarDownloadUpload
			// 
			this.pbarDownloadUpload.Anchor = (global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right));
			this.pbarDownloadUpload.BackSigmaMode = global::SPB.SmoothProgressBar.SigmaMode.SigmaBell;
			this.pbarDownloadUpload.BarColor1 = global::System.Drawing.Color.LightCyan;
			this.pbarDownloadUpload.BarColor2 = global::System.Drawing.Color.DodgerBlue;
			this.pbarDownloadUpload.BarColorStyle = global::SPB.SmoothProgressBar.ColorStyle.Gradient;
			this.pbarDownloadUpload.BarGradientMode = global::System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			this.pbarDownloadUpload.BarGradientStretch = global::SPB.SmoothProgressBar.StretchMode.Stretch;
			this.pbarDownloadUpload.Location = new global::System.Drawing.Point(4, 27);
			this.pbarDownloadUpload.Name = "pbarDownloadUpload";
			this.pbarDownloadUpload.Size = new global::System.Drawing.Size(144, 10);
			this.pbarDownloadUpload.TabIndex = 30;
			this.pbarDownloadUpload.TabStop = false;
			// 
			//lblProgBarDownUpload
			// 
			this.lblProgBarDownUpload.AutoSize = true;
			this.lblProgBarDownUpload.Location = new global::System.Drawing.Point(3, 9);
			this.lblProgBarDownUpload.Name = "lblProgBarDownUpload";
			this.lblProgBarDownUpload.Size = new global::System.Drawing.Size(117, 13);
			this.lblProgBarDownUpload.TabIndex = 31;
			this.lblProgBarDownUpload.Text = "lblProgBarDownUpload";
			// 
			//usrBarDownMulti
			// 
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
			this.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.pbarDownloadUpload);
			this.Controls.Add(this.lblProgBarDownUpload);
			this.Name = "usrBarDownMulti";
			this.Size = new global::System.Drawing.Size(153, 44);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private global::System.ComponentModel.IContainer components;

		[global::System.Runtime.CompilerServices.AccessedThroughProperty("pbarDownloadUpload")]
		private global::SPB.SmoothProgressBar _pbarDownloadUpload;

		internal virtual global::SPB.SmoothProgressBar pbarDownloadUpload {
			[global::System.Diagnostics.DebuggerNonUserCode()]
			get { return _pbarDownloadUpload; }
			[global::System.Diagnostics.DebuggerNonUserCode()]
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _pbarDownloadUpload = value; }
		}

		[global::System.Runtime.CompilerServices.AccessedThroughProperty("lblProgBarDownUpload")]
		private global::System.Windows.Forms.Label _lblProgBarDownUpload;

		internal virtual global::System.Windows.Forms.Label lblProgBarDownUpload {
			[global::System.Diagnostics.DebuggerNonUserCode()]
			get { return _lblProgBarDownUpload; }
			[global::System.Diagnostics.DebuggerNonUserCode()]
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _lblProgBarDownUpload = value; }
		}
	}

}
