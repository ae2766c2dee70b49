// Stand-in for the VEOS base libraries (torneTec.Veos.Common.Libraries.VeosTypes, VeosCore and VeosCore.IO), which cannot be had:
// the shared types, the target support module (TSM) configuration reader and the access to the target modules folder.
// Folder layout: <TargetModules>/Tsm/<Controller>/<Compiler>/ one folder per TSM; <TargetModules>/BasicSw/Config/*.bsw;
// <TargetModules>/BasicSw/<Implementation>/Generic/ and <TargetModules>/BasicSw/<Implementation>/<Controller>/<Compiler>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Veos.Common.Libraries.VeosCore.IO;

namespace torneTec.Veos.Common.Libraries.VeosTypes
{
    /// <summary>
    /// The data types of variables.
    /// </summary>
    public enum BaseType
    {
        /// <summary>Unsigned 8 bit integer.</summary>
        UINT8,

        /// <summary>Unsigned 16 bit integer.</summary>
        UINT16,

        /// <summary>Unsigned 32 bit integer.</summary>
        UINT32,

        /// <summary>Signed 8 bit integer.</summary>
        INT8,

        /// <summary>Signed 16 bit integer.</summary>
        INT16,

        /// <summary>Signed 32 bit integer.</summary>
        INT32,

        /// <summary>Boolean.</summary>
        BOOLEAN,

        /// <summary>32 bit floating point number.</summary>
        FLOAT,

        /// <summary>64 bit floating point number.</summary>
        DOUBLE,

        /// <summary>Structure.</summary>
        STRUCT,

        /// <summary>Union.</summary>
        UNION
    }

    /// <summary>
    /// The severity of a builder message.
    /// </summary>
    public enum Severity
    {
        /// <summary>A notice.</summary>
        Notice,

        /// <summary>A warning.</summary>
        Warning,

        /// <summary>An error.</summary>
        Error
    }

    /// <summary>
    /// How a builder message is presented.
    /// </summary>
    public enum DialogFormat
    {
        /// <summary>Tells that something occurred.</summary>
        MsgFormatSource_occur,

        /// <summary>Warns and asks to contact the support.</summary>
        MsgFormatSource_warn_support
    }

    /// <summary>
    /// A parameter of a builder message.
    /// </summary>
    public interface IOffSimParameterListItem
    {
        /// <summary>Gets the text of the parameter.</summary>
        string Text { get; }
    }
}

namespace torneTec.Veos.Common.Libraries.VeosCore
{
    /// <summary>
    /// The configuration of a target support module.
    /// </summary>
    public interface ITsmConfiguration
    {
        /// <summary>Gets the name, <c>Controller/Compiler</c>.</summary>
        string Name { get; }

        /// <summary>Gets the compiler.</summary>
        string Compiler { get; }

        /// <summary>Gets the controller (target board).</summary>
        string TargetBoard { get; }
    }

    /// <summary>
    /// Reads the target support module configurations.
    /// </summary>
    public interface ITsmConfigurationReader
    {
        /// <summary>Gets the configuration of a controller and compiler.</summary>
        /// <param name="controller">The controller.</param>
        /// <param name="compiler">The compiler.</param>
        /// <param name="configuration">The configuration found, or <c>null</c>.</param>
        /// <param name="ignoreCase">Whether names are compared without case.</param>
        /// <returns><c>true</c> when the configuration was found.</returns>
        bool TryGetConfiguration(string controller, string compiler, out ITsmConfiguration configuration, bool ignoreCase);

        /// <summary>Gets the configuration of a platform name, <c>Controller/Compiler</c>.</summary>
        /// <param name="platformName">The platform name.</param>
        /// <param name="configuration">The configuration found, or <c>null</c>.</param>
        /// <param name="ignoreCase">Whether names are compared without case.</param>
        /// <returns><c>true</c> when the configuration was found.</returns>
        bool TryGetConfiguration(string platformName, out ITsmConfiguration configuration, bool ignoreCase);
    }

    /// <summary>
    /// Reads the target support modules from the folders <c>Tsm/&lt;Controller&gt;/&lt;Compiler&gt;</c> of the target modules folder.
    /// </summary>
    public class TsmConfigurationReader : ITsmConfigurationReader
    {
        private readonly DirectoryAccess tsmDirectory;

        /// <summary>Initializes a new instance of the <see cref="TsmConfigurationReader"/> class.</summary>
        /// <param name="targetModulesDirectory">The target modules folder.</param>
        public TsmConfigurationReader(TargetModulesDirectoryAccess targetModulesDirectory)
        {
            this.tsmDirectory = new DirectoryAccess(Path.Combine(targetModulesDirectory.FullPath, "Tsm"), targetModulesDirectory);
        }

        /// <inheritdoc />
        public bool TryGetConfiguration(string controller, string compiler, out ITsmConfiguration configuration, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            configuration = this.ReadConfigurations().FirstOrDefault(tsm =>
                string.Equals(tsm.TargetBoard, controller, comparison) && string.Equals(tsm.Compiler, compiler, comparison));
            return configuration != null;
        }

        /// <inheritdoc />
        public bool TryGetConfiguration(string platformName, out ITsmConfiguration configuration, bool ignoreCase)
        {
            string[] parts = (platformName ?? string.Empty).Split('/', '\\');
            configuration = null;
            return parts.Length == 2 && this.TryGetConfiguration(parts[0], parts[1], out configuration, ignoreCase);
        }

        private IEnumerable<ITsmConfiguration> ReadConfigurations()
        {
            if (!this.tsmDirectory.Exists)
            {
                return Enumerable.Empty<ITsmConfiguration>();
            }

            return Directory.GetDirectories(this.tsmDirectory.FullPath)
                .SelectMany(controller => Directory.GetDirectories(controller)
                    .Select(compiler => new TsmConfiguration(Path.GetFileName(controller), Path.GetFileName(compiler))));
        }

