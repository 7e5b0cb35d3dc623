/*
 * Polls every 50 ms on a Windows Forms timer, so it acts only while the test thread is pumping
 * messages, for example in WaitFor or inside a modal ShowDialog loop. Each tick scans the visible
 * modal forms. A message box is recognized by its msgbox_text field. A file dialog is recognized
 * by an editable combo box, and only while a name is queued. Any other form goes to Other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Engineer.Tests
{
    /// <summary>
    /// Answers the modal dialogs that open while a test runs: a message box is recorded and
    /// closed, a file dialog is given the next queued file name, any other form is handed to Other.
    /// </summary>
    public class Dialogs : IDisposable
    {
        readonly Timer timer = new Timer();
        public readonly Queue<string> FileNames = new Queue<string>();
        public readonly List<string> Messages = new List<string>();
        public Func<Form, bool> Other;

        public Dialogs()
        {
            timer.Interval = 50;
            timer.Tick += delegate { Answer(); };
            timer.Start();
        }

        void Answer()
        {
            // A copy is taken because closing a form changes Application.OpenForms during the
            // loop.
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (!form.Visible || !form.Modal) continue;
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(form));
                    form.Close();
                }
                else if (Find<ComboBox>(form, c => c.DropDownStyle == ComboBoxStyle.DropDown) != null && FileNames.Count > 0)
                {
                    // Typing the name and clicking Open or Save makes the dialog take it as if a
                    // user had entered it.
                    Find<ComboBox>(form, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = FileNames.Dequeue();
                    Find<Button>(form, b => b.Text == "Open" || b.Text == "Save").PerformClick();
                }
                else if (Other != null)
                {
                    // Other is cleared while it runs, so a tick that fires during it cannot call
                    // it again. It is put back only if it returns false, so true means the handler
                    // is finished.
                    Func<Form, bool> other = Other;
                    Other = null;
                    if (!other(form)) Other = other;
                }
            }
        }

        /// <summary>
        /// Walks depth first, yielding each control before its children.
        /// </summary>
        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in All(c)) yield return child;
            }
        }

        public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            return All(parent).OfType<T>().FirstOrDefault(match);
        }

        /// <summary>
        /// Runs the message loop until the condition holds or ten seconds pass.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Returns either way and does not report a timeout, so the caller must still check the
            // condition.
            while (!condition() && sw.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
