using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase
{
    /// <summary>
    /// Lists the files of a basic software implementation, relative to their directory.
    /// </summary>
    [System.SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class TypeImplementationFileCollection
    {
        /// <remarks />
        [XmlArrayAttribute("AssemblerFiles")]
        [XmlArrayItemAttribute("AssemblerFile")]
        public string[] AssemblerFiles { get; set; }

        /// <remarks />
        [XmlArrayAttribute("HeaderFiles")]
        [XmlArrayItemAttribute("HeaderFile")]
        public string[] HeaderFiles { get; set; }

        /// <remarks />
        [XmlArrayAttribute("LibraryFiles")]
        [XmlArrayItemAttribute("LibraryFile")]
        public string[] LibraryFiles { get; set; }

        /// <remarks />
        [XmlArrayAttribute("ObjectFiles")]
        [XmlArrayItemAttribute("ObjectFile")]
        public string[] ObjectFiles { get; set; }

        /// <remarks />
        [XmlArrayAttribute("SourceFiles")]
        [XmlArrayItemAttribute("SourceFile")]
        public string[] SourceFiles { get; set; }
    }
}
