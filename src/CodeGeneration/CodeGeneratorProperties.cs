/*
 * Reads attributes on a code generator's runtime type to learn which basic software implementation
 * it belongs to and which module configurations it declares, then resolves the matching
 * implementation file collection. The public constructor stores the owner and calls
 * ResetProperties at once. That method reads the CodeGenerationProviderAttribute and the
 * DefinitionRefAttribute of each declared module type, then asks ImplementationConfigurationReader
 * for the files of the named implementation. Once that collection is set, IsComplete is true and
 * the file queries return real files. Until then they fall back to a shared empty collection bound
 * to a neutral target platform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration.BswImplementation;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities;
using torneTec.Veos.Common.Libraries.BuilderTypes.Output;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration
{
    internal class CodeGeneratorProperties : ICodeGeneratorProperties
    {
        private readonly List<string> requiredModuleConfigurations;
        private readonly List<string> optionalModuleConfigurations;
        /// <summary>
        /// This stays null until ImplementationConfigurationReader returns a value, and its null
        /// state is the only thing IsComplete checks.
        /// </summary>
        private BswImplementationFileCollection implementationConfiguration;
        private readonly ICodeGenerator owner;

        public string ModuleConfigurationDefinitionReference { get; private set; }

        public string[] RequiredModuleConfigurationDefinitionReferences
        {
            get
            {
                // A new array is returned on each call, so callers cannot change the stored list;
                // the order follows the attribute's list of types.
                return requiredModuleConfigurations.ToArray();
            }
        }

        public string[] OptionalModuleConfigurationDefinitionReferences
        {
            get
            {
                return optionalModuleConfigurations.ToArray();
            }
        }

        public string BasicSoftwareImplementationName { get; private set; }

        public bool IsComplete
        {
            get
            {
                return !(implementationConfiguration == null);
            }
        }

        public ICodeFileCollection PlatformNeutralGenericFiles
        {
            get
            {
                if (IsComplete)
                {
                    return implementationConfiguration.IndependentFiles;
                }
                // This is returned instead of null while incomplete, so callers can enumerate the
                // result without a null check.
                return EmptyCodeFileCollection;
            }
        }

        /// <summary>
        /// Only the two lists are created here; the owner and the values read from attributes are
        /// set by the public constructor.
        /// </summary>
        private CodeGeneratorProperties()
        {
            optionalModuleConfigurations = new List<string>();
            requiredModuleConfigurations = new List<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeGeneratorProperties"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <exception cref="CodeGeneratorUtilityException">
        /// 	<paramref name="owner"/> is <c>null</c>
        /// </exception>
        internal CodeGeneratorProperties(ICodeGenerator owner)
            : this()
        {
            // The null check must come before ResetProperties, which reads the owner's type; the
            // ArgumentNullException is wrapped as the inner exception of the library's own
            // exception type.
            if(owner == null)
            { 
                throw new CodeGeneratorUtilityException(Resources.CodeGeneratorProperties_InvalidOwner, new ArgumentNullException("owner"));
            }

            this.owner = owner;
            this.ResetProperties();
        }

        public ICodeFileCollection GetGenericFilesForPlatform(ITargetPlatform platform)
        {
            if (IsComplete)
            {
                // The implementation collection's indexer picks the files for the given platform;
                // what it returns for an unsupported platform is up to that collection.
                return implementationConfiguration[platform];
            }
            return EmptyCodeFileCollection;
        }

        internal IEnumerable<string> GetAllGenericFileNames()
        {
            // The sorted set merges a name that appears among the independent files and in one or
            // more platform lists into one entry and returns the names in sorted order; while
            // incomplete the result is empty.
            ISet<string> genericFileNames = new SortedSet<string>();

            if (IsComplete)
            {
                foreach (ICodeFileDescriptor generic in this.implementationConfiguration.IndependentFiles)
                {
                    genericFileNames.Add(generic.Name);
                }

                foreach (ITargetPlatform platform in this.implementationConfiguration.GetSupportedPlatforms())
                {
                    foreach (ICodeFileDescriptor generic in this.implementationConfiguration[platform])
                    {
                        genericFileNames.Add(generic.Name);
                    }
                }
            }
            return genericFileNames;
        }

        /// <summary>
        /// Reads the information.
        /// </summary>
        internal bool ResetProperties()
        {
            CodeGenerationLogManager.LogMessage("Resetting properties", VerbosityLevel.VerbosityLow);
 
            // Once complete, a further call only logs and returns true; the attributes are not
            // read again and the configuration is not reloaded.
            if (!IsComplete)
            {
                // This throws CodeGeneratorUtilityException when the owner type or a referenced
                // module type lacks the needed attribute, and then the reader call below is not
                // made.
                ReadInformationFromCodeGeneratorType(owner.GetType());
                if (implementationConfiguration == null)
                {
                    // The reader may return null. IsComplete then stays false, and a later call to
                    // ResetProperties reads the attributes again and retries.
                    implementationConfiguration =
                        ImplementationConfigurationReader.GetConfiguration(this.BasicSoftwareImplementationName);
                }
            }
            return IsComplete;
        }

        /// <summary>
        /// Reads the information from code generator type.
        /// </summary>
        /// <param name="codeGeneratorType">Type of the code generator.</param>
        private void ReadInformationFromCodeGeneratorType(Type codeGeneratorType)
        {
            // Passing true also finds attributes declared on base classes of the generator type;
            // if several are present, only the first one returned is used.
            CodeGenerationProviderAttribute[] attributes = codeGeneratorType.GetCustomAttributes(true).OfType<CodeGenerationProviderAttribute>().ToArray();
            if(!attributes.Any())
            {
                CodeGenerationLogManager.LogMessage("No code generation provider attribute found", VerbosityLevel.VerbosityLow);
                throw new CodeGeneratorUtilityException(Resources.CodeGeneratorProperties_InvalidOwner);
            }

            CodeGenerationProviderAttribute provider = attributes.First();

            this.BasicSoftwareImplementationName = provider.BasicSoftwareName;
            CodeGenerationLogManager.LogMessage(string.Format("Found configuration for {0}", this.BasicSoftwareImplementationName), VerbosityLevel.VerbosityLow);
            this.ModuleConfigurationDefinitionReference = GetDefinitionReferenceFromModuleType(provider.ModuleConfigurationType);
            CodeGenerationLogManager.LogMessage(string.Format("Declared reference type is {0}", this.ModuleConfigurationDefinitionReference), VerbosityLevel.VerbosityLow);

            // Both lists are cleared first, so a repeated read after an incomplete reset replaces
            // the entries instead of appending duplicates.
            requiredModuleConfigurations.Clear();
            optionalModuleConfigurations.Clear();
            foreach (Type moduleConfType in provider.RequiredReferencedModuleConfigurationTypes)
            {
                requiredModuleConfigurations.Add(GetDefinitionReferenceFromModuleType(moduleConfType));
            }

            foreach (Type moduleConfType in provider.OptionalReferencedModuleConfigurationTypes)
            {
                optionalModuleConfigurations.Add(GetDefinitionReferenceFromModuleType(moduleConfType));
            }
        }

        private string GetDefinitionReferenceFromModuleType(Type moduleConfigurationType)
        {
            // The Text of the first DefinitionRefAttribute becomes the definition reference; a
            // module type without one stops the whole read with an exception.
            DefinitionRefAttribute[] attributes = moduleConfigurationType.GetCustomAttributes(true).OfType<DefinitionRefAttribute>().ToArray();

            if (!attributes.Any())
            {
                throw new CodeGeneratorUtilityException(Resources.CodeGeneratorProperties_DefinitionReferenceNotFound);
            }

            return attributes.First().Text;
        }

        /// <summary>
        /// A single instance is shared by all objects of this class and handed out directly by both
        /// file queries while they are incomplete.
        /// </summary>
        private static readonly ICodeFileCollection EmptyCodeFileCollection = new BuilderCore.IO.CodeFileCollection(new Libraries.BuilderCore.CodeGeneration.NeutralTargetPlatform());
    }
}
