namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData
{
    using System;

    /// <summary>
    /// Meta data to generate basic software or AUTOSAR configurations.
    /// </summary>
    /// <remarks>
    /// All meta data fields are mandatory and should be provided with appropriate values.
    /// </remarks>
    public interface ICodeGenerationMetadata
    {
        /// <summary>
        /// The type of the root module configuration.
        /// </summary>
        Type ModuleConfigurationType { get; }

        /// <summary>
        /// The module configuration type(s) that are required to create the resulting code.
        /// </summary>
        Type[] RequiredReferencedModuleConfigurationTypes { get; }

        /// <summary>
        /// The module configuration type(s) that are needed by the calling code.
        /// </summary>
        Type[] OptionalReferencedModuleConfigurationTypes { get; }

        /// <summary>
        /// The name of the product to generate the basic software for (including integration kit name and version).
        /// For example: <c>MicrosarFbl1.10(4.2.2)</c>
        /// </summary>
        string BasicSoftwareName { get; }
    }
}
