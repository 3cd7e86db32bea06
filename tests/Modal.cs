using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs code that opens modal forms, and hands each form, once, to a handler that closes it.
    /// </summary>
    internal static class Modal
    {
        public static void Run(Action open, Action<Form> handle)
        {
            List<Form> seen = new List<Form>();
            DateTime giveUp = DateTime.Now.AddSeconds(20);
            bool left = false;
            Action<Action> watch = null;
            // Mono does not fire a timer again while its Tick runs, so each handler runs under a
            // timer of its own that watches the forms it opens.
            watch = delegate (Action during)
            {
                using (Timer timer = new Timer())
                {
                    timer.Interval = 50;
                    timer.Tick += delegate
                    {
                        foreach (Form form in new List<Form>(EnumerateForms()))
                        {
                            if (form.Visible && DateTime.Now > giveUp)
                            {
                                left = true;
                                form.Close();
                            }
                            else if (form.Visible && !seen.Contains(form))
                            {
                                seen.Add(form);
                                watch(delegate { handle(form); });
                            }
                        }
                    };
                    timer.Start();
                    during();
                }
            };
            watch(open);
            Assert.False(left, "a modal form was left open");
        }

        static IEnumerable<Form> EnumerateForms()
        {
            foreach (Form form in Application.OpenForms)
                yield return form;
        }

        /// <summary>
        /// The text of a message box; Mono's MessageBox form keeps it in the field msgbox_text.
        /// </summary>
        public static string MessageText(Form box)
        {
            FieldInfo field = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return (string)field.GetValue(box);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static void Click(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is Button && control.Text == text)
                    ((Button)control).PerformClick();
                else
                    Click(control, text);
            }
        }
    }
}
