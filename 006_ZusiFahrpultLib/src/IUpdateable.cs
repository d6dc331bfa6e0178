namespace ZusiFahrpultLib
{
    /// <summary>
    /// Ein Datenobjekt, das seine Werte aus einem anderen übernimmt.
    /// </summary>
    public interface IUpdateable
    {
        /// <summary>
        /// Überträgt die Daten aus dem angegebenen Datenobjekt.
        /// </summary>
        /// <param name="source">Informationsquelle</param>
        void Update(IUpdateable source);
    }

    /// <summary>
    /// Kennzeichnet eine Bedienhandlung.
    /// </summary>
    public interface IOperation
    {
    }

    /// <summary>
    /// Kennzeichnet ein Zugbeeinflussungssystem; es übernimmt Daten wie die anderen Datenobjekte
    /// (AtcObject.Update nimmt ein anderes AtcObject als Quelle).
    /// </summary>
    public interface IAtc : IUpdateable
    {
    }
}
