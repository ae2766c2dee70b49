using System;
using System.ComponentModel.Composition;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData
{
    /// <summary>
    /// Describes a code generation extension class for use with the MEF framework.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    [MetadataAttribute]
    public class CodeGenerationProviderAttribute : ExportAttribute
    {
        /// <summary>
        /// Set only by the constructor; null is accepted and stored as is.
        /// </summary>
        private readonly Type moduleConfigurationType;

        /// <summary>
        /// Gets the interface type of the module configuration that is need to instantiate this code generator.
        /// </summary>
        public Type ModuleConfigurationType
        {
            // With MetadataAttribute, MEF exposes the public properties as export metadata keyed
            // by property name, so renaming a property changes the metadata key.
            get { return GetModuleConfigurationType(); }
        }

        /// <summary>
        /// Returns the interface types of all module configurations that are neccesary to instantiate this code generator in a working manner without additional dummies.
        /// </summary>
        public Type[] RequiredReferencedModuleConfigurationTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the interface types of optional module configurations that are not neccesary to instantiate this code generator in a working manner.
        /// </summary>
        public Type[] OptionalReferencedModuleConfigurationTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the name of the basic software for which the current code generator provider is implemented.
        /// </summary>
        public string BasicSoftwareName { get; private set; }

        /// <summary>
        /// Constructor that initializes a new instance of the <see cref="CodeGenerationProviderAttribute"/> with the module configuration type this code generator will support.
        /// </summary>
        /// <param name="moduleConfigurationType">Interface type of the module configuration.</param>
        /// <param name="bswImplementationName">The name of the basic software implementation.</param>
        public CodeGenerationProviderAttribute(Type moduleConfigurationType, string bswImplementationName) :
            base(typeof(ICodeGenerator))
        {
            // Both constructor arguments are stored unchecked; the export contract is always
            // ICodeGenerator.
            this.moduleConfigurationType = moduleConfigurationType;
            this.BasicSoftwareName = bswImplementationName;

            // Empty arrays by default, so metadata readers get no null unless a usage explicitly
            // assigns null through a named argument.
            OptionalReferencedModuleConfigurationTypes = new Type[] {};
            RequiredReferencedModuleConfigurationTypes = new Type[] {};
        }

        private Type GetModuleConfigurationType()
        {
            return this.moduleConfigurationType;
        }
    }
}
