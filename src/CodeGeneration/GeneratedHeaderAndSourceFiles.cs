using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Common.CCodeDom;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration
{
    /// <summary>
    /// Represents and manages C code file data and content.
    /// Main purpose is to ease the usage of auto generated header data.
    /// </summary>
    public abstract class GeneratedHeaderFile : GeneratedCFile<CCodeHeaderFile>
    {
        /// <summary>
        /// Returns <see cref="CodeFileFormat.Header"/>.
        /// </summary>
        public override CodeFileFormat FileFormat
        {
            // Fixed for all header files. GeneratedSourceFile does not override this, so it keeps
            // the value of its base class.
            get { return CodeFileFormat.Header; }
        }

        /// <summary>
        /// Constructor that initializes a new instance of the <see cref="GeneratedHeaderFile"/> class.
        /// </summary>
        /// <param name="fileName">Filename to identify internal file object.</param> 
        /// <param name="generator">Back link to the generator instance that created the wrapping container.</param>
        protected GeneratedHeaderFile(string fileName, ICodeGenerator generator)
            : base(fileName, generator)
        {
        }

        /// <summary>
        /// Creates a new ANSI C code header file.
        /// </summary>
        /// <param name="fileName">Filename of the new object</param>
        /// <returns>A C-code form of the <see cref="GeneratedFile"/>.</returns>
        protected override CCodeHeaderFile CreateNewGeneratedFile(string fileName)
        {
            // Supplies the concrete header type for the generic base; the file name is passed
            // through unchanged.
            return new CCodeHeaderFile(fileName);
        }
    }

    /// <summary>
    /// Represents and manages C code file data and content.
    /// Mainly used to ease the usage of auto generated header data.
    /// </summary>
    public abstract class GeneratedSourceFile : GeneratedCFile<CCodeSourceFile>
    {
        /// <summary>
        /// Constructor that initializes a new instance of the <see cref="GeneratedSourceFile"/> class.
        /// </summary>
        /// <param name="fileName">Filename to identify internal file object.</param> 
        /// <param name="generator">Back link to the generator instance that created the wrapping container.</param>
        protected GeneratedSourceFile(string fileName, ICodeGenerator generator)
            : base(fileName, generator)
        {
        }

        /// <summary>
        /// Creates a new ANSI C code source file.
        /// </summary>
        /// <param name="fileName">Filename of the new object</param>
        /// <returns>A C-code form of the <see cref="GeneratedFile"/>.</returns>
        protected override CCodeSourceFile CreateNewGeneratedFile(string fileName)
        {
            // Supplies the concrete source type for the generic base; the file name is passed
            // through unchanged.
            return new CCodeSourceFile(fileName);
        }
    }
}
