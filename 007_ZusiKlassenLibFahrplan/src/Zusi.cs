using System.IO;

namespace ZusiKlassenLib
{
    public static class Zusi
    {
        /// <summary>
        /// Gets the full path of a file below one of Zusi's folders. The folder of each type is
        /// taken from an environment variable: ZUSI_DATENPFAD and ZUSI_INSTALLPFAD.
        /// </summary>
        /// <param name="relativePath">The path below the folder, written with backslashes.</param>
        /// <param name="pathType">The folder.</param>
        /// <returns>The full path when the file exists, else null.</returns>
        public static string GetAbsolutePathOf(string relativePath, ref DataPathType pathType)
        {
            var folder = Environment.GetEnvironmentVariable(pathType == DataPathType.ZusiDatenPfad ? "ZUSI_DATENPFAD" : "ZUSI_INSTALLPFAD");

            if (string.IsNullOrEmpty(folder))
                return null;

            var path = Path.Combine(folder, relativePath.Replace('\\', Path.DirectorySeparatorChar));

            return File.Exists(path) ? Path.GetFullPath(path) : null;
        }
    }
}
