/*
 * Models a combi switch and the functions it can trigger, and converts both to and from the
 * simulator's remote-control node tree. CombiSwitchFunction and CombiSwitch each have a
 * constructor that reads a received node and picks values out by child ID. CombiSwitchCommand
 * works in the other direction. It is itself a node with ID 2 that watches one CombiSwitch and its
 * function list, and it rebuilds its children from the switch's current state using the same IDs
 * the reading constructors expect.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Solnetro;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Represents a function which can be called by a combi switch.
    /// </summary>
    public class CombiSwitchFunction
    {
        /// <summary>
        /// Set only during construction, so a function never changes afterwards; when built from a
        /// node without an ID 1 attribute it keeps the enum's default value.
        /// </summary>
        private readonly CombiSwitchFunctionType _function;
        private readonly float _parameter;

        public CombiSwitchFunctionType Function
        {
            get { return _function; }
        }

        public float Parameter
        {
            get { return _parameter; }
        }

        /// <summary>
        /// Chains to the two-argument constructor with a parameter of 0.
        /// </summary>
        public CombiSwitchFunction(CombiSwitchFunctionType function) : this(function, 0.0F)
        {
        }

        public CombiSwitchFunction(CombiSwitchFunctionType function, float parameter)
        {
            _function = function;
            _parameter = parameter;
        }

        /// <summary>
        /// Reads only direct attribute children: ID 1 is the function type sent as a ushort, and ID
        /// 2 is the float parameter. Other IDs and nested nodes are skipped, and a later duplicate
        /// ID overwrites an earlier one.
        /// </summary>
        public CombiSwitchFunction(ZusiRemoteControlNode node)
        {
            foreach (IZusiRemoteControlItem child in node.Children)
            {
                var common = child as ZusiRemoteControlCommonAttribute;

                if (common != null)
                {
                    switch (common.ID)
                    {
                        case 1:
                            _function = (CombiSwitchFunctionType) common.GetValue<ushort>();
                            break;
                        case 2:
                            _parameter = common.GetValue<float>();
                            break;
                    }
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", _function, _parameter);
        }
    }

    /// <summary>
    /// Represents a simple combi switch.
    /// </summary>
    public class CombiSwitch : ObservableObject, IOperation
    {
        private readonly string _name;
        /// <summary>
        /// The field initializer creates the list, so it already exists when the node constructor's
        /// body adds to it. It is never replaced, which is what lets CombiSwitchCommand keep a
        /// single CollectionChanged subscription.
        /// </summary>
        private readonly ObservableCollection<CombiSwitchFunction> _functions = new ObservableCollection<CombiSwitchFunction>();
        private int _currentNotch;
        private readonly int _centerPos;
        private readonly int _maxNotch;

        public string Name
        {
            get { return _name; }
        }

        public ObservableCollection<CombiSwitchFunction> Functions
        {
            get { return _functions; }
        }

        public int CurrentNotch
        {
            get
            {
                return _currentNotch;
            }
            set
            {
                // Raising the event only on a real change keeps an attached CombiSwitchCommand
                // from rebuilding when the same notch is set again.
                if (_currentNotch != value)
                {
                    _currentNotch = value;

                    RaisePropertyChanged("CurrentNotch");
                }
            }
        }

        public int CenterPos
        {
            get { return _centerPos; }
        }

        public int MaxNotch
        {
            get { return _maxNotch; }
        }

        public CombiSwitch(string name, int centerPos, int maxNotch)
        {
            _name = name;
            _centerPos = centerPos;
            _maxNotch = maxNotch;
        }

        /// <summary>
        /// Child nodes with ID 2 become functions in arrival order. Attributes supply the name (ID
        /// 1), current notch (3), center position (4) and maximum notch (5), with each notch value
        /// read as a short. Unknown IDs are ignored, and missing ones leave fields at their
        /// defaults, so Name can be null.
        /// </summary>
        public CombiSwitch(ZusiRemoteControlNode node)
        {
            foreach (IZusiRemoteControlItem item in node.Children)
            {
                var ann = item as ZusiRemoteControlNode;

                if (ann != null)
                {
                    switch (ann.ID)
                    {
                        case 2:
                            _functions.Add(new CombiSwitchFunction(ann));
                            break;
                    }
                }
                else
                {
                    var common = item as ZusiRemoteControlCommonAttribute;

                    if (common != null)
                    {
                        switch (common.ID)
                        {
                            case 1:
                                _name = common.GetValue<string>();
                                break;
                            case 3:
                                // Assigns the field directly, so no PropertyChanged is raised
                                // while the switch is being built.
                                _currentNotch = common.GetValue<short>();
                                break;
                            case 4:
                                _centerPos = common.GetValue<short>();
                                break;
                            case 5:
                                _maxNotch = common.GetValue<short>();
                                break;
                        }
                    }
                }
            }
        }

        public override string ToString()
        {
            return _name;
        }
    }

    /// <summary>
    /// Is assigned to a combi switch to send a command to the simulator.
    /// </summary>
    public sealed class CombiSwitchCommand : ZusiRemoteControlNode, IOperation
    {

        private readonly CombiSwitch _combiSwitch;

        public CombiSwitch CombiSwitch
        {
            get { return _combiSwitch; }
        }

        /// <summary>
        /// Node ID 2 marks a combi switch in the remote-control tree. The children stay empty until
        /// the switch raises its first change event, because Assemble runs only from the two
        /// handlers.
        /// </summary>
        public CombiSwitchCommand(CombiSwitch combiSwitch) : base(2)
        {
            _combiSwitch = combiSwitch;
            _combiSwitch.PropertyChanged += CombiSwitch_PropertyChanged;
            _combiSwitch.Functions.CollectionChanged += Functions_CollectionChanged;
        }

        /// <summary>
        /// Rebuilds the whole child list on every change, in this order: name, functions, current
        /// notch, center position, maximum notch. Each function becomes a nested ID 2 node holding
        /// its ushort type (1) and float parameter (2), which mirrors what CombiSwitchFunction's
        /// node constructor parses.
        /// </summary>
        private void Assemble()
        {
            ClearChildren();
            AddChild(new ZusiRemoteControlAttributeString(1, _combiSwitch.Name));

            foreach (CombiSwitchFunction function in _combiSwitch.Functions)
            {
                var funcAnn = new ZusiRemoteControlNode(2);

                funcAnn.AddChild(new ZusiRemoteControlAttribute<ushort>(1, (ushort)function.Function));
                funcAnn.AddChild(new ZusiRemoteControlAttribute<float>(2, function.Parameter));

                AddChild(funcAnn);
            }

            // The int values are narrowed to short to match the type the CombiSwitch node
            // constructor reads for IDs 3 to 5.
            AddChild(new ZusiRemoteControlAttribute<short>(3, (short)_combiSwitch.CurrentNotch));
            AddChild(new ZusiRemoteControlAttribute<short>(4, (short)_combiSwitch.CenterPos));
            AddChild(new ZusiRemoteControlAttribute<short>(5, (short)_combiSwitch.MaxNotch));
        }

        /// <summary>
        /// Any add, remove, replace or reset of the function list triggers a full rebuild.
        /// </summary>
        private void Functions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Assemble();
        }

        /// <summary>
        /// Does not check which property changed; every notification leads to a rebuild.
        /// </summary>
        private void CombiSwitch_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Assemble();
        }
    }
}
