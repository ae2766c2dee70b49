using System.IO;
using System.Linq;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.ModuleConfiguration
{
    /// <summary>
    /// Provides helper methods for working with module configurations.
    /// </summary>
    internal static class ModuleConfigurationUtilities
    {
        /// <summary>
        /// Determines the AUTOSAR module definition file that defines a module, named after the last part of its definition reference.
        /// </summary>
        /// <param name="definitionReference">The definition reference of the module, e.g. <c>/AUTOSAR/EcuC</c>.</param>
        /// <param name="moduleName">The name of the module, used when the definition reference is empty.</param>
        /// <returns>The absolute path of the module definition file within the basic software configuration directory.</returns>
        public static string DetermineFileNameFromDefinitionReference(string definitionReference, string moduleName)
        {
            // Empty parts are skipped, so "/AUTOSAR/EcuC" and "/AUTOSAR/EcuC/" both give "EcuC". A
            // null reference, "" or "/" falls back to moduleName.
            string definitionName = (definitionReference ?? string.Empty).Split('/').LastOrDefault(part => part.Length > 0) ?? moduleName;

            // Parameters.TargetModulesDirectory must be set before this call.
            return Path.Combine(
                Parameters.TargetModulesDirectory.BasicSw.Config.FullPath,
                definitionName + Constants.AutosarModuleDefinitionFileExtension);
        }
    }
}
