/*
 * Resolves assemblies the runtime cannot find on its own, for both normal and reflection-only
 * loading in the current AppDomain. The constructor subscribes both handlers and Dispose
 * unsubscribes them, so an instance acts only between the two calls. Each handler first looks for
 * an already loaded matching assembly, then repeats that look under a static lock, then tries
 * files. The normal path tries the matching master assembly's code base first; both paths then
 * probe SearchDirectories and end with a load by full name. A per-path list of names in progress
 * makes a nested request for the same name return null instead of recursing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using BriviNex.BaseLib.Presentation.Design.Utilities;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Assembly resolver for the current AppDomain.
    /// </summary>
    internal class AppDomainAssemblyResolver : IDisposable
    {
        /// <summary>
        /// Static, so every instance in the AppDomain shares it; it serializes the second lookup
        /// and all file loads of both handlers across threads.
        /// </summary>
        [NotNull]
        private static readonly object DomainLock = new object();

        /// <summary>
        /// Set by the first Dispose so that later calls do nothing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Together with the next flag, records which event is subscribed so Dispose removes each
        /// handler at most once.
        /// </summary>
        private bool _assemblyResolveHooked;
        private bool _reflectionOnlyAssemblyResolveHooked;

        /// <summary>
        /// Null with the parameterless constructor, in which case the normal handler skips the
        /// master lookup; the reflection-only handler never reads it.
        /// </summary>
        [CanBeNull]
        private readonly AssemblyName[] _masterAssemblies;

        /// <summary>
        /// Names the normal handler is currently resolving. The final Assembly.Load can raise
        /// AssemblyResolve again for the same name; that nested call finds the name here and
        /// returns null, which ends the recursion.
        /// </summary>
        [NotNull]
        private readonly List<string> _namesInResolveProcess = new List<string>();

        /// <summary>
        /// Same role as the list above for reflection-only requests, kept separate so a
        /// reflection-only request does not block a normal one for the same name.
        /// </summary>
        [NotNull]
        private readonly List<string> _namesInReflectionOnlyResolveProcess = new List<string>();

        /// <summary>
        /// Directories containing already resolved and compatible constituent assemblies.
        /// </summary>
        [CanBeNull]
        public IEnumerable<string> SearchDirectories { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="AppDomainAssemblyResolver"/> class.
        /// </summary>
        public AppDomainAssemblyResolver()
        {
            // Subscribing in the constructor makes the resolver active as soon as it exists; each
            // flag is set right after its subscription for Dispose to read.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            _assemblyResolveHooked = true;
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += CurrentDomain_ReflectionOnlyAssemblyResolve;
            _reflectionOnlyAssemblyResolveHooked = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppDomainAssemblyResolver"/> class.
        /// </summary>
        /// <param name="masterAssemblies">Master assemblies.</param>
        public AppDomainAssemblyResolver([NotNull] IEnumerable<AssemblyName> masterAssemblies)
            : this()
        {
            // Runs after this() has hooked both events; ToArray takes one snapshot of the
            // sequence.
            _masterAssemblies = masterAssemblies.ToArray();
        }

        [CanBeNull]
        private Assembly CurrentDomain_ReflectionOnlyAssemblyResolve([NotNull] object sender, [NotNull] ResolveEventArgs args)
        {

            // Checked before the try so that this early return does not reach the finally block
            // and remove the outer call's marker for the same name.
            if (_namesInReflectionOnlyResolveProcess.Contains(args.Name))
                return null;

            try
            {
                _namesInReflectionOnlyResolveProcess.Add(args.Name);

                // Unlike the normal handler, a sender that is not an AppDomain stops resolution
                // here.
                if (!(sender is AppDomain appDomain))
                    return null;

                if (string.IsNullOrEmpty(args.Name))
                    return null;

                // NOTE: We do not do the initial attempts for the default behavior - if it fails,
                // it will not manage later either.

                // Initial attempt - without locking
                Assembly result = appDomain.ReflectionOnlyGetAssemblies()
                    ?.FirstOrDefault(asm => AssemblyUtilitiesR.IsSuitableAssembly(asm?.FullName, args.Name));
                // The unlocked scan returns quickly when the assembly is already loaded; the scan
                // is repeated under DomainLock because another thread may load it between the two.
                if (result != null)
                    return result;

                // Now, do the same with locking
                lock (DomainLock)
                {
                    // Try to get the assembly from the current application domain (make sure we load only elements of our own)
                    result = appDomain.ReflectionOnlyGetAssemblies()
                        ?.FirstOrDefault(asm => AssemblyUtilitiesR.IsSuitableAssembly(asm?.FullName, args.Name));
                    if (result != null)
                        return result;

                    if (SearchDirectories != null)
                    {
                        foreach (string searchDirectory in SearchDirectories)
                        {
                            if (searchDirectory == null)
                                continue;
                            var assemblyName = new AssemblyName(args.Name);
                            string fileName = Path.Combine(searchDirectory, assemblyName.Name + ".dll");
                            if (File.Exists(fileName))
                            {
                                // Might throw an exception - intentionally not caught
                                return Assembly.ReflectionOnlyLoadFrom(fileName);
                            }
                            fileName = Path.Combine(Path.Combine(searchDirectory, "Design"), assemblyName.Name + ".dll");
                            if (File.Exists(fileName))
                            {
                                // Might throw an exception - intentionally not caught
                                return Assembly.ReflectionOnlyLoadFrom(fileName);
                            }
                        }
                    }

                    // Ultima ratio!
                    return Assembly.ReflectionOnlyLoad(args.Name);
                }
            }
            catch (FileNotFoundException)
            {
                // Only missing-file and file-load failures become null here; other exceptions from
                // the loads propagate out of the handler.
                return null;
            }
            catch (FileLoadException)
            {
                return null;
            }
            finally
            {
                // Runs on every exit, including the early returns inside the try, so a later
                // independent request for this name is resolved again.
                if (_namesInReflectionOnlyResolveProcess.Contains(args.Name))
                    _namesInReflectionOnlyResolveProcess.Remove(args.Name);
            }
        }

        [CanBeNull]
        private Assembly CurrentDomain_AssemblyResolve([NotNull] object sender, [NotNull] ResolveEventArgs args)
        {
            // A nested request for a name already in progress gets null, letting the runtime
            // report the load failure for that request.
            if (_namesInResolveProcess.Contains(args.Name))
                return null;

            try
            {
                _namesInResolveProcess.Add(args.Name);

                if (string.IsNullOrEmpty(args.Name))
                    return null;

                // NOTE: We do not do the initial attempts for the default behavior - if it fails,
                // it will not manage later either.

                var appDomain = sender as AppDomain;

                // Initial attempt - without locking
                Assembly result = appDomain?.GetAssemblies().FirstOrDefault(assembly => AssemblyUtilitiesR.IsSuitableAssembly(assembly?.FullName, args.Name));
                // When the sender is not an AppDomain, appDomain is null and both scans yield
                // null, so resolution moves straight on to the master and directory probes.
                if (result != null)
                    return result;

                // Now, do the same with locking
                lock (DomainLock)
                {
                    // Try to get the assembly from the current application domain (make sure we load only elements of our own)
                    result = appDomain?.GetAssemblies().FirstOrDefault(assembly => AssemblyUtilitiesR.IsSuitableAssembly(assembly?.FullName, args.Name));
                    if (result != null)
                        return result;

                    if (_masterAssemblies != null)
                    {
                        // Takes the code base of the first master assembly that IsSuitableAssembly
                        // accepts for the requested name and converts that file URL to a path; the
                        // path is used only if it is non-null and the file exists.
                        string filePath = FileUrlUtilities.ConvertFileUrlToFileName(_masterAssemblies.FirstOrDefault(masterAssemblyName => AssemblyUtilitiesR.IsSuitableAssembly(masterAssemblyName?.FullName, args.Name))?.CodeBase);
                        if ((filePath != null) && (File.Exists(filePath)))
                        {
                            try
                            {
                                // Uses LoadFrom, whereas the directory probes use LoadFile; any
                                // failure is swallowed so the directory probes still run.
                                result = Assembly.LoadFrom(filePath);
                                if (result != null)
                                    return result;
                            }
                            catch
                            {
                                // Continue carefully below.
                            }
                        }
                    }

                    // Same probe order as the reflection-only handler, but each failed load is
                    // swallowed and probing continues with the next candidate file.
                    if (SearchDirectories != null)
                    {
                        foreach (string searchDirectory in SearchDirectories)
                        {
                            if (searchDirectory == null)
                                continue;
                            var assemblyName = new AssemblyName(args.Name);
                            string fileName = Path.Combine(searchDirectory, assemblyName.Name + ".dll");
                            if (File.Exists(fileName))
                            {
                                try
                                {
                                    result = Assembly.LoadFile(fileName);
                                    if (result != null)
                                        return result;
                                }
                                catch
                                {
                                    // Continue carefully below.
                                }
                            }
                            fileName = Path.Combine(Path.Combine(searchDirectory, "Design"), assemblyName.Name + ".dll");
                            if (File.Exists(fileName))
                            {
                                try
                                {
                                    result = Assembly.LoadFile(fileName);
                                    if (result != null)
                                        return result;
                                }
                                catch
                                {
                                    // Continue carefully below.
                                }
                            }
                        }
                    }

                    // Ultima ratio!
                    return Assembly.Load(args.Name);
                }
            }
            catch (FileNotFoundException)
            {
                return null;
            }
            catch (FileLoadException)
            {
                return null;
            }
            finally
            {
                if (_namesInResolveProcess.Contains(args.Name))
                    _namesInResolveProcess.Remove(args.Name);
            }
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first call unsubscribes anything, and each handler is removed only if its
            // flag shows it is still hooked.
            if (!_disposed)
            {
                if (_assemblyResolveHooked)
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
                    _assemblyResolveHooked = false;
                }

                if (_reflectionOnlyAssemblyResolveHooked)
                {
                    AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= CurrentDomain_ReflectionOnlyAssemblyResolve;
                    _reflectionOnlyAssemblyResolveHooked = false;
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // No finalizer is declared, so both handlers stay subscribed, and the AppDomain events
            // keep this instance reachable, until Dispose is called.
            Dispose(true);
        }


        [UsedImplicitly]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Class Invariants")]
        private static void ClassInvariant()
        {
        }
    }
}
