/*
 * Checks that the host can find SampleGenerator through MEF. A CompositionContainer over the test
 * assembly is asked for ICodeGenerator exports with ICodeGenerationMetadata, narrowed to the
 * sample basic software. The single SampleGenerator among them must carry SampleModule, no
 * referenced module types and the expected name.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData;
using Xunit;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Tests
{
    /// <summary>
    /// The host finds generators through MEF.
    /// </summary>
    public class DiscoveryTests
    {
        [Fact]
        public void ProviderIsFoundAsCodeGeneratorExportWithItsMetadata()
        {
            // Disposing the container at the end also releases the parts it created.
            using (var container = new CompositionContainer(new AssemblyCatalog(typeof(SampleGenerator).Assembly)))
            {
                // This filter reads only metadata; reading Value below creates the generators that
                // pass it.
                var exports = container.GetExports<ICodeGenerator, ICodeGenerationMetadata>()
                    .Where(item => item.Metadata.BasicSoftwareName == TestEnvironment.BasicSoftwareName);

                // Other generators of the same basic software may be exported too: take the one that is a SampleGenerator.
                Lazy<ICodeGenerator, ICodeGenerationMetadata> export = Assert.Single(exports, item => item.Value.GetType() == typeof(SampleGenerator));
                Assert.Equal(typeof(SampleModule), export.Metadata.ModuleConfigurationType);
                Assert.Empty(export.Metadata.RequiredReferencedModuleConfigurationTypes);
                Assert.Empty(export.Metadata.OptionalReferencedModuleConfigurationTypes);
                Assert.Equal(TestEnvironment.BasicSoftwareName, export.Metadata.BasicSoftwareName);
            }
        }
    }
}
