using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LibCtrl
{
    /// <summary>
    /// A round LED with a caption beside it. Stato switches it on (ColoreOn) or off (grey); every
    /// property may be set from any thread.
    /// </summary>
    public class ClassLedCircle : Control
    {
        private bool _stato;
        private Color _coloreOn = Color.Lime;
        private string _caption = "";

        public ClassLedCircle()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Size = new Size(150, 20);
        }

        public bool Stato
        {
            get { return _stato; }
            set { _stato = value; Redraw(); }
        }

        public Color ColoreOn
        {
            get { return _coloreOn; }
            set { _coloreOn = value; Redraw(); }
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value ?? ""; Redraw(); }
        }

        private void Redraw()
        {
            try
            {
                if (!IsHandleCreated) return;
                if (InvokeRequired)
                    BeginInvoke(new MethodInvoker(Invalidate));
                else
                    Invalidate();
            }
            catch (Exception)
            {
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            int d = Math.Max(4, ClientSize.Height - 4);
            Rectangle led = new Rectangle(2, (ClientSize.Height - d) / 2, d, d);
            using (Brush b = new SolidBrush(_stato ? _coloreOn : Color.DarkGray))
                e.Graphics.FillEllipse(b, led);
            e.Graphics.DrawEllipse(Pens.DimGray, led);
            Rectangle text = new Rectangle(led.Right + 4, 0, Math.Max(0, ClientSize.Width - led.Right - 4), ClientSize.Height);
            TextRenderer.DrawText(e.Graphics, _caption, Font, text, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }
}
