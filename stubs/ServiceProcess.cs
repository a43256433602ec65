// Stand-in for System.ServiceProcess (the Windows service control manager), used only by the
// Linux build: Mono's own ServiceController throws NotImplementedException there. On Windows the
// real framework classes (System.ServiceProcess.dll) are used and this file is not compiled.
//
// The machine's services live in the text file "services.txt" in the working directory, one
// service a line: "name status starttype", e.g. "wuauserv Running Manual". When the file is
// missing it is written with that one line. Editing the file is how a person changes a service
// (e.g. starts Windows Update again). Only the members the program calls are here, with the
// same signatures as in .NET Framework 4.8.

using System.ComponentModel;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7,
    }

    public enum ServiceStartMode
    {
        Boot = 0,
        System = 1,
        Automatic = 2,
        Manual = 3,
        Disabled = 4,
    }

    public class TimeoutException : SystemException
    {
        public TimeoutException(string message) : base(message) { }
    }

    public class ServiceController : Component
    {
        private readonly string name;
        private ServiceControllerStatus status;
        private bool statusGenerated;
        private ServiceStartMode startType;
        private bool startTypeInitialized;

        public ServiceController(string name)
        {
            this.name = name;
        }

        // Like the real class, Status and StartType are read once and kept until Refresh().
        public ServiceControllerStatus Status
        {
            get
            {
                if (!statusGenerated)
                {
                    status = ServicesFile.Read(name).Status;
                    statusGenerated = true;
                }
                return status;
            }
        }

        public ServiceStartMode StartType
        {
            get
            {
                if (!startTypeInitialized)
                {
                    startType = ServicesFile.Read(name).StartType;
                    startTypeInitialized = true;
                }
                return startType;
            }
        }

        public void Refresh()
        {
            statusGenerated = false;
            startTypeInitialized = false;
        }

        public void Stop()
        {
            // The real Stop sends the stop control to the live service (not the cached Status)
            // and leaves the cached Status alone.
            ServiceControllerStatus current = ServicesFile.Read(name).Status;
            switch (current)
            {
                case ServiceControllerStatus.Running:
                case ServiceControllerStatus.Paused:
                case ServiceControllerStatus.PausePending:
                case ServiceControllerStatus.ContinuePending:
                    ServicesFile.Write(name, ServicesFile.StatusColumn, ServiceControllerStatus.Stopped.ToString());
                    return;
                case ServiceControllerStatus.Stopped:
                    throw new InvalidOperationException($"Cannot stop {name} service on computer '.'.",
                        new Win32Exception(1062, "The service has not been started."));
                default:
                    throw new InvalidOperationException($"Cannot stop {name} service on computer '.'.",
                        new Win32Exception(1061, "The service cannot accept control messages at this time."));
            }
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime start = DateTime.UtcNow;
            Refresh();
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow - start > timeout)
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                Thread.Sleep(250);
                Refresh();
            }
        }
    }

    // The file services.txt (not part of the real API; also used by the System.Management stand-in).
    internal static class ServicesFile
    {
        internal const string FileName = "services.txt";
        internal const string DefaultLine = "wuauserv Running Manual";
        internal const int StatusColumn = 1;
        internal const int StartTypeColumn = 2;

        private static readonly object gate = new object();

        internal struct Entry
        {
            public ServiceControllerStatus Status;
            public ServiceStartMode StartType;
        }

        private static string FilePath => Path.Combine(Environment.CurrentDirectory, FileName);

        internal static Entry Read(string name)
        {
            lock (gate)
            {
                string[] lines = ReadLines();
                int index = FindLine(lines, name);
                if (index < 0)
                    throw NotFound(name);
                string[] fields = Split(lines[index]);
                return new Entry { Status = ParseStatus(fields[StatusColumn]), StartType = ParseStartType(fields[StartTypeColumn]) };
            }
        }

        internal static void Write(string name, int column, string value)
        {
            lock (gate)
            {
                string[] lines = ReadLines();
                int index = FindLine(lines, name);
                if (index < 0)
                    throw NotFound(name);
                string[] fields = Split(lines[index]);
                fields[column] = value;
                lines[index] = string.Join(" ", fields);
                File.WriteAllLines(FilePath, lines);
            }
        }

        private static ServiceControllerStatus ParseStatus(string text)
        {
            if (Enum.TryParse(text, true, out ServiceControllerStatus value))
                return value;
            throw new InvalidOperationException($"{FileName}: '{text}' is not a service status.");
        }

        private static ServiceStartMode ParseStartType(string text)
        {
            if (Enum.TryParse(text, true, out ServiceStartMode value))
                return value;
            throw new InvalidOperationException($"{FileName}: '{text}' is not a service start type.");
        }

        private static Exception NotFound(string name)
        {
            return new InvalidOperationException($"Cannot open {name} service on computer '.'.",
                new Win32Exception(1060, "The specified service does not exist as an installed service."));
        }

        private static string[] Split(string line)
        {
            return line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        }

        private static int FindLine(string[] lines, string name)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                string[] fields = Split(lines[i]);
                if (fields.Length >= 3 && string.Equals(fields[0], name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        private static string[] ReadLines()
        {
            string path = FilePath;
            if (!File.Exists(path))
                File.WriteAllLines(path, new[] { DefaultLine });
            return File.ReadAllLines(path);
        }
    }
}
