/*
 * Builds the header text stamped into generated code files. The static factory fills four strings:
 * the generator's implementation name, the file versions of the generator's assembly and of this
 * assembly, and a product name from resources. ToString merges them with the current time through
 * a resource format template. The application version is computed lazily, cut to major.minor, and
 * cached in static fields shared by every instance.
 */
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
using System;
using System.Diagnostics;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration
{
    internal class CodeGenerationFileHeaderInformation
    {
        private static string applicationBuildVersion = string.Empty;
        private static bool applicationBuildVersionInitialized = false;

        public string Generator { get; private set; }
        public string GeneratorVersion { get; private set; }
        public string CodeGenerator { get; private set; }
        public string CodeGeneratorVersion { get; private set; }

        public static CodeGenerationFileHeaderInformation CreateCodeGenerationFileHeaderInformation(ICodeGenerator generator)
        {
            // The flag stays false when parsing threw, so the next factory call tries again; the
            // parse exception itself propagates to the caller.
            if (!applicationBuildVersionInitialized)
            {
                SetApplicationBuildVersionFromAssembly();
            }

            return new CodeGenerationFileHeaderInformation()
            {
                CodeGenerator = generator.Properties.BasicSoftwareImplementationName,
                CodeGeneratorVersion = GetAssemblyVersionFromType(generator.GetType()),
                Generator = Resources.CodeGeneratorProduct,
                GeneratorVersion = CodeGenerationFileHeaderInformation.applicationBuildVersion
            };
        }

        private CodeGenerationFileHeaderInformation()
        {
        }

        public override string ToString()
        {
            // Arguments fill template placeholders 0 to 4 in this order, and the time is read on
            // each call, so two calls can give different headers.
            return string.Format(
                Resources.CodeFileHeaderInformation_FormatTemplate,
                this.Generator,
                this.GeneratorVersion,
                this.CodeGenerator,
                this.CodeGeneratorVersion,
                DateTime.Now);
        }

        private static void SetApplicationBuildVersionFromAssembly()
        {
            // An assembly without a file version yields an empty string here, which the Version
            // constructor rejects with an exception.
            if (CodeGenerationFileHeaderInformation.applicationBuildVersion == string.Empty)
            {
                string assemblyVersion = GetAssemblyVersionFromType(typeof(CodeGenerationFileHeaderInformation));
                try
                {
                    Version version = new Version(assemblyVersion);

                    CodeGenerationFileHeaderInformation.applicationBuildVersion = new Version(version.Major, version.Minor, 0, 0).ToString();
                    CodeGenerationFileHeaderInformation.applicationBuildVersionInitialized = true;
                }
                catch (System.Exception)
                {
                    CodeGenerationFileHeaderInformation.applicationBuildVersionInitialized = false;

                    throw;
                }
            }
        }

        private static string GetAssemblyVersionFromType(Type type)
        {
            string assemblyPath = type.Assembly.Location;
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(assemblyPath);

            // FileVersion is null when the file carries no version resource, so an empty string is
            // returned instead.
            if (info.FileVersion != null)
            {
                return info.FileVersion;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
