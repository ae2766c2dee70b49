using System;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.ModuleConfiguration
{
    /// <summary>
    /// Lookup table that basically allows references within the same module
    /// </summary>
    /// <typeparam name="TModuleType">Type of the module the lookup shall be performed in </typeparam>
    public sealed class SingleModuleReferenceLookupTable<TModuleType> : ReferenceLookupTableBase<TModuleType> where TModuleType : IModule
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SingleModuleReferenceLookupTable{TModuleType}" /> class.
        /// </summary>
        /// <param name="module">Module the lookup shall be valid for</param>
        public SingleModuleReferenceLookupTable(TModuleType module)
            : base(module)
        {
        }

        /// <summary>
        ///     Returns a container which is referenced by a specific container
        /// </summary>
        /// <typeparam name="TContainerType">Type of the container to lookup</typeparam>
        /// <param name="containerReference">Reference to the container that should be looked up</param>
        /// <param name="referencingContainer">
        ///     Container in which the reference <paramref name="containerReference" /> is stored in
        /// </param>
        /// <param name="correctType">Null-Value in case the module/container was found, false/true in case the config is wrong</param>
        /// <param name="containerTypeName">Name of the expected type the reference shall point to as string</param>
        /// <returns>Container in case the operation was successful - null in case of an error</returns>
        public override TContainerType GetContainerByReference<TContainerType>(string containerReference,
            IModuleContainer referencingContainer, out bool? correctType, string containerTypeName = null)
        {
            // Any exception is passed to CodeGenerationExceptionHandler and then ends with
            // correctType null and a null result, the same as a failed parameter check.
            try
            {
                // This also replaces an empty containerTypeName with "Container", which the
                // wrong-type messages below rely on.
                if (!PerformParameterCheck(containerReference, referencingContainer,
                    ref containerTypeName, "Container"))
                {
                    correctType = null;
                    return null;
                }

                // check if reference is valid
                var moduleContainer = WrappedModule.GetReferenceTarget(containerReference);
                // An unresolved reference submits a not-found message, with the referencing
                // container and this module as context, and then returns null.
                if (moduleContainer == null)
                {
                    correctType = true;
                    var targetNotFoundMessage = new TargetForReferenceNotFoundMessage(containerReference,
                        referencingContainer.GetName(), WrappedModule.GetName());
                    targetNotFoundMessage.Submit();

                    return null;
                }

                // check type of result
                if (moduleContainer is IModuleContainer)
                {
                    // The as cast needs the class constraint declared on the base method. Since
                    // the target is non-null, a null here means a type mismatch.
                    var typedContainer = moduleContainer as TContainerType;
                    if (typedContainer != null)
                    {
                        correctType = true;
                        return typedContainer;
                    }
                    var incorrectTypeMessage = new WrongReferenceTypeInContainerMessage(
                        WrappedModule.GetName(), 
                        containerReference,
                        referencingContainer.GetName(),
                        moduleContainer.GetType().Name, 
                        containerTypeName);
                    incorrectTypeMessage.Submit();
                }
                else if (moduleContainer is IModule)
                {
                    correctType = false;
                    var incorrectTypeMessage = new WrongReferenceTypeInContainerMessage(
                        WrappedModule.GetName(),
                        containerReference,
                        referencingContainer.GetName(),
                        moduleContainer.GetType().Name,
                        containerTypeName);
                    incorrectTypeMessage.Submit();
                }

                // Every type mismatch ends here. A target that is neither IModuleContainer nor
                // IModule also ends here, but without any message.
                correctType = false;
                return null;
            }
            catch (System.Exception e)
            {
                // Execution continues below, so the caller still receives a defined result.
                CodeGenerationExceptionHandler.ManageUnhandledException(e);
            }

            correctType = null;
            return null;
        }

        /// <summary>
        ///     Returns a module which is referenced by a specific container
        /// </summary>
        /// <typeparam name="TResultModuleType">
        ///     Type of the module to lookup, must be less or equal than
        ///     <see cref="TModuleType" />
        /// </typeparam>
        /// <param name="moduleReference">Reference to the module that should be looked up</param>
        /// <param name="referencingContainer">
        ///     Container with the <paramref name="moduleReference" />
        /// </param>
        /// <param name="correctType">Null-Value in case the module/container was found, false/true in case the config is wrong</param>
        /// <param name="moduleTypeName">Name of the expected type the reference shall point to as string</param>
        /// <returns>Module in case the operation was successful - null in case of an error</returns>
        public override TResultModuleType GetModuleByReference<TResultModuleType>(string moduleReference,
            IModuleContainer referencingContainer, out bool? correctType, string moduleTypeName = null)
        {
            try
            {
                // This is the same check as for containers, but the expected type name defaults to
                // "Module".
                if (!PerformParameterCheck(moduleReference, referencingContainer,
                    ref moduleTypeName, "Module"))
                {
                    correctType = null;
                    return null;
                }

                // check if reference is valid
                var requestedModule = WrappedModule.GetReferenceTarget(moduleReference);
                if (requestedModule == null)
                {
                    correctType = true;
                    var targetNotFoundMessage = new TargetForReferenceNotFoundMessage(moduleReference,
                        referencingContainer.GetName(), WrappedModule.GetName());
                    targetNotFoundMessage.Submit();

                    return null;
                }

                // check type of result
                if (requestedModule is IModule)
                {
                    var typedModule = requestedModule as TResultModuleType;
                    if (typedModule != null)
                    {
                        correctType = true;
                        return typedModule;
                    }
                    var incorrectTypeMessage = new WrongReferenceTypeInContainerMessage(
                        WrappedModule.GetName(),
                        moduleReference,
                        referencingContainer.GetName(),
                        requestedModule.GetType().Name,
                        moduleTypeName);
                    incorrectTypeMessage.Submit();
                }
                else if (requestedModule is IModuleContainer)
                {
                    correctType = false;
                    var incorrectTypeMessage = new WrongReferenceTypeInContainerMessage(
                        WrappedModule.GetName(),
                        moduleReference,
                        referencingContainer.GetName(),
                        requestedModule.GetType().Name,
                        moduleTypeName);
                    incorrectTypeMessage.Submit();
                }

                // As above, a target that is neither IModule nor IModuleContainer returns false
                // with no message submitted.
                correctType = false;
                return null;
            }
            catch (System.Exception e)
            {
                CodeGenerationExceptionHandler.ManageUnhandledException(e);
            }

            correctType = null;
            return null;
        }
    }
}
