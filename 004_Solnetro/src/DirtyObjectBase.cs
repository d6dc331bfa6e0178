using System;

namespace Solnetro
{
  /// <summary>
  /// An observable object that knows whether it has been changed.
  /// </summary>
  [Serializable]
  public abstract class DirtyObjectBase : ObservableObject
  {
    public bool IsDirty { get; protected set; }
  }
}
