using torneTec.SystemDesk.Core.Properties;

namespace torneTec.SystemDesk.Core {
  /// <summary>
  /// Information about the core library.
  /// </summary>
  public static class CoreLibrary {

    /// <summary>
    /// The name of the subsytem.
    /// </summary>
    public const string ModuleName = "Core";

    /// <summary>
    /// The technical number for the core library.
    /// </summary>
    /// <remarks> It has to be unique. </remarks>
    public const int MainModuleNumber = 100;

    /// <summary>
    /// The technical number for the submodule "Core".
    /// </summary>
    /// <remarks> It has to be unique. </remarks>
    public const int SubModuleNumber = 100;

    /// <summary>
    /// The help context id of the message browser, shown by its help button and the F1 key.
    /// </summary>
    internal const int MessageBrowserContextId = 10;

    /// <summary>
    /// Creates a help context in the module "Core".
    /// </summary>
    /// <param name="contextId"></param>
    /// <returns>The help context.</returns>
    public static IHelpContext CreateHelpContext(int contextId) {
      // The help context is keyed by main module 100 and submodule 100 plus the caller's id. For
      // example, contextId 10 gives the triple (100, 100, 10).
      return HelpManager.CreateHelpContext(MainModuleNumber, SubModuleNumber, contextId);
    }
  }
}
