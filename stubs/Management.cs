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
using System.Runtime.Serialization;
using System.ServiceProcess;
using System.Text.RegularExpressions;

namespace System.Management
{
    [Serializable]
    public class ManagementException : SystemException
    {
        public ManagementException() { }
        public ManagementException(string message) : base(message) { }
        public ManagementException(string message, Exception innerException) : base(message, innerException) { }
        protected ManagementException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public class InvokeMethodOptions
    {
        public InvokeMethodOptions() { }
    }

    public class ManagementBaseObject : Component
    {
        // A WMI object has a fixed set of properties; reading or writing any other one fails.
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementBaseObject(params string[] propertyNames)
        {
            foreach (string name in propertyNames)
                properties[name] = null;
        }

        public object this[string propertyName]
        {
            get
            {
                if (propertyName == null)
                    throw new ArgumentNullException(nameof(propertyName));
                if (!properties.TryGetValue(propertyName, out object value))
                    throw new ManagementException("Not found");
                return value;
            }
            set
            {
                if (propertyName == null)
                    throw new ArgumentNullException(nameof(propertyName));
                if (!properties.ContainsKey(propertyName))
                    throw new ManagementException("Not found");
                properties[propertyName] = value;
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private const string ChangeStartMode = "ChangeStartMode";
        private const uint Success = 0;
        private const uint InvalidParameter = 21;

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
            CheckMethod(methodName);
            return new ManagementBaseObject("StartMode");
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            string serviceName = Bind();
            CheckMethod(methodName);

            // Like WMI, a bad argument is reported in ReturnValue, not thrown.
            ManagementBaseObject result = new ManagementBaseObject("ReturnValue");
            object startMode = inParameters?["StartMode"];
            if (ServicesFile.TryParseStartMode(startMode as string, out ServiceStartMode mode))
            {
                ServicesFile.Write(serviceName, ServicesFile.StartTypeColumn, mode.ToString());
                result["ReturnValue"] = Success;
            }
            else
            {
                result["ReturnValue"] = InvalidParameter;
            }
            return result;
        }

        // Finds the service the path names; returns its name.
        private string Bind()
        {
            Match match = path == null ? Match.Empty : ServicePath.Match(path);
            if (!match.Success)
                throw new ManagementException("Invalid object path");
            string serviceName = match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
            if (!ServicesFile.Exists(serviceName))
                throw new ManagementException("Not found");
            return serviceName;
        }

        private static void CheckMethod(string methodName)
        {
            if (!string.Equals(methodName, ChangeStartMode, StringComparison.OrdinalIgnoreCase))
                throw new ManagementException("Method not found");
        }
    }
}
