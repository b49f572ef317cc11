using System.Windows.Forms;
using LibM5Display;

namespace LibCtrl
{
    /// <summary>
    /// A multi-line label whose text may be set from any thread.
    /// </summary>
    public class ClassLabelMulti : Label
    {
        public ClassLabelMulti()
        {
            AutoSize = false;
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                if (InvokeRequired)
                    classSafe.ControlText(value, this);
                else
                    base.Text = value;
            }
        }
    }
}
