namespace ZusiKlassenLib
{
    /// <summary>
    /// Zusi's folders.
    /// </summary>
    public enum DataPathType
    {
        /// <summary>
        /// The data folder (setting ZUSI_DATENPFAD).
        /// </summary>
        ZusiDatenPfad,
        /// <summary>
        /// The install folder (setting ZUSI_INSTALLPFAD).
        /// </summary>
        ZusiInstallPfad
    }
}
