namespace torneTec.Veos.Common.Libraries.CodeGenerationBase
{
    /// <summary>
    /// Main constants class
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Main module number
        /// </summary>
        internal const int MainModuleNumber = 99;

        /// <summary>
        /// Sub module number
        /// </summary>
        internal const int SubModuleNumber = 1545;

        /// <summary>
        /// The module name of this component.
        /// </summary>
        /// <remarks>
        /// Important: GCMs are required to use this name for script references.
        /// For example:
        /// <c>
        /// &lt;Import
        ///    Module="CodeGenerationBase"
        ///    File="GCM mycodegenmodule.cs" /&gt;
        /// </c>
        /// </remarks>
        internal const string ModuleName = "CodeGenerationBase";

        /// <summary>
        /// The suffix (string) appended to the base name of a generated code file.
        /// </summary>
        internal const string GeneratedCodeFileSuffix = "_generated";

        /// <summary>
        /// The file extension (including a leading dot) of basic software configuration files.
        /// </summary>
        internal const string BasicSoftwareConfigFileExtension = ".bsw";

        /// <summary>
        /// The file extension (including a leading dot) of AUTOSAR module definition files.
        /// </summary>
        internal const string AutosarModuleDefinitionFileExtension = ".arxml";
    }
}
