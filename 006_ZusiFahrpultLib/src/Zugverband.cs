/*
 * Models a train composition built from received Zusi data. Update reads the received items of a
 * source Zugverband: each child node with ID 1 becomes a FahrzeugDaten, and attribute ID 2 sets
 * TrainType. EffectiveBrakeSetting is not stored; it is recomputed on every read from the
 * vehicles' HighestBrakeSetting values, so it reflects the vehicle list as it stands at that
 * moment.
 */
using Solnetro;
using System.Collections.ObjectModel;
using ZusiFahrpultLib.ZusiRemote;
using ZusiKlassenLib.Fahrplan;

namespace ZusiFahrpultLib
{
	[Serializable]
	public sealed class Zugverband : ZusiRemoteObject
	{
		#region Attribute

		private TrainType _trainType;
		private readonly ObservableCollection<FahrzeugDaten> _fahrzeuge = new();

		#endregion Attribute

		#region Properties

		/// <summary>
		/// Gets the effective brake Setting of composition.
		/// </summary>
		public BrakeSetting EffectiveBrakeSetting { get => GetEffectiveBrakeSetting(); }


		/// <summary>
		/// Gets the current <see cref="TrainType">track type</see>.
		/// </summary>
		public TrainType TrainType
		{
			get => _trainType;
			private set
			{
				if (_trainType != value)
				{
					_trainType = value;
					RaisePropertyChanged();
				}
			}
		}

		#endregion Properties
		#region Listen

		/// <summary>
		/// Gets a list containing <see cref="FahrzeugDaten">vehicles</see> in current composition.
		/// </summary>
		public ObservableCollection<FahrzeugDaten> Fahrzeuge { get => _fahrzeuge; }

		#endregion Listen

		public Zugverband()
		{
		}

		internal Zugverband(ZusiRemoteControlNode node) : base(new IZusiRemoteControlItem[] { node })
        {
        }

		public override void Update(IUpdateable source)
        {
			if(source is Zugverband z)
			{
				// The list is emptied first so that repeated updates replace the composition
				// instead of appending to it.
				this._fahrzeuge.Clear();
				foreach (IZusiRemoteControlItem i in z._receivedData)
				{
					switch (i)
					{
						case ZusiRemoteControlNode n:
							switch (n.ID)
                            {
								case 1: // Fahrzeug
									// CreateFromSource builds the vehicle from this node's
									// children via FahrzeugDaten's own Update.
									this._fahrzeuge.Add(CreateFromSource<FahrzeugDaten>(n));
									break;
							}
							break;

						case ZusiRemoteControlCommonAttribute a:
							switch (a.ID)
							{
								case 2: // Zugart
									TrainType = (TrainType)a.GetValue<byte>();
									break;
							}
							break;
					}
				}
			}
        }

		/// <summary>
		/// Gets the effective brake setting of composition.
		/// </summary>
		private BrakeSetting GetEffectiveBrakeSetting()
		{
			BrakeSetting result;
			try
			{
				if (_fahrzeuge.Count > 0)
				{
					if (this.TrainType == (TrainType)0)
					{
						// For train type 0 the composition simply takes the highest setting of any
						// vehicle.
						result = _fahrzeuge.Select(f => f.HighestBrakeSetting).Max();
					}
					else
					{
						BrakeSetting hbs = _fahrzeuge.Select(f => f.HighestBrakeSetting).Max();
						int nAuftr = _fahrzeuge.Where(f => f.HighestBrakeSetting == hbs).Count();
						// Integer division sets the threshold. With 7 vehicles it is 2, so a
						// single vehicle holding the top setting lowers the result by one step,
						// while two keep it. With fewer than 3 vehicles the threshold is 0, so the
						// result is never lowered.
						if (nAuftr < _fahrzeuge.Count / 3)
						{
							hbs--;
						}
						result = hbs;
					}
				}
				else
				{
					result = BrakeSetting.Unknown;
				}
			}
			catch (Exception)
			{
				// Any exception during the calculation yields Unknown rather than propagating to
				// the property getter.
				result = BrakeSetting.Unknown;
			}

			return result;
		}

	}
}
