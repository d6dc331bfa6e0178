/*
 * Holds the train's control settings received over the Zusi remote connection. These are the train
 * type, the driver and train numbers, several switch states, a clear-text message code and three
 * train data sets. Update takes another AtcSettings as its source and routes its items by kind and
 * ID. Attributes go through compare-then-raise setters, while nodes 4 to 6 refresh the kept basic,
 * reserved and active AtcTrainData objects in place.
 */
using System.Collections.Generic;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
  public class AtcSettings : ZusiRemoteObject
  {
    private Zugart _zugart;
    /// <summary>
    /// Nullable, so a switch state can be unset. Null and false are distinct values, and a change
    /// between them raises an event.
    /// </summary>
    private bool? _hauptschalter;
    private bool? _stoerschalter;
    private bool? _luftabsperrhahn;
    private string _tfNumber;
    private string _trainNumber;
    /// <summary>
    /// The three data sets are created once and only merged into, so references obtained from
    /// ActiveTrainData and the other two stay valid across updates.
    /// </summary>
    private readonly AtcTrainData _reservedData = new AtcTrainData();
    private readonly AtcTrainData _activeData = new AtcTrainData();
    private readonly AtcTrainData _basicData = new AtcTrainData();
    private bool? _lzbStoerschalter;
    private AtcLZBClearTextMessage _clearTextMessage;


    public Zugart Zugart
    {
      get => _zugart;
      private set
      {
        if (_zugart != value)
        {
          _zugart = value;
          RaisePropertyChanged(nameof(Zugart));
        }
      }
    }

    public bool? Hauptschalter
    {
      get => _hauptschalter;
      private set
      {
        if (_hauptschalter != value)
        {
          _hauptschalter = value;
          RaisePropertyChanged(nameof(Hauptschalter));
        }
      }
    }

    public bool? Stoerschalter
    {
      get => _stoerschalter;
      private set
      {
        if (_stoerschalter != value)
        {
          _stoerschalter = value;
          RaisePropertyChanged(nameof(Stoerschalter));
        }
      }
    }

    public bool? Luftabsperrhahn
    {
      get => _luftabsperrhahn;
      private set
      {
        if (_luftabsperrhahn != value)
        {
          _luftabsperrhahn = value;
          RaisePropertyChanged(nameof(Luftabsperrhahn));
        }
      }
    }

    public string TfNumber
    {
      get => _tfNumber;
      private set
      {
        if (_tfNumber != value)
        {
          _tfNumber = value;
          RaisePropertyChanged(nameof(TfNumber));
        }
      }
    }

    public string TrainNumber
    {
      get => _trainNumber;
      private set
      {
        if (_trainNumber != value)
        {
          _trainNumber = value;
          RaisePropertyChanged(nameof(TrainNumber));
        }
      }
    }

    public AtcTrainData ActiveTrainData => _activeData;

    public AtcTrainData ReservedTrainData => _reservedData;

    public AtcTrainData BasicTrainData => _basicData;

    public bool? LZBStoerschalter
    {
      get => _lzbStoerschalter;
      private set
      {
        if (_lzbStoerschalter != value)
        {
          _lzbStoerschalter = value;
          RaisePropertyChanged(nameof(LZBStoerschalter));
        }
      }
    }

    public AtcLZBClearTextMessage ClearTextMessage
    {
      get => _clearTextMessage;
      private set
      {
        if (_clearTextMessage != value)
        {
          _clearTextMessage = value;
          RaisePropertyChanged(nameof(ClearTextMessage));
        }
      }
    }

    /// <summary>
    /// Public, unlike the item constructor, so outside code can create an empty holder that
    /// receives values through Update.
    /// </summary>
    public AtcSettings()
    {
    }

    internal AtcSettings(IEnumerable<IZusiRemoteControlItem> items)
      :base(items)
    {
    }

    /// <summary>
    /// Same scheme as AtcRunningData.Update but with no try/catch: an exception from any read
    /// leaves the method with the earlier items already applied. A source of another type, or null,
    /// is ignored.
    /// </summary>
    public override void Update(IUpdateable source)
    {
      if (source is AtcSettings data)
      {
        foreach (var item in data._receivedData)
        {
          if (item is ZusiRemoteControlNode node)
          {
            switch (node.ID)
            {
              // Node IDs 4, 5 and 6 map to basic, reserved and active data respectively. Each node
              // is wrapped in a temporary AtcTrainData and merged into the kept instance.
              case 4:
                _basicData.Update(new AtcTrainData(node));
                break;
              case 5:
                _reservedData.Update(new AtcTrainData(node));
                break;
              case 6:
                _activeData.Update(new AtcTrainData(node));
                break;
            }
          }
          else if(item is ZusiRemoteControlCommonAttribute attr)
          {
            switch (attr.ID)
            {
              case 1:
                // The byte is cast straight to the enum without a range check; the same applies to
                // ClearTextMessage at ID 11.
                Zugart = (Zugart)attr.GetValue<byte>();
                break;
              case 2:
                TfNumber = attr.GetValue<string>();
                break;
              case 3:
                TrainNumber = attr.GetValue<string>();
                break;
              case 7:
                Hauptschalter = attr.GetValue<bool?>();
                break;
              case 8:
                Stoerschalter = attr.GetValue<bool?>();
                break;
              case 9:
                LZBStoerschalter = attr.GetValue<bool?>();
                break;
              case 10:
                Luftabsperrhahn = attr.GetValue<bool?>();
                break;
              case 11:
                ClearTextMessage = (AtcLZBClearTextMessage)attr.GetValue<byte>();
                break;
            }
          }
        }
      }
    }
  }
}
