/*
 * Explicit numbers fix each member, so an integer cast maps exactly onto these names.
 */
namespace ZusiFahrpultLib
{
    public enum CabMode
    {
        OneCabBothDirections = 0,
        NoCab = 1,
        OneCabForwardOnly = 2,
        TwoCabs = 3,
    }
}
