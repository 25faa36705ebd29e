using System;

namespace Draravo.LiMA_NG.Common
{
  /// <summary>
  /// Event args extended with an additional parameter of arbitrary base type
  /// </summary>
  public class LNGExtendedEventArgs : EventArgs
  {
    /// <summary>
    /// Set only by the constructor; null is accepted without any check.
    /// </summary>
    public object Data { get; private set; }

    public LNGExtendedEventArgs(object data)
    {
      Data = data;
    }
  }
}
