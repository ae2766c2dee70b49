namespace torneTec.Veos.Common.Libraries.CodeGenerationBase
{
    using System.Collections.Generic;

    using torneTec.CmnEcuConfigBaseServices;
    using torneTec.CmnEcuConfigBaseServices.Messages;
    using torneTec.Veos.Common.Libraries.VeosCore;
    using torneTec.Veos.Common.Libraries.VeosCore.IO;

    /// <summary>
    /// Settings of the code generation library. The host sets them before it creates a code generator.
    /// </summary>
    public static class Parameters
    {
        /// <summary>
        /// Copies the configuration of a module into a module of another class.
        /// </summary>
        /// <param name="sourceModule">The module holding the configuration.</param>
        /// <param name="targetModule">The module that receives the configuration.</param>
        /// <param name="messages">The messages reported during the conversion.</param>
        /// <returns>The result of the conversion.</returns>
        public delegate EnumImportExportResult ConversionMethod(IModule sourceModule, IModule targetModule, out List<IMessage> messages);

        /// <summary>
        /// Gets or sets the target modules directory of the host, holding the basic software and the target support modules.
        /// </summary>
        public static TargetModulesDirectoryAccess TargetModulesDirectory { get; set; }

        /// <summary>
        /// Gets or sets the reader of the target support module configurations of the host.
        /// </summary>
        public static ITsmConfigurationReader ConfigurationReader { get; set; }

        /// <summary>
        /// Gets or sets the method converting module configurations; <c>null</c> means <see cref="CmnEcuConfigBaseServices.ModuleConverter.Convert"/>.
        /// </summary>
        public static ConversionMethod ModuleConverter { get; set; }
    }
}
