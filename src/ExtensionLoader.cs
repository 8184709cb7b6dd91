using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using torneTec.SystemDesk.Core.Exceptions;

namespace torneTec.SystemDesk.Core {
  /// <summary>
  /// The extension loader is able to easily load extensions, which are annotated with metadata, from plug-in folders.
  /// </summary>
  public static class ExtensionLoader {
    /// <summary>
    /// Loads the assemblies from the plug-in directory and satisfies the imports of the given part
    /// </summary>
    /// <param name="part"></param>
    /// <param name="glob"></param>
    /// <param name="assembly"></param>
    public static void LoadExtensions(object part, string glob = "", Assembly assembly = null) {
      // A single glob, including the default empty string, becomes a one-element list. An empty
      // glob still loads the plain Bin folder.
      LoadExtensions(part, new List<string> { glob }, assembly);
    }

    /// <summary>
    /// Loads the assemblies from the plug-in directory and satisfies the imports of the given part
    /// </summary>
    /// <param name="part"></param>
    /// <param name="globList"></param>
    /// <param name="assembly"></param>
    public static void LoadExtensions(object part, List<string> globList = null, Assembly assembly = null) {
      //load from relative directories
      List<FilterDirPair> filterDirPairList = new List<FilterDirPair>();
      // A null list means no directory catalogs, so only the optional assembly is searched.
      if (globList != null) {
        globList.ForEach(g => { filterDirPairList.Add(GetFilterDirPair(g)); });
      }

      LoadExtensions(part, filterDirPairList, assembly);
    }

    private static void LoadExtensions(object part, List<FilterDirPair> relativeDirectories,
        Assembly assembly = null) {
      AggregateCatalog catalog = LoadCatalog(relativeDirectories, assembly);
      CompositionContainer container = new CompositionContainer(catalog);
      try {
        // Imports are satisfied once, without recomposition. A composition failure is rethrown
        // wrapped in CompositionImportException.
        container.SatisfyImportsOnce(part);
      }
      catch (CompositionException ce) {
        throw new CompositionImportException(Core.Properties.Resources.ErrorWhileSatisfyingImports, ce);
      }
    }

    /// <summary>
    /// Loads the assemblies from the plug-in directory and looks for the given type and metadata
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="M"></typeparam>
    /// <param name="glob"></param>
    /// <param name="assembly"></param>
    /// <returns></returns>
    public static IEnumerable<Lazy<T, M>> LoadExtensions<T, M>(string glob = "", Assembly assembly = null) {
      return LoadExtensions<T, M>(new List<string> { glob }, assembly);
    }

    /// <summary>
    /// Loads the assemblies from the plug-in directory and looks for the given type and metadata
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="M"></typeparam>
    /// <param name="globList"></param>
    /// <param name="assembly"></param>
    /// <returns></returns>
    public static IEnumerable<Lazy<T, M>> LoadExtensions<T, M>(List<string> globList = null, Assembly assembly = null) {
      //load from relative directories
      List<FilterDirPair> filterDirPairList = new List<FilterDirPair>();
      if (globList != null) {
        globList.ForEach(g => { filterDirPairList.Add(GetFilterDirPair(g)); });
      }

      return LoadExtensions<T, M>(filterDirPairList, assembly);
    }

    //internal version

    private static IEnumerable<Lazy<T, M>> LoadExtensions<T, M>(List<FilterDirPair> relativeDirectories,
        Assembly assembly = null) {
      AggregateCatalog catalog = LoadCatalog(relativeDirectories, assembly);
      CompositionContainer container = new CompositionContainer(catalog);
      try {
        // ToList forces export discovery inside the try, so composition errors surface here and
        // not later during enumeration by the caller.
        return container.GetExports<T, M>().ToList<Lazy<T, M>>();
      }
      catch (CompositionException ce) {
        throw new CompositionImportException(Core.Properties.Resources.ErrorWhileSatisfyingImports, ce);
      }
    }

    /// <summary>
    /// Loads the assemblies from the plug-in directory and looks for the given type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="glob"></param>
    /// <param name="assembly"></param>
    public static IEnumerable<Lazy<T>> LoadExtensions<T>(string glob = "", Assembly assembly = null) {
      return LoadExtensions<T>(new List<string> { glob }, assembly);
    }

    /// <summary>
    /// Loads the assemblies from the plug-in directory and looks for the given type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="globList"></param>
    /// <param name="assembly"></param>
    public static IEnumerable<Lazy<T>> LoadExtensions<T>(List<string> globList = null, Assembly assembly = null) {
      //load from relative directories
      List<FilterDirPair> filterDirPairList = new List<FilterDirPair>();
      if (globList != null) {
        globList.ForEach(g => { filterDirPairList.Add(GetFilterDirPair(g)); });
      }

      return LoadExtensions<T>(filterDirPairList, assembly);
    }

    private static IEnumerable<Lazy<T>> LoadExtensions<T>(List<FilterDirPair> relativeDirectories,
        Assembly assembly = null) {
      AggregateCatalog catalog = LoadCatalog(relativeDirectories, assembly);
      CompositionContainer container = new CompositionContainer(catalog);
      try {
        return container.GetExports<T>().ToList<Lazy<T>>();
      }
      catch (CompositionException ce) {
        throw new CompositionImportException(Core.Properties.Resources.ErrorWhileSatisfyingImports, ce);
      }
    }

    /// <summary>
    /// Loads the assemblies from the plug-in directory and looks for the given type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="M"></typeparam>
    /// <param name="glob"></param>
    /// <param name="assembly"></param>
    public static IEnumerable<KeyValuePair<T, M>> LoadExtensionValues<T, M>(string glob = "", Assembly assembly = null) {
      //load from relative directories
      FilterDirPair filterDirPair = GetFilterDirPair(glob);

      return LoadExtensionValues<T, M>(new List<FilterDirPair> { filterDirPair }, assembly);
    }

