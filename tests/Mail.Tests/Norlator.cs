using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ArgentMail;
using PelvatraCommon;

namespace Mail.Tests
{
    /// <summary>
    /// NORLATOR.exe started from its Main in a folder of its own (its MAIL.xml, settings and MAIL_WO),
    /// on a pseudo-terminal so that Ctrl-C reaches it as it would from a console.
    /// </summary>
    public sealed class Norlator : IDisposable
    {
        public const string Engine = "TEST";

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "norlator_" + Guid.NewGuid().ToString("N"));
        public string Queue => Path.Combine(Folder, "MAIL_WO", Engine);
        public string Failed => Path.Combine(Folder, "MAIL_WO", "FAILED_TO_SEND");
        public string MailXml => Path.Combine(Folder, "MAIL.xml");
        private Process process;
        private readonly StringBuilder console = new StringBuilder();

        public Norlator(MailConfig config)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Queue);
            foreach (string file in Directory.GetFiles(bin).Where(f => f.EndsWith(".dll") || f.EndsWith("NORLATOR.exe")))
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            File.WriteAllText(Path.Combine(Folder, "NORLATOR.exe.config"),
                "<configuration><appSettings><add key=\"alias\" value=\"" + Engine + "\" /><add key=\"loop_interval\" value=\"1\" />" +
                "<add key=\"send_retry\" value=\"0\" /><add key=\"wait_resend_minutes\" value=\"1\" /><add key=\"poll_interval\" value=\"1\" />" +
                "</appSettings></configuration>");
            Utilities.XmlSerializeToFile(MailXml, config);
        }

        /// <summary>
        /// A configuration that sends by SMTP to the port, with no encryption or sign-in.
        /// </summary>
        public static MailConfig Smtp(int port)
        {
            var config = new MailConfig();
            config.internet_send_configuration = new InternetSendMailConfig { Host = "127.0.0.1", Port = port, Profile = "norlator@localhost", SSLMode = "None" };
            return config;
        }

        public Norlator Start(string mode = "run")
        {
            var start = new ProcessStartInfo("script", "-qfec \"exec mono NORLATOR.exe " + mode + "\" /dev/null")
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Mono turns Ctrl-C into CancelKeyPress only on a terminal it knows (not under TERM=dumb);
            // exec, so that no shell (dash, when SHELL is unset) stands between and dies of the SIGINT.
            start.EnvironmentVariables["TERM"] = "xterm";
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { lock (console) console.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            return this;
        }

        /// <summary>
        /// What it has written to the console (its log goes there).
        /// </summary>
        public string Log
        {
            get { lock (console) return console.ToString(); }
        }

        public bool Exited(int seconds) => process.WaitForExit(seconds * 1000);

        public int ExitCode => process.ExitCode;

        /// <summary>
        /// Presses Ctrl-C.
        /// </summary>
        public void CtrlC()
        {
            process.StandardInput.Write("\x03");
            process.StandardInput.Flush();
        }

        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(200))
                if (condition()) return true;
            return condition();
        }

        public void Dispose()
        {
            if (process != null && !process.HasExited)
            {
                CtrlC();
                if (!Exited(10)) process.Kill();
            }
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
