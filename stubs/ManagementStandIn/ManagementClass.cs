// Stand-in of WMI (System.Management), which only Windows has. It knows one class, the processor
// ("win32_processor"), and takes its "processorID" from the machine itself.
using System.Collections;
using System.Runtime.Intrinsics.X86;

namespace System.Management
{
    /// <summary>
    /// A WMI class; here only the processor.
    /// </summary>
    public class ManagementClass : IDisposable
    {
        private readonly string _path;

        public ManagementClass(string path)
        {
            _path = path;
        }

        /// <summary>
        /// One object per processor of this machine.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            if (!string.Equals(_path, "win32_processor", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException($"{_path} is not known to the WMI stand-in.");

            return new ManagementObjectCollection(ReadProcessorIDs().Select(id => new ManagementObject(id)).ToList());
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// On x86 the CPUID feature flags (EDX) and signature (EAX) of leaf 1, as WMI forms them;
        /// elsewhere the identification each processor has in /proc/cpuinfo.
        /// </summary>
        private static IEnumerable<string> ReadProcessorIDs()
        {
            if (X86Base.IsSupported)
            {
                var (eax, _, _, edx) = X86Base.CpuId(1, 0);
                return Enumerable.Repeat($"{edx:X8}{eax:X8}", Environment.ProcessorCount);
            }

            string[] fields = ["CPU implementer", "CPU architecture", "CPU variant", "CPU part", "CPU revision"];
            var ids = new List<string>();
            var values = new List<string>();

            foreach (var line in File.ReadLines("/proc/cpuinfo").Append(""))
            {
                var pair = line.Split(':', 2);
                if (pair.Length == 2 && fields.Contains(pair[0].Trim()))
                {
                    values.Add(pair[1].Trim());
                }
                else if (line.Trim().Length == 0 && values.Count > 0)
                {
                    ids.Add(string.Join("-", values));
                    values.Clear();
                }
            }

            return ids;
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        public IEnumerator GetEnumerator() => _objects.GetEnumerator();

        /// <summary>
        /// Nothing to release here; WMI's collection holds handles.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ManagementObject : IDisposable
    {
        public PropertyDataCollection Properties { get; }

        internal ManagementObject(string processorID)
        {
            Properties = new PropertyDataCollection(new PropertyData(processorID));
        }

        /// <summary>
        /// Nothing to release here; a WMI object holds handles.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class PropertyDataCollection
    {
        private readonly PropertyData _processorID;

        internal PropertyDataCollection(PropertyData processorID)
        {
            _processorID = processorID;
        }

        /// <summary>
        /// The property by name; only processorID is known.
        /// </summary>
        public PropertyData this[string propertyName] =>
            string.Equals(propertyName, "processorID", StringComparison.OrdinalIgnoreCase)
                ? _processorID
                : throw new KeyNotFoundException(propertyName);
    }

    public class PropertyData
    {
        public object Value { get; }

        internal PropertyData(object value)
        {
            Value = value;
        }
    }
}
