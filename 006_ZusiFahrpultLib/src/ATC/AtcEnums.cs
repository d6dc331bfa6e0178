/*
 * Declares memberless int-based enums for train protection codes, so every value is a cast number:
 * default is 0, Enum.IsDefined is false for every value, and ToString gives digits, e.g.
 * (ETCSLevel)2 prints "2".
 */
namespace ZusiFahrpultLib.ATC
{
    // Codes of the train protection systems as Zusi sends them; the files name no member, so the
    // values stay plain numbers.

    public enum ATCIndusiModus
    {
    }

    public enum ATCLZBELOrderStatus
    {
    }

    public enum ATCLZBEmergencyStopStatus
    {
    }

    public enum ATCLZBMalfunctionStatus
    {
    }

    public enum ATCLZBOrderStatus
    {
    }

    public enum ATCLZBStatus
    {
    }

    public enum ATCMelderbild
    {
    }

    public enum ATCZugart
    {
    }

    public enum AtcLZBTransmissionFailureStatus
    {
    }

    public enum AtcLZBClearTextMessage
    {
    }

    public enum ETCSAcknowledgeState
    {
    }

    public enum ETCSEmergencyCall
    {
    }

    public enum ETCSLevel
    {
    }

    public enum ETCSMode
    {
    }

    public enum ETCSPreviewPointKind
    {
    }

    public enum ETCSPreviewPointParameter
    {
    }

    public enum ETCSRadioState
    {
    }

    public enum ETCSReasonForcedBraking
    {
    }

    public enum ETCSStatus
    {
    }

    public enum TAFMode
    {
    }

    public enum TAFState
    {
    }

    /// <summary>
    /// Separate from ETCSReasonForcedBraking and ZBSReasonForcedBraking, so moving a code between
    /// them needs an explicit cast.
    /// </summary>
    public enum ReasonForcedBraking
    {
    }

    public enum StatusIndusiHupe
    {
    }

    public enum StatusTrainControl
    {
    }

    public enum ZBSReasonForcedBraking
    {
    }

    public enum ZBSState
    {
    }

    /// <summary>
    /// A distinct type from ATCZugart, so values move between the two only by explicit cast.
    /// </summary>
    public enum Zugart
    {
    }
}
