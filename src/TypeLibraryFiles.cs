using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase
{
    [System.SerializableAttribute()]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlRootAttribute(Namespace="", IsNullable=true)]
    public class TypeLibraryFiles
    {
        private string[] libraryFileField;

        /// <remarks />
        [XmlElementAttribute("LibraryFile", Order=0)]
        public string[] LibraryFile
        {
            get
            {
                return this.libraryFileField;
            }
            set
            {
                this.libraryFileField = value;
            }
        }

        #region Serializer
        /// <summary>
        /// Will hold the serializer for this instance.
        /// </summary>
        private static XmlSerializer serializer;

        /// <summary>
        /// Gets the serializer for this instance of type <see cref="TypeLibraryFiles"/>.
        /// </summary>
        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null) serializer = new XmlSerializer(typeof(TypeLibraryFiles));
                return serializer;
            }
        }

        /// <summary>
        /// Serializes current TypeLibraryFiles object into an XML string.
        /// </summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize()
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally
            {
                if (streamReader != null) streamReader.Dispose();
                if (memoryStream != null) memoryStream.Dispose();
            }
        }



        /// <summary>
        /// Deserializes a xml string into a object of type <see cref="TypeLibraryFiles"/>.
        /// </summary>
        /// <param name="xml">string object</param>
        /// <param name="obj">Output TypeLibraryFiles object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this Serializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string xml, out TypeLibraryFiles obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string xml, out TypeLibraryFiles obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static TypeLibraryFiles Deserialize(string xml)
        {
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(xml);
                return ((TypeLibraryFiles)(Serializer.Deserialize(XmlReader.Create(stringReader))));
            }
            finally
            {
                if (stringReader != null) stringReader.Dispose();
            }
        }
        #endregion Serializer
        #region SaveToFile

        /// <summary>
        /// Saves the current TypeLibraryFiles object into an XML document.
        /// </summary>
        /// <param name="fileName">File path to save the XML document</param>
        /// <param name="exception">Output Exception value if failed</param>
        /// <returns>true if can save the object; otherwise, false</returns>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName)
        {
            StreamWriter streamWriter = null;
            try
            {
                string xmlString = Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally
            {
                if (streamWriter != null) streamWriter.Dispose();
            }
        }
        #endregion
        #region LoadFromFile

        /// <summary>
        /// Load an xml file into TypeLibraryFiles object
        /// </summary>
        /// <param name="fileName">xml file path</param>
        /// <param name="obj">Output TypeLibraryFiles object</param>
        /// <param name="exception">output Exception value if failed</param>
        /// <returns>true if can load the file; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out TypeLibraryFiles obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out TypeLibraryFiles obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static TypeLibraryFiles LoadFromFile(string fileName)
        {
            FileStream file = null;
            StreamReader sr = null;
            try
            {
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally
            {
                if (file != null) file.Dispose();
                if (sr != null) sr.Dispose();
            }
        }
        #endregion loadfromfile.
    }
}
