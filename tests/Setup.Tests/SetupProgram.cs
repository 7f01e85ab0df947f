using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using SETUP;

namespace Setup.Tests
{
    /// <summary>
    /// Starts the setup program from its Main, with its message loop, on a thread of its own and
    /// drives its pages from the test. Mono's Windows Forms runs one message loop after another
    /// only on one thread, so every start uses the same thread. The machine's registry is a folder
    /// of the test (MONO_REGISTRY_PATH).
    /// </summary>
    internal static class SetupProgram
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static readonly ManualResetEventSlim ended = new ManualResetEventSlim(true);
        private static Control marshal;

        static SetupProgram()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "setup_" + Guid.NewGuid().ToString("N")));

            var ready = new ManualResetEventSlim();
            Control control = null;
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            marshal = control;
        }

        /// <summary>
        /// Removes what a test left in the machine's registry (the test's folder).
        /// </summary>
        public static void ClearRegistry()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Argent", false);
        }

        /// <summary>
        /// Runs the program's Main; it returns when the program ends.
        /// </summary>
        public static void Start()
        {
            ended.Reset();
            work.Add(() =>
            {
                try { typeof(Motor).Assembly.EntryPoint.Invoke(null, null); }
                finally { ended.Set(); }
            });
        }

        public static bool WaitEnded()
        {
            return ended.Wait(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Ends the program if a test left it running.
        /// </summary>
        public static void Stop()
        {
            // A modal window still closing can keep Mono's message loop from ending, so the
            // modal windows are cancelled and the exit asked for again until the program ends.
            for (int attempt = 0; attempt < 30 && !ended.IsSet; attempt++)
            {
                Ui(() =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                        if (form.Modal)
                            form.DialogResult = DialogResult.Cancel;
                    Application.Exit();
                });
                ended.Wait(TimeSpan.FromSeconds(1));
            }
        }

        public static T Ui<T>(Func<T> func)
        {
            return (T)marshal.Invoke(func);
        }

        public static void Ui(Action action)
        {
            marshal.Invoke(action);
        }

        /// <summary>
        /// Clicks a button of a form without waiting, as the click may open a modal window.
        /// </summary>
        public static void Click(Form form, string button)
        {
            marshal.BeginInvoke(new Action(() => Get<Button>(form, button).PerformClick()));
        }

        public static T WaitFor<T>(Func<T, bool> match = null) where T : Form
        {
            return (T)WaitFor(f => f is T && (match == null || match((T)f)));
        }

        public static Form WaitFor(Func<Form, bool> match)
        {
            for (DateTime until = DateTime.Now.AddSeconds(60); DateTime.Now < until; Thread.Sleep(100))
            {
                Form form = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f)));
                if (form != null)
                    return form;
            }
            throw new TimeoutException("No such window opened; open: " + string.Join(", ", Ui(() => Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name).ToArray())));
        }

        /// <summary>
        /// Waits for a message box, closes it and returns its text.
        /// </summary>
        public static string DismissMessage()
        {
            Form box = WaitFor(f => f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm");
            return Ui(() =>
            {
                string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.DialogResult = DialogResult.OK;
                return text;
            });
        }

        /// <summary>
        /// A control or other member of a form, by its field's name.
        /// </summary>
        public static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }
    }
}
