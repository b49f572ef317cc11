using System;
using System.Drawing;
using System.Windows.Forms;

namespace LibM5Display
{
    /// <summary>
    /// A drop-down list of colours, each drawn as a swatch with its name. Setting SelectedColor
    /// selects that colour (adding it when it is not a listed one) and raises SelectedIndexChanged.
    /// </summary>
    public class gColorComboBox : ComboBox
    {
        public gColorComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (KnownColor k in Enum.GetValues(typeof(KnownColor)))
            {
                Color c = Color.FromKnownColor(k);
                if (!c.IsSystemColor && c.A == 255)
                    Items.Add(c);
            }
        }

        /// <summary>
        /// When true the first colour is selected as soon as the control is created.
        /// </summary>
        public bool InitializeColor { get; set; } = true;

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (InitializeColor && SelectedIndex < 0 && Items.Count > 0)
                SelectedIndex = 0;
        }

        public Color SelectedColor
        {
            get { return SelectedItem is Color c ? c : Color.Empty; }
            set
            {
                int idx = -1;
                for (int i = 0; i < Items.Count; i++)
                {
                    if (((Color)Items[i]).ToArgb() == value.ToArgb())
                    {
                        idx = i;
                        break;
                    }
                }
                if (idx < 0)
                    idx = Items.Add(value);
                if (SelectedIndex == idx)
                    OnSelectedIndexChanged(EventArgs.Empty);
                else
                    SelectedIndex = idx;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                Color c = (Color)Items[e.Index];
                Rectangle swatch = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 20, Math.Max(1, e.Bounds.Height - 4));
                using (Brush b = new SolidBrush(c))
                    e.Graphics.FillRectangle(b, swatch);
                e.Graphics.DrawRectangle(Pens.Black, swatch);
                TextRenderer.DrawText(e.Graphics, c.Name, e.Font, new Point(swatch.Right + 4, e.Bounds.Top), e.ForeColor);
            }
            e.DrawFocusRectangle();
        }
    }
}
