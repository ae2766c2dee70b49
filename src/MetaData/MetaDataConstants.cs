namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData
{
    /// <summary>
    /// Contains all constants which are used to describe metadata.
    /// </summary>
    public static class MetaDataConstants
    {
        /// <summary>
        /// The type of the root module configuration.
        /// </summary>
        public const string ModuleConfigurationType = "ModuleConfigurationType";

        /// <summary>
        /// The module configuration type(s) that are required to create the resulting code.
        /// </summary>
        public const string RequiredReferencedModuleConfigurationTypes = "RequiredReferencedModuleConfigurationTypes";

        /// <summary>
        /// The module configuration type(s) that are needed by the calling code.
        /// </summary>
        public const string OptionalReferencedModuleConfigurationTypes = "OptionalReferencedModuleConfigurationTypes";

        /// <summary>
        /// The name of the product to generate basic software code for.
        /// </summary>
        public const string BasicSoftwareName = "BasicSoftwareName";
    }
}
