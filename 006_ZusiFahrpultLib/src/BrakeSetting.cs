/*
 * Each member has an explicit number, so a cast from an integer lands on the intended name.
 */
namespace ZusiFahrpultLib
{
    public enum BrakeSetting
    {
        Unknown = 0,
        G = 1,
        P = 2,
        P_Mg = 3,
        R = 4,
        R_Mg = 5,
        BrakeOff = 6,
        H = 7,
        E = 8,
        E160 = 9,
    }
}