    /// <summary>
    /// Loads the assemblies from the plug-in directory and looks for the given type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="M"></typeparam>
    /// <param name="globList"></param>
    /// <param name="assembly"></param>
    public static IEnumerable<KeyValuePair<T, M>> LoadExtensionValues<T, M>(List<string> globList, Assembly assembly = null) {
      List<FilterDirPair> filterDirPairList = new List<FilterDirPair>();
      if (globList != null) {
        // Unlike the other list overloads, null entries are skipped here. Elsewhere a null glob
        // would throw in GetFilterDirPair.
        globList.Where(s => s != null).ToList().ForEach(g => { filterDirPairList.Add(GetFilterDirPair(g)); });
      }

      return LoadExtensionValues<T, M>(filterDirPairList, assembly);
    }

    private static IEnumerable<KeyValuePair<T, M>> LoadExtensionValues<T, M>(List<FilterDirPair> relativeDirectories,
        Assembly assembly = null) {
      AggregateCatalog catalog = LoadCatalog(relativeDirectories, assembly);
      CompositionContainer container = new CompositionContainer(catalog);

      try {
        List<KeyValuePair<T, M>> list = new List<KeyValuePair<T, M>>();
        List<Lazy<T, M>> exports = container.GetExports<T, M>().ToList<Lazy<T, M>>();
        foreach (Lazy<T, M> instance in exports) {
          //to avoid singleton problems we create a new instance and leave the other one to the GC
          list.Add(new KeyValuePair<T, M>((T)System.Activator.CreateInstance(instance.Value.GetType()), instance.Metadata));
        }

        return list;
      }
      catch (CompositionException ce) {
        throw new CompositionImportException(Core.Properties.Resources.ErrorWhileSatisfyingImports, ce);
      }
      finally {
        // The values are fresh instances, so the container and its catalog are no longer needed.
        container.Dispose();
        catalog.Dispose();
      }
    }

    private static AggregateCatalog LoadCatalog(List<FilterDirPair> relativeDirectories, Assembly assembly) {
      AggregateCatalog catalog = null;
      try {
        List<ComposablePartCatalog> additionalCatalogs = new List<ComposablePartCatalog>();
        if (assembly != null) {
          additionalCatalogs.Add(new AssemblyCatalog(assembly));
        }

        // All plug-in directories are resolved relative to <ApplicationRoot>\Bin.
        string binPath = Path.Combine(EnvironmentManager.ApplicationRoot, "Bin");

        //load from relative directories
        IEnumerable<DirectoryCatalog> directoryCatalogs = relativeDirectories.Select(fd => {
          if (fd.Filter != null) {
            return new DirectoryCatalog(Path.Combine(binPath, fd.Dir ?? "."), fd.Filter);
          }
          else {
            return new DirectoryCatalog(Path.Combine(binPath, fd.Dir ?? "."));
          }
        });

        // Union removes duplicate catalog references, but two catalogs over the same folder are
        // distinct objects and both stay.
        catalog = new AggregateCatalog(directoryCatalogs.Union<ComposablePartCatalog>(additionalCatalogs));
      }
      catch (DirectoryNotFoundException dnfe) {
        throw new CatalogCreationException(SystemDesk.Core.Properties.Resources.CouldNotCreateCatalog, dnfe);
      }
      return catalog;
    }

    private static FilterDirPair GetFilterDirPair(string glob = ".") {
      string filter = string.Empty;
      string dir;

      //-1 = no separator found
      int index = glob.LastIndexOf(Path.DirectorySeparatorChar);
      string pathEnd;
      if (index < 0) {
        pathEnd = glob;
        // With no separator, index 0 makes Substring(0, index) return "", so the directory becomes
        // "" and the path is Bin itself.
        index = 0;
      }
      else if (glob.Length > index + 1) {
        pathEnd = glob.Substring(index + 1);
      }
      else {
        pathEnd = "";
      }

      //differentiate between directory and filter (glob)
      if (pathEnd.Length > 0) {
        // A wildcard in the last segment marks it as a file filter. For example, "Plugins\*.dll"
        // gives dir "Plugins" and filter "*.dll".
        if (pathEnd.Contains('?') || pathEnd.Contains('*')) {
          filter = pathEnd;
          dir = glob.Substring(0, index); //snip the filter (glob)
        }
        else {
          //be on the save side - check if we received a directory instead of a filter (glob)
          string check = Path.Combine(EnvironmentManager.ApplicationRoot, "Bin", glob);
          // A glob that names an existing folder under Bin, with all its segments, is taken as
          // the directory.
          if (Directory.Exists(check)) {
            dir = glob;
          }
          else {
            //this is a filter (glob)
            dir = glob.Substring(0, index); //snip the filter (glob)
            filter = pathEnd;
          }
        }
      }
      else {
        // A trailing separator or empty input means the whole glob is a directory with an empty
        // filter, which then becomes "*".
        dir = glob;
      }

      // The filter is never null when returned, so LoadCatalog always takes the filtered
      // DirectoryCatalog branch.
      filter = filter.Trim('\\');
      //The directory catalog doesn't support directories as filter (glob) anymore. Therefore we add the missing '*'
      filter += ((filter.EndsWith(".dll") || filter.EndsWith("*")) ? string.Empty : "*");

      FilterDirPair fdPair = new FilterDirPair(filter, dir.Trim('\\'));
      return fdPair;
    }

    private class FilterDirPair {
      public string Filter { get; private set; }
      public string Dir { get; private set; }

      public FilterDirPair(string filter = "", string dir = ".") {
        Filter = filter;
        Dir = dir;
      }
    }
  }
}
