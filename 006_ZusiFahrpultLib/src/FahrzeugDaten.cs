using Solnetro;
using System.Collections.ObjectModel;
using ZusiFahrpultLib.ZusiRemote;
using ZusiKlassenLib.Vehicle;

using TrainType = ZusiKlassenLib.Fahrplan.TrainType;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Vehicle record of one consist member. Filled in two steps: a transient instance built from a
    /// received node holds the raw items, and Update copies them into a public instance so
    /// observers see property changes.
    /// </summary>
    [Serializable]
    public sealed class FahrzeugDaten : ZusiRemoteObject
	{
		#region Attribute

		private string _vehicleFile;
		private string _description;
		private BrakeSetting _brakePresetting;
		private BrakeSetting _highestBrakeSetting;
		private float _maxSpeed;
		private string _class;
		private string _color;
		private TractionMode _traction;
		private byte _pantographs;
		private float _maxBrakeCylinderPressure;
		private string _nvrNumber;
		private int _nSeats1;
		private int _nSeats2;
		private bool _reversed;
		private string _gattung;
		private CabMode _cabMode;
		private float _length;
		private float _massTotal;
		private float _payload;
		private Bremsbauart _brakeModel;
		private bool _handbrake;
		private float _brakeWeight;
		private float _brakeWeightTotal;
		private int _nAxels;
		private BatteryMainSwitch _batteryMainSwitch;
		private PantographSelectionSwitch _pantographSelectionSwitch;
		private string _brakeModelLabel;

		/// <summary>
		/// Both lists are cleared and refilled on every Update, so they always mirror the last
		/// source and never accumulate entries.
		/// </summary>
		private readonly ObservableCollection<AvailableBrakeSetting> _availableBrakeSettings = new();
		private readonly ObservableCollection<string> _trainControlSystems = new();
		private bool _hll;
		private bool _independent;
		private LocoState _locoState;
		private string _internalNumber;

		#endregion Attribute

		#region Properties

		/// <summary>
		/// Gets the <see cref="ZusiKlassenLib.Vehicle.BatteryMainSwitch"/> position.
		/// </summary>
		public BatteryMainSwitch         BatteryMainSwitch
        {
			get => _batteryMainSwitch;
			private set
			{
				if (_batteryMainSwitch != value)
				{
					_batteryMainSwitch = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the brake system.
		/// </summary>
		public Bremsbauart BrakeModel
        {
			get => _brakeModel;
			private set
			{
				if (_brakeModel != value)
				{
					_brakeModel = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the brake model label set by the vehicle model.
		/// </summary>
		public string BrakeModelLabel
        {
			get => _brakeModelLabel;
			private set
			{ 
				// Ordinal, case-sensitive comparison, unlike Class, Color, Description and
				// VehicleFile, which ignore case; a change in case alone raises a notification
				// here but not there.
				if(String.Compare(_brakeModelLabel, value) != 0)
                {
					_brakeModelLabel = value; RaisePropertyChanged(); 
				}
			}
		} 

		/// <summary>
		/// Gets the current brake state.
		/// </summary>
		public BrakeSetting BrakePresetting
        {
			get => _brakePresetting;
			private set
			{
				if (_brakePresetting != value)
				{
					_brakePresetting = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the braking weight without handbrake.
		/// </summary>
		public float BrakeWeight
        {
			get => _brakeWeight;
			private set
			{
				if (_brakeWeight != value)
				{
					_brakeWeight = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the total braking weight with handbrake.
		/// </summary>
		public float BrakeWeightTotal
        {
			get => _brakeWeightTotal;
			private set
			{
				if (_brakeWeightTotal != value)
				{
					_brakeWeightTotal = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// 0 = Fz. hat keine Fahrerkabine, 1 = mit Leitstromsteuerg., 2 = OSS
		/// </summary>
		public CabMode CabMode
        {
			get => _cabMode;
			private set
			{
				if (_cabMode != value)
				{
					_cabMode = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the vehicle class.
		/// </summary>
		public string Class
		{
			get => _class;
			set
			{
				if (String.Compare(_class, value, true) != 0)
				{
					_class = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the car color ("silber", "silbermetallic" oder "#RRGGBB").
		/// </summary>
		public string Color
		{
			get => _color;
			set
			{
				if (String.Compare(_color, value, true) != 0)
				{
					_color = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the number of axels.
		/// </summary>
		public int CountAxels
		{
			get => _nAxels;
			private set
			{
				if (_nAxels != value)
				{
					_nAxels = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the number of seats first class.
		/// </summary>
		public int CountSeats1
        {
			get => _nSeats1;
			private set
			{
				if (_nSeats1 != value)
				{
					_nSeats1 = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the number of seats second class.
		/// </summary>
		public int CountSeats2
        {
			get => _nSeats2;
			private set
			{
				if (_nSeats2 != value)
				{
					_nSeats2 = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the description.
		/// No real description. Only for debugging.
		/// </summary>
		public string Description
        {
			get => _description;
			private set
			{
				if (String.Compare(_description, value, true) != 0)
				{
					_description = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="ZusiKlassenLib.Vehicle.Gattung">vehicle category</see>.
		/// </summary>
		public string Gattung
		{
			get => _gattung;
			private set
			{
				if (String.Compare(_gattung, value) != 0)
				{
					_gattung = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets if handbrake is set.
		/// </summary>
		public bool Handbrake
        {
			get => _handbrake;
			private set
			{
				if (_handbrake != value)
				{
					_handbrake = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets <code>true</code> if train control system exists.
		/// </summary>
		public bool HasHll
		{
			get => _hll;
			private set
			{
				if(_hll != value)
                {
					_hll = value; RaisePropertyChanged(nameof(HasHll));
                }
			}
		}

		/// <summary>
		/// Gets highest applied brake setting inside active brake calculation.
		/// </summary>
		public BrakeSetting HighestBrakeSetting
		{
			get => _highestBrakeSetting;
			private set
			{
				if (_highestBrakeSetting != value)
				{
					_highestBrakeSetting = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets if the vehicle is <em>not</em> coupled.
		/// </summary>
		public bool Independent
        {
			get => _independent;
			private set
			{
				if(_independent != value) 
				{ 
					_independent = value; RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the vehicle number configured by the vehicle model.
		/// </summary>
		public string InternalNumber
        {
			get => _internalNumber;
			private set
			{
				if (String.Compare(_internalNumber, value) != 0)
				{
					_internalNumber = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the vehicle length in meters.
		/// </summary>
		public float Length
		{
			get => _length;
			private set
			{
				if (_length != value)
				{
					_length = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the locomotive activity state.
		/// </summary>
		public LocoState LocoState
		{
			get => _locoState;
			private set
			{
				if(_locoState != value)
                {
					_locoState = value; RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the total mass of the vehicle in kilograms.
		/// </summary>
		public float MassTotal
        {
			get => _massTotal;
			private set
			{
				if (_massTotal != value)
				{
					_massTotal = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the maximal speed applied in the vehicle.
		/// </summary>
		public float MaxSpeed
        {
			get => _maxSpeed;
			set
			{
				if (_maxSpeed != value)
				{
					_maxSpeed = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the maximal brake cylinder pressure in bar.
		/// </summary>
		public float MaxBrakeCylinderPressure
        {
			get => _maxBrakeCylinderPressure;
			private set
			{
				if (_maxBrakeCylinderPressure != value)
				{
					_maxBrakeCylinderPressure = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the NVR-Nummer.
		/// </summary>
		public string NVRNummer
        {
			get => _nvrNumber;
			private set
			{
				if (String.Compare(_nvrNumber, value) != 0)
				{
					_nvrNumber = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the number of pantographs installed in the vehicle.
		/// </summary>
		public byte Pantographs
        {
			get => _pantographs;
			private set
			{
				if (_pantographs != value)
				{
					_pantographs = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="ZusiKlassenLib.Vehicle.PantographSelectionSwitch"/> position.
		/// </summary>
		public PantographSelectionSwitch PantographSelectionSwitch
		{
			get => _pantographSelectionSwitch;
			private set
			{
				if (_pantographSelectionSwitch != value)
				{
					_pantographSelectionSwitch = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the total load of the vehicle in kilograms.
		/// </summary>
		public float Payload
        {
			get => _payload;
			private set
			{
				if (_payload != value)
				{
					_payload = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets if the locomotive faces respective from schedule direction.
		/// </summary>
		public bool Reversed
        {
			get => _reversed;
			private set
			{
				if (_reversed != value) {
					_reversed = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the current <see cref="TractionMode">traction current</see>.
		/// </summary>
		public TractionMode Traction
        {
			get => _traction;
			private set {
				if (_traction != value) {
					_traction = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets vehicle file (.fzg) used by Zusi.
		/// </summary>
		public string VehicleFile
        {
			get => _vehicleFile;
			private set
			{
				if (String.Compare(_vehicleFile, value, true) != 0)
				{
					_vehicleFile = value;
					RaisePropertyChanged();
				}
			}
		}

        #endregion Properties

        #region Listen

		/// <summary>
		/// Gets a list containing all <see cref="AvailableBrakeSetting"/>s.
		/// </summary>
		public ObservableCollection<AvailableBrakeSetting> AvailableBrakeSettings { get => _availableBrakeSettings; }

		/// <summary>
		/// Gets a list containing all <see cref="ATC.AtcObject">train control systems</see>.
		/// </summary>
		public ObservableCollection<string> TrainControlSystems { get => _trainControlSystems; }

		#endregion Listen

		/// <summary>
		/// Parameterless constructor used by CreateFromSource for the instance that receives the
		/// copied values.
		/// </summary>
		public FahrzeugDaten()
		{
		}

		/// <summary>
		/// Source-side constructor: keeps the children of the node as raw items, which Update reads
		/// later.
		/// </summary>
		internal FahrzeugDaten(ZusiRemoteControlNode node) : base(new IZusiRemoteControlItem[] { node })
        {
        }

		/// <summary>
		/// Copies the raw items of a FahrzeugDaten source into this instance. Sources of any other
		/// type are ignored without error.
		/// </summary>
		public override void Update(IUpdateable source)
        {
			if (source is FahrzeugDaten fzg)
			{
				#region Daten vorbereiten

				// Cleared before the loop so that entries which are absent from the source are
				// dropped, not kept from an earlier update.
				this._availableBrakeSettings.Clear();
				this._trainControlSystems.Clear();

				// Items are applied in received order; if an ID repeats, the last value wins.
				foreach (IZusiRemoteControlItem i in fzg._receivedData)
				{
					switch (i)
					{
						case ZusiRemoteControlNode n:
							switch (n.ID)
							{
								case 4:
									// Only the name attribute of the train control node is kept;
									// an empty or missing name adds no entry.
									string? s = (n[_uidATCSystem] as ZusiRemoteControlCommonAttribute)?.GetValue<string>();
									if (!String.IsNullOrEmpty(s))
									{
										this._trainControlSystems.Add(s);
									}
									break;

								case 27:
									this._availableBrakeSettings.Add(CreateFromSource<AvailableBrakeSetting>(n));
									break;
							}
							break;

						case ZusiRemoteControlCommonAttribute a:
							switch (a.ID)
							{
								case 1:
									VehicleFile = a.GetValue<string>();
									break;
								case 2:
									Description = a.GetValue<string>();
									break;
								case 3:
									this.BrakePresetting = (BrakeSetting) a.GetValue<UInt16>();
									break;
								case 5:
									MaxSpeed = a.GetValue<float>();
									break;
								case 6:
									Class = a.GetValue<string>();
									break;
								case 7:
									Color = a.GetValue<string>();
									break;
								case 8:
									Traction = (TractionMode)a.GetValue<byte>();
									break;
								case 9:
									Pantographs = a.GetValue<byte>();
									break;
								case 10:
									MaxBrakeCylinderPressure = a.GetValue<float>();
									break;
								case 11:
									NVRNummer = a.GetValue<string>();
									break;
								case 12:
									CountSeats1 = a.GetValue<UInt16>();
									break;
								case 13:
									CountSeats2 = a.GetValue<UInt16>();
									break;
								case 14:
									Reversed = a.GetValue<bool>();
									break;
								case 15:
									Gattung = a.GetValue<string>();
									break;
								case 16:
									CabMode = (CabMode)a.GetValue<byte>();
									break;
								case 17:
									Length = a.GetValue<float>();
									break;
								case 18:
									MassTotal = a.GetValue<float>();
									break;
								case 19:
									Payload = a.GetValue<float>();
									break;
								case 20:
									BrakeModel = (Bremsbauart)a.GetValue<byte>();
									break;
								case 21:
									Handbrake = a.GetValue<bool>();
									break;
								case 22:
									BrakeWeight = a.GetValue<float>();
									break;
								case 23:
									BrakeWeightTotal = a.GetValue<float>();
									break;
								case 24:
									CountAxels = a.GetValue<UInt16>();
									break;
								case 25:
									BatteryMainSwitch = (BatteryMainSwitch)a.GetValue<byte>();
									break;
								case 26:
									PantographSelectionSwitch = (PantographSelectionSwitch)a.GetValue<byte>();
									break;
								case 28:
									BrakeModelLabel = a.GetValue<string>();
									break;
								case 30:
									HasHll = a.GetValue<bool>();
									break;
								case 31:
									// The attribute reports the coupled state, so it is inverted
									// to mean not coupled.
									Independent = !a.GetValue<bool>();
									break;
								case 32:
									LocoState = (LocoState)a.GetValue<byte>();
									break;
								case 33:
									InternalNumber = a.GetValue<string>();
									break;
							}
							break;
					}
				}
				#endregion Daten vorbereiten

				// Only effective settings with values 1 to 5 take part. For example, effective
				// settings 2 and 4 give 4.
				var abss = _availableBrakeSettings.Where(abs => abs.Effective && abs.BrakeSetting >= BrakeSetting.G && abs.BrakeSetting <= BrakeSetting.R_Mg).Select(abs => abs.BrakeSetting);
				// With no qualifying setting the value becomes BrakeOff (6), so in Zugverband.Max
				// this vehicle ranks above every vehicle that has settings 1 to 5.
				HighestBrakeSetting = abss.Any() ? abss.Max() : BrakeSetting.BrakeOff;
			}
		}

		// Hilfsstrukturen
		private static readonly ZusiRemoteID _uidATCSystem = new (2, 10, 142, 1, 4, 1); //$449 mit Zusatzattribut $11 (Name)
	}

}
