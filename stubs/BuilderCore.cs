// Stand-in for the builder host (torneTec.Veos.Common.Libraries.BuilderCore), which cannot be had: a plain host that lets
// the code generation library run. Output goes to the console; messages, platforms, code file descriptors, variable
// descriptions and a VPU topology are plain working classes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.Messages;
using torneTec.Veos.Common.Libraries.BuilderTypes.Output;
using torneTec.Veos.Common.Libraries.BuilderTypes.Topology;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using torneTec.Veos.Common.Libraries.VeosCore;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.BuilderCore
{
    /// <summary>
    /// The builder host.
    /// </summary>
    public class BuilderCore
    {
        private static readonly BuilderCore DefaultInstance = new BuilderCore();

        private BuilderCore()
        {
            this.Preferences = new BuilderPreferences();
        }

        /// <summary>Gets the running host.</summary>
        public static BuilderCore Default
        {
            get { return DefaultInstance; }
        }

        /// <summary>Gets the preferences of the host.</summary>
        public BuilderPreferences Preferences { get; private set; }

        /// <summary>Writes a line to the output of the host.</summary>
        /// <param name="message">The line.</param>
        /// <param name="showOutput">Whether the output is brought to the front; the console always shows it.</param>
        public void WriteLineToOutput(string message, bool showOutput)
        {
            Console.Out.WriteLine(message);
        }
    }

    /// <summary>
    /// The preferences of the host.
    /// </summary>
    public class BuilderPreferences
    {
        /// <summary>Gets the code generation logging preferences.</summary>
        public CodeGenerationLoggingPreferences CodeGenerationLogging { get; } = new CodeGenerationLoggingPreferences();
    }

    /// <summary>
    /// The code generation logging preferences.
    /// </summary>
    public class CodeGenerationLoggingPreferences
    {
        /// <summary>Gets or sets the lowest level of the messages that are shown.</summary>
        public VerbosityLevel DisplayDetailLevel { get; set; } = VerbosityLevel.Medium;
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderCore.CodeGeneration
{
    /// <summary>
    /// The platform neutral target.
    /// </summary>
    public class NeutralTargetPlatform : ITargetPlatform
    {
        /// <inheritdoc />
        public PlatformType PlatformSpecification
        {
            get { return PlatformType.Neutral; }
        }

        /// <inheritdoc />
        public ITsmConfiguration DesiredTargetPlatform
        {
            get { return null; }
        }
    }

    /// <summary>
    /// The target of a target support module.
    /// </summary>
    public class TsmTargetPlatform : ITargetPlatform
    {
        /// <summary>Initializes a new instance of the <see cref="TsmTargetPlatform"/> class.</summary>
        /// <param name="tsmConfiguration">The target support module.</param>
        public TsmTargetPlatform(ITsmConfiguration tsmConfiguration)
        {
            this.DesiredTargetPlatform = tsmConfiguration;
        }

        /// <inheritdoc />
        public PlatformType PlatformSpecification
        {
            get { return PlatformType.Specified; }
        }

        /// <inheritdoc />
        public ITsmConfiguration DesiredTargetPlatform { get; private set; }
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderCore.IO
{
    /// <summary>
    /// The code files for a platform.
    /// </summary>
    public class CodeFileCollection : Collection<ICodeFileDescriptor>, ICodeFileCollection
    {
        /// <summary>Initializes a new instance of the <see cref="CodeFileCollection"/> class.</summary>
        /// <param name="targetPlatform">The platform of the files.</param>
        public CodeFileCollection(ITargetPlatform targetPlatform)
        {
            this.TargetPlatform = targetPlatform;
        }

        /// <inheritdoc />
        public ITargetPlatform TargetPlatform { get; private set; }
    }

    /// <summary>
    /// Describes a code file on disk.
    /// </summary>
    public class CodeFileDescriptor : ICodeFileDescriptor
    {
        /// <summary>Initializes a new instance of the <see cref="CodeFileDescriptor"/> class.</summary>
        /// <param name="fileName">The path of the file.</param>
        public CodeFileDescriptor(string fileName)
            : this(System.IO.Path.GetFileName(fileName), System.IO.Path.GetDirectoryName(fileName))
        {
        }

        /// <summary>Initializes a new instance of the <see cref="CodeFileDescriptor"/> class.</summary>
        /// <param name="name">The file name.</param>
        /// <param name="path">The directory of the file.</param>
        public CodeFileDescriptor(string name, string path)
        {
            this.Name = name;
            this.Path = path ?? string.Empty;
            this.Dependencies = new List<ICodeFileDescriptor>();
        }

        /// <inheritdoc />
        public string Name { get; private set; }

        /// <inheritdoc />
        public string Path { get; set; }

        /// <inheritdoc />
        public string FullPath
        {
            get { return System.IO.Path.Combine(this.Path, this.Name); }
        }

        /// <inheritdoc />
        public bool Exists
        {
            get { return System.IO.File.Exists(this.FullPath); }
        }

        /// <inheritdoc />
        public CodeFileFormat FileFormat
        {
            get
            {
                switch (System.IO.Path.GetExtension(this.Name).ToLowerInvariant())
                {
                    case ".c":
                        return CodeFileFormat.CFile;
                    case ".h":
                        return CodeFileFormat.Header;
                    default:
                        return CodeFileFormat.Other;
                }
            }
        }

        /// <inheritdoc />
        public ICollection<ICodeFileDescriptor> Dependencies { get; private set; }
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderCore.Messages
{
    /// <summary>
    /// A message of the builder, shown on its output when submitted.
    /// </summary>
    public class RawBuilderMessage : IBuilderMessage
    {
        private readonly List<string> parameters = new List<string>();

        /// <summary>Initializes a new instance of the <see cref="RawBuilderMessage"/> class.</summary>
        /// <param name="severity">The severity.</param>
        public RawBuilderMessage(Severity severity)
        {
            this.Severity = severity;
        }

        /// <summary>Gets the severity.</summary>
        public Severity Severity { get; private set; }

        /// <summary>Gets or sets the name of the reporting module.</summary>
        public string ModuleName { get; set; }

        /// <summary>Gets or sets the main module number.</summary>
        public int MainModuleNumber { get; set; }

        /// <summary>Gets or sets the sub module number.</summary>
        public int SubModuleNumber { get; set; }

        /// <summary>Gets or sets the message code.</summary>
        public int MessageCode { get; set; }

        /// <summary>Gets or sets how the message is presented.</summary>
        public DialogFormat DialogFormat { get; set; }

        /// <summary>Gets the text of the message, formed when it is submitted.</summary>
        public string MessageText { get; private set; }

        /// <summary>Adds a parameter.</summary>
        /// <param name="parameter">The parameter.</param>
        public void AddParameter(string parameter)
        {
            this.parameters.Add(parameter);
        }

        /// <summary>Adds a parameter.</summary>
        /// <param name="parameter">The parameter.</param>
        public void AddParameter(IOffSimParameterListItem parameter)
        {
            this.parameters.Add(parameter.Text);
        }

        /// <summary>Forms the text of the message and writes it to the output of the host.</summary>
        /// <returns>This message.</returns>
        public RawBuilderMessage Submit()
        {
            this.MessageText = string.Format(
                "{0} {1} #{2}.{3}.{4} ({5}): {6}{7}",
                this.Severity,
                this.ModuleName,
                this.MainModuleNumber,
                this.SubModuleNumber,
                this.MessageCode,
                this.GetType().Name,
                string.Join("; ", this.parameters),
                this.DialogFormat == DialogFormat.MsgFormatSource_warn_support ? " Please contact the support." : string.Empty);
            BuilderCore.Default.WriteLineToOutput(this.MessageText, true);
            return this;
        }
    }

    /// <summary>
    /// Creates message parameters.
    /// </summary>
    public static class MessageParameter
    {
        /// <summary>Creates a parameter naming a file.</summary>
        /// <param name="fileName">The file.</param>
        /// <returns>The parameter.</returns>
        public static IOffSimParameterListItem EncodeFileInformation(string fileName)
        {
            return new FileParameter("file '" + fileName + "'");
        }

        private class FileParameter : IOffSimParameterListItem
        {
            public FileParameter(string text)
            {
                this.Text = text;
            }

            public string Text { get; private set; }
        }
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderCore.VariableDescription
{
    /// <summary>
    /// The description of the variables for a platform.
    /// </summary>
    public class VariableDescription
    {
        /// <summary>Initializes a new instance of the <see cref="VariableDescription"/> class.</summary>
        /// <param name="targetPlatform">The platform.</param>
        public VariableDescription(ITargetPlatform targetPlatform)
        {
            this.TargetPlatform = targetPlatform;
        }

        /// <summary>Gets the platform.</summary>
        public ITargetPlatform TargetPlatform { get; private set; }
    }

    /// <summary>
    /// The variables a code generator adds.
    /// </summary>
    public class VariableDescriptorGroup : Collection<IVariableDescriptor>, IVariableDescriptorGroup
    {
        /// <summary>Initializes a new instance of the <see cref="VariableDescriptorGroup"/> class.</summary>
        /// <param name="variableDescription">The description the group belongs to.</param>
        /// <param name="name">The name of the group.</param>
        public VariableDescriptorGroup(VariableDescription variableDescription, string name)
        {
            this.VariableDescription = variableDescription;
            this.Name = name;
        }

        /// <summary>Gets the description the group belongs to.</summary>
        public VariableDescription VariableDescription { get; private set; }

        /// <inheritdoc />
        public string Name { get; private set; }
    }

    /// <summary>
    /// The scaling that keeps the raw value.
    /// </summary>
    public class IdentityScaling : IScaling
    {
        private static readonly IdentityScaling DefaultInstance = new IdentityScaling();

        private IdentityScaling()
        {
        }

        /// <summary>Gets the identity scaling.</summary>
        public static IdentityScaling Instance
        {
            get { return DefaultInstance; }
        }

        /// <inheritdoc />
        public string Name
        {
            get { return "IDENTITY"; }
        }

        /// <inheritdoc />
        public string ToAsapMcd2McRawString()
        {
            return string.Format("    /begin COMPU_METHOD {0}\n        \"\"\n        IDENTICAL\n        \"%g\"\n        \"\"\n    /end COMPU_METHOD", this.Name);
        }
    }
}

namespace torneTec.Veos.Common.Libraries.BuilderCore.Topology
{
    /// <summary>
    /// A plain VPU topology.
    /// </summary>
    public class VpuTopology : IVpuTopology
    {
        /// <summary>Initializes a new instance of the <see cref="VpuTopology"/> class.</summary>
        /// <param name="items">The items of the topology.</param>
        public VpuTopology(TopologyInformationCollection<ITopologyInformationObject> items)
        {
            this.Items = items;
        }

        /// <inheritdoc />
        public ITopologyInformationCollection<ITopologyInformationObject> Items { get; private set; }
    }

    /// <summary>
    /// A named topology item.
    /// </summary>
    public class TopologyItem : ITopologyInformationObject
    {
        /// <summary>Initializes a new instance of the <see cref="TopologyItem"/> class.</summary>
        /// <param name="name">The name.</param>
        public TopologyItem(string name)
        {
            this.Name = name;
        }

        /// <inheritdoc />
        public string Name { get; private set; }
    }

    /// <summary>
    /// A collection of topology items.
    /// </summary>
    /// <typeparam name="TItemType">The item type.</typeparam>
    public class TopologyInformationCollection<TItemType> : ITopologyInformationCollection<TItemType>
    {
        private readonly List<TItemType> items;

        /// <summary>Initializes a new instance of the <see cref="TopologyInformationCollection{TItemType}"/> class.</summary>
        /// <param name="items">The items.</param>
        /// <param name="isReadOnly">Whether the collection is read-only.</param>
        /// <param name="canRemoveItem">Whether items may be removed.</param>
        public TopologyInformationCollection(IEnumerable<TItemType> items, bool isReadOnly = false, bool canRemoveItem = true)
        {
            this.items = items.ToList();
            this.IsReadOnly = isReadOnly;
            this.CanRemoveItem = canRemoveItem;
        }

        /// <inheritdoc />
        public bool IsReadOnly { get; private set; }

        /// <inheritdoc />
        public bool CanRemoveItem { get; private set; }

        /// <inheritdoc />
        public void RemoveItem(TItemType item)
        {
            if (this.IsReadOnly || !this.CanRemoveItem)
            {
                throw new InvalidOperationException("The topology collection does not allow removing items.");
            }

            this.items.Remove(item);
        }

        /// <inheritdoc />
        public IEnumerator<TItemType> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        /// <inheritdoc />
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
