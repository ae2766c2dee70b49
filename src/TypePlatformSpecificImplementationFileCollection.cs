using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase
{
    /// <summary>
    /// Lists the files of a basic software implementation used on a specific controller with a specific compiler.
    /// </summary>
    [System.SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class TypePlatformSpecificImplementationFileCollection : TypeImplementationFileCollection
    {
        /// <summary>
        /// Gets or sets the name of the compiler.
        /// </summary>
        [XmlAttributeAttribute()]
        public string Compiler { get; set; }

        /// <summary>
        /// Gets or sets the name of the controller.
        /// </summary>
        [XmlAttributeAttribute()]
        public string Controller { get; set; }
    }
}
