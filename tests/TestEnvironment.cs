using System;
using System.IO;
using System.Runtime.CompilerServices;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.Veos.Common.Libraries.BuilderCore.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.VariableDescription;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData;
using torneTec.Veos.Common.Libraries.VeosCore;
using torneTec.Veos.Common.Libraries.VeosCore.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Tests
{
    /// <summary>
    /// Does the host's part for the tests: a target modules folder with the basic software <c>SampleBsw</c> and the TSM
    /// <c>SampleBoard/SampleCc</c>, set into <see cref="Parameters"/> before any generator is created.
    /// </summary>
    internal static class TestEnvironment
    {
        /// <summary>
        /// Must match the Name attribute of the .bsw file written in Initialize and the name the
        /// sample generators register under.
        /// </summary>
        public const string BasicSoftwareName = "SampleBsw";
        /// <summary>
        /// Controller and Compiler pick the PlatformSpecificFiles entry of the .bsw file and name
        /// the Generic-sibling folder and the Tsm folder.
        /// </summary>
        public const string Controller = "SampleBoard";
        public const string Compiler = "SampleCc";

        public static string TargetModulesPath { get; private set; }

        /// <summary>
        /// Creates the target modules folder and sets the library's parameters, as the host does at its start.
        /// </summary>
        [ModuleInitializer]
        internal static void Initialize()
        {
            // A fresh folder per test run, so files left by earlier runs never reach the
            // generators.
            TargetModulesPath = NewDirectory();
            // The UnknownBoard entry differs from the sample TSM only in its controller; the
            // generation test expects its Unknown_Board.c to stay out of the listed files.
            WriteFile(@"BasicSw/Config/SampleBsw.bsw", @"<BasicSoftwareImplementation name=""SampleBsw"">
  <GenericFiles>
    <HeaderFiles><HeaderFile>Sample_Types.h</HeaderFile></HeaderFiles>
    <SourceFiles><SourceFile>Sample_Lib.c</SourceFile></SourceFiles>
  </GenericFiles>
  <PlatformSpecificFiles Controller=""SampleBoard"" Compiler=""SampleCc"">
    <SourceFiles><SourceFile>Sample_Board.c</SourceFile></SourceFiles>
  </PlatformSpecificFiles>
  <PlatformSpecificFiles Controller=""UnknownBoard"" Compiler=""SampleCc"">
    <SourceFiles><SourceFile>Unknown_Board.c</SourceFile></SourceFiles>
  </PlatformSpecificFiles>
</BasicSoftwareImplementation>");
            WriteFile(@"BasicSw/Config/Sample.arxml", @"<AUTOSAR><AR-PACKAGES><AR-PACKAGE><SHORT-NAME>torneTec</SHORT-NAME><ELEMENTS>
  <ECUC-MODULE-DEF><SHORT-NAME>Sample</SHORT-NAME></ECUC-MODULE-DEF>
</ELEMENTS></AR-PACKAGE></AR-PACKAGES></AUTOSAR>");
            // The generic files and the SampleBoard/SampleCc file must exist, because the
            // generation test checks that every listed file exists.
            WriteFile(@"BasicSw/SampleBsw/Generic/Sample_Types.h", "typedef unsigned char uint8;\n");
            WriteFile(@"BasicSw/SampleBsw/Generic/Sample_Lib.c", "#include \"Sample_Types.h\"\n");
            WriteFile(@"BasicSw/SampleBsw/SampleBoard/SampleCc/Sample_Board.c", "/* board */\n");
            // TsmPlatform asserts that the reader finds a configuration for this controller and
            // compiler pair.
            Directory.CreateDirectory(Path.Combine(TargetModulesPath, "Tsm", Controller, Compiler));

            // The directory must be set first, because the reader is built from
            // Parameters.TargetModulesDirectory.
            Parameters.TargetModulesDirectory = new TargetModulesDirectoryAccess(TargetModulesPath);
            Parameters.ConfigurationReader = new TsmConfigurationReader(Parameters.TargetModulesDirectory);
        }

        /// <summary>
        /// Writes a file below the target modules folder.
        /// </summary>
        public static void WriteFile(string relativePath, string content)
        {
            // The relative path may hold several folder levels; all of them are created before the
            // write.
            string path = Path.Combine(TargetModulesPath, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
        }

        /// <summary>
        /// Creates an empty folder below the system temp folder.
        /// </summary>
        public static string NewDirectory()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call gets its own new
            // folder.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cgb-tests", Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// Gets the platform of the TSM <c>SampleBoard/SampleCc</c>, as the host hands it to a generator.
        /// </summary>
        public static ITargetPlatform TsmPlatform()
        {
            ITsmConfiguration tsm;
            // The test fails here if the reader finds no configuration for the
            // SampleBoard/SampleCc pair.
            Assert.True(Parameters.ConfigurationReader.TryGetConfiguration(Controller, Compiler, out tsm, true));
            return new TsmTargetPlatform(tsm);
        }

        /// <summary>
        /// Creates the plain module configuration the host hands to a sample generator.
        /// </summary>
        public static Module CreateModule()
        {
            // The name "SampleConfig" becomes the name of the variable group. The reference lets
            // GetModuleConfigurationByDefinitionReference find this module. The container names
            // are the topology items a frame generator keeps.
            return new Module("SampleConfig", SampleModule.Reference)
            {
                AutosarUuid = "5f0c8a54-3e51-4ad5-9f4e-0b3f0e2d6c11",
                Containers = { new ModuleContainer("General"), new ModuleContainer("Channel") }
            };
        }

        /// <summary>
        /// Runs an action and returns what it wrote to the host's output.
        /// </summary>
        public static string CaptureOutput(Action action)
        {
            // Console.Out is process-wide, so this relies on the assembly-wide setting that
            // disables parallel tests.
            TextWriter original = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally because the actions often throw on purpose, for example
                // inside Assert.Throws.
                Console.SetOut(original);
            }

            return output.ToString();
        }
    }

    /// <summary>
    /// The module class of the sample generator.
    /// </summary>
    [DefinitionRef(SampleModule.Reference)]
    public class SampleModule : Module
    {
        /// <summary>
        /// Must equal the DefinitionRef attribute, because CreateModule builds its module with this
        /// reference.
        /// </summary>
        public const string Reference = "/torneTec/Sample";
    }

    /// <summary>
    /// A generator of the basic software <c>SampleBsw</c> whose steps do nothing; tests derive from it and override the step they exercise.
    /// </summary>
    [CodeGenerationProvider(typeof(SampleModule), TestEnvironment.BasicSoftwareName)]
    public class SampleGenerator : CodeGeneratorBase<SampleModule>
    {
        protected override SampleModule CreateModuleViewInternal()
        {
            // Stays null when no module with this reference was added, and ValidateInternal then
            // fails.
            return this.Configuration.GetModuleConfigurationByDefinitionReference<SampleModule>(this.Properties.ModuleConfigurationDefinitionReference, true);
        }

        protected override void GetAccessibleVariablesInternal(IVariableDescriptorGroup variables)
        {
        }

        protected override bool ValidateInternal()
        {
            return this.ModuleView != null;
        }

        protected override bool StartCodeGenerationInternal(ICodeFileCollection codeFiles)
        {
            return true;
        }
    }
}
