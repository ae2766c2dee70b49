/*
 * Base for generated files made of a header and a source file held by one CCodeModule. Include
 * names from both halves are turned into code file entries in one set, and the recursive helper
 * then adds further dependencies. Saving writes the header first and then the source, each through
 * SaveCodeFile.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.CCodeDom;
using torneTec.Veos.Common.Libraries.BuilderCore.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration
{
    /// <summary>
    /// Class for files that are parts of a module and therefore consist of header and source file
    /// </summary>
    public abstract class GeneratedCodeModule : GeneratedFile<CCodeModule>
    {
        protected GeneratedCodeModule(string fileName, ICodeGenerator generator) : base(fileName, generator)
        {
        }

        public override IEnumerable<ICodeFile> DetermineDependencies()
        {
            ISet<ICodeFile> codeFiles = new HashSet<ICodeFile>();

            IEnumerable<string> includedFileNames = CodeGenerationUtilities.DetermineDependenciesFromIncludes(GeneratedCodeFile.HeaderFile);

            foreach (string includedFileName in includedFileNames)
            {
                codeFiles.Add(new CodeFile(new CodeFileDescriptor(includedFileName)));
            }

            // The source file's includes join the header's in the same set; whether a name
            // included by both halves appears once depends on how ICodeFile instances compare.
            includedFileNames = CodeGenerationUtilities.DetermineDependenciesFromIncludes(GeneratedCodeFile.SourceFile);

            foreach (string includedFileName in includedFileNames)
            {
                codeFiles.Add(new CodeFile(new CodeFileDescriptor(includedFileName)));
            }

            CodeGenerationUtilities.DetermineDependenciesRecursive(codeFiles, this);

            return codeFiles.Distinct();
        }

        /// <summary>
        /// Creates the new generated file.
        /// </summary>
        protected override CCodeModule CreateNewGeneratedFile(string fileName)
        {
            // This is called from the GeneratedFile constructor with the suffixed Name, before any
            // derived constructor body runs, so an override must not depend on fields set there.
            return new CCodeModule(fileName);
        }

        /// <summary>
        /// Saves the internal.
        /// </summary>
        protected override void SaveInternal()
        {
            // Each half goes through SaveCodeFile on its own, so each gets the output folder,
            // header comment and formatter, and an existing file with the same name is deleted
            // before writing.
            SaveCodeFile(GeneratedCodeFile.HeaderFile);
            SaveCodeFile(GeneratedCodeFile.SourceFile);
        }
    }
}
