/*
 * Holds the module configurations that a code generator works on and looks them up by definition
 * reference. The list is an observable collection exposed as a plain IList, and each change to it
 * is re-raised through OnModuleCollectionChanged with this object as sender. A lookup takes the
 * first match, casts it when the stored module already has the requested type, and otherwise
 * passes it to a shared converter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.Veos.Common.Libraries.BuilderCore;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.ModuleConfiguration;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration
{
    internal class CodeGeneratorConfiguration : ICodeGeneratorConfiguration
    {
        internal CodeGeneratorConfiguration()
        {
            containedModuleConfigurations = new ObservableCollection<IModule>();
            converter = new ModuleConfigurationConverter();
            // The handler is attached to the same collection that the property returns, so edits
            // made by any caller through ModuleConfigurations reach subscribers.
            containedModuleConfigurations.CollectionChanged += ContainedModuleConfigurationsCollectionChanged;
        }

        private void ContainedModuleConfigurationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The event is raised only when a subscriber is attached, and the original arguments
            // are passed on, so Action, NewItems and OldItems describe the edit to the module
            // list.
            if (OnModuleCollectionChanged != null)
            {
                OnModuleCollectionChanged(this, e);
            }
        }

        private readonly ObservableCollection<IModule> containedModuleConfigurations;
        public bool CopyGenericFiles { get; set; }

        public IList<IModule> ModuleConfigurations
        {
            get
            { 
                return containedModuleConfigurations;
            }
        }

        private readonly ModuleConfigurationConverter converter;

        public TModuleType GetModuleConfigurationByDefinitionReference<TModuleType>(string definitionReference, bool throwExceptionIfNotFound = false) where TModuleType : IModule
        {
            // DefinitionReference is matched with an invariant-culture, case-sensitive comparison;
            // if several modules share a reference, the first in list order wins.
            IModule module = ModuleConfigurations.FirstOrDefault(moduleConfiguration => string.Equals(moduleConfiguration.DefinitionReference, definitionReference, System.StringComparison.InvariantCulture));

            if (module != null)
            {
                if (module is TModuleType)
                {
                    return (TModuleType)module;
                }

                // This is reached only when the stored module is not already a TModuleType; a null
                // conversion result is treated as a failure, not as not found.
                TModuleType convertedModuleType = converter.ConvertToType<TModuleType>(module);

                if (convertedModuleType == null)
                {
                    throw new CodeGeneratorUtilityException(
                        string.Format(Properties.Resources.ModuleConfigurationConversion_ErrorMessage, module.GetName(), definitionReference));
                }

                return convertedModuleType;
            }

            // When throwExceptionIfNotFound is false, a missing reference yields
            // default(TModuleType), which is null for reference types, so callers must check.
            if (throwExceptionIfNotFound)
            {
                // module not found and exception should be thrown
                throw new CodeGeneratorUtilityException(
                    string.Format(Properties.Resources.ModuleConfigurationNotFound_ErrorMessage, definitionReference));
            }

            // no module found, but no exception
            return default(TModuleType);
        }

        public event NotifyCollectionChangedEventHandler OnModuleCollectionChanged;
    }
}
