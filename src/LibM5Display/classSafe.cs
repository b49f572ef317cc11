/*
 * Static helpers that set one property of a Windows Forms control from any thread. Each helper
 * returns at once when the control is null. When InvokeRequired is true, it calls itself again
 * through Control.Invoke with a private delegate of the same signature, so the second call runs on
 * the control's UI thread, where InvokeRequired is false and the property is set. Invoke waits for
 * the UI thread, so the caller blocks until the update is done. Every exception, including one
 * raised by Invoke, is swallowed.
 */
using System;
using System.Data;
using System.Windows.Forms;

using System.Drawing;


namespace LibM5Display
{
    public class classSafe
    {
        /// <summary>
        /// Matches the signature of Image, so the method can pass itself to Invoke.
        /// </summary>
        private delegate void ImageDel(Image i, PictureBox p);
        public static void Image(Image i, PictureBox p)
        {
            try
            {
                if (p is null)
                    return;
                if (p.InvokeRequired == true)
                    p.Invoke(new ImageDel(Image), i, p);
                else
                    p.Image = i;
            }
            catch (Exception ex)
            {
            }
        }


        private delegate void ControlTextDel(string s, Control c);
        public static void ControlText(string s, Control c)
        {
            try
            {
                if (c is null)
                    return;
                if (c.InvokeRequired == true)
                    c.Invoke(new ControlTextDel(ControlText), s, c);
                else
                    c.Text = s;
            }
            catch (Exception ex)
            {
            }
        }


        private delegate void TextBoxTextDel(string s, TextBox c);
        public static void TextBoxText(string s, TextBox c)
        {
            try
            {
                if (c is null)
                    return;
                if (c.InvokeRequired == true)
                    c.Invoke(new TextBoxTextDel(TextBoxText), s, c);
                else
                {
                    // Appends instead of replacing the text, then moves the caret to the end and
                    // scrolls so the newest text stays visible.
                    c.AppendText(s);
                    c.Select(c.TextLength, 0);
                    c.ScrollToCaret();
                }
            }
            catch (Exception ex)
            {
            }
        }


        private delegate void ControlEnabledDel(bool OnOff, Control c);
        public static void ControlEnabled(bool OnOff, Control c)
        {
            try
            {
                if (c is null)
                    return;
                if (c.InvokeRequired == true)
                    c.Invoke(new ControlEnabledDel(ControlEnabled), OnOff, c);
                else
                    c.Enabled = OnOff;
            }
            catch (Exception ex)
            {
            }
        }




        private delegate void CheckboxCheckedDel(bool OnOff, CheckBox c);
        /// <summary>
        /// The assignment runs only on the UI-thread call, so any CheckedChanged handler also runs
        /// on that thread.
        /// </summary>
        public static void CheckboxChecked(bool OnOff, CheckBox c)
        {
            try
            {
                if (c is null)
                    return;
                if (c.InvokeRequired == true)
                    c.Invoke(new CheckboxCheckedDel(CheckboxChecked), OnOff, c);
                else
                    c.Checked = OnOff;
            }
            catch (Exception ex)
            {
            }
        }




        private delegate void ControlVisibleDel(bool OnOff, Control c);
        public static void ControlVisible(bool OnOff, Control c)
        {
            try
            {
                if (c is null)
                    return;
                if (c.InvokeRequired == true)
                    c.Invoke(new ControlVisibleDel(ControlVisible), OnOff, c);
                else
                    c.Visible = OnOff;
            }
            catch (Exception ex)
            {
            }
        }





        private delegate void ProgressBarValueDel(int value, ProgressBar c);
        /// <summary>
        /// A value outside Minimum to Maximum makes ProgressBar throw ArgumentOutOfRangeException.
        /// The catch swallows it, and the bar keeps its old value.
        /// </summary>
        public static void ProgressBarValue(int value, ProgressBar c)
        {
            try
            {
                if (c is null)
                    return;
                if (c.InvokeRequired == true)
                    c.Invoke(new ProgressBarValueDel(ProgressBarValue), value, c);
                else
                    c.Value = value;
            }
            catch (Exception ex)
            {
            }
        }




        private delegate void ProgressBarMaximumDel(int max, ProgressBar c);
        /// <summary>
        /// Setting Maximum below the current Value also lowers Value to the new Maximum.
        /// </summary>
        public static void ProgressBarMaximum(int max, ProgressBar c)
        {
            try
            {
                if (c is null)
                    return;
                if (c.InvokeRequired == true)
                    c.Invoke(new ProgressBarMaximumDel(ProgressBarMaximum), max, c);
                else
                    c.Maximum = max;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
