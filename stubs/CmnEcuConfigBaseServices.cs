// Stand-in for the ECU configuration services (torneTec.CmnEcuConfigBaseServices), which cannot be had: module
// configurations with containers and references, the module definition attribute, the creation of module classes from
// their AUTOSAR definition file (.arxml) and the conversion of a module configuration into another module class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.CmnEcuConfigBaseServices.Messages;

namespace torneTec.CmnEcuConfigBaseServices
{
    /// <summary>
    /// A module configuration.
    /// </summary>
    public interface IModule
    {
        /// <summary>Gets the definition reference, e.g. <c>/AUTOSAR/EcuC</c>.</summary>
        string DefinitionReference { get; }

        /// <summary>Gets the name of the module.</summary>
        /// <returns>The name.</returns>
        string GetName();

        /// <summary>Resolves a reference of the form <c>/Module/Container/...</c>.</summary>
        /// <param name="reference">The reference.</param>
        /// <returns>The module or container referenced, or <c>null</c>.</returns>
        object GetReferenceTarget(string reference);
    }

    /// <summary>
    /// A container of a module configuration.
    /// </summary>
    public interface IModuleContainer
    {
        /// <summary>Gets the name of the container.</summary>
        /// <returns>The name.</returns>
        string GetName();
    }

    /// <summary>
    /// The result of an import or export of a configuration.
    /// </summary>
    public enum EnumImportExportResult
    {
        /// <summary>Succeeded.</summary>
        ImportExportOk,

        /// <summary>Failed.</summary>
        ImportExportFailed
    }

    /// <summary>
    /// Names the definition reference of a module class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public class DefinitionRefAttribute : Attribute
    {
        /// <summary>Initializes a new instance of the <see cref="DefinitionRefAttribute"/> class.</summary>
        /// <param name="text">The definition reference.</param>
        public DefinitionRefAttribute(string text)
        {
            this.Text = text;
        }

        /// <summary>Gets the definition reference.</summary>
        public string Text { get; private set; }
    }

    /// <summary>
    /// A module configuration with its containers; module classes derive from it.
    /// </summary>
    public class Module : IModule
    {
        private string name;

        /// <summary>Initializes a new instance of the <see cref="Module"/> class.</summary>
        public Module()
            : this(null, null)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Module"/> class.</summary>
        /// <param name="name">The name of the module.</param>
        /// <param name="definitionReference">The definition reference.</param>
        public Module(string name, string definitionReference)
        {
            this.name = name;
            this.DefinitionReference = definitionReference;
            this.Containers = new List<ModuleContainer>();
        }

        /// <inheritdoc />
        public string DefinitionReference { get; internal set; }

        /// <summary>Gets or sets the AUTOSAR UUID.</summary>
        public string AutosarUuid { get; set; }

        /// <summary>Gets the containers of the module.</summary>
        public IList<ModuleContainer> Containers { get; private set; }

        /// <inheritdoc />
        public string GetName()
        {
            return this.name;
        }

        /// <inheritdoc />
        public object GetReferenceTarget(string reference)
        {
            string[] parts = (reference ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0] != this.name)
            {
                return null;
            }

            object target = this;
            IEnumerable<ModuleContainer> containers = this.Containers;
            foreach (string part in parts.Skip(1))
            {
                ModuleContainer container = containers.FirstOrDefault(item => item.GetName() == part);
                if (container == null)
                {
                    return null;
                }

                target = container;
                containers = container.Containers;
            }

            return target;
        }

