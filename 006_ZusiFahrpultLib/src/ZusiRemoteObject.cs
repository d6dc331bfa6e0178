/*
 * Base for observable objects filled from Zusi data. The internal constructor flattens the
 * children of the given items into _receivedData, and each subclass's Update reads a source's
 * _receivedData into its own properties.
 */
using System.Reflection;

using Solnetro;

namespace ZusiFahrpultLib
{
	[Serializable]
	public abstract class ZusiRemoteObject : ObservableObject, IUpdateable
	{
		/// <summary>
		/// The instance of <see cref="Fahrzeug"/> is storing data received from Zusi.
		/// </summary>
		protected readonly List<ZusiRemote.IZusiRemoteControlItem> _receivedData = new();

		internal ZusiRemoteObject()
		{
		}

		internal ZusiRemoteObject(IEnumerable<ZusiRemote.IZusiRemoteControlItem> items)
        {
			foreach (var i in items)
			{
				_receivedData.AddRange(i.Children);
			}
		}

		/// <summary>
		/// Needs T to have a public parameterless constructor and a non-public constructor taking
		/// the node; otherwise Activator throws. The data-holding instance only acts as the Update
		/// source for the returned instance.
		/// </summary>
		protected static T CreateFromSource<T>(ZusiRemote.ZusiRemoteControlNode n) where T : IUpdateable
		{
			var result = (T)Activator.CreateInstance(typeof(T))!;
			var source = (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { n }, null)!;
			result.Update(source);

			return result;
		}

		public abstract void Update(IUpdateable source);
	}
}
