// Stand-in for System.Management (WMI), used only by the Linux build: Mono's own ManagementObject
// throws NotImplementedException there. On Windows the real framework classes
// (System.Management.dll) are used and this file is not compiled.
//
// It knows one WMI object, Win32_Service.Name='<name>', and its method ChangeStartMode, which
// writes the new start type into the machine's services file "services.txt" (see the
// System.ServiceProcess stand-in, ServiceProcess.cs). Only the members the program calls are
// here, with the same signatures as in .NET Framework 4.8.

using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceProcess;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class InvokeMethodOptions
    {
        public InvokeMethodOptions() { }
    }

    public class ManagementBaseObject : Component
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementBaseObject(params string[] propertyNames)
        {
            foreach (string name in propertyNames)
                properties[name] = null;
        }

        public object this[string propertyName]
        {
            get => properties[propertyName];
            set => properties[propertyName] = value;
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private const uint Success = 0;

        private static readonly Regex ServicePath =
            new Regex(@"^\s*Win32_Service\s*\.\s*Name\s*=\s*(?:'([^']*)'|""([^""]*)"")\s*$", RegexOptions.IgnoreCase);

        private readonly string path;

        public ManagementObject(string path)
        {
            this.path = path;
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            Bind();
            return new ManagementBaseObject("StartMode");
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            string serviceName = Bind();
            ServicesFile.Write(serviceName, ServicesFile.StartTypeColumn, (string)inParameters["StartMode"]);
            ManagementBaseObject result = new ManagementBaseObject("ReturnValue");
            result["ReturnValue"] = Success;
            return result;
        }

        // Finds the service the path names; returns its name.
        private string Bind()
        {
            Match match = path == null ? Match.Empty : ServicePath.Match(path);
            if (!match.Success)
                throw new ManagementException("Invalid object path");
            return match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
        }
    }
}
