/*
 * Keeps the most recent error descriptions in a capped list and shows the count and the latest
 * text on two labels. Add appends the entry under a lock, drops the oldest entry once the list
 * holds more than 100, and then writes both labels through classSafe, so it can be called from any
 * thread.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace LibM5Display
{
    public class ClassErrbuff
    {
        private const int nMax = 100;

        public Label lblLastErr;
        public Label lblNumErr;
        private object _lockObj;
        private List<classerrdata> listErr;

        public class classerrdata
        {

            public string desc;

            public classerrdata()
            {
                desc = "";
            }

        }

        public ClassErrbuff()
        {
            _lockObj = new object();
            listErr = new List<classerrdata>();
        }

        public void Add(string desc)
        {
            try
            {
                var b = new classerrdata();
                b.desc = desc;
                lock (_lockObj)
                {
                    listErr.Add(b);
                    // Each Add adds exactly one entry, so removing one keeps the list at no more
                    // than 100.
                    if (listErr.Count > nMax)
                        listErr.RemoveAt(0);
                }

                classSafe.ControlText("num err: " + listErr.Count.ToString(), lblNumErr);
                classSafe.ControlText(desc, lblLastErr);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
