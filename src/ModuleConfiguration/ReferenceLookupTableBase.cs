using torneTec.CmnEcuConfigBaseServices;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.ModuleConfiguration
{
    /// <summary>
    /// Base class of lookup tables that resolve the references within a module configuration.
    /// </summary>
    /// <typeparam name="TModuleType">Type of the module the lookup shall be performed in</typeparam>
    public abstract class ReferenceLookupTableBase<TModuleType> where TModuleType : IModule
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ReferenceLookupTableBase{TModuleType}" /> class.
        /// </summary>
        /// <param name="module">Module the lookup shall be valid for</param>
        protected ReferenceLookupTableBase(TModuleType module)
        {
            // Stored without a null check. The private setter keeps the module fixed for the
            // lifetime of the table.
            this.WrappedModule = module;
        }

        /// <summary>
        ///     Gets the module the lookup is performed in.
        /// </summary>
        protected TModuleType WrappedModule { get; private set; }

        /// <summary>
        ///     Returns a container which is referenced by a specific container
        /// </summary>
        /// <typeparam name="TContainerType">Type of the container to lookup</typeparam>
        /// <param name="containerReference">Reference to the container that should be looked up</param>
        /// <param name="referencingContainer">Container in which the reference is stored in</param>
        /// <param name="correctType">Null-Value in case the module/container was found, false/true in case the config is wrong</param>
        /// <param name="containerTypeName">Name of the expected type the reference shall point to as string</param>
        /// <returns>Container in case the operation was successful - null in case of an error</returns>
        public abstract TContainerType GetContainerByReference<TContainerType>(string containerReference,
            IModuleContainer referencingContainer, out bool? correctType, string containerTypeName = null)
            where TContainerType : class, IModuleContainer;

        /// <summary>
        ///     Returns a module which is referenced by a specific container
        /// </summary>
        /// <typeparam name="TResultModuleType">Type of the module to lookup</typeparam>
        /// <param name="moduleReference">Reference to the module that should be looked up</param>
        /// <param name="referencingContainer">Container in which the reference is stored in</param>
        /// <param name="correctType">Null-Value in case the module/container was found, false/true in case the config is wrong</param>
        /// <param name="moduleTypeName">Name of the expected type the reference shall point to as string</param>
        /// <returns>Module in case the operation was successful - null in case of an error</returns>
        public abstract TResultModuleType GetModuleByReference<TResultModuleType>(string moduleReference,
            IModuleContainer referencingContainer, out bool? correctType, string moduleTypeName = null)
            where TResultModuleType : class, IModule;

        /// <summary>
        ///     Checks the parameters of a lookup and fills an empty expected type name with the default one.
        /// </summary>
        /// <param name="reference">The reference to look up</param>
        /// <param name="referencingContainer">Container in which the reference is stored in</param>
        /// <param name="expectedTypeName">Name of the expected type the reference shall point to</param>
        /// <param name="defaultTypeName">Name used when no expected type name is given</param>
        /// <returns><see langword="true"/> in case the lookup can be performed, otherwise <see langword="false"/>.</returns>
        protected bool PerformParameterCheck(string reference, IModuleContainer referencingContainer,
            ref string expectedTypeName, string defaultTypeName)
        {
            // A null container fails without any message, because the empty-reference message
            // below needs the container's name.
            if (referencingContainer == null)
            {
                return false;
            }

            // Whitespace-only references count as empty. The message names the referencing
            // container, not the reference.
            if (string.IsNullOrWhiteSpace(reference))
            {
                new EmptyReferenceFoundMessage(referencingContainer.GetName()).Submit();
                return false;
            }

            // This is done through ref so that the caller later reports the default name, e.g.
            // "Container", in its wrong-type message. Whitespace-only names are replaced too.
            if (string.IsNullOrWhiteSpace(expectedTypeName))
            {
                expectedTypeName = defaultTypeName;
            }

            // Success only means the lookup may run. Whether the reference resolves is checked by
            // the caller.
            return true;
        }
    }
}
