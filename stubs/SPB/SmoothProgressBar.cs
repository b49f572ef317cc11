// Stand-in for the third-party SmoothProgressBar control (SPB.dll), which is not available here.
// It is a small working progress bar with the members the Renrorix libraries use: the value is
// kept between Minimum and Maximum and may be set from any thread.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SPB
{
    public class SmoothProgressBar : Control
    {
        public enum SigmaMode { None, SigmaBell }
        public enum ColorStyle { Solid, Gradient }
        public enum StretchMode { None, Stretch }

        private int _minimum = 0;
        private int _maximum = 100;
        private int _value = 0;

        public SmoothProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public SigmaMode BackSigmaMode { get; set; } = SigmaMode.None;
        public Color BarColor1 { get; set; } = Color.LimeGreen;
        public Color BarColor2 { get; set; } = Color.DarkGreen;
        public ColorStyle BarColorStyle { get; set; } = ColorStyle.Solid;
        public LinearGradientMode BarGradientMode { get; set; } = LinearGradientMode.Vertical;
        public StretchMode BarGradientStretch { get; set; } = StretchMode.None;
        public int Step { get; set; } = 10;

        public int Minimum
        {
            get { return _minimum; }
            set
            {
                _minimum = value;
                if (_maximum < _minimum) _maximum = _minimum;
                Value = _value;
            }
        }

        public int Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                if (_minimum > _maximum) _minimum = _maximum;
                Value = _value;
            }
        }

        /// <summary>
        /// Values outside Minimum..Maximum are clamped.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                _value = Math.Max(_minimum, Math.Min(_maximum, value));
                Redraw();
            }
        }

        public void PerformStep()
        {
            Value = _value + Step;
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
            int span = _maximum - _minimum;
            int width = span <= 0 ? 0 : (int)((long)(ClientSize.Width) * (_value - _minimum) / span);
            if (width > 0 && ClientSize.Height > 0)
            {
                Rectangle bar = new Rectangle(0, 0, width, ClientSize.Height);
                if (BarColorStyle == ColorStyle.Gradient)
                {
                    using (Brush b = new LinearGradientBrush(bar, BarColor1, BarColor2, BarGradientMode))
                        e.Graphics.FillRectangle(b, bar);
                }
                else
                {
                    using (Brush b = new SolidBrush(BarColor1))
                        e.Graphics.FillRectangle(b, bar);
                }
            }
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Gray, ButtonBorderStyle.Solid);
        }
    }
}
