using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase
{
    /// <summary>
    /// Describes a basic software implementation configuration (<c>.bsw</c> file): its generic files and its platform specific files.
    /// </summary>
    [System.SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlRootAttribute("BasicSoftwareImplementation", Namespace="", IsNullable=false)]
    public class TypeBasicSoftwareImplementation
    {
        /// <summary>
        /// Gets or sets the name of the basic software implementation.
        /// </summary>
        [XmlAttributeAttribute()]
        public string name { get; set; }

        /// <summary>
        /// Gets or sets the files used on every platform.
        /// </summary>
        [XmlElementAttribute("GenericFiles")]
        public TypeImplementationFileCollection GenericFiles { get; set; }

        /// <summary>
        /// Gets or sets the files used on a specific controller with a specific compiler.
        /// </summary>
        [XmlElementAttribute("PlatformSpecificFiles")]
        public TypePlatformSpecificImplementationFileCollection[] PlatformSpecificFiles { get; set; }

        #region Serializer
        /// <summary>
        /// Will hold the serializer for this instance.
        /// </summary>
        private static XmlSerializer serializer;

        /// <summary>
        /// Gets the serializer for this instance of type <see cref="TypeBasicSoftwareImplementation"/>.
        /// </summary>
        private static XmlSerializer Serializer
        {
            get
            {
                // Built on the first call and reused afterwards, since constructing an
                // XmlSerializer for a type is costly.
                if (serializer == null) serializer = new XmlSerializer(typeof(TypeBasicSoftwareImplementation));
                return serializer;
            }
        }

        /// <summary>
        /// Deserializes a xml string into a object of type <see cref="TypeBasicSoftwareImplementation"/>.
        /// </summary>
        /// <param name="xml">string object</param>
        /// <returns>The deserialized object</returns>
        public static TypeBasicSoftwareImplementation Deserialize(string xml)
        {
            // Starts as null so the finally block skips Dispose when the StringReader constructor
            // itself throws, as it does for a null xml.
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(xml);
                // The root element must be BasicSoftwareImplementation with no namespace; any
                // other XML makes Deserialize throw rather than return null.
                return ((TypeBasicSoftwareImplementation)(Serializer.Deserialize(XmlReader.Create(stringReader))));
            }
            finally
            {
                if (stringReader != null) stringReader.Dispose();
            }
        }
        #endregion
    }
}
