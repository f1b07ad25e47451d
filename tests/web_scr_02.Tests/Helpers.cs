/*
 * Shared tools for the tests: fresh working folders and local FTP servers started as python3
 * processes. Iniciar waits for a server's port to open. Ui and Mensagens drive Windows Forms
 * dialogs and message boxes from timers while a modal loop runs. FtpServer points either
 * settings.ini, through Databasehelper, or Settings.Default at itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using web_scr_02.Classes;
using web_scr_02.Properties;
using Xunit;

namespace web_scr_02.Tests
{
    /// <summary>A new working folder; with criar, resources.sqlite and settings.ini made as at start.</summary>
    public sealed class TempFolder : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor, so antes holds the old current directory
        /// before the constructor changes it.
        /// </summary>
        public readonly string Path = Ferramentas.NovaPasta();
        private readonly string antes = Environment.CurrentDirectory;

        public TempFolder(bool criar = true)
        {
            // Databasehelper's files are found in the current directory, so making this folder
            // current gives each test its own database and settings.ini.
            Environment.CurrentDirectory = Path;
            if (criar)
            {
                new Databasehelper().Create_Database();
                new Databasehelper().Create_Settings();
            }
        }

        public void Dispose()
        {
            // Only the current directory is restored; the folder and its files stay on disk.
            Environment.CurrentDirectory = antes;
        }
    }

    /// <summary>A python3-pyftpdlib server on 127.0.0.1, user "user", password "pass".</summary>
    public sealed class FtpServer : IDisposable
    {
        public readonly int Port = FreePort();
        public readonly string Dir = Ferramentas.NovaPasta();
        private readonly Process processo;

        public FtpServer()
        {
            // -w allows writes, -d sets the served root, and -u and -P set the login. Iniciar
            // returns only once the port accepts connections.
            processo = Ferramentas.Iniciar("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {Port} -w -d {Dir} -u user -P pass", Port);
        }

        public static int FreePort()
        {
            // Binding port 0 lets the system choose a free port; the listener is stopped at once
            // and only the number is kept.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // Points the central server's settings (settings.ini) at this server.
        public void Central(string pasta = "")
        {
            // Values are the FTPS flag, user, password, address and host path, in the order
            // BuildTests reads them back from settings.ini.
            new Databasehelper().Save_Settings("false", "user", "pass", "127.0.0.1:" + Port, pasta);
        }

        // Points the user's server settings at this server.
        public void Local(string pasta = "")
        {
            // These are the user's server settings in Settings.Default, set here for the code
            // under test to read.
            Settings.Default.ftpaddress = "127.0.0.1:" + Port;
            Settings.Default.hostpath = pasta;
            Settings.Default.username = "user";
            Settings.Default.password = "pass";
            Settings.Default.useftps = false;
        }

        public void Dispose()
        {
            processo.Kill();
            // Waits for the process to end, so the server is gone when Dispose returns.
            processo.WaitForExit();
        }
    }

    public static class Ferramentas
    {
        public static string NovaPasta()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "web_scr_02_" + Guid.NewGuid().ToString("N"))).FullName;
        }

        // Starts a server and waits until its port takes connections.
        public static Process Iniciar(string programa, string argumentos, int port)
        {
            // Output and error are redirected and drained asynchronously by empty handlers, so the
            // child does not block on a full pipe.
            Process p = Process.Start(new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            p.ErrorDataReceived += (s, e) => { };
            p.OutputDataReceived += (s, e) => { };
            p.BeginErrorReadLine();
            p.BeginOutputReadLine();
            // Tries to connect up to 100 times, 100 ms apart, about ten seconds in all. A refused
            // connection means the server is not listening yet; after the last try it throws.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return p;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new Exception(programa + " não arrancou.");
        }
    }

    /// <summary>Drives the forms as a user does, from WinForms timers while their modal loops run.</summary>
    public static class Ui
    {
        public static T Find<T>(Control c, string name) where T : Control
        {
            // Searches every child control at any depth by name; Single throws on no match or on
            // more than one.
            return (T)c.Controls.Find(name, true).Single();
        }

        public static void Text(Control c, string name, string text)
        {
            Find<Control>(c, name).Text = text;
        }

        // Clicks a button or a clickable label.
        public static void Click(Control c, string name)
        {
            // OnClick is protected, so it is invoked through reflection, and this raises the
            // control's Click handlers directly.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<Control>(c, name), new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Runs abrir, and act on the dialog of type T once it shows; a dialog that act leaves open
        /// is closed.
        /// </summary>
        public static void Dialog<T>(Action abrir, Action<T> act) where T : Form
        {
            Exception erro = null;
            bool visto = false;
            // A WinForms timer ticks on the UI thread, so it runs inside the modal loop that abrir
            // starts and can reach the dialog there.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null)
                    return;
                timer.Stop();
                visto = true;
                // An exception from act is kept and rethrown with its original stack trace after
                // abrir returns, rather than escaping from the timer callback.
                try { act(f); } catch (Exception ex) { erro = ex; }
                // Closing a dialog that act left open ends its modal loop, so abrir can return.
                if (!f.IsDisposed && f.Visible)
                    f.Close();
            };
            timer.Start();
            try { abrir(); } finally { timer.Dispose(); }
            if (erro != null)
                ExceptionDispatchInfo.Capture(erro).Throw();
            Assert.True(visto, typeof(T).Name + " não abriu.");
        }
    }

    /// <summary>Closes each MessageBox as it opens and keeps its text.</summary>
    public sealed class Mensagens : IDisposable
    {
        public readonly List<string> Textos = new List<string>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// Mono's MessageBox shows a private nested MessageBoxForm; the text is read from that
        /// form's private msgbox_text field.
        /// </summary>
        private static readonly Type tipo = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);

        public Mensagens()
        {
            timer.Tick += (s, e) =>
            {
                // ToList copies the matches first, because closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType() == tipo && f.Visible).ToList())
                {
                    Textos.Add((string)tipo.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Close();
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
