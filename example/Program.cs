using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.Veos.Common.Libraries.BuilderCore.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData;
using torneTec.Veos.Common.Libraries.VeosCore;
using torneTec.Veos.Common.Libraries.VeosCore.IO;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Example
{
    /// <summary>
    /// The host's part: sets the library's parameters, finds the generator of <c>SampleBsw</c> through MEF, hands it a
    /// module configuration and generates code for the neutral platform and for the TSM <c>SampleBoard/Gcc</c>.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the example.
        /// </summary>
        /// <param name="args">The output directory; by default a new folder under the system temp folder.</param>
        /// <returns>0 on success, 1 when the module configuration is not valid.</returns>
        public static int Main(string[] args)
        {
            string outputDirectory = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "cgb-example", Guid.NewGuid().ToString("N")));
            Parameters.TargetModulesDirectory = new TargetModulesDirectoryAccess(Path.Combine(AppContext.BaseDirectory, "TargetModules"));
            Parameters.ConfigurationReader = new TsmConfigurationReader(Parameters.TargetModulesDirectory);

            using (var container = new CompositionContainer(new AssemblyCatalog(typeof(Program).Assembly)))
            {
                // The metadata key MetaDataConstants.BasicSoftwareName, read through the ICodeGenerationMetadata view.
                Lazy<ICodeGenerator, ICodeGenerationMetadata> export = container.GetExports<ICodeGenerator, ICodeGenerationMetadata>()
                    .Single(item => item.Metadata.BasicSoftwareName == SampleGenerator.BasicSoftwareName);
                Console.WriteLine("Generator of {0} for module {1}", export.Metadata.BasicSoftwareName, export.Metadata.ModuleConfigurationType.Name);

                ICodeGenerator generator = export.Value;
                generator.Configuration.ModuleConfigurations.Add(new Module("SampleConfig", SampleModule.Reference)
                {
                    AutosarUuid = "0b6f1c2e-5a7d-4e38-9c41-7f2d8e6a1b35",
                    Containers = { new ModuleContainer("Front"), new ModuleContainer("Rear") }
                });

                generator.CreateModuleView();
                if (!generator.Validate())
                {
                    Console.WriteLine("The module configuration is not valid.");
                    return 1;
                }

                foreach (IVariableDescriptor variable in generator.GetAccessibleVariables())
                {
                    Console.WriteLine("Variable {0} ({1}): {2}", variable.SymbolName, variable.DataType, variable.Description);
                }

                ITsmConfiguration tsm;
                if (!Parameters.ConfigurationReader.TryGetConfiguration("SampleBoard/Gcc", out tsm, true))
                {
                    throw new InvalidOperationException("The TSM SampleBoard/Gcc is missing.");
                }

                Generate(generator, new NeutralTargetPlatform(), Path.Combine(outputDirectory, "Neutral"));
                Generate(generator, new TsmTargetPlatform(tsm), Path.Combine(outputDirectory, "SampleBoard_Gcc"));
            }

            return 0;
        }

        /// <summary>
        /// Generates code for a platform into a directory and prints the generated and copied files and the log.
        /// </summary>
        private static void Generate(ICodeGenerator generator, ITargetPlatform platform, string directory)
        {
            ICodeFileCollection files = generator.StartCodeGeneration(platform, directory);
            var genericFiles = generator.Properties.PlatformNeutralGenericFiles.Concat(generator.Properties.GetGenericFilesForPlatform(platform)).Select(file => file.Name).ToList();
            Console.WriteLine("{0}:", directory);
            foreach (ICodeFileDescriptor file in files)
            {
                Console.WriteLine("  {0} {1}", genericFiles.Contains(file.Name) ? "copied   " : "generated", file.Name);
            }

            Console.WriteLine("  log       {0}", Path.Combine(directory, generator.GetType().Name + ".log"));
        }
    }
}
