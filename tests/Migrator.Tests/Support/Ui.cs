using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Migrator.DataBase;
using Xunit;

namespace Migrator.Tests
{
    /// <summary>
    /// One thread with a message loop owns every window of the tests, as the program's main thread
    /// does; tests hand their steps to it.
    /// </summary>
    internal static class Ui
    {
        private static readonly Control s_pump;
        private static string s_strStuck;

        static Ui()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Control pump = null;
            Thread thread = new Thread(() =>
            {
                pump = new Control();
                pump.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            s_pump = pump;
        }

        public static void Run(Action step)
        {
            Run<object>(() => { step(); return null; });
        }

        public static T Run<T>(Func<T> step)
        {
            if (!s_pump.InvokeRequired)
                return step();
            if (s_strStuck != null)
                throw new TimeoutException(s_strStuck);
            T result = default(T);
            Exception error = null;
            IAsyncResult done = s_pump.BeginInvoke((MethodInvoker)delegate
            {
                try
                {
                    result = step();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            // A step that does not end (a window nobody answers, a hung display) fails, and so does
            // every later step, so the run ends instead of waiting.
            if (!done.AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(1)))
            {
                s_strStuck = "A step did not end; windows open: " + string.Join(" | ", Dialogs.OpenForms().Where(f => f.Visible).Select(Dialogs.TextOf));
                throw new TimeoutException(s_strStuck);
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        /// <summary>Lets the loop handle what the last step posted (BeginInvoke from workers).</summary>
        public static void Settle()
        {
            Thread.Sleep(200);
            Run(Application.DoEvents);
        }
    }

    /// <summary>
    /// The program as Program.Main starts it, once for all tests: the licence check first (the trial
    /// dialog is answered with Continue), then the main window, which opens the last connection: a
    /// local folder and a stand-in site made for the tests. One start is one session of the trial,
    /// whose 50 counted items a session are shared by all tests: keep transfers small.
    /// </summary>
    internal static class App
    {
        public static readonly string LocalFolder = Places.NewFolder();
        public static readonly string SiteUrl = Places.NewSite("Documents", "Archive");
        private static MainFrame s_frame;

        public static MainFrame Frame
        {
            get
            {
                if (s_frame == null)
                    Ui.Run(Start);
                return s_frame;
            }
        }

        /// <summary>
        /// The main window with an empty session log, for a test that begins. Under Mono a log that
        /// scrolls while a worker thread shows a dialog can hang X11: the scroll waits for an event
        /// that the dialog's message loop takes.
        /// </summary>
        public static MainFrame FrameWithEmptyLog()
        {
            MainFrame frame = Frame;
            Ui.Run(() => frame.ActionLogView.Items.Clear());
            return frame;
        }

        private static void Start()
        {
            Project project = Places.Connection(LocalFolder, SiteUrl);
            Assert.True(project.Store());
            Program.mFrame = new MainFrame();
            using (new Dialogs(form => { Dialogs.Click(form, "Continue"); return DialogResult.None; }))
                Assert.True(Program.mFrame.CheckProbStart(false));
            Program.mFrame.Show();
            s_frame = Program.mFrame;
            // At the end of the run the window closes as a user closes it: with a connection open
            // it asks first, and the answer is Yes.
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => Ui.Run(() =>
            {
                using (new Dialogs(DialogResult.Yes))
                    s_frame.Close();
            });
        }
    }
}
