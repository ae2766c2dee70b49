using System;
using System.Collections.Generic;
using System.IO;
using torneTec.Common.CCodeDom;
using torneTec.Common.CCodeDom.CCodeFormatters;
using torneTec.Veos.Common.Libraries.BuilderCore.IO;
using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration
{
    /// <summary>
    /// Base class for all files that are copied to the cache and or generated
    /// </summary>
    public abstract class GeneratedFile<TGeneratedFileType> : IGeneratedCodeFile
    {
        private readonly IList<ICodeFile> dependencies;
        private readonly CodeGenerationFileHeaderInformation fileHeaderInfo;

        /// <summary>
        /// Yields the wrapped generated object; a null wrapper converts to the default value.
        /// </summary>
        public static implicit operator TGeneratedFileType(GeneratedFile<TGeneratedFileType> generatedFile)
        {
            return generatedFile == null ? default(TGeneratedFileType) : generatedFile.GeneratedCodeFile;
        }

        /// <summary>
        /// Determines the dependencies.
        /// </summary>
        /// <returns></returns>
        public abstract IEnumerable<ICodeFile> DetermineDependencies();

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; private set; }

        /// <summary>
        /// source type of this code file 
        /// </summary>
        public virtual CodeFileFormat FileFormat
        {
            get
            {
                return CodeFileFormat.CFile;
            }
        }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>
        /// The path.
        /// </value>
        public string Path { get; set;}

        /// <summary>
        /// Gets the dependencies.
        /// </summary>
        /// <value>
        /// The dependencies.
        /// </value>
        public ICollection<ICodeFile> Dependencies
        {
            get { return dependencies; }
        }
        /// <summary>
        /// Gets the generator.
        /// </summary>
        /// <value>
        /// The generator that has generated the given code.
        /// </value>
        public ICodeGenerator Generator { get; private set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets the generated CCode file.
        /// </summary>
        /// <value>
        /// The generated CCode file.
        /// </value>
        protected TGeneratedFileType GeneratedCodeFile { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneratedFile{TGeneratedFileType}"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="generator">The generator.</param>
        /// <exception cref="System.ArgumentNullException">generator;Generator must not be null</exception>
        public GeneratedFile(string fileName, ICodeGenerator generator)
        {
            if(generator == null)
            {
                throw new ArgumentNullException("generator");
            }

            if(String.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            // The name given to CreateNewGeneratedFile is fileName plus
            // Constants.GeneratedCodeFileSuffix. SaveCodeFile later replaces it with the file name
            // actually written.
            Name = fileName + Constants.GeneratedCodeFileSuffix;
            this.dependencies = new List<ICodeFile>();
            // The header information is read from the generator here, so generator.Properties must
            // already be set.
            fileHeaderInfo = CodeGenerationFileHeaderInformation.CreateCodeGenerationFileHeaderInformation(generator);
            this.Generator = generator;
            // This virtual call runs in the base constructor, before the derived constructor body,
            // so overrides of CreateNewGeneratedFile must not rely on derived fields. They get
            // only the name.
            this.GeneratedCodeFile = GetGeneratedFile();
        }

        /// <summary>
        /// Saves this file.
        /// </summary>
        public void Save()
        {
            // Fixed order: OnFileSaving, then BeforeSave, then SaveInternal, then AfterSave.
            OnFileSaving();
            BeforeSave();
            SaveInternal();
            AfterSave();
        }

        /// <summary>
        /// Befores the save.
        /// </summary>
        protected virtual void BeforeSave()
        {
        }

        /// <summary>
        /// Afters the save.
        /// </summary>
        protected virtual void AfterSave()
        {
            
        }

        /// <summary>
        /// Saves the code file.
        /// </summary>
        /// <param name="codeFile">The code file.</param>
        /// <exception cref="CodeGeneratorUtilityException">The file could not be accessed.</exception>
        protected void SaveCodeFile(CCodeFile codeFile)
        {
            // Path must be set before saving; CodeGeneratorBase.Save fills it with the output
            // directory when it is blank.
            codeFile.OutputFolder = Path;
            codeFile.FileHeaderComment.Generator = fileHeaderInfo.ToString();
            codeFile.FileHeaderComment.Description = this.Description;
            codeFile.FileHeaderComment.Copyright = string.Format(Resources.GeneratedCodeFileCopyrightText, DateTime.Now);
            codeFile.CCodeFormatter = new CCodeDirectFormatter();
            codeFile.CCodeFormatter.SkipEmptySections = true;
            try
            {
                string path = System.IO.Path.Combine(Path, codeFile.FileName);
                // Any existing file is deleted first, so the write always produces a new file.
                if (File.Exists(path))
                    File.Delete(path);
                codeFile.WriteToFile();
                // From here on Name is the written file name, no longer the constructor's name
                // with the suffix.
                Name = codeFile.FileName;
            }
            catch (UnauthorizedAccessException ex)
            {
                torneTec.Veos.Common.Libraries.VeosTypes.IOffSimParameterListItem messageParameter =
                    MessageParameter.EncodeFileInformation(codeFile.FileName);
                new FileAccessFailedMessage(messageParameter).Submit();
                throw new CodeGeneratorUtilityException(String.Format(Resources.CodeGenerationFileError_FileAccessFailed, codeFile.FileName), ex);
            }
        }

        protected abstract TGeneratedFileType CreateNewGeneratedFile(string fileName);

        /// <summary>
        /// Gets the generated file.
        /// </summary>
        /// <returns></returns>
        private TGeneratedFileType GetGeneratedFile()
        {
            return CreateNewGeneratedFile(Name);
        }

        protected abstract void SaveInternal();

        protected abstract void OnFileSaving();
    }
}
