/*
 * Finds toolbox-capable types in the assemblies of registered assembly folders and exposes them as
 * a lazily built, cached sequence of ToolboxItem objects. Directories come from the 32-bit
 * registry view. Each DLL is first loaded reflection-only and screened by the injected filter at
 * assembly and type level, then swapped for an executable load where possible so attributes can be
 * read. Items are built once under a lock into a dictionary keyed by type and assembly name.
 * Failures on a single file or type are swallowed, so a bad assembly drops only its own items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using Microsoft.Win32;
using BriviNex.BaseLib.Presentation.Design.Utilities;
using BriviNex.BaseLib.Reflection.Extensions;
using BriviNex.BaseLib.Win32.Extensions;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Provides a collection of toolbox item types.
    /// </summary>
    internal class ToolboxItemSource : IEnumerable<ToolboxItem>
    {
        /// <summary>
        /// Cache keyed by type full name plus assembly full name; null means it is not built yet or
        /// was dropped for a refresh.
        /// </summary>
        [CanBeNull]
        private Dictionary<string, ToolboxItem> _toolboxItems;

        [NotNull]
        private readonly IToolboxItemFilter _toolboxItemFilter;

        [NotNull]
        private readonly object _toolboxItemsLock = new object();

        public ToolboxItemSource([NotNull] IToolboxItemFilter toolboxItemFilter)
        {
            this._toolboxItemFilter = toolboxItemFilter;
        }

        /// <summary>
        /// Builds the cache on first use and returns a copy of its values, so callers enumerate
        /// without holding the lock.
        /// </summary>
        [NotNull]
        private ToolboxItem[] GetToolboxItems(bool refresh)
        {
            lock (this._toolboxItemsLock)
            {
                if (refresh)
                {
                    this._toolboxItems = null;
                }

                if (this._toolboxItems == null)
                {
                    this._toolboxItems = new Dictionary<string, ToolboxItem>();

                    // Since we want to load anything that might be a toolbox item, we will search in all available directories
                    var directories = GetToolboxDirectories();

                    // Handle dependencies
                    using (var resolver = new AppDomainAssemblyResolver())
                    {
                        foreach (var directory in directories)
                        {
                            // Registry entries can name folders that no longer exist; those are
                            // skipped without error.
                            if (directory != null && Directory.Exists(directory))
                            {
                                // The resolver's search list is replaced, not extended, for each
                                // directory scanned.
                                resolver.SearchDirectories = new[] { directory };

                                foreach (var assemblyLocation in Directory.GetFiles(directory, "*.dll"))
                                {
                                    try
                                    {
                                        if (string.IsNullOrEmpty(assemblyLocation))
                                            continue;
                                        if (!File.Exists(assemblyLocation))
                                            continue;

                                        Assembly assembly;
                                        // Screening on the reflection-only load: assemblies the
                                        // filter rejects, or with no suitable exported type, are
                                        // skipped before any executable load.
                                        if (!this.HasAnyToolboxItemTypes(assemblyLocation, out assembly))
                                            continue;
                                        if (assembly == null)
                                            continue;
                                        // An executable load lets AddToolboxItems read ToolboxItem
                                        // and Category attributes; when the lookup returns null
                                        // the reflection-only assembly is kept, and its types get
                                        // plain items with no category.
                                        if (assembly.ReflectionOnly)
                                            assembly = AssemblyUtilitiesR.GetAssemblyLoadedFrom(assemblyLocation, assembly.FullName) ?? assembly;
                                        // The type filter runs again on the assembly actually
                                        // used, which may differ from the screened reflection-only
                                        // one.
                                        var types = assembly.GetExportedTypes().Where(type => type != null).Where(this.IsToolboxItemType);

                                        AddToolboxItems(this._toolboxItems, types, assemblyLocation);
                                    }
                                    catch
                                    {
                                        // ignored
                                    }
                                }
                            }
                        }
                    }
                }

                return this._toolboxItems.Values.ToArray();
            }
        }

        /// <summary>
        /// Reads each subkey of AssemblyFoldersEx under HKLM in the 32-bit view and collects the
        /// value read with a null name when it is non-empty. A missing key yields an empty list;
        /// duplicate folders are kept and are later collapsed by the cache key.
        /// </summary>
        [NotNull]
        public static IEnumerable<string> GetToolboxDirectories()
        {
            var result = new List<string>();

            using (var hklmKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                using (var af4xKey = hklmKey.OpenSubKey(@"SOFTWARE\Microsoft\.NETFramework\v4.5.50709\AssemblyFoldersEx"))
                {
                    if (af4xKey != null)
                    {
                        foreach (var subKeyName in af4xKey.GetSubKeyNames())
                        {
                            if (subKeyName != null)
                            {
                                using (var subKey = af4xKey.OpenSubKey(subKeyName))
                                {
                                    var value = subKey?.GetValueAsString(null);
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        result.Add(value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Interfaces are rejected before the filter is asked, and an exception from the filter
        /// counts as not suitable.
        /// </summary>
        private bool IsToolboxItemType([NotNull] Type type)
        {
            try
            {
                // No interfaces
                if (type.IsInterface)
                    return false;

                return this._toolboxItemFilter.IsSuitable(type);
            }
            catch
            {
                // ignored
            }
            return false;
        }

        /// <summary>
        /// With a non-null fullName an assembly already loaded reflection-only is reused, matched
        /// case-insensitively; HasAnyToolboxItemTypes passes null, so it goes straight to
        /// ReflectionOnlyLoadFrom. Any load error yields null.
        /// </summary>
        [CanBeNull]
        private static Assembly GetReflectionOnlyAssemblyLoadedFrom([NotNull] string assemblyLocation, [CanBeNull] string fullName)
        {
            try
            {
                // An assembly with this name may have already been loaded
                var result = fullName != null
                    ? AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies()?.FirstOrDefault(asm => string.Equals(asm?.FullName, fullName, StringComparison.OrdinalIgnoreCase))
                    : null;

                if (result != null)
                    return result;

                // In reality, that does not seem to be helpful. Reflection only loaded assemblies never get
                // back to some "executable" condition. (Although strange, the loading still seems to work.)
                return Assembly.ReflectionOnlyLoadFrom(assemblyLocation);
            }
            catch
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// The out assembly is set whenever the load succeeded, even when a filter rejects it and
        /// the method returns false.
        /// </summary>
        private bool HasAnyToolboxItemTypes([NotNull] string assemblyLocation, [CanBeNull] out Assembly assembly)
        {
            assembly = null;

            try
            {
                assembly = GetReflectionOnlyAssemblyLoadedFrom(assemblyLocation, null);
                if (assembly == null)
                    return false;
                if (!this._toolboxItemFilter.IsSuitable(assembly))
                    return false;

                // Any stops at the first suitable type; the full type scan happens in the caller.
                return assembly.GetExportedTypes().Where(type => type != null).Any(this.IsToolboxItemType);
            }
            catch
            {
                // ignored
            }
            return false;
        }

        /// <summary>
        /// Creates one item per type: an attribute-defined ToolboxItem subclass when the type is
        /// executable, otherwise a plain ToolboxItem, then stores category, namespace and source
        /// path in its Properties. Each type has its own try, so one failure does not drop the
        /// rest.
        /// </summary>
        private static void AddToolboxItems([NotNull] IDictionary<string, ToolboxItem> toolboxItems, [NotNull] IEnumerable<Type> types, [CanBeNull] string assemblyLocation)
        {
            foreach (var type in types)
            {
                // Just to be sure that we just don't loose any accessible toolbox items due to an exception
                try
                {
                    if (type == null)
                        continue;

                    ToolboxItem toolboxItem = null;
                    var isReflectionOnly = type.Assembly.ReflectionOnly;

                    // If the type is not reflection only, it might still work to try to create tool box item with a tool box item attribute
                    if (!isReflectionOnly)
                    {
                        try
                        {
                            var toolboxItemAttribute = type.SelectSingleCustomAttribute<ToolboxItemAttribute>(false);
                            if (toolboxItemAttribute != null)
                            {
                                toolboxItem = ToolboxItemUtilities.CreateToolboxItem(toolboxItemAttribute, type);
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }

                    if (toolboxItem == null)
                        toolboxItem = new ToolboxItem(type);

                    if (!isReflectionOnly)
                    {
                        var category = type.SelectSingleCustomAttribute<CategoryAttribute>()?.Category;
                        if (category != null)
                            toolboxItem.SetCategory(category);
                    }

                    toolboxItem.SetItemTypeNamespace(type.Namespace);
                    if (assemblyLocation != null)
                        toolboxItem.SetItemTypeOriginalAssemblyLocation(assemblyLocation);

                    var key = type.FullName + "#" + type.Assembly.FullName;
                    if (!toolboxItems.ContainsKey(key))
                        toolboxItems.Add(key, toolboxItem);
                }
                catch
                {
                    // ignored
                }
            }
        }


        [UsedImplicitly]
        private void ObjectInvariant()
        {
        }

        /// <inheritdoc/>
        public IEnumerator<ToolboxItem> GetEnumerator()
        {
            // Never forces a refresh, and enumerates a copy, so a later rebuild of the cache does
            // not disturb an enumeration in progress.
            return this.GetToolboxItems(false).ToList().GetEnumerator();
        }

        /// <inheritdoc/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
