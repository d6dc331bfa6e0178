/*
 * Turns the first child node of a cab-display message into a list of ID/value pairs. Every child
 * with the train-control ID is gathered into one sequence and handed to AtcObject.Factory, and
 * every child with the door ID is gathered into one Tueren. Other child nodes become typed status
 * objects chosen by their ID, and child attributes become pantograph objects or float values. The
 * resulting order is train control first, then doors, then the remaining children in received
 * order.
 */
namespace ZusiFahrpultLib.ZusiRemote
{
    public sealed class FtdData
    {
        #region IDs
        private static readonly ZusiRemoteID _uidATC        = new (2, 10, 101);
        private static readonly ZusiRemoteID _uidDoors      = new (2, 10, 102);
        #endregion

        #region Properties
        public IEnumerable<FtdIdValuePair> Values { get => _values; }
        #endregion

        #region Variables
        private readonly List<FtdIdValuePair> _values = new();
        #endregion

        public FtdData(ZusiRemoteControlNode node)
        {
            if (node[0] is ZusiRemoteControlNode n)
            {
                // Several children may share this ID, so all of them are collected and passed
                // together.
                var uefa = n.Children.Where(i => i.UniqueID == _uidATC).Select(i => i as ZusiRemoteControlNode);
                if (uefa != null && uefa.Any())
                {
                    _values.Add(new FtdIdValuePair(ZFtdID.StatusZugbeeinflussung, ATC.AtcObject.Factory(uefa)));
                }

                IEnumerable<ZusiRemoteControlNode?>? door = n.Children.Where(i => i.UniqueID == _uidDoors).Select(i => i as ZusiRemoteControlNode);
                if (door != null && door.Any())
                {
                    _values.Add(new FtdIdValuePair(ZFtdID.StatusTueren, new Tueren(door)));
                }

                // Each remaining child is handled in the order it was received.
                foreach (var i in n.Children)
                {
                    switch (i)
                    {
                        case ZusiRemoteControlNode n1:
                            // Node IDs without a matching case are ignored.
                            switch ((ZFtdID)(n1.ID))
                            {
                                case ZFtdID.StatusNotbremssystem:
                                    _values.Add(new FtdIdValuePair((ZFtdID)n1.ID, new Notbremssystem(n1)));
                                    break;
                                case ZFtdID.StatusSifa:
                                    _values.Add(new FtdIdValuePair((ZFtdID)n1.ID, new Sifa(n1)));
                                    break;
                                // These IDs were already handled by the grouped lookups above.
                                // Skipping them here keeps them from being added twice.
                                case ZFtdID.StatusZugbeeinflussung:
                                case ZFtdID.StatusTueren:
                                    break;
                                case ZFtdID.StatusFahrzeug:
                                    _values.Add(new FtdIdValuePair((ZFtdID)n1.ID, new Fahrzeug(n1)));
                                    break;
                                case ZFtdID.StatusZugverband:
                                    _values.Add(new FtdIdValuePair((ZFtdID)n1.ID, new Zugverband(n1)));
                                    break;
                                case ZFtdID.StatusWeichen:
                                    _values.Add(new FtdIdValuePair((ZFtdID)n1.ID, new Weichen(n1)));
                                    break;
                                case ZFtdID.StatusZugFahrdaten:
                                    _values.Add(new FtdIdValuePair((ZFtdID)n1.ID, new ZugFahrdaten(n1)));
                                    break;
                            }
                            break;

                        case ZusiRemoteControlCommonAttribute a:
                            switch ((ZFtdID)(a.ID)) 
                            {
                                case ZFtdID.Stromabnehmer:
                                case ZFtdID.SteuerwagenStromabnehmer:
                                    _values.Add(new FtdIdValuePair((ZFtdID)a.ID, new Stromabnehmer(a)));
                                    break;
                                // Every attribute other than a pantograph one is read as a float.
                                default:
                                    _values.Add(new FtdIdValuePair((ZFtdID)a.ID, a.GetValue<float>()));
                                    break;
                            }
                            break;
                    }
                }
            }
        }
    }
}
