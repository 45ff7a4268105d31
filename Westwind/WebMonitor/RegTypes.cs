using System.ServiceProcess;

namespace Westwind.WebMonitor
{
  /// <summary>
  /// Summary description for RegTypes.
  /// </summary>
  public enum RegTypes
  {
    /// <summary>
    /// Explicit values are fixed, so stored or compared numbers stay valid if members are
    /// reordered.
    /// </summary>
    Basic = 0,
    Service = 1,
  }
}
