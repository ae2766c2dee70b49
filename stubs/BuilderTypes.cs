// Stand-in for the builder's type library (torneTec.Veos.Common.Libraries.BuilderTypes), which cannot be had:
// the interfaces, enums and the exception that the code generation library and its host share.
using System;
using System.Collections.Generic;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using torneTec.Veos.Common.Libraries.VeosCore;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration
{
    /// <summary>
    /// A code generator that the builder discovers and runs.
    /// </summary>
    public interface ICodeGenerator
    {
        /// <summary>Gets the AUTOSAR UUID of the generator's module configuration.</summary>
        string UniqueIdentifier { get; }

        /// <summary>Gets the identifier of the generator.</summary>
        Guid Id { get; }

        /// <summary>Gets the name of the generator's module configuration.</summary>
        string Name { get; }

        /// <summary>Gets the properties of the generator.</summary>
        ICodeGeneratorProperties Properties { get; }

        /// <summary>Gets the configuration of the generator.</summary>
        ICodeGeneratorConfiguration Configuration { get; }

        /// <summary>Creates the module view of the generator.</summary>
        void CreateModuleView();

        /// <summary>Gets the variables that the generated code makes accessible.</summary>
        /// <returns>The group of accessible variables.</returns>
        IVariableDescriptorGroup GetAccessibleVariables();

        /// <summary>Resets the generator to its initial state.</summary>
        void Reset();

        /// <summary>Generates the code files for a platform into a directory.</summary>
        /// <param name="platform">The platform to generate for.</param>
        /// <param name="targetDirectory">The output directory.</param>
        /// <returns>The generated and copied files.</returns>
        ICodeFileCollection StartCodeGeneration(ITargetPlatform platform, string targetDirectory);

        /// <summary>Validates the module configuration.</summary>
        /// <returns><c>true</c> when it is valid.</returns>
        bool Validate();
    }

    /// <summary>
    /// The properties of a code generator.
    /// </summary>
    public interface ICodeGeneratorProperties
    {
        /// <summary>Gets the definition reference of the generator's module configuration.</summary>
        string ModuleConfigurationDefinitionReference { get; }

        /// <summary>Gets the definition references of the required module configurations.</summary>
        string[] RequiredModuleConfigurationDefinitionReferences { get; }

        /// <summary>Gets the definition references of the optional module configurations.</summary>
        string[] OptionalModuleConfigurationDefinitionReferences { get; }

        /// <summary>Gets the name of the basic software implementation.</summary>
        string BasicSoftwareImplementationName { get; }

        /// <summary>Gets a value indicating whether the basic software implementation configuration was found.</summary>
        bool IsComplete { get; }

        /// <summary>Gets the generic files used on every platform.</summary>
        ICodeFileCollection PlatformNeutralGenericFiles { get; }

        /// <summary>Gets the generic files of a platform.</summary>
        /// <param name="platform">The platform.</param>
        /// <returns>The generic files of the platform.</returns>
        ICodeFileCollection GetGenericFilesForPlatform(ITargetPlatform platform);
    }

    /// <summary>
    /// The configuration of a code generator.
    /// </summary>
    public interface ICodeGeneratorConfiguration
    {
        /// <summary>Gets or sets a value indicating whether the generic files are copied into the output directory.</summary>
        bool CopyGenericFiles { get; set; }

        /// <summary>Gets the module configurations handed to the generator.</summary>
        IList<IModule> ModuleConfigurations { get; }

        /// <summary>Gets a module configuration by its definition reference.</summary>
        /// <typeparam name="TModuleType">The requested module class.</typeparam>
        /// <param name="definitionReference">The definition reference.</param>
        /// <param name="throwExceptionIfNotFound">Whether a missing module throws.</param>
        /// <returns>The module, or the default value.</returns>
        TModuleType GetModuleConfigurationByDefinitionReference<TModuleType>(string definitionReference, bool throwExceptionIfNotFound = false)
            where TModuleType : IModule;
    }

    /// <summary>
    /// The platform code is generated for.
    /// </summary>
    public interface ITargetPlatform
    {
        /// <summary>Gets how specific the platform is.</summary>
        PlatformType PlatformSpecification { get; }

        /// <summary>Gets the target support module of the platform, or <c>null</c>.</summary>
        ITsmConfiguration DesiredTargetPlatform { get; }
    }

    /// <summary>
    /// How specific a platform is.
    /// </summary>
    public enum PlatformType
    {
        /// <summary>No platform at all.</summary>
        CompletelyNeutral,

        /// <summary>The platform neutral code.</summary>
        Neutral,

        /// <summary>A specific target support module.</summary>
        Specified
    }

    /// <summary>
    /// A code file and the files it depends on.
    /// </summary>
    public interface ICodeFile
    {
        /// <summary>Gets the file name.</summary>
        string Name { get; }

        /// <summary>Gets or sets the directory of the file.</summary>
        string Path { get; set; }

        /// <summary>Gets the format of the file.</summary>
        CodeFileFormat FileFormat { get; }

        /// <summary>Gets the files this file depends on.</summary>
        ICollection<ICodeFile> Dependencies { get; }

        /// <summary>Determines all files this file depends on.</summary>
        /// <returns>The dependencies.</returns>
        IEnumerable<ICodeFile> DetermineDependencies();
    }

    /// <summary>
    /// A code file that a generator writes.
    /// </summary>
    public interface IGeneratedCodeFile : ICodeFile
    {
        /// <summary>Writes the file to disk.</summary>
        void Save();
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderTypes.IO
{
    using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;

    /// <summary>
    /// The format of a code file.
    /// </summary>
    public enum CodeFileFormat
    {
        /// <summary>A C source file.</summary>
        CFile,

        /// <summary>A C header file.</summary>
        Header,

        /// <summary>Any other file.</summary>
        Other
    }

    /// <summary>
    /// Describes a code file on disk.
    /// </summary>
    public interface ICodeFileDescriptor
    {
        /// <summary>Gets the file name.</summary>
        string Name { get; }

        /// <summary>Gets or sets the directory of the file.</summary>
        string Path { get; set; }

        /// <summary>Gets the absolute path of the file.</summary>
        string FullPath { get; }

        /// <summary>Gets a value indicating whether the file exists.</summary>
        bool Exists { get; }

        /// <summary>Gets the format of the file.</summary>
        CodeFileFormat FileFormat { get; }

        /// <summary>Gets the files this file depends on.</summary>
        ICollection<ICodeFileDescriptor> Dependencies { get; }
    }

    /// <summary>
    /// The code files for a platform.
    /// </summary>
    public interface ICodeFileCollection : ICollection<ICodeFileDescriptor>
    {
        /// <summary>Gets the platform of the files.</summary>
        ITargetPlatform TargetPlatform { get; }
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderTypes.Output
{
    /// <summary>
    /// The importance of a message; a message is shown when its level is at least the display detail level.
    /// </summary>
    public enum VerbosityLevel
    {
        /// <summary>Details only.</summary>
        Minimum = 0,

        /// <summary>Details only.</summary>
        VerbosityLow = Minimum,

        /// <summary>Progress information.</summary>
        Medium = 1,

        /// <summary>Progress information.</summary>
        VerbosityMedium = Medium,

        /// <summary>Warnings.</summary>
        Warning = 2,

        /// <summary>Always shown.</summary>
        Maximum = 3
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderTypes.Messages
{
    /// <summary>
    /// A message the builder shows to the user.
    /// </summary>
    public interface IBuilderMessage
    {
        /// <summary>Gets the text of the message.</summary>
        string MessageText { get; }
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderTypes.Exceptions
{
    /// <summary>
    /// Base class of the exceptions thrown during code generation.
    /// </summary>
    public class CodeGenerationException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="CodeGenerationException"/> class.</summary>
        /// <param name="message">The message.</param>
        public CodeGenerationException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="CodeGenerationException"/> class.</summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The cause.</param>
        public CodeGenerationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderTypes.Topology
{
    /// <summary>
    /// The topology of a virtual processing unit.
    /// </summary>
    public interface IVpuTopology
    {
        /// <summary>Gets the items of the topology.</summary>
        ITopologyInformationCollection<ITopologyInformationObject> Items { get; }
    }

    /// <summary>
    /// A code generator that updates the topology of a virtual processing unit.
    /// </summary>
    public interface IVpuTopologyUpdater
    {
        /// <summary>Updates the topology.</summary>
        /// <param name="vpuTopology">The topology to update.</param>
        /// <returns><c>true</c> when the update succeeded.</returns>
        bool UpdateVpuTopology(IVpuTopology vpuTopology);
    }

    /// <summary>
    /// A named item of a topology.
    /// </summary>
    public interface ITopologyInformationObject
    {
        /// <summary>Gets the name of the item.</summary>
        string Name { get; }
    }

    /// <summary>
    /// A collection of topology items.
    /// </summary>
    /// <typeparam name="TItemType">The item type.</typeparam>
    public interface ITopologyInformationCollection<TItemType> : IEnumerable<TItemType>
    {
        /// <summary>Gets a value indicating whether the collection is read-only.</summary>
        bool IsReadOnly { get; }

        /// <summary>Gets a value indicating whether items may be removed.</summary>
        bool CanRemoveItem { get; }

        /// <summary>Removes an item.</summary>
        /// <param name="item">The item to remove.</param>
        void RemoveItem(TItemType item);
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription
{
    /// <summary>
    /// Describes a variable of the generated code that the host can access.
    /// </summary>
    public interface IVariableDescriptor
    {
        /// <summary>Gets the data type.</summary>
        BaseType DataType { get; }

        /// <summary>Gets the array size, 0 for no array.</summary>
        uint ArraySize { get; }

        /// <summary>Gets the symbol name in the generated code.</summary>
        string SymbolName { get; }

        /// <summary>Gets the readable name.</summary>
        string ReadableName { get; }

        /// <summary>Gets the description.</summary>
        string Description { get; }

        /// <summary>Gets the write access.</summary>
        VariableWriteAccess WriteAccess { get; }

        /// <summary>Gets a value indicating whether the variable is treated as a memory block.</summary>
        bool TreatAsMemoryBlock { get; }

        /// <summary>Gets the offset information steps.</summary>
        IList<IOffsetItem> Offset { get; }

        /// <summary>Gets the scaling.</summary>
        IScaling Scaling { get; }
    }

    /// <summary>
    /// The variables of one code generator.
    /// </summary>
    public interface IVariableDescriptorGroup : ICollection<IVariableDescriptor>
    {
        /// <summary>Gets the name of the group.</summary>
        string Name { get; }
    }

    /// <summary>
    /// One step of a variable's offset information.
    /// </summary>
    public interface IOffsetItem
    {
        /// <summary>Gets the data type of the item.</summary>
        BaseType DataType { get; }

        /// <summary>Gets the element count of the item.</summary>
        uint Count { get; }
    }

    /// <summary>
    /// An offset item with members.
    /// </summary>
    public interface ICompositeOffsetItem : IOffsetItem
    {
        /// <summary>Gets the members of the item.</summary>
        IList<IOffsetItem> Members { get; }
    }

    /// <summary>
    /// The conversion of a variable's raw value into its physical value.
    /// </summary>
    public interface IScaling
    {
        /// <summary>Gets the name of the scaling.</summary>
        string Name { get; }

        /// <summary>Converts the scaling into its ASAM MCD-2 MC text.</summary>
        /// <returns>The text.</returns>
        string ToAsapMcd2McRawString();
    }

    /// <summary>
    /// Whether the host may write a variable.
    /// </summary>
    public enum VariableWriteAccess
    {
        /// <summary>The variable may be read and written.</summary>
        ReadWrite,

        /// <summary>The variable may only be read.</summary>
        ReadOnly
    }
}
