// Stand-in for the TracerX logger: writes call and error lines to one log file once FileLogging.Open succeeds.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;

namespace BBS.TracerX
{
    public class Logger
    {
        static readonly object Gate = new object();
        static TextWriter writer;
        readonly string name;

        Logger(string name)
        {
            this.name = name;
        }

        public static Logger GetLogger(string name) => new Logger(name);

        public IDisposable InfoCall(string text)
        {
            Write(text + ": entering");
            return new Call { Leave = () => Write(text + ": leaving") };
        }

        public void Error(object message) => Write("ERROR " + message);

        void Write(string text)
        {
            Thread t = Thread.CurrentThread;
            lock (Gate)
            {
                writer?.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}", DateTime.Now, t.Name ?? "Thread " + t.ManagedThreadId, name, text);
            }
        }

        sealed class Call : IDisposable
        {
            internal Action Leave;

            public void Dispose()
            {
                Leave?.Invoke();
                Leave = null;
            }
        }

        public static class Xml
        {
            /// <summary>
            /// The file is only parsed and dropped, and read or XML errors are swallowed; no logger
            /// settings come from it, unlike TracerX, which configures its loggers from this XML.
            /// </summary>
            public static void Configure(FileInfo file)
            {
                try
                {
                    new XmlDocument().Load(file.FullName);
                }
                catch (Exception e) when (e is IOException || e is XmlException)
                {
                }
            }
        }

        public static class FileLogging
        {
            public static string Directory { get; set; }

            public static bool Open()
            {
                lock (Gate)
                {
                    try
                    {
                        string dir = Environment.ExpandEnvironmentVariables((Directory ?? "").Replace("%LOCALAPPDATA%",
                            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).Replace('\\', Path.DirectorySeparatorChar));
                        System.IO.Directory.CreateDirectory(dir);
                        Assembly a = Assembly.GetEntryAssembly();
                        string file = Path.Combine(dir, (a == null ? "TracerX" : a.GetName().Name) + ".txt");
                        writer = writer ?? new StreamWriter(new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.Read)) { AutoFlush = true };
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
        }
    }
}
