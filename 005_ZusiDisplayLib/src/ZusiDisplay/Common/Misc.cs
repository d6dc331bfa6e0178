/*
 * Provides shared helpers: CpuID reads the processorID of the first Win32_Processor instance
 * through WMI, and ISO8859_1 is the encoding that ZusiDisplayFile uses.
 */
using System.Diagnostics.CodeAnalysis;
using System.Management;
using System.Text;

namespace ZusiDisplay.Common;

public static class Misc
{

    public static string CpuID()
    {
        string id = null;
        using (ManagementClass mc = new ManagementClass("win32_processor"))
        {
            using ManagementObjectCollection moc = mc.GetInstances();
            // The break stops after the first processor, so only one ID is read, and the result is
            // null when there are no instances.
            foreach (ManagementObject mo in moc)
            {
                using (mo)
                    id = mo.Properties["processorID"].Value.ToString();
                break;
            }
        }
        return id;
    }

    public static readonly Encoding ISO8859_1 = Encoding.GetEncoding("ISO-8859-1");
}
