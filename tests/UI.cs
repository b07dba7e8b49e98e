using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs code that opens modal forms. A timer looks for each new open form and hands it to
    /// answer, which closes it (or fills it in and presses a button). The text of every form seen
    /// is kept, with the texts of its labels, so a test can check what was shown.
    /// </summary>
    public static class UI
    {
        public static List<string> Run(Action action, Func<Form, bool> answer)
        {
            List<string> seen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Timer t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (before.Contains(f) || handled.Contains(f) || !f.Visible || !f.Modal)
                        continue;
                    handled.Add(f);
                    seen.Add(f.Text + ": " + MessageText(f) + " " + string.Join(" ", AllControls(f).Select(c => c.Text)));
                    if (!answer(f))
                        f.Close();
                }
            };
            t.Start();
            try { action(); }
            finally { t.Stop(); t.Dispose(); }
            return seen;
        }

        /// <summary>Answers every modal form with the named button, or closes it.</summary>
        public static List<string> Press(Action action, string button)
        {
            return Run(action, f => Click(f, button));
        }

        public static bool Click(Form f, string button)
        {
            Button b = AllControls(f).OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == button);
            if (b == null) return false;
            // Clicked after the timer's tick returns, since the click may open a modal form.
            f.BeginInvoke((Action)(() => b.PerformClick()));
            return true;
        }

        /// <summary>A MessageBox draws its text itself; Mono keeps it in a private field.</summary>
        public static string MessageText(Form f)
        {
            var fld = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return fld == null ? "" : fld.GetValue(f) + "";
        }

        public static IEnumerable<Control> AllControls(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in AllControls(x)) yield return y;
            }
        }

        public static T Find<T>(Control c, string name) where T : Control
        {
            return AllControls(c).OfType<T>().First(x => x.Name == name);
        }
    }
}
