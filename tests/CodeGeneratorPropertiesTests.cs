/*
 * Checks what a new SampleGenerator's Properties hold right after construction: they are complete,
 * carry the name and module reference from its registration, and list the two neutral generic
 * files and the TSM board file.
 */
using System.Linq;
using torneTec.Veos.Common.Libraries.BuilderCore.CodeGeneration;
using Xunit;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Tests
{
    public class CodeGeneratorPropertiesTests
    {
        [Fact]
        public void GeneratorReadsItsProviderAttributeAndBasicSoftwareConfiguration()
        {
            var generator = new SampleGenerator();

            Assert.True(generator.Properties.IsComplete);
            Assert.Equal(TestEnvironment.BasicSoftwareName, generator.Properties.BasicSoftwareImplementationName);
            Assert.Equal(SampleModule.Reference, generator.Properties.ModuleConfigurationDefinitionReference);
            Assert.Equal(new[] { "Sample_Lib.c", "Sample_Types.h" }, generator.Properties.PlatformNeutralGenericFiles.Select(file => file.Name).OrderBy(name => name));
            // For the TSM platform only the board file is listed; the neutral files are in a
            // separate list.
            Assert.Equal(new[] { "Sample_Board.c" }, generator.Properties.GetGenericFilesForPlatform(TestEnvironment.TsmPlatform()).Select(file => file.Name));
            // For a neutral platform the very same collection object comes back, not a copy.
            Assert.Same(generator.Properties.PlatformNeutralGenericFiles, generator.Properties.GetGenericFilesForPlatform(new NeutralTargetPlatform()));
        }
    }
}
