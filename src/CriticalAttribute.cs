using System;

namespace torneTec.SystemDesk.Core {
  /// <summary>
  /// Attribute for indicating, that objects of a class cann not be taken down without penalty as long as they are used
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CriticalAttribute : Attribute {
    /// <summary>
    /// Constructor for the crititcal attribute
    /// </summary>
    public CriticalAttribute() {
    }
  }
}
