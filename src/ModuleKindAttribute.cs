using System;

namespace torneTec.SystemDesk.Core {
  /// <summary>
  /// Base attribute for all module attributes.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public abstract class ModuleKindAttribute : Attribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    protected ModuleKindAttribute() {
    }
  }

  /// <summary>
  /// Attribute for basic SW plug-in.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class BasicSWPluginAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public BasicSWPluginAttribute() {
    }
  }

  /// <summary>
  /// Attribute for Offline Simulation plug-ins.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class OffSimPluginAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public OffSimPluginAttribute() {
    }
  }

  /// <summary>
  /// Attribute for import/export plug-ins.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class ImportExportPluginAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public ImportExportPluginAttribute() {
    }
  }

  /// <summary>
  /// Attribute for simulation target SW.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class SimulationTargetSWAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public SimulationTargetSWAttribute() {
    }
  }

  /// <summary>
  /// Attribute for SystemDesk tools.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class SDToolAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public SDToolAttribute() {
    }
  }

  /// <summary>
  /// Attribute for domain tree node classes.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class DomainTreeNodesAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DomainTreeNodesAttribute() {
    }
  }

  /// <summary>
  /// Attribute for domain wrapper classes.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class DomainWrappersAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DomainWrappersAttribute() {
    }
  }

  /// <summary>
  /// Attribute for domain forms.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class DomainFormsAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DomainFormsAttribute() {
    }
  }

  /// <summary>
  /// Attribute for domain core.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class DomainCoreAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DomainCoreAttribute() {
    }
  }

  /// <summary>
  /// Attribute for common component.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class CommonComponentAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public CommonComponentAttribute() {
    }
  }

  /// <summary>
  /// Attribute for common library.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class CommonLibraryAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public CommonLibraryAttribute() {
    }
  }

  /// <summary>
  /// Attribute for SystemDesk sublibrary.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class SDSubLibraryAttribute : ModuleKindAttribute {

    /// <summary>
    /// Constructor.
    /// </summary>
    public SDSubLibraryAttribute() {
    }
  }

  /// <summary>
  /// Attribute for SystemDesk library.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class SDLibraryAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public SDLibraryAttribute() {
    }

  }

  /// <summary>
  /// Attribute for Offline Simulation sublibrary.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class OffSimSubLibraryAttribute : ModuleKindAttribute {

    /// <summary>
    /// Constructor.
    /// </summary>
    public OffSimSubLibraryAttribute() {
    }
  }

  /// <summary>
  /// Attribute for Offline Simulation library.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class OffSimLibraryAttribute : ModuleKindAttribute {

    /// <summary>
    /// Constructor.
    /// </summary>
    public OffSimLibraryAttribute() {
    }

  }

  /// <summary>
  /// Attribute for undefined kind of module.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class UndefinedAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public UndefinedAttribute() {
    }
  }

  /// <summary>
  /// Attribute for SystemDesk component.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class SDComponentAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public SDComponentAttribute() {
    }
  }

  /// <summary>
  /// Attribute for SystemDesk system component.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class SDSystemComponentAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public SDSystemComponentAttribute() {
    }
  }

  /// <summary>
  /// Attribute for SystemDesk application.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class SDApplicationAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public SDApplicationAttribute() {
    }
  }

  /// <summary>
  /// Attribute for Offline Simulation component.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class OffSimComponentAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public OffSimComponentAttribute() {
    }
  }

  /// <summary>
  /// Attribute for Offline Simulation system component.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
  public sealed class OffSimSystemComponentAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public OffSimSystemComponentAttribute() {
    }
  }

  /// <summary>
  /// Attribute for Offline Simulation application.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class OffSimApplicationAttribute : ModuleKindAttribute {
    /// <summary>
    /// Constructor.
    /// </summary>
    public OffSimApplicationAttribute() {
    }
  }
}
