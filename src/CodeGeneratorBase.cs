namespace torneTec.Veos.Common.Libraries.CodeGenerationBase
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;

    using torneTec.CmnEcuConfigBaseServices;
    using torneTec.Common.CCodeDom;
    using torneTec.Veos.Common.Libraries.BuilderCore;
    using torneTec.Veos.Common.Libraries.BuilderCore.CodeGeneration;
    using torneTec.Veos.Common.Libraries.BuilderCore.IO;
    using torneTec.Veos.Common.Libraries.BuilderCore.VariableDescription;
    using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
    using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
    using torneTec.Veos.Common.Libraries.BuilderTypes.Output;
    using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
    using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities;

    /// <summary>
    /// Abstract base class for code generators for FMP and SAI files. 
    /// </summary>
    /// <typeparam name="TModuleView">The type of the module view of the code generator.</typeparam>
    /// <remarks>
    /// Following code generator methods are pre-implemented by this class:
    /// <list type="bullet">
    /// <item><description><see cref="ICodeGenerator.Reset">Reset</see></description></item>    
    /// <item><description><see cref="ICodeGenerator.CreateModuleView">CreateModuleView</see></description></item>    
    /// <item><description><see cref="ICodeGenerator.GetAccessibleVariables">GetAccessibleVariables</see></description></item>    
    /// <item><description><see cref="ICodeGenerator.StartCodeGeneration">StartCodeGeneration</see></description></item>    
    /// <item><description><see cref="ICodeGenerator.Validate">Validate</see></description></item>    
    /// <item><description><see cref="ICodeGenerator.Properties">Properties</see></description></item>    
    /// </list>
    /// </remarks>
    public abstract class CodeGeneratorBase<TModuleView> : ICodeGenerator where TModuleView : class
    {
        private readonly CodeGenerationFileHeaderInformation fileHeaderInformation;
        /// <summary>
        /// Null means not validated since the last reset or module view creation; otherwise it
        /// holds the cached result.
        /// </summary>
        private bool? recentValidationResult = null;
        private readonly CodeGeneratorConfiguration configuration;
        private readonly CodeGeneratorProperties properties;
        private ICodeFileCollection generatedCodeFiles;
        private bool moduleViewCreated;
        /// <summary>
        /// Cached result of GetAccessibleVariables; cleared by Reset.
        /// </summary>
        private IVariableDescriptorGroup recentVariableDescription;

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeGeneratorBase{TModuleView}"/> class.
        /// </summary>
        public CodeGeneratorBase()
        {
            CodeGenerationLogManager.LogMessage(
                string.Format("Calling constructor of class {0}", GetType().FullName), 
                VerbosityLevel.Minimum);
            // Replaced with null by the Reset call below, so it is set again only when code is
            // generated or files are appended.
            this.generatedCodeFiles = new CodeFileCollection(new NeutralTargetPlatform());

            CodeGenerationLogManager.LogMessage("Reading in properties", VerbosityLevel.Medium);
            // Must come before the header information and InitFromConfiguration: both read values
            // from Properties.
            this.properties = new CodeGeneratorProperties(this);

            this.configuration = new CodeGeneratorConfiguration();
            // Name, UniqueIdentifier and Id are filled in once a matching module appears; the
            // handler detaches itself after that.
            this.configuration.OnModuleCollectionChanged += this.ConfigurationOnModuleCollectionChanged;

            this.fileHeaderInformation = CodeGenerationFileHeaderInformation.CreateCodeGenerationFileHeaderInformation(this);
            this.InitFromConfiguration();

            // OnReset is virtual and runs here, before the derived constructor body, so overrides
            // must not rely on derived fields.
            this.Reset();

            // default settings
            this.Configuration.CopyGenericFiles = true;
        }

        /// <summary>
        /// Creates the internal module view object. 
        /// </summary>
        protected abstract TModuleView CreateModuleViewInternal();

        /// <summary>
        /// Adds the accessible variables of the module to the given variable descriptor group.
        /// </summary>
        protected abstract void GetAccessibleVariablesInternal(IVariableDescriptorGroup variables);

        /// <summary>
        /// Validates the data model of the module described by this module view.
        /// </summary>
        protected abstract bool ValidateInternal();

        /// <summary>
        /// Starts the code generation of the data model described by the internal FMP or SAI module view.
        /// </summary>
        /// <param name="codeFiles">The generated code file s.</param>
        protected abstract bool StartCodeGenerationInternal(ICodeFileCollection codeFiles);
        
        /// <summary>
        /// Gets the unique identifier for the code generation utility.
        /// </summary>
        public string UniqueIdentifier { get;  private set; }

        /// <summary>
        /// Gets the Guid identifying the code generation utility.
        /// </summary>
        public Guid Id { get; private set; }
        
        /// <summary>
        /// Gets the name this code generator belongs to.
        /// </summary>
        public string Name { get; private set; }
        
        /// <summary>
        /// Gets the <see cref="ICodeGeneratorProperties"/> of this code generation utility.
        /// </summary>
        public ICodeGeneratorProperties Properties
        {
            get
            {
                return this.properties;
            }
        }

        /// <summary>
        /// Gets the <see cref="ICodeGeneratorConfiguration"/> of this code generation utility.
        /// </summary>
        public ICodeGeneratorConfiguration Configuration
        {
            get
            {
                return this.configuration;
            }
        }

        /// <summary>
        /// Gets the module view object.
        /// </summary>
        protected TModuleView ModuleView { get; private set; }
        
        /// <summary>
        /// Gets the <see cref="ITargetPlatform"/> which is used by the code generator to generate code.
        /// </summary>
        protected ITargetPlatform RecentTargetPlatform { get; private set; }

        /// <summary>
        /// Gets the recent user specified output directory.
        /// </summary>
        protected string RecentOutputDirectory { get; private set; }

        /// <summary>
        /// Creates an "module view" object of the model class derived from <see cref="ModuleConfiguration"/> or <see cref="GenericModuleDefinitionConfiguration"/>.
        /// </summary>
        /// <remarks>
        /// This method has to be called before generating code.
        /// Configurations cannot be changed once this method is called.
        /// </remarks>
        public void CreateModuleView()
        {
            // Idempotent until the next Reset.
            if (this.moduleViewCreated)
            {
                return;
            }
                
            // Drops any earlier module view, validation result, variable description and generated
            // files, and unregisters the log writer through OnReset.
            this.Reset();

            this.WriteMessage(CodeGenerationUtilities.FormatString(LogFileMessageTexts.LogText_ImportingModuleConfigurationStarted, this.Name));

            try
            {
                this.ModuleView = this.CreateModuleViewInternal();
                this.moduleViewCreated = true;
                // A new module view invalidates any cached validation result.
                this.recentValidationResult = null;

                this.WriteMessage(LogFileMessageTexts.LogText_Done);
            }
            catch (System.Exception ex)
            {
                // moduleViewCreated stays false, so the next call tries again.
                CodeGenerationExceptionHandler.ManageUnhandledException(ex);

                throw new CodeGeneratorException(
                    Resources.CodeGeneration_UnhandledException,
                    ex);
            }
        }

        /// <summary>
        /// Gets the <see cref="IVariableDescriptorGroup">IVariableDescriptorGroup</see> containing available symbols usable for the EXPERIMENT application.
        /// </summary>
        public IVariableDescriptorGroup GetAccessibleVariables()
        {
            try
            {
                // After the first success the same group is returned. If this runs before
                // StartCodeGeneration, RecentTargetPlatform is the neutral platform set by Reset.
                if (this.recentVariableDescription == null)
                {
                    this.CreateModuleView();

                    if (!this.Validate())
                    {
                        throw new CodeGeneratorException(Resources.CodeGeneration_ValidationFailed);
                    }

                    this.WriteMessage(LogFileMessageTexts.LogText_CodeFileSymbolsForCalMeas);
                    var variableDescription = new Libraries.BuilderCore.VariableDescription.VariableDescription(this.RecentTargetPlatform);
                    var variableDescriptorGroup = new VariableDescriptorGroup(variableDescription, this.Name);
                    this.GetAccessibleVariablesInternal(variableDescriptorGroup);
                    this.recentVariableDescription = variableDescriptorGroup;
                    this.WriteMessage(LogFileMessageTexts.LogText_Done);
                    return this.recentVariableDescription;
                }

                return this.recentVariableDescription;
            }
            catch (CodeGeneratorBaseException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                CodeGenerationExceptionHandler.ManageUnhandledException(ex);

                throw new CodeGeneratorException(
                                                  Resources.CodeGeneration_UnhandledException,
                                                  ex);
            }
        }

        /// <summary>
        /// Resets the code generation utility to the initial state. Removes module configurations and generate code information from the instance.
        /// </summary>
        public void Reset()
        {
            if (this.properties != null)
            {
                this.properties.ResetProperties();
            }

            this.ModuleView = default(TModuleView);
            this.moduleViewCreated = false;
            this.recentValidationResult = null;
            this.recentVariableDescription = null;

            // After a reset the target platform is neutral, never null.
            this.RecentTargetPlatform = new NeutralTargetPlatform();
            this.generatedCodeFiles = null;

            CodeGenerationLogManager.Reset();

            this.OnReset();
        }

        /// <summary>
        /// Generates the source and header files into the specified output directory.
        /// </summary>
        /// <param name="platform">
        /// The <see cref="ITargetPlatform"/> to generate code for.
        /// </param>
        /// <param name="targetDirectory">
        /// The <see cref="T:System.String"/> specifying the path to the output directory.
        /// </param>
        /// <returns>
        /// Returns an <see cref="ICodeFileCollection"/> containing generated files or <code>null</code> if code generation failed.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// Is thrown if argument platform is null or argument targetDirectory is null or an empty string.
        /// </exception>
        /// <exception cref="Exception.CodeGeneratorException">
        /// Is thrown if a non-recoverable error has occurred. The description of the exception includes the error number of the utility which should be noted if contacting support.
        /// </exception>
        public ICodeFileCollection StartCodeGeneration(ITargetPlatform platform, string targetDirectory)
        {
            if (platform == null)
            {
                throw new ArgumentNullException("platform");
            }

            if (string.IsNullOrWhiteSpace(targetDirectory))
            {
                throw new ArgumentNullException("targetDirectory");
            }

            try
            {
                if (this.generatedCodeFiles != null)
                {
                    // The earlier result is reused only when it is non-empty, for an equal
                    // platform, and for exactly the same directory string. For example "out" and
                    // "out\" differ, so the second generates again.
                    if (this.generatedCodeFiles.Any() && platform.Equals(this.generatedCodeFiles.TargetPlatform) && targetDirectory == this.RecentOutputDirectory)
                    {
                        return this.generatedCodeFiles;
                    }
                }

                this.CreateModuleView();
                // Registered after CreateModuleView, because its Reset unregisters the log writer
                // through OnReset.
                CodeGenerationLogManager.RegisterLogWriter(this, targetDirectory);

                if (!this.Validate())
                {
                    throw new CodeGeneratorException(Resources.CodeGeneration_ValidationFailed);
                }

                // Set before StartCodeGenerationInternal, so the Save helpers and
                // RemoveEarlierGeneratedFiles use the new directory.
                this.RecentOutputDirectory = targetDirectory;
                this.RecentTargetPlatform = platform;

                this.WriteMessage(CodeGenerationUtilities.FormatString(LogFileMessageTexts.LogText_CodeGenerationStarted, this.Name, this.Properties.ModuleConfigurationDefinitionReference, this.RecentOutputDirectory));
                
                // A fresh collection for each run; the Save helpers append to it.
                this.generatedCodeFiles = new CodeFileCollection(this.RecentTargetPlatform);

                var result = this.StartCodeGenerationInternal(this.generatedCodeFiles);
                if (result)
                {
                    // CopyGenericFiles is true by default (set in the constructor). Then generic
                    // files are copied into the output directory; otherwise they are listed at
                    // their source location.
                    if (this.Configuration.CopyGenericFiles)
                    {
                        this.CopyAndAppendGenericPlatformFiles(platform);
                    }
                    else
                    {
                        this.AppendGenericPlatformFiles(platform);
                    }

                    return this.generatedCodeFiles;
                }
                // A false result from the derived generator clears the collection and returns null
                // without throwing.
                this.generatedCodeFiles = null;
                return null;
            }
            catch (CodeGeneratorBaseException)
            {
                this.generatedCodeFiles = null;
                throw;
            }
            catch (System.Exception ex)
            {
                this.generatedCodeFiles = null;
                CodeGenerationExceptionHandler.ManageUnhandledException(ex);

                throw new CodeGeneratorException(
                    Resources.CodeGeneration_UnhandledException,
                    ex);
            }
            finally
            {
                // Runs on every exit, including the early return of the earlier result.
                CodeGenerationLogManager.UnregisterLogWriter(this);
            }
        }
        
        /// <summary>
        /// Validates the configuration.
        /// </summary>
        /// <returns>
        /// Returns <code>true</code> if the validation was successfull.
        /// </returns>
        /// <exception cref="Exception.CodeGeneratorException">
        /// Is thrown if a non-recoverable error has occurred. The description of the exception includes the error number of the utility which should be noted if contacting support.
        /// </exception>
        public bool Validate()
        {
            try
            {
                // The cached result is returned without running ValidateInternal again until Reset
                // or a new module view clears it.
                if (this.recentValidationResult.HasValue)
                {
                    return this.recentValidationResult.Value;
                }

                this.CreateModuleView();
                this.WriteMessage(LogFileMessageTexts.LogText_ValidationStarted);

                var result = this.ValidateInternal();
                this.recentValidationResult = result;

                this.WriteMessage(LogFileMessageTexts.LogText_Done);
                if (!result)
                {
                    this.WriteMessage("Validation finished with errors.");
                }

                return result;
            }
            catch (System.Exception ex)
            {
                CodeGenerationExceptionHandler.ManageUnhandledException(ex);

                throw new CodeGeneratorException(
                    Resources.CodeGeneration_UnhandledException,
                    ex);
            }
        }
        
        /// <summary>
        /// Overrides should call the base method to keep the log writer unregistered on reset.
        /// </summary>
        protected virtual void OnReset()
        {
            CodeGenerationLogManager.UnregisterLogWriter(this);
        }

        /// <summary>
        /// Does nothing when no output directory has been used yet or it no longer exists.
        /// </summary>
        protected void RemoveEarlierGeneratedFiles()
        {
            if (string.IsNullOrWhiteSpace(this.RecentOutputDirectory))
            {
                return;
            }

            if (!Directory.Exists(this.RecentOutputDirectory))
            {
                return;
            }

            this.WriteMessage(LogFileMessageTexts.LogText_RemovingEarlierFiles);

            // Generic file names for every supported platform are removed, not only those of the
            // current platform.
            var genericFiles = this.properties.GetAllGenericFileNames();
            foreach (var file in genericFiles)
            {
                var filePath = Path.Combine(this.RecentOutputDirectory, file);
                if (File.Exists(filePath))
                {
                    this.WriteLogMessage(CodeGenerationUtilities.FormatString(LogFileMessageTexts.LogText_RemovingFile, filePath), VerbosityLevel.Medium);
                    File.Delete(filePath);
                }
            }

            // Derived generators remove their own earlier output in this hook.
            this.RemoveEarlierGeneratedFilesInternal();
        }

        protected virtual void RemoveEarlierGeneratedFilesInternal()
        {
        }

        /// <summary>
        /// Saves the code file to disk within the recent output directory and associates it with the collection of generated code files.
        /// </summary>
        /// <remarks>
        /// This will overwrite an existing code file. 
        /// </remarks>
        /// <param name="codeFile">The <see cref="IGeneratedCodeFile"/> to write to disk.</param>
        protected void Save(IGeneratedCodeFile codeFile)
        {
            // A blank path falls back to the current output directory.
            if (string.IsNullOrWhiteSpace(codeFile.Path))
            {
                codeFile.Path = this.RecentOutputDirectory;
            }

            codeFile.Save();

            this.WriteMessage(CodeGenerationUtilities.FormatString("Saving generated code file '{0}' to disk.", codeFile.Name));

            // A module registers two entries, source and header, each as name plus extension;
            // every other type registers one entry.
            if (codeFile is GeneratedHeaderFile)
            {
                var header = codeFile as GeneratedHeaderFile;
                this.AppendGeneratedFile(codeFile.Path, header.Name, codeFile.Dependencies);
            }
            else if (codeFile is GeneratedSourceFile)
            {
                var source = codeFile as GeneratedSourceFile;
                this.AppendGeneratedFile(codeFile.Path, source.Name, codeFile.Dependencies);
            }
            else if (codeFile is GeneratedCodeModule)
            {
                var module = (CCodeModule)(codeFile as GeneratedCodeModule);
                this.AppendGeneratedFile(codeFile.Path, module.SourceFile.Name + module.SourceFile.Extension, codeFile.Dependencies);
                this.AppendGeneratedFile(codeFile.Path, module.HeaderFile.Name + module.HeaderFile.Extension, codeFile.Dependencies);
            }
            else
            {
                this.AppendGeneratedFile(codeFile.Path, codeFile.Name, codeFile.Dependencies);
            }
        }

        protected void Save(CCodeFile ccodeFile, IList<ICodeFile> dependencies)
        {
            if (ccodeFile == null)
            {
                return;
            }

            this.WriteMessage(CodeGenerationUtilities.FormatString("Saving generated code file '{0}' to disk.", ccodeFile.Name));

            // A CCodeFile that is also an IGeneratedCodeFile is saved through its own Save, which
            // sets the full header. Other files are written directly here.
            if (ccodeFile is IGeneratedCodeFile)
            {
                var generatedCodeFile = (IGeneratedCodeFile)ccodeFile;

                // workaround since "(IGeneratedCodeFile" actually does not work contravariant for setter methods like Path
                generatedCodeFile.Path = this.RecentOutputDirectory;
                foreach (var dependency in dependencies)
                {
                    generatedCodeFile.Dependencies.Add(dependency);
                }

                generatedCodeFile.Save();
            }
            else
            {
                ccodeFile.OutputFolder = this.RecentOutputDirectory;
                ccodeFile.FileHeaderComment.Generator = fileHeaderInformation.ToString();
                ccodeFile.CCodeFormatter = new torneTec.Common.CCodeDom.CCodeFormatters.CCodeDirectFormatter();
                ccodeFile.CCodeFormatter.SkipEmptySections = true;

                try
                {
                    ccodeFile.WriteToFile();
                }
                catch (UnauthorizedAccessException unauthorizedAccessException)
                {
                    var parameter = torneTec.Veos.Common.Libraries.BuilderCore.Messages.MessageParameter.EncodeFileInformation(ccodeFile.FileName);
                    new FileAccessFailedMessage(parameter).Submit();

                    throw new CodeGeneratorUtilityException(
                        string.Format(Resources.CodeGenerationFileError_FileAccessFailed, ccodeFile.FileName),
                        unauthorizedAccessException);
                }
            }

            // The collection entry uses the file name plus extension in the output folder.
            this.AppendGeneratedFile(ccodeFile.OutputFolder, ccodeFile.Name + ccodeFile.Extension, dependencies);
        }

        /// <summary>
        /// The source file is saved before the header file; a null module is ignored.
        /// </summary>
        protected void Save(CCodeModule ccodeDomModule, IList<ICodeFile> dependencies)
        {
            if (ccodeDomModule != null)
            {
                this.Save(ccodeDomModule.SourceFile, dependencies);
                this.Save(ccodeDomModule.HeaderFile, dependencies);
            }
        }
        
        /// <summary>
        /// Defaults to maximum verbosity; WriteMessage always uses that level.
        /// </summary>
        protected void WriteLogMessage(string message, VerbosityLevel verbosity = VerbosityLevel.Maximum)
        {
            CodeGenerationLogManager.LogMessage(this, message, verbosity);
        }

        protected void WriteOutputMessage(string message)
        {
            BuilderCore.Default.WriteLineToOutput(message, true);
        }

        protected void WriteMessage(string message)
        {
            this.WriteLogMessage(message, VerbosityLevel.Maximum);
        }
        
        private void ConfigurationOnModuleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.InitFromConfiguration();
        }

        /// <summary>
        /// Does nothing until a module with the declared definition reference is in the
        /// configuration. After that, later module changes no longer affect Name, UniqueIdentifier
        /// or Id.
        /// </summary>
        private void InitFromConfiguration()
        {
            var defRef = this.Properties.ModuleConfigurationDefinitionReference;
            Module moduleConfiguration = this.Configuration.GetModuleConfigurationByDefinitionReference<Module>(defRef, false);

            if (moduleConfiguration == null)
            {
                return;
            }

            this.UniqueIdentifier = moduleConfiguration.AutosarUuid;
            this.Name = moduleConfiguration.GetName();

            var id = Guid.Empty;
            // If the UUID is not a GUID, TryParse leaves Guid.Empty in id.
            Guid.TryParse(this.UniqueIdentifier, out id);
            this.Id = id;
            
            // do not react on changing model view anymore
            this.configuration.OnModuleCollectionChanged -= this.ConfigurationOnModuleCollectionChanged;
        }



        /// <summary>
        /// Lists generic files at their source location without copying. A missing file submits a
        /// message and throws.
        /// </summary>
        private void AppendGenericPlatformFiles(ITargetPlatform platform)
        {
            if (platform == null)
            {
                return;
            }

            if (this.generatedCodeFiles == null)
            {
                this.generatedCodeFiles = new CodeFileCollection(platform);
            }

            // fill target directory with other generated files (network translation are planned to be generic)
            var genericFiles = this.Properties.PlatformNeutralGenericFiles;
            foreach (var genericFile in genericFiles)
            {
                if (!genericFile.Exists)
                {
                    var message = new GenericFileNotFoundMessage(genericFile.FullPath).Submit().MessageText;
                    throw new CodeGeneratorUtilityException(message);
                }

                this.generatedCodeFiles.Add(genericFile);
            }

            // Platform-specific generic files are added only for a non-neutral platform.
            if (platform.PlatformSpecification != PlatformType.Neutral)
            {
                var tornetecGenericFiles = this.Properties.GetGenericFilesForPlatform(platform);
                foreach (var genericFile in tornetecGenericFiles)
                {
                    if (!genericFile.Exists)
                    {
                        var message = new GenericFileNotFoundMessage(genericFile.FullPath).Submit().MessageText;
                        throw new CodeGeneratorUtilityException(message);
                    }

                    this.generatedCodeFiles.Add(genericFile);
                }
            }
        }

        private void CopyAndAppendGenericPlatformFiles(ITargetPlatform platform)
        {
            if (platform == null)
            {
                return;
            }

            if (this.generatedCodeFiles == null)
            {
                this.generatedCodeFiles = new CodeFileCollection(platform);
            }
            
            // fill target directory with other generated files (network translation are planned to be generic)
            var genericFiles = this.Properties.PlatformNeutralGenericFiles;
            foreach (var genericFile in genericFiles)
            {
                this.CopyGenericFile(genericFile);
            }

            if (platform.PlatformSpecification != PlatformType.Neutral)
            {
                var tornetecGenericFiles = this.Properties.GetGenericFilesForPlatform(platform);
                foreach (var genericFile in tornetecGenericFiles)
                {
                    this.CopyGenericFile(genericFile);
                }
            }
        }

        private void CopyGenericFile(ICodeFileDescriptor codeFileDescriptor)
        {
            if (codeFileDescriptor == null)
            {
                return;
            }

            if (!codeFileDescriptor.Exists)
            {
                var message = new GenericFileNotFoundMessage(codeFileDescriptor.FullPath).Submit().MessageText;
                throw new CodeGeneratorUtilityException(message);
            }

            // Target descriptor: the same file name inside the current output directory.
            var fileDescriptor = new CodeFileDescriptor(codeFileDescriptor.Name, this.RecentOutputDirectory);

            try
            {
                if (!Directory.Exists(this.RecentOutputDirectory))
                {
                    Directory.CreateDirectory(this.RecentOutputDirectory);
                }

                // An existing target is deleted because File.Copy without overwrite throws when
                // the destination exists.
                if (fileDescriptor.Exists)
                {
                    File.Delete(fileDescriptor.FullPath); 
                }
            }
            catch (System.Exception ex)
            {
                var parameter = torneTec.Veos.Common.Libraries.BuilderCore.Messages.MessageParameter.EncodeFileInformation(fileDescriptor.FullPath);
                new FileAccessFailedMessage(parameter).Submit();

                throw new CodeGeneratorException(
                    Resources.CodeGeneratorBase_CopyGenericFile_TargetFileAccessFailed,
                    ex);
            }
     
            // Outside the try block, so copy errors propagate unwrapped.
            File.Copy(codeFileDescriptor.FullPath, fileDescriptor.FullPath);
            this.generatedCodeFiles.Add(fileDescriptor);
        }

        private void AppendGeneratedFile(ICodeFileDescriptor codefile)
        {
            if (this.generatedCodeFiles == null)
            {
                this.generatedCodeFiles = new CodeFileCollection(this.RecentTargetPlatform);
            }

            this.generatedCodeFiles.Add(codefile);
        }

        private void AppendGeneratedFile(string outputFolder, string fileName, IEnumerable<ICodeFileDescriptor> dependencies)
        {
            // Only the file name part is kept; any folder inside fileName is dropped in favour of
            // outputFolder.
            var file = new CodeFileDescriptor(Path.GetFileName(fileName), outputFolder);
            // Null dependencies count as none.
            foreach (var dependency in dependencies ?? new List<ICodeFileDescriptor>())
            {
                file.Dependencies.Add(dependency);
            }

            this.AppendGeneratedFile(file);
        }

        private void AppendGeneratedFile(string outputFolder, string fileName, IEnumerable<ICodeFile> dependencies)
        {
            var codeFileDescriptors = new List<ICodeFileDescriptor>();
            foreach (var dependency in dependencies ?? new List<ICodeFile>())
            {
                codeFileDescriptors.Add(dependency.ToCodeFileDescriptor());
            }

            this.AppendGeneratedFile(outputFolder, fileName, codeFileDescriptors);
        }
    }
}
