/*
 * Base for generated files backed by one C code file. Dependencies are gathered from that file's
 * include names and then extended by the shared recursive helper, and saving hands the single file
 * to the base class's SaveCodeFile.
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
    public abstract class GeneratedCFile<TGeneratedFileType> : GeneratedFile<TGeneratedFileType> where TGeneratedFileType : CCodeFile
    {
        protected GeneratedCFile(string fileName, ICodeGenerator generator)
            : base(fileName, generator)
        {
        }

        public override IEnumerable<ICodeFile> DetermineDependencies()
        {
            ISet<ICodeFile> codeFiles = new HashSet<ICodeFile>();

            IEnumerable<string> includedFileNames = CodeGenerationUtilities.DetermineDependenciesFromIncludes(GeneratedCodeFile);

            foreach (string includedFileName in includedFileNames)
            {
                // Each include name becomes a new file descriptor; the set and the final Distinct
                // remove only entries that ICodeFile equality treats as the same.
                codeFiles.Add(new CodeFile(new CodeFileDescriptor(includedFileName)));
            }

            CodeGenerationUtilities.DetermineDependenciesRecursive(codeFiles, this);

            return codeFiles.Distinct();
        }

        /// <summary>
        /// saves the code file.
        /// </summary>
        protected override void SaveInternal()
        {
            SaveCodeFile(GeneratedCodeFile);
        }
    }
}
