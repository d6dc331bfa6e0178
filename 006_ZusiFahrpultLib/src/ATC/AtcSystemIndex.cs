/*
 * Holds the index number and name of one train-control system and raises a change only when either
 * value differs. Update reads attribute 1 as the index and attribute 5 as the name from another
 * AtcSystemIndex, ignoring all other items and source types.
 */
using System;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
  public class AtcSystemIndex : ZusiRemoteObject
  {
    private ushort _index;
    private string _name;

    public ushort Index
    {
      get => _index;
      private set
      {
        if (_index != value)
        {
          _index = value;
          RaisePropertyChanged(nameof(Index));
        }
      }
    }

    public string Name
    {
      get => _name;
      private set
      {
        if (_name != value)
        {
          _name = value;
          RaisePropertyChanged(nameof(Name));
        }
      }
    }

    public AtcSystemIndex()
    {
    }

    /// <summary>
    /// Hands the single node to the base as a one-element item list.
    /// </summary>
    internal AtcSystemIndex(ZusiRemoteControlNode node)
      : base(new IZusiRemoteControlItem[] { node })
    {
    }

    public override void Update(IUpdateable source)
    {
      if (source is AtcSystemIndex data)
      {
        foreach (var item in data._receivedData)
        {
          if (item is ZusiRemoteControlCommonAttribute attr)
          {
            switch (attr.ID)
            {
              case 1:
                Index = attr.GetValue<ushort>();
                break;
              case 5:
                Name = attr.GetValue<string>();
                break;
            }
          }
        }
      }
    }
  }
}
