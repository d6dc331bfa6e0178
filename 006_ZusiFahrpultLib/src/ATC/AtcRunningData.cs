/*
 * Holds the latest train-control running state received over the Zusi remote connection and
 * exposes each value as a change-notifying property. Update takes another AtcRunningData as its
 * source and walks that source's received items in order, routing each one by kind and numeric ID.
 * Nodes set LZB order and status enums or refresh the two nested LZB objects in place. Attributes
 * set indicator flags, indicator states, speeds and distance. Each setter compares against the
 * stored value and raises RaisePropertyChanged only on a real change, so a repeated identical
 * message stays silent.
 */
using System;
using System.Collections.Generic;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
  /// <summary>
  /// Most setters are private, so Update is the only way their values change. The six LZB status
  /// properties EndProcess, WrongSideOrder, CautionOrder, EmergencyStop, Malfunction and ELOrder
  /// are the exception: their setters are public.
  /// </summary>
  public sealed class AtcRunningData : ZusiRemoteObject
  {
    /// <summary>
    /// Shared by all instances and written to only from the catch block in Update, when reading an
    /// attribute throws.
    /// </summary>
    private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(AtcRunningData));
    /// <summary>
    /// Backing fields start at their type defaults (false, 0, null, enum value 0) until Update sees
    /// the matching ID. No change event is raised for these initial values.
    /// </summary>
    private StatusTrainControl _status;
    private ReasonForcedBraking _reasonForcedBraking;
    private string _reasonForcedBrakingString;
    private bool _lm1000Hz;
    private bool _lmU;
    private bool _lmM;
    private bool _lmO;
    private StatusIndusiHupe _hupe;
    private bool _lm500Hz;
    private bool _lmBefehl;
    private StatusMelder _lmStatus500Hz;
    private StatusMelder _lmStatus1000Hz;
    private StatusMelder _lmStatusO;
    private StatusMelder _lmStatusM;
    private StatusMelder _lmStatusU;
    private StatusMelder _lmStatusBefehl;
    private ATCMelderbild _info;

    private bool _lmZugartLinks;
    private bool _lmZugart65;
    private bool _lmZugartRechts;
    private StatusMelder _lmStatusZugartLinks;
    private StatusMelder _lmStatusZugart65;
    private StatusMelder _lmStatusZugartRechts;

    private ATCLZBOrderStatus _endProcess;
    private bool _reservedOrder;
    private ATCLZBOrderStatus _wrongSideOrder;
    private ATCLZBOrderStatus _cautionOrder;
    private bool _overrideStopOnCommand;
    /// <summary>
    /// Created once and never replaced. Update refreshes it in place from node 19, so a reference
    /// taken from TransmissionFailure keeps following later messages.
    /// </summary>
    private readonly AtcLZBTransmissionFailure _transmissionFailure = new AtcLZBTransmissionFailure();
    private ATCLZBEmergencyStopStatus _emergencyStop;
    private ATCLZBMalfunctionStatus _malfunction;
    private ATCLZBELOrderStatus _elOrder;
    /// <summary>
    /// Created once and refreshed in place from node 40, like the transmission failure object.
    /// </summary>
    private readonly AtcLZBFunctionCheck _functionCheck = new AtcLZBFunctionCheck();
    private ATCLZBStatus _lzbStatus;

    /// <summary>
    /// Flags and states for attribute IDs 23 to 37. The compact one-line properties further down
    /// wrap them with the same change check.
    /// </summary>
    private bool _lmH, _lmE40, _lmEnde, _lmB, _lmUe, _lmG, _lmEL, _lmV40, _lmS, _lmStoer;
    private StatusMelder _lmStatusH, _lmStatusE40, _lmStatusEnde, _lmStatusB, _lmStatusUe;
    private StatusMelder _lmStatusEL, _lmStatusV40, _lmStatusS;
    /// <summary>
    /// Raw float values from attributes 33 to 35, stored without unit conversion or range check.
    /// </summary>
    private float _targetSpeed, _desiredSpeed, _distance;
    private StatusMelder _melderG, _melderStoer;
    private bool _cirElke, _mfa;

    /// <summary>
    /// Set from attributes 44, 45 and 46.
    /// </summary>
    private bool _hz1000Applied, _hz500Applied, _hz2000Applied;

    /// <summary>
    /// Most properties below share this pattern: the setter compares with the backing field and
    /// raises RaisePropertyChanged only when the value differs. For example, receiving Status 2
    /// twice in a row raises one event, not two.
    /// </summary>
    public StatusTrainControl Status
    {
      get => _status;
      private set
      {
        if (_status != value)
        {
          _status = value;
          RaisePropertyChanged(nameof(Status));
        }
      }
    }

    public ReasonForcedBraking ReasonForcedBraking
    {
      get => _reasonForcedBraking;
      private set
      {
        if (_reasonForcedBraking != value)
        {
          _reasonForcedBraking = value;
          RaisePropertyChanged(nameof(ReasonForcedBraking));
        }
      }
    }

    /// <summary>
    /// String inequality compares content, so identical text in a new message raises nothing. A
    /// change to or from null does raise.
    /// </summary>
    public string ReasonForcedBrakingString
    {
      get => _reasonForcedBrakingString;
      private set
      {
        if (_reasonForcedBrakingString != value)
        {
          _reasonForcedBrakingString = value;
          RaisePropertyChanged(nameof(ReasonForcedBrakingString));
        }
      }
    }

    public bool LM1000Hz
    {
      get => _lm1000Hz;
      private set
      {
        if (_lm1000Hz != value)
        {
          _lm1000Hz = value;
          RaisePropertyChanged(nameof(LM1000Hz));
        }
      }
    }

    public bool LMU
    {
      get => _lmU;
      private set
      {
        if (_lmU != value)
        {
          _lmU = value;
          RaisePropertyChanged(nameof(LMU));
        }
      }
    }

    public bool LMM
    {
      get => _lmM;
      private set
      {
        if (_lmM != value)
        {
          _lmM = value;
          RaisePropertyChanged(nameof(LMM));
        }
      }
    }

    public bool LMO
    {
      get => _lmO;
      private set
      {
        if (_lmO != value)
        {
          _lmO = value;
          RaisePropertyChanged(nameof(LMO));
        }
      }
    }

    public StatusIndusiHupe Hupe
    {
      get => _hupe;
      private set
      {
        if (_hupe != value)
        {
          _hupe = value;
          RaisePropertyChanged(nameof(Hupe));
        }
      }
    }

    public bool LM500Hz
    {
      get => _lm500Hz;
      private set
      {
        if (_lm500Hz != value)
        {
          _lm500Hz = value;
          RaisePropertyChanged(nameof(LM500Hz));
        }
      }
    }

    public bool LMBefehl
    {
      get => _lmBefehl;
      private set
      {
        if (_lmBefehl != value)
        {
          _lmBefehl = value;
          RaisePropertyChanged(nameof(LMBefehl));
        }
      }
    }

    public ATCMelderbild Info
    {
      get => _info;
      private set
      {
        if (_info != value)
        {
          _info = value;
          RaisePropertyChanged(nameof(Info));
        }
      }
    }

    public bool LMZugart65
    {
      get => _lmZugart65;
      private set
      {
        if (_lmZugart65 != value)
        {
          _lmZugart65 = value;
          RaisePropertyChanged(nameof(LMZugart65));
        }
      }
    }
    public bool LMZugartLinks
    {
      get => _lmZugartLinks;
      private set
      {
        if (_lmZugartLinks != value)
        {
          _lmZugartLinks = value;
          RaisePropertyChanged(nameof(LMZugartLinks));
        }
      }
    }
    public bool LMZugartRechts
    {
      get => _lmZugartRechts;
      private set
      {
        if (_lmZugartRechts != value)
        {
          _lmZugartRechts = value;
          RaisePropertyChanged(nameof(LMZugartRechts));
        }
      }
    }

    /// <summary>
    /// Unlike most setters here this one is public, so outside code can change it. The next Update
    /// that carries node 14 overwrites it.
    /// </summary>
    public ATCLZBOrderStatus EndProcess
    {
      get => _endProcess;
      set
      {
        if (_endProcess != value)
        {
          _endProcess = value;
          RaisePropertyChanged(nameof(EndProcess));
        }
      }
    }

    public bool ReservedOrder
    {
      get => _reservedOrder;
      private set
      {
        if (_reservedOrder != value)
        {
          _reservedOrder = value;
          RaisePropertyChanged(nameof(ReservedOrder));
        }
      }
    }

    public ATCLZBOrderStatus WrongSideOrder
    {
      get => _wrongSideOrder;
      set
      {
        if (_wrongSideOrder != value)
        {
          _wrongSideOrder = value;
          RaisePropertyChanged(nameof(WrongSideOrder));
        }
      }
    }

    public ATCLZBOrderStatus CautionOrder
    {
      get => _cautionOrder;
      set
      {
        if (_cautionOrder != value)
        {
          _cautionOrder = value;
          RaisePropertyChanged(nameof(CautionOrder));
        }
      }
    }

    public bool OverrideStopOnCommand
    {
      get => _overrideStopOnCommand;
      private set
      {
        if (_overrideStopOnCommand != value)
        {
          _overrideStopOnCommand = value;
          RaisePropertyChanged(nameof(OverrideStopOnCommand));
        }
      }
    }

    /// <summary>
    /// Get-only. This class raises no property change for it; changes to its contents show only
    /// through the nested object's own Update.
    /// </summary>
    public AtcLZBTransmissionFailure TransmissionFailure => _transmissionFailure;

    public ATCLZBEmergencyStopStatus EmergencyStop
    {
      get => _emergencyStop;
      set
      {
        if (_emergencyStop != value)
        {
          _emergencyStop = value;
          RaisePropertyChanged(nameof(EmergencyStop));
        }
      }
    }

    public ATCLZBMalfunctionStatus Malfunction
    {
      get => _malfunction;
      set
      {
        if (_malfunction != value)
        {
          _malfunction = value;
          RaisePropertyChanged(nameof(Malfunction));
        }
      }
    }

    public ATCLZBELOrderStatus ELOrder
    {
      get => _elOrder;
      set
      {
        if (_elOrder != value)
        {
          _elOrder = value;
          RaisePropertyChanged(nameof(ELOrder));
        }
      }
    }

    /// <summary>
    /// Get-only, like TransmissionFailure; its contents change through the nested object's Update
    /// from node 40.
    /// </summary>
    public AtcLZBFunctionCheck FunctionCheck => _functionCheck;

    public ATCLZBStatus LZBStatus
    {
      get => _lzbStatus;
      private set
      {
        if (_lzbStatus != value)
        {
          _lzbStatus = value;
          RaisePropertyChanged(nameof(LZBStatus));
        }
      }
    }

    /// <summary>
    /// One-line form of the same compare-then-raise setter; each one raises only its own property
    /// name.
    /// </summary>
    public bool LMH { get => _lmH; private set { if (_lmH != value) { _lmH = value; RaisePropertyChanged(nameof(LMH)); } } }
    public bool LME40 { get => _lmE40; private set { if (_lmE40 != value) { _lmE40 = value; RaisePropertyChanged(nameof(LME40)); } } }
    public bool LMEnde { get => _lmEnde; private set { if (_lmEnde != value) { _lmEnde = value; RaisePropertyChanged(nameof(LMEnde)); } } }
    public bool LMB { get => _lmB; private set { if (_lmB != value) { _lmB = value; RaisePropertyChanged(nameof(LMB)); } } }
    public bool LMUe { get => _lmUe; private set { if (_lmUe != value) { _lmUe = value; RaisePropertyChanged(nameof(LMUe)); } } }
    public bool LMG { get => _lmG; private set { if (_lmG != value) { _lmG = value; RaisePropertyChanged(nameof(LMG)); } } }
    public bool LMEL { get => _lmEL; private set { if (_lmEL != value) { _lmEL = value; RaisePropertyChanged(nameof(LMEL)); } } }
    public bool LMV40 { get => _lmV40; private set { if (_lmV40 != value) { _lmV40 = value; RaisePropertyChanged(nameof(LMV40)); } } }
    public bool LMS { get => _lmS; private set { if (_lmS != value) { _lmS = value; RaisePropertyChanged(nameof(LMS)); } } }
    public bool LMStoer { get => _lmStoer; private set { if (_lmStoer != value) { _lmStoer = value; RaisePropertyChanged(nameof(LMStoer)); } } }
    /// <summary>
    /// Compared with float !=, so exact equality decides. A NaN value raises on every update,
    /// because NaN never equals itself.
    /// </summary>
    public float DesiredSpeed { get => _desiredSpeed; private set { if (_desiredSpeed != value) { _desiredSpeed = value; RaisePropertyChanged(nameof(DesiredSpeed)); } } }
    public float TargetSpeed { get => _targetSpeed; private set { if (_targetSpeed != value) { _targetSpeed = value; RaisePropertyChanged(nameof(TargetSpeed)); } } }
    public float Distance { get => _distance; private set { if (_distance != value) { _distance = value; RaisePropertyChanged(nameof(Distance)); } } }
    /// <summary>
    /// Besides its own name, this setter also raises a change for LMG. Listeners therefore re-read
    /// LMG whenever the G indicator state changes, even though the LMG field itself is untouched.
    /// </summary>
    public StatusMelder MelderG { get => _melderG; private set { if (_melderG != value) { _melderG = value; RaisePropertyChanged(nameof(LMG)); RaisePropertyChanged(nameof(MelderG)); } } }
    /// <summary>
    /// Same as MelderG: a change here also raises a change for LMStoer.
    /// </summary>
    public StatusMelder MelderStoer { get => _melderStoer; private set { if (_melderStoer != value) { _melderStoer = value; RaisePropertyChanged(nameof(LMStoer)); RaisePropertyChanged(nameof(MelderStoer)); } } }
    public bool CirElke { get => _cirElke; private set { if (_cirElke != value) { _cirElke = value; RaisePropertyChanged(nameof(CirElke)); } } }
    public bool MFA { get => _mfa; private set { if (_mfa != value) { _mfa = value; RaisePropertyChanged(nameof(MFA)); } } }

    public bool Hz1000Applied
    {
      get => _hz1000Applied;
      private set
      {
        if (_hz1000Applied != value)
        {
          _hz1000Applied = value;
          RaisePropertyChanged(nameof(Hz1000Applied));
        }
      }
    }

    public bool Hz500Applied
    {
      get => _hz500Applied;
      private set
      {
        if (_hz500Applied != value)
        {
          _hz500Applied = value;
          RaisePropertyChanged(nameof(Hz500Applied));
        }
      }
    }

    public bool Hz2000Applied
    {
      get => _hz2000Applied;
      private set
      {
        if (_hz2000Applied != value)
        {
          _hz2000Applied = value;
          RaisePropertyChanged(nameof(Hz2000Applied));
        }
      }
    }

    /// <summary>
    /// The indicator-state properties from here on are filled by byte attributes 47 to 63, each
    /// cast straight to StatusMelder.
    /// </summary>
    public StatusMelder LmStatus500Hz
    {
      get => _lmStatus500Hz;
      private set
      {
        if (_lmStatus500Hz != value)
        {
          _lmStatus500Hz = value;
          RaisePropertyChanged(nameof(LmStatus500Hz));
        }
      }
    }

    public StatusMelder LmStatus1000Hz
    {
      get => _lmStatus1000Hz;
      private set
      {
        if (_lmStatus1000Hz != value)
        {
          _lmStatus1000Hz = value;
          RaisePropertyChanged(nameof(LmStatus1000Hz));
        }
      }
    }

    public StatusMelder LmStatusO
    {
      get => _lmStatusO;
      private set
      {
        if (_lmStatusO != value)
        {
          _lmStatusO = value;
          RaisePropertyChanged(nameof(LmStatusO));
        }
      }
    }

    public StatusMelder LmStatusM
    {
      get => _lmStatusM;
      private set
      {
        if (_lmStatusM != value)
        {
          _lmStatusM = value;
          RaisePropertyChanged(nameof(LmStatusM));
        }
      }
    }

    public StatusMelder LmStatusU
    {
      get => _lmStatusU;
      private set
      {
        if (_lmStatusU != value)
        {
          _lmStatusU = value;
          RaisePropertyChanged(nameof(LmStatusU));
        }
      }
    }

    public StatusMelder LmStatusBefehl
    {
      get => _lmStatusBefehl;
      private set
      {
        if (_lmStatusBefehl != value)
        {
          _lmStatusBefehl = value;
          RaisePropertyChanged(nameof(LmStatusBefehl));
        }
      }
    }

    public StatusMelder LmStatusZugartLinks
    {
      get => _lmStatusZugartLinks;
      private set
      {
        if (_lmStatusZugartLinks != value)
        {
          _lmStatusZugartLinks = value;
          RaisePropertyChanged(nameof(LmStatusZugartLinks));
        }
      }
    }

    public StatusMelder LmStatusZugart65
    {
      get => _lmStatusZugart65;
      private set
      {
        if (_lmStatusZugart65 != value)
        {
          _lmStatusZugart65 = value;
          RaisePropertyChanged(nameof(LmStatusZugart65));
        }
      }
    }

    public StatusMelder LmStatusZugartRechts
    {
      get => _lmStatusZugartRechts;
      private set
      {
        if (_lmStatusZugartRechts != value)
        {
          _lmStatusZugartRechts = value;
          RaisePropertyChanged(nameof(LmStatusZugartRechts));
        }
      }
    }

    public StatusMelder LmStatusH
    {
      get => _lmStatusH;
      private set
      {
        if (_lmStatusH != value)
        {
          _lmStatusH = value;
          RaisePropertyChanged(nameof(LmStatusH));
        }
      }
    }

    public StatusMelder LmStatusE40
    {
      get => _lmStatusE40;
      private set
      {
        if (_lmStatusE40 != value)
        {
          _lmStatusE40 = value;
          RaisePropertyChanged(nameof(LmStatusE40));
        }
      }
    }

    public StatusMelder LmStatusEnde
    {
      get => _lmStatusEnde;
      private set
      {
        if (_lmStatusEnde != value)
        {
          _lmStatusEnde = value;
          RaisePropertyChanged(nameof(LmStatusEnde));
        }
      }
    }

    public StatusMelder LmStatusB
    {
      get => _lmStatusB;
      private set
      {
        if (_lmStatusB != value)
        {
          _lmStatusB = value;
          RaisePropertyChanged(nameof(LmStatusB));
        }
      }
    }

    public StatusMelder LmStatusUe
    {
      get => _lmStatusUe;
      private set
      {
        if (_lmStatusUe != value)
        {
          _lmStatusUe = value;
          RaisePropertyChanged(nameof(LmStatusUe));
        }
      }
    }

    public StatusMelder LmStatusEL
    {
      get => _lmStatusEL;
      private set
      {
        if (_lmStatusEL != value)
        {
          _lmStatusEL = value;
          RaisePropertyChanged(nameof(LmStatusEL));
        }
      }
    }

    public StatusMelder LmStatusV40
    {
      get => _lmStatusV40;
      private set
      {
        if (_lmStatusV40 != value)
        {
          _lmStatusV40 = value;
          RaisePropertyChanged(nameof(LmStatusV40));
        }
      }
    }

    public StatusMelder LmStatusS
    {
      get => _lmStatusS;
      private set
      {
        if (_lmStatusS != value)
        {
          _lmStatusS = value;
          RaisePropertyChanged(nameof(LmStatusS));
        }
      }
    }


    /// <summary>
    /// Empty instance for a long-lived holder whose values arrive later through Update.
    /// </summary>
    internal AtcRunningData()
    {
    }

    /// <summary>
    /// Builds an instance from received items so it can serve as the source for Update on another
    /// AtcRunningData. The nested objects use the same pattern in cases 19 and 40.
    /// </summary>
    internal AtcRunningData(IEnumerable<IZusiRemoteControlItem> items)
      : base(items)
    {
    }

    /// <summary>
    /// Copies values from the source into this instance item by item. An ID that is not listed, or
    /// one absent from the message, leaves its property untouched, so a partial message changes
    /// only what it carries.
    /// </summary>
    public override void Update(IUpdateable source)
    {
      // Any other source type, including null, fails this test and is ignored without error.
      if (source is AtcRunningData data)
      {
        // Items are applied in received order. If one ID appears twice, the later value wins, and
        // each assignment raises its own event if it differs.
        foreach (var item in data._receivedData)
        {
          // Node handling sits outside the try block below. An exception here leaves Update, with
          // the items before it already applied.
          if (item is ZusiRemoteControlNode node)
          {
            switch (node.ID)
            {
              case 14:
                // The simple value is cast straight to the enum type, so a number with no named
                // member passes through unchanged.
                EndProcess = (ATCLZBOrderStatus)node.GetSimpleValue();
                break;
              case 15:
                // The mere presence of node 15 sets the flag; the node's content is not read, and
                // no case here sets the flag back to false.
                ReservedOrder = true;
                break;
              case 16:
                WrongSideOrder = (ATCLZBOrderStatus)node.GetSimpleValue();
                break;
              case 17:
                CautionOrder = (ATCLZBOrderStatus)node.GetSimpleValue();
                break;
              case 18:
                // As with node 15, the presence of node 18 alone sets this flag to true; its
                // content is not read.
                OverrideStopOnCommand = true;
                break;
              case 19:
                // A temporary object is built from the node and its values are merged into the
                // kept instance, so the outer reference stays the same.
                _transmissionFailure.Update(new AtcLZBTransmissionFailure(node));
                break;
              case 20:
                EmergencyStop = (ATCLZBEmergencyStopStatus)node.GetSimpleValue();
                break;
              case 21:
                Malfunction = (ATCLZBMalfunctionStatus)node.GetSimpleValue();
                break;
              case 22:
                ELOrder = (ATCLZBELOrderStatus)node.GetSimpleValue();
                break;
              case 40:
                // Same in-place merge as node 19, applied to the function check.
                _functionCheck.Update(new AtcLZBFunctionCheck(node));
                break;
            }
          }
          else if (item is ZusiRemoteControlCommonAttribute attr)
          {
            // If a read throws, only this attribute is skipped; the loop continues with the next
            // item.
            try
            {
              switch (attr.ID)
              {
                case 2:
                  // Read as a 16-bit value and cast to the enum without a range check.
                  Status = (StatusTrainControl)attr.GetValue<ushort>();
                  break;
                case 3:
                  ReasonForcedBraking = (ReasonForcedBraking)attr.GetValue<ushort>();
                  break;
                case 4:
                  // A string read; the setter raises only if the text differs from the stored one.
                  ReasonForcedBrakingString = attr.GetValue<string>();
                  break;
                case 5:
                  LM1000Hz = attr.GetValue<bool>();
                  break;
                case 6:
                  LMU = attr.GetValue<bool>();
                  break;
                case 7:
                  LMM = attr.GetValue<bool>();
                  break;
                case 8:
                  LMO = attr.GetValue<bool>();
                  break;
                case 9:
                  // The horn state arrives as a single byte, as do the Melderbild in case 12 and
                  // every StatusMelder state.
                  Hupe = (StatusIndusiHupe)attr.GetValue<byte>();
                  break;
                case 10:
                  LM500Hz = attr.GetValue<bool>();
                  break;
                case 11:
                  LMBefehl = attr.GetValue<bool>();
                  break;
                case 12:
                  Info = (ATCMelderbild)attr.GetValue<byte>();
                  break;
                case 13:
                  LZBStatus = (ATCLZBStatus)attr.GetValue<ushort>();
                  break;
                case 23:
                  LMH = attr.GetValue<bool>();
                  break;
                case 24:
                  LME40 = attr.GetValue<bool>();
                  break;
                case 25:
                  LMEnde = attr.GetValue<bool>();
                  break;
                case 26:
                  LMB = attr.GetValue<bool>();
                  break;
                case 27:
                  LMUe = attr.GetValue<bool>();
                  break;
                case 28:
                  LMG = attr.GetValue<bool>();
                  break;
                case 29:
                  LMEL = attr.GetValue<bool>();
                  break;
                case 30:
                  LMV40 = attr.GetValue<bool>();
                  break;
                case 31:
                  LMS = attr.GetValue<bool>();
                  break;
                case 32:
                  LMStoer = attr.GetValue<bool>();
                  break;
                case 33:
                  // Speeds and distance arrive as floats, with no conversion applied here.
                  DesiredSpeed = attr.GetValue<float>();
                  break;
                case 34:
                  TargetSpeed = attr.GetValue<float>();
                  break;
                case 35:
                  Distance = attr.GetValue<float>();
                  break;
                case 36:
                  // Assigning MelderG also raises a change for LMG, as described at the property.
                  MelderG = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 37:
                  MelderStoer = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 38:
                  CirElke = attr.GetValue<bool>();
                  break;
                case 39:
                  MFA = attr.GetValue<bool>();
                  break;
                case 41:
                  // IDs 41 to 43 set the Zugart flags in the order links, 65, rechts. The matching
                  // states at IDs 53 to 55 come in the reverse order: rechts, 65, links.
                  LMZugartLinks = attr.GetValue<bool>();
                  break;
                case 42:
                  LMZugart65 = attr.GetValue<bool>();
                  break;
                case 43:
                  LMZugartRechts = attr.GetValue<bool>();
                  break;
                case 44:
                  Hz1000Applied = attr.GetValue<bool>();
                  break;
                case 45:
                  Hz500Applied = attr.GetValue<bool>();
                  break;
                case 46:
                  Hz2000Applied = attr.GetValue<bool>();
                  break;
                case 47:
                  // IDs 47 to 52 follow the order 1000 Hz, O, M, U, 500 Hz, Befehl, which differs
                  // from the order of the flag IDs 5 to 11.
                  LmStatus1000Hz = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 48:
                  LmStatusO = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 49:
                  LmStatusM = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 50:
                  LmStatusU = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 51:
                  LmStatus500Hz = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 52:
                  LmStatusBefehl = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 53:
                  LmStatusZugartRechts = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 54:
                  LmStatusZugart65 = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 55:
                  LmStatusZugartLinks = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 56:
                  LmStatusH = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 57:
                  LmStatusE40 = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 58:
                  LmStatusEnde = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 59:
                  LmStatusB = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 60:
                  LmStatusUe = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 61:
                  LmStatusEL = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 62:
                  LmStatusV40 = (StatusMelder)attr.GetValue<byte>();
                  break;
                case 63:
                  LmStatusS = (StatusMelder)attr.GetValue<byte>();
                  break;
              }
            }
            catch (Exception ex)
            {
              // Logs the attribute's UniqueID first, then the full exception text as a separate
              // entry.
              _log.ErrorFormat("reading attr {0}:", attr.UniqueID);
              _log.Error(ex.ToString());
            }
          }
        }
      }
    }
  }
}