        private class TsmConfiguration : ITsmConfiguration
        {
            public TsmConfiguration(string targetBoard, string compiler)
            {
                this.TargetBoard = targetBoard;
                this.Compiler = compiler;
            }

            public string Name
            {
                get { return this.TargetBoard + "/" + this.Compiler; }
            }

            public string Compiler { get; private set; }

            public string TargetBoard { get; private set; }
        }
    }
}

namespace torneTec.Veos.Common.Libraries.VeosCore.IO
{
    /// <summary>
    /// Access to a folder.
    /// </summary>
    public class DirectoryAccess
    {
        /// <summary>Initializes a new instance of the <see cref="DirectoryAccess"/> class.</summary>
        /// <param name="fullPath">The absolute path of the folder.</param>
        /// <param name="parent">The parent folder.</param>
        public DirectoryAccess(string fullPath, DirectoryAccess parent)
        {
            this.FullPath = Path.GetFullPath(fullPath);
            this.Parent = parent;
        }

        /// <summary>Gets the absolute path.</summary>
        public string FullPath { get; private set; }

        /// <summary>Gets the parent folder.</summary>
        public DirectoryAccess Parent { get; private set; }

        /// <summary>Gets a value indicating whether the folder exists.</summary>
        public bool Exists
        {
            get { return Directory.Exists(this.FullPath); }
        }

        /// <summary>Lists the files of the folder.</summary>
        /// <returns>The files.</returns>
        public IEnumerable<FileAccess> ListFiles()
        {
            return Directory.GetFiles(this.FullPath).OrderBy(file => file, StringComparer.Ordinal).Select(file => new FileAccess(file));
        }
    }

    /// <summary>
    /// Access to a file.
    /// </summary>
    public class FileAccess
    {
        /// <summary>Initializes a new instance of the <see cref="FileAccess"/> class.</summary>
        /// <param name="fullPath">The absolute path of the file.</param>
        public FileAccess(string fullPath)
        {
            this.FullPath = fullPath;
        }

        /// <summary>Gets the absolute path.</summary>
        public string FullPath { get; private set; }

        /// <summary>Gets the file name.</summary>
        public string Name
        {
            get { return Path.GetFileName(this.FullPath); }
        }

        /// <summary>Opens the file for reading.</summary>
        /// <returns>The stream of the file.</returns>
        public Stream ReadFile()
        {
            return File.OpenRead(this.FullPath);
        }
    }

    /// <summary>
    /// The target modules folder of the host.
    /// </summary>
    public class TargetModulesDirectoryAccess : DirectoryAccess
    {
        /// <summary>Initializes a new instance of the <see cref="TargetModulesDirectoryAccess"/> class.</summary>
        /// <param name="fullPath">The absolute path of the folder.</param>
        public TargetModulesDirectoryAccess(string fullPath)
            : base(fullPath, null)
        {
            this.BasicSw = new BasicSwDirectoryAccess(Path.Combine(this.FullPath, "BasicSw"), this);
        }

        /// <summary>Gets the basic software folder.</summary>
        public BasicSwDirectoryAccess BasicSw { get; private set; }
    }

    /// <summary>
    /// The basic software folder, holding the configurations and one folder per implementation.
    /// </summary>
    public class BasicSwDirectoryAccess : DirectoryAccess
    {
        /// <summary>Initializes a new instance of the <see cref="BasicSwDirectoryAccess"/> class.</summary>
        /// <param name="fullPath">The absolute path of the folder.</param>
        /// <param name="parent">The target modules folder.</param>
        public BasicSwDirectoryAccess(string fullPath, DirectoryAccess parent)
            : base(fullPath, parent)
        {
            this.Config = new DirectoryAccess(Path.Combine(this.FullPath, "Config"), this);
        }

        /// <summary>Gets the folder of the <c>.bsw</c> configurations and module definitions.</summary>
        public DirectoryAccess Config { get; private set; }

        /// <summary>Gets the folder of a basic software implementation.</summary>
        /// <param name="implementationName">The implementation name.</param>
        /// <returns>The folder.</returns>
        public BswModuleImplementationDirectoryAccess GetBasicSoftwareDirectory(string implementationName)
        {
            return new BswModuleImplementationDirectoryAccess(Path.Combine(this.FullPath, implementationName), this);
        }
    }

    /// <summary>
    /// The folder of a basic software implementation.
    /// </summary>
    public class BswModuleImplementationDirectoryAccess : DirectoryAccess
    {
        /// <summary>Initializes a new instance of the <see cref="BswModuleImplementationDirectoryAccess"/> class.</summary>
        /// <param name="fullPath">The absolute path of the folder.</param>
        /// <param name="parent">The basic software folder.</param>
        public BswModuleImplementationDirectoryAccess(string fullPath, DirectoryAccess parent)
            : base(fullPath, parent)
        {
        }

        /// <summary>Gets the folder of the generic files used on every platform.</summary>
        public DirectoryAccess Generic
        {
            get { return new DirectoryAccess(Path.Combine(this.FullPath, "Generic"), this); }
        }

        /// <summary>Gets the folder of the files used on a target support module.</summary>
        /// <param name="tsmConfiguration">The target support module.</param>
        /// <returns>The folder.</returns>
        public DirectoryAccess GetTsmBasicSwSpecificDirectory(ITsmConfiguration tsmConfiguration)
        {
            return new DirectoryAccess(Path.Combine(this.FullPath, tsmConfiguration.TargetBoard, tsmConfiguration.Compiler), this);
        }
    }
}
