using torneTec.Veos.Common.Libraries.VeosCore;
using torneTec.Veos.Common.Libraries.VeosCore.IO;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration.BswImplementation
{
    /// <summary>
    /// Provides information about generic files and the platform specific files of a basic software implementation.
    /// </summary>
    /// <remarks>This class is not thread-safe.</remarks>
    internal class GenericFileConfiguration
    {
        private readonly string implementationName;

        /// <summary>
        /// Stores all platform neutral implementation files in list with absolute file paths.
        /// </summary>
        private readonly List<string> platformNeutralImplementationFiles;

        /// <summary>
        /// Stores all platform specific implementation files dictionaries mapped with basic software platform identifiers.
        /// The file lists can then be retrieved by the associated basic software platform identifier.
        /// </summary>
        private readonly Dictionary<string, ISet<string>> platformSpecificImplementationFiles;

        /// <summary>
        /// Describes the concrete directory within the basic software source directory where the basic software module resides in.
        /// </summary>
        private readonly BswModuleImplementationDirectoryAccess targetDirectory;

        /// <summary>
        /// A collection of absolute file path with platform neutral target files.
        /// </summary>
        public IEnumerable<string> PlatformNeutralFiles
        {
            // Returns a fresh array copy on every call, so callers cannot change the internal
            // list; each call allocates.
            get { return this.platformNeutralImplementationFiles.ToArray(); }
        }

        /// <summary>
        /// Only creates the empty collections; the public constructor chains here so both are
        /// non-null before any import runs.
        /// </summary>
        private GenericFileConfiguration()
        {
            // Initialize data collections
            this.platformNeutralImplementationFiles = new List<string>();
            this.platformSpecificImplementationFiles = new Dictionary<string, ISet<string>>();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="GenericFileConfiguration"/> class.
        /// Updates and interprets all file data according to the passed <paramref name="implementation"/> information.
        /// </summary>
        /// <param name="implementation">Information about file names and related basic software platforms.</param>
        /// <param name="basicSwDirectory">Directory information about the base implementation location.</param>
        /// <exception cref="ArgumentNullException">
        /// Parameter <paramref name="implementation"/> may not be <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Parameter <paramref name="basicSwDirectory"/> is of wrong type for the current basic software database structure.
        /// </exception>
        public GenericFileConfiguration(TypeBasicSoftwareImplementation implementation, DirectoryAccess basicSwDirectory)
            : this()
        {
            if (implementation == null)
            {
                throw new ArgumentNullException("implementation");
            }

            // The type test also fails for null, so a null directory is reported as
            // ArgumentException, not ArgumentNullException.
            if (!(basicSwDirectory is BasicSwDirectoryAccess))
            {
                throw new ArgumentException(Properties.Resources.GenericFileConfiguration_DirectoryTypeUnsupported, "basicSwDirectory");
            }

            BasicSwDirectoryAccess basicSwAccess = (BasicSwDirectoryAccess)basicSwDirectory;
            // The module directory is resolved from the implementation name and must be set before
            // the import, which builds every path from it.
            this.targetDirectory = basicSwAccess.GetBasicSoftwareDirectory(implementation.name);
            this.implementationName = implementation.name;

            // Runs last because the import reads both targetDirectory and implementationName.
            ImportBswImplementation(implementation);
        }

        /// <summary>
        /// Gets all absolute file path for a given <paramref name="platformIdentifier"/> 
        /// </summary>
        /// <param name="platformIdentifier">Name of the requested basic software platform.</param>
        /// <returns>A collection with absolute file paths.</returns>
        public IEnumerable<string> GetPlatformSpecificFiles(string platformIdentifier)
        {
            // An unknown platform gives an empty array, not an exception; a null identifier still
            // throws from the dictionary lookup.
            if (this.platformSpecificImplementationFiles.ContainsKey(platformIdentifier))
            {
                return this.platformSpecificImplementationFiles[platformIdentifier].ToArray();
            }
            else
            {
                return new string[0];
            }
        }

        /// <summary>
        /// Gets all basic software platform identifiers for which implementation files are available.
        /// </summary>
        /// <returns>A collection of strings with basic software platform identifiers.</returns>
        public string[] GetSupportedPlatforms()
        {
            // Lists only platforms whose controller/compiler pair was resolved to a TSM
            // configuration; a listed platform may still have no files.
            return this.platformSpecificImplementationFiles.Keys.ToArray();
        }

        private void ImportBswImplementation(TypeBasicSoftwareImplementation implementation)
        {
            // Clearing first makes the import replace earlier data rather than append to it.
            this.platformNeutralImplementationFiles.Clear();
            this.platformSpecificImplementationFiles.Clear();

            // GenericFiles is expected to be present; only PlatformSpecificFiles may be null.
            ImportPlatformIndependentImplementation(implementation.GenericFiles);

            if (implementation.PlatformSpecificFiles != null)
            {
                // Parse each system specific file collection
                foreach (var implementationFile in implementation.PlatformSpecificFiles)
                {
                    // Several entries can resolve to the same TSM name; their files then merge
                    // into one set, and duplicate paths collapse.
                    ImportPlatformDependentImplementation(implementationFile.Compiler, implementationFile.Controller, implementationFile);
                }
            }
        }

        private void ImportPlatformDependentImplementation(string compiler, string controller, TypeImplementationFileCollection specificFiles)
        {
            ITsmConfiguration tsmConfiguration;

            // An unresolved controller/compiler pair does not stop the import; it is reported and
            // the remaining entries are still processed.
            if (Parameters.ConfigurationReader.TryGetConfiguration(controller, compiler, out tsmConfiguration, true))
            {
                string tsmIdentifier = tsmConfiguration.Name;

                // Keyed by configuration name, not by the controller/compiler pair, so different
                // pairs that map to one configuration share a file set.
                if (!this.platformSpecificImplementationFiles.ContainsKey(tsmIdentifier))
                {
                    this.platformSpecificImplementationFiles.Add(tsmIdentifier, new HashSet<string>());
                }

                if (this.platformSpecificImplementationFiles[tsmIdentifier] == null)
                {
                    this.platformSpecificImplementationFiles[tsmIdentifier] = new HashSet<string>();
                }

                if (tsmConfiguration != null)
                {
                    ImportFileCollectionList(
                        this.platformSpecificImplementationFiles[tsmIdentifier],
                        this.targetDirectory.GetTsmBasicSwSpecificDirectory(tsmConfiguration),
                        specificFiles);
                }
            }
            else
            {
                // The combined path is only a label for the message, e.g. controller "ctrlA" and
                // compiler "cc1" give "ctrlA\cc1" on Windows.
                new BasicSoftwareConfigurationContainsUnknownTsmMessage(this.implementationName, Path.Combine(controller, compiler)).Submit();
            }
        }

        private void ImportPlatformIndependentImplementation(TypeImplementationFileCollection genericFiles)
        {
            ImportFileCollectionList(
                this.platformNeutralImplementationFiles,
                this.targetDirectory.Generic,
                genericFiles);
        }

        /// <summary>
        /// Adds files in the order assembler, header, library, object, source. A list keeps
        /// duplicates and order, while a hash set drops duplicates. Each name is joined with the
        /// directory, e.g. "C:\bsw\Mod\Generic" and "Mod.c" give "C:\bsw\Mod\Generic\Mod.c". A name
        /// that is already absolute is kept as is by Path.Combine.
        /// </summary>
        private void ImportFileCollectionList(
            ICollection<string> targetCollection,
            DirectoryAccess directory,
            TypeImplementationFileCollection fileCollection)
        {
            // Every file category is optional; a null category is skipped.
            if (fileCollection.AssemblerFiles != null)
            {
                foreach (string file in fileCollection.AssemblerFiles)
                {
                    targetCollection.Add(Path.Combine(directory.FullPath, file));
                }
            }

            if (fileCollection.HeaderFiles != null)
            {
                foreach (string file in fileCollection.HeaderFiles)
                {
                    targetCollection.Add(Path.Combine(directory.FullPath, file));
                }
            }

            if (fileCollection.LibraryFiles != null)
            {
                foreach (string file in fileCollection.LibraryFiles)
                {
                    targetCollection.Add(Path.Combine(directory.FullPath, file));
                }
            }

            if (fileCollection.ObjectFiles != null)
            {
                foreach (string file in fileCollection.ObjectFiles)
                {
                    targetCollection.Add(Path.Combine(directory.FullPath, file));
                }
            }

            if (fileCollection.SourceFiles != null)
            {
                foreach (string file in fileCollection.SourceFiles)
                {
                    targetCollection.Add(Path.Combine(directory.FullPath, file));
                }
            }
        }
    }
}
