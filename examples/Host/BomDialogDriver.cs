using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Host
{
    /// <summary>
    /// Plays the user at the list generator's windows, for runs without one: a timer on the window
    /// thread looks at the window in front and carries out the next scripted step meant for a window
    /// of that type (its name). Message boxes are answered with their first button (OK or Yes).
    /// </summary>
    public class BomDialogDriver : IDisposable
    {
        private readonly Queue<KeyValuePair<string, Action<Form>>> m_steps = new Queue<KeyValuePair<string, Action<Form>>>();
        private readonly Timer m_timer = new Timer { Interval = 400 };
        private readonly List<string> m_log = new List<string>();
        private readonly HashSet<Form> m_acted = new HashSet<Form>();
        private Form m_waiting;
        private DateTime m_waitingSince;

        /// <summary>How long a window nothing is scripted for may stay before the driver closes it.</summary>
        public TimeSpan Patience { get; set; } = TimeSpan.FromSeconds(30);

        public BomDialogDriver()
        {
            m_timer.Tick += (s, e) => Tick();
            m_timer.Start();
        }

        /// <summary>What the driver did, one line per step.</summary>
        public IList<string> Log { get { return m_log; } }

        public int Pending { get { return m_steps.Count; } }

        /// <summary>Adds a step for the next window whose type is named formType.</summary>
        public BomDialogDriver Then(string formType, Action<Form> action)
        {
            m_steps.Enqueue(new KeyValuePair<string, Action<Form>>(formType, action));
            return this;
        }

        private static Form Front()
        {
            Form front = null;
            foreach (Form f in Application.OpenForms)
                if (f.Visible) front = f;
            return front;
        }

        private void Tick()
        {
            // A modal window acted on that is hidden but whose ShowDialog hasn't returned yet: a step
            // taken now would run inside its modal loop, not in the loop of the window it is meant for.
            m_acted.RemoveWhere(f => f.IsDisposed || !f.Modal);
            if (m_acted.Any(f => !f.Visible)) return;
            Form form = Front();
            if (form == null) return;
            string type = form.GetType().Name;
            if (m_steps.Count > 0 && m_steps.Peek().Key == type)
            {
                var step = m_steps.Dequeue();
                m_acted.Add(form);
                m_log.Add(type + ": " + form.Text);
                if (Environment.GetEnvironmentVariable("BOM_DRIVER_TRACE") != null) Console.Error.WriteLine("driver: " + type);
                // The step runs after this tick, so a window it opens modally leaves the timer free.
                form.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        step.Value(form);
                    }
                    catch (Exception e)
                    {
                        m_log.Add(type + " failed: " + (e.InnerException ?? e).Message);
                    }
                }));
            }
            else if (type != "MessageBoxForm")
            {
                // A window no step is meant for is closed after a while, so an unexpected
                // question can't hold the run forever.
                if (!ReferenceEquals(form, m_waiting))
                {
                    m_waiting = form;
                    m_waitingSince = DateTime.Now;
                }
                else if (DateTime.Now - m_waitingSince > Patience)
                {
                    m_log.Add(type + " failed: nothing scripted for it, closed");
                    m_waiting = null;
                    m_acted.Add(form);
                    form.BeginInvoke((Action)(() => form.Close()));
                }
            }
            else
            {
                var text = form.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                               .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(form) as string).FirstOrDefault(t => !string.IsNullOrEmpty(t));
                m_log.Add("message: " + form.Text + ": " + text);
                Button b = Controls(form).OfType<Button>().FirstOrDefault();
                m_acted.Add(form);
                form.BeginInvoke((Action)(() => { if (b != null) b.PerformClick(); else form.Close(); }));
            }
        }

        public static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Controls(c)) yield return d;
            }
        }

        /// <summary>The named field (a control) of a window, as its code declares it.</summary>
        public static T Field<T>(Form form, string name) where T : class
        {
            var f = form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            return f == null ? null : f.GetValue(form) as T;
        }

        /// <summary>Calls the window's own handler, as a click on its control would.</summary>
        public static void Click(Form form, string handler)
        {
            var m = form.GetType().GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            m.Invoke(form, new object[] { form, EventArgs.Empty });
        }

        /// <summary>Types a file name into an open or save dialog and confirms it.</summary>
        public static void ChooseFile(Form dialog, string path)
        {
            ComboBox name = Controls(dialog).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            name.Text = path;
            Button ok = Controls(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open");
            ok.PerformClick();
        }

        public void Dispose()
        {
            m_timer.Stop();
            m_timer.Dispose();
        }
    }
}
