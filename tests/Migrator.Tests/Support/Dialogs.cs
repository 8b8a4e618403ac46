using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Migrator.Tests
{
    /// <summary>
    /// Answers the modal windows that the program's code opens while a test runs, as a user would:
    /// each one is handed to the answer on its own thread, which fills it in and closes it. The
    /// text of every window seen (a message box's message, else the title) is kept in Seen.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private readonly Func<Form, DialogResult> m_answer;
        private readonly HashSet<Form> m_handled = new HashSet<Form>();
        private readonly Thread m_thread;
        private volatile bool m_bStop;
        private Exception m_error;
        public readonly List<string> Seen = new List<string>();

        public Dialogs(Func<Form, DialogResult> answer)
        {
            m_answer = answer;
            m_thread = new Thread(Watch) { IsBackground = true };
            m_thread.Start();
        }

        /// <summary>Answers every window with the same button.</summary>
        public Dialogs(DialogResult result) : this(f => result)
        {
        }

        /// <summary>
        /// Waits until a window whose text passes the test has been answered and has closed: one
        /// that a worker thread shows after the step has ended. False if none did within 10 s.
        /// </summary>
        public bool Closed(Func<string, bool> text)
        {
            for (int i = 0; i < 200; i++)
            {
                bool bSeen;
                lock (Seen)
                    bSeen = Seen.Any(text);
                if (bSeen && !OpenForms().Any(f => text(TextOf(f))))
                    return true;
                Thread.Sleep(50);
            }
            return false;
        }

        /// <summary>The open windows; read again when one opens or closes while they are read.</summary>
        public static Form[] OpenForms()
        {
            while (true)
            {
                try
                {
                    return Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        public static string TextOf(Form form)
        {
            FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return message != null ? (string)message.GetValue(form) : form.Text;
        }

        public static void Type(Form form, string controlName, string text)
        {
            form.Controls.Find(controlName, true).Single().Text = text;
        }

        public static void Click(Form form, string buttonText)
        {
            All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == buttonText).PerformClick();
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        private void Watch()
        {
            while (!m_bStop)
            {
                foreach (Form form in OpenForms())
                {
                    if (form.Visible && form.Modal && m_handled.Add(form))
                    {
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            lock (Seen)
                                Seen.Add(TextOf(form));
                            DialogResult result;
                            try
                            {
                                result = m_answer(form);
                            }
                            catch (Exception e)
                            {
                                m_error = m_error ?? e;
                                result = DialogResult.Cancel;
                            }
                            if (result != DialogResult.None)
                                form.DialogResult = result;
                        });
                    }
                }
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            m_bStop = true;
            m_thread.Join();
            if (m_error != null)
                throw new InvalidOperationException("A window could not be answered: " + m_error.Message, m_error);
        }
    }
}
