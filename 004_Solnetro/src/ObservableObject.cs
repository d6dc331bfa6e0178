using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Solnetro
{
  /// <summary>
  /// Base of objects that report changes of their properties.
  /// </summary>
  [Serializable]
  public abstract class ObservableObject : INotifyPropertyChanged
  {
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises PropertyChanged for the calling property, or for the one named.
    /// </summary>
    protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Raises PropertyChanged for each property named.
    /// </summary>
    protected void RaisePropertyChanged(params string[] propertyNames)
    {
      foreach (var propertyName in propertyNames)
      {
        RaisePropertyChanged(propertyName);
      }
    }
  }
}