        /// <summary>Copies the name, the UUID and the containers of another module.</summary>
        /// <param name="source">The module to copy.</param>
        internal void CopyConfiguration(Module source)
        {
            this.name = source.name;
            this.AutosarUuid = source.AutosarUuid;
            this.Containers.Clear();
            foreach (ModuleContainer container in source.Containers)
            {
                this.Containers.Add(container);
            }
        }
    }

    /// <summary>
    /// A container of a module configuration, with its sub containers.
    /// </summary>
    public class ModuleContainer : IModuleContainer
    {
        private readonly string name;

        /// <summary>Initializes a new instance of the <see cref="ModuleContainer"/> class.</summary>
        /// <param name="name">The name of the container.</param>
        public ModuleContainer(string name)
        {
            this.name = name;
            this.Containers = new List<ModuleContainer>();
        }

        /// <summary>Gets the sub containers.</summary>
        public IList<ModuleContainer> Containers { get; private set; }

        /// <inheritdoc />
        public string GetName()
        {
            return this.name;
        }
    }

    /// <summary>
    /// Creates module classes from their AUTOSAR module definition files.
    /// </summary>
    public static class WrapperGenerator
    {
        /// <summary>Creates a module of the requested class after checking that the definition file defines the module.</summary>
        /// <param name="arDefinitionFileName">The AUTOSAR module definition file.</param>
        /// <param name="definitionReference">The definition reference of the module.</param>
        /// <param name="moduleType">The module class to create.</param>
        /// <param name="parentModule">The module the new one belongs to, or <c>null</c>.</param>
        /// <param name="messages">The messages of the creation.</param>
        /// <returns>The new module, or <c>null</c>.</returns>
        public static IModule CreateNewModuleClass(string arDefinitionFileName, string definitionReference, Type moduleType, object parentModule, out List<IMessage> messages)
        {
            messages = new List<IMessage>();

            if (!DefinesModule(XDocument.Load(arDefinitionFileName), definitionReference))
            {
                messages.Add(new Message(Severity.Error, "'" + arDefinitionFileName + "' does not define the module '" + definitionReference + "'."));
                return null;
            }

            if (!typeof(Module).IsAssignableFrom(moduleType) || moduleType.IsAbstract || moduleType.GetConstructor(Type.EmptyTypes) == null)
            {
                messages.Add(new Message(Severity.Error, "'" + moduleType.FullName + "' is no module class."));
                return null;
            }

            Module module = (Module)Activator.CreateInstance(moduleType);
            module.DefinitionReference = definitionReference;
            return module;
        }

        private static bool DefinesModule(XDocument definition, string definitionReference)
        {
            return definition.Descendants()
                .Where(element => element.Name.LocalName == "ECUC-MODULE-DEF")
                .Any(element => string.Equals(PathOf(element), definitionReference, StringComparison.Ordinal));
        }

        private static string PathOf(XElement element)
        {
            return string.Concat(element.AncestorsAndSelf().Reverse()
                .Select(item => item.Elements().FirstOrDefault(child => child.Name.LocalName == "SHORT-NAME"))
                .Where(shortName => shortName != null)
                .Select(shortName => "/" + shortName.Value.Trim()));
        }
    }

    /// <summary>
    /// Converts module configurations between module classes.
    /// </summary>
    public static class ModuleConverter
    {
        /// <summary>Copies the configuration of a module into a module of another class.</summary>
        /// <param name="source">The module holding the configuration.</param>
        /// <param name="target">The module that receives the configuration.</param>
        /// <param name="messages">The messages of the conversion.</param>
        /// <returns>The result.</returns>
        public static EnumImportExportResult Convert(IModule source, IModule target, out List<IMessage> messages)
        {
            messages = new List<IMessage>();
            Module sourceModule = source as Module;
            Module targetModule = target as Module;

            if (sourceModule == null || targetModule == null || source.DefinitionReference != target.DefinitionReference)
            {
                messages.Add(new Message(Severity.Error, "The module '" + source.GetName() + "' cannot be converted."));
                return EnumImportExportResult.ImportExportFailed;
            }

            targetModule.CopyConfiguration(sourceModule);
            return EnumImportExportResult.ImportExportOk;
        }
    }
}

namespace torneTec.CmnEcuConfigBaseServices.Messages
{
    /// <summary>
    /// The severity of a message.
    /// </summary>
    public enum Severity
    {
        /// <summary>An error.</summary>
        Error,

        /// <summary>A critical error.</summary>
        Critical,

        /// <summary>A fatal error.</summary>
        Fatal
    }

    /// <summary>
    /// A message of the configuration services.
    /// </summary>
    public interface IMessage
    {
        /// <summary>Gets the severity.</summary>
        Severity Severity { get; }

        /// <summary>Gets the text.</summary>
        string Text { get; }
    }

    /// <summary>
    /// A plain message.
    /// </summary>
    public class Message : IMessage
    {
        /// <summary>Initializes a new instance of the <see cref="Message"/> class.</summary>
        /// <param name="severity">The severity.</param>
        /// <param name="text">The text.</param>
        public Message(Severity severity, string text)
        {
            this.Severity = severity;
            this.Text = text;
        }

        /// <inheritdoc />
        public Severity Severity { get; private set; }

        /// <inheritdoc />
        public string Text { get; private set; }
    }
}
