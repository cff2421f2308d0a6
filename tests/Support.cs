using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using SQLpermissions;
using Xunit;

namespace SQLpermissions.Tests
{
    /// <summary>
    /// The SQL Server stand-ins that tests/run starts (stubs/SqlServer/serve).
    /// </summary>
    static class StandIn
    {
        public const string Sql2012 = "127.0.0.1,14330";
        public const string Sql2000 = "127.0.0.1,14331";
        public const string SaPassword = "StandIn-Sa-1";

        /// <summary>
        /// Builds an sa login for the server; giving a password other than SaPassword makes
        /// connecting fail.
        /// </summary>
        public static ServerInfo Sa(string server, string password = SaPassword)
        {
            return Login(server, "sa", password);
        }

        public static ServerInfo Login(string server, string user, string password)
        {
            return new ServerInfo { ServerName = server, AuthenticationType = AuthenticationTypeEnum.SQLServerAuthentication, UserName = user, Password = password };
        }

        public static string NewName(string prefix)
        {
            // Appends the first 8 hex digits of a new GUID, such as "run3f2a9c1b", so names differ
            // between runs.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }

    /// <summary>
    /// Runs Form1 as the program does, on a thread of its own (Form1 names its thread, once), with
    /// the local application data folder in a fresh temporary folder.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// DataFolder changes with every NewDataFolder call. LogFolder is set once, by the first
        /// Run in the process.
        /// </summary>
        public static string DataFolder;
        public static string LogFolder;

        public static string ServersFile
        {
            get { return Path.Combine(DataFolder, "Melretro", "SQLpermissions", "servers.xml"); }
        }

        public static void NewDataFolder(params ServerInfo[] servers)
        {
            DataFolder = Path.Combine(Path.GetTempPath(), StandIn.NewName("sqlperm"));
            // On Mono the local application data folder resolves under XDG_DATA_HOME, so each test
            // sees only its own servers.xml.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            // With no servers no file is written, so the form starts with none registered.
            if (servers.Length > 0)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ServersFile));
                using (var file = File.Create(ServersFile))
                {
                    // The servers are written in the order given, which is the order the tests
                    // expect in the combos.
                    new XmlSerializer(typeof(List<ServerInfo>)).Serialize(file, servers.ToList());
                }
            }
        }

        public static void Run(Action<Form1> body)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                // Makes exceptions from event handlers propagate to the catch below instead of
                // showing the WinForms error dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                LogFolder = LogFolder ?? DataFolder;
                try
                {
                    using (Form1 form = new Form1())
                    {
                        form.Show();
                        // Pumps pending messages so the form's load and show handlers run before
                        // the test body.
                        Application.DoEvents();
                        body(form);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            // WinForms and its browser controls need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // A window left open would block the thread, so after three minutes the test fails
            // instead of hanging.
            if (!thread.Join(TimeSpan.FromMinutes(3)))
            {
                throw new TimeoutException("the form did not finish");
            }
            if (error != null)
            {
                // Rethrows on the test thread with the form thread's original stack trace.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public static T Get<T>(object owner, string field)
        {
            // GetField returns null for a wrong name, which surfaces as a NullReferenceException;
            // a wrong T fails the cast.
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            try
            {
                // The method is looked up by name alone, so an overloaded name throws
                // AmbiguousMatchException. Exceptions from the handler come wrapped by Invoke and
                // are unwrapped below.
                return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Picks an item in a combo as a user does: selects it and commits the selection.
        /// </summary>
        public static void Pick(ComboBox combo, Func<object, bool> which)
        {
            // First throws when no item matches. Raising OnSelectionChangeCommitted runs the
            // handlers a user's choice would trigger.
            combo.SelectedItem = combo.Items.Cast<object>().First(which);
            Call(combo, "OnSelectionChangeCommitted", EventArgs.Empty);
        }

        public static string[] Items(ComboBox combo)
        {
            // GetItemText gives the text the combo displays for each item.
            return combo.Items.Cast<object>().Select(i => combo.GetItemText(i)).ToArray();
        }
    }

    /// <summary>
    /// Answers the modal windows that open while it lives, in turn, and keeps what each showed:
    /// its caption and the texts it holds (a message box keeps its message in a field).
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        readonly Queue<Action<Form>> answers;
        readonly List<Form> handled = new List<Form>();
        /// <summary>
        /// A WinForms timer ticks on the thread that runs the message loop; it polls every 100 ms.
        /// </summary>
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        public readonly List<string> Seen = new List<string>();
        string unexpected;
        Exception failure;

        public Dialogs(params Action<Form>[] answers)
        {
            this.answers = new Queue<Action<Form>>(answers);
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        void Answer()
        {
            // Takes the most recently opened visible modal window not answered yet. Recording it
            // in handled stops later ticks from answering it again while it stays open.
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !handled.Contains(f));
            if (dialog == null)
            {
                return;
            }
            handled.Add(dialog);
            Seen.Add(Describe(dialog));
            // Once the queue is empty, any further window is recorded as unexpected and closed,
            // which fails the test at Dispose.
            Action<Form> answer = answers.Count > 0 ? answers.Dequeue() : d => { unexpected = Describe(d); d.Close(); };
            // Answered from the message queue, not from within the tick, so that the timer goes on
            // ticking while the answer opens a window of its own.
            dialog.BeginInvoke(new Action(() =>
            {
                try
                {
                    answer(dialog);
                }
                catch (Exception e)
                {
                    // Only the first failure is kept. Closing the window ends its modal loop so
                    // the click that opened it can return.
                    failure = failure ?? e;
                    dialog.Close();
                }
            }));
        }

        public static string Describe(Form dialog)
        {
            // Collects the string fields found by reflection on the window's runtime type, which
            // is where a message box keeps its message.
            var texts = dialog.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(dialog) as string);
            return dialog.GetType().Name + ": " + dialog.Text + ": " + string.Join(" ", texts);
        }

        public void Dispose()
        {
            // Stops the timer first so nothing is answered after the scope. Then, in order, it
            // reports a failed answer, an unexpected window, and answers left unused.
            timer.Dispose();
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
            Assert.Null(unexpected);
            Assert.Empty(answers);
        }
    }
}
