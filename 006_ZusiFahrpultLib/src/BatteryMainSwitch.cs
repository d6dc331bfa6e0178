/*
 * Explicit numbers fix each member, so an integer cast maps directly onto these names.
 */
namespace ZusiFahrpultLib
{
    public enum BatteryMainSwitch
    {
        RotarySwitch = 0,
        None = 1,
        Switch = 2,
        Button = 3,
    }
}
