/*
 * Tests how a generator picks its module configuration from the host's plain modules and converts
 * it into its own module class. They also cover how lookup and conversion failures end up as
 * printed messages and as a CodeGeneratorException, and how SingleModuleReferenceLookupTable
 * resolves references to containers and modules. Lookup maps a kind string to one generic lookup
 * call, and MessagesIn trims captured output lines so that whole messages can be compared.
 * LookupGenerator replaces the default lookup with a fixed reference and throw flag. One test
 * swaps the global Parameters.ModuleConverter and restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.CmnEcuConfigBaseServices.Messages;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.ModuleConfiguration;
using Xunit;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Tests
{
    public class ModuleConfigurationTests
    {
        [Fact]
        public void GeneratorTakesItsModuleFromThePlainModuleAndConvertsItToItsModuleClass()
        {
            var generator = new ViewGenerator();
            Module module = TestEnvironment.CreateModule();

            // A module with another reference is added first, so the test shows that selection
            // goes by definition reference and not by position.
            generator.Configuration.ModuleConfigurations.Add(new Module("OtherConfig", "/torneTec/Other"));
            generator.Configuration.ModuleConfigurations.Add(module);
            generator.CreateModuleView();

            Assert.Equal("SampleConfig", generator.Name);
            // The generator Id is the Guid parsed from the module's AutosarUuid string.
            Assert.Equal(new Guid(module.AutosarUuid), generator.Id);
            Assert.Equal("SampleConfig", generator.View.GetName());
            Assert.Equal(SampleModule.Reference, generator.View.DefinitionReference);
            // The converted view keeps the containers in the order of the plain module.
            Assert.Equal(new[] { "General", "Channel" }, generator.View.Containers.Select(container => container.GetName()));
        }

        [Fact]
        public void ModuleOfTheRequestedClassIsTakenAsItIs()
        {
            var converting = new ViewGenerator();
            converting.Configuration.ModuleConfigurations.Add(TestEnvironment.CreateModule());
            converting.CreateModuleView();
            var generator = new ViewGenerator();

            // The already converted SampleModule is handed in as the configuration, so no
            // conversion is needed.
            generator.Configuration.ModuleConfigurations.Add(converting.View);
            generator.CreateModuleView();

            // Same instance, not an equal copy: a module that already has the requested class is
            // returned as it is.
            Assert.Same(converting.View, generator.View);
        }

        [Fact]
        public void ModuleThatIsNotFoundThrowsOnlyWhenAskedTo()
        {
            var throwing = new LookupGenerator(SampleModule.Reference, true);
            var lenient = new LookupGenerator(SampleModule.Reference, false);
            throwing.Configuration.ModuleConfigurations.Add(new Module("OtherConfig", "/torneTec/Other"));
            lenient.Configuration.ModuleConfigurations.Add(new Module("OtherConfig", "/torneTec/Other"));

            // Only the configured OtherConfig module exists, so the lookup for the sample
            // reference finds nothing.
            CodeGeneratorException exception = Assert.Throws<CodeGeneratorException>(throwing.CreateModuleView);
            lenient.CreateModuleView();

            Assert.IsType<CodeGeneratorUtilityException>(exception.InnerException);
            Assert.Contains(SampleModule.Reference, exception.InnerException.Message);
            // Name stays null because no module view was created.
            Assert.Null(throwing.Name);
            Assert.Null(lenient.View);
            // ValidateInternal in SampleGenerator returns whether a module view exists, so the
            // lenient generator without a view fails validation.
            Assert.False(lenient.Validate());
        }

        [Fact]
        public void MissingDefinitionFileSubmitsArDefinitionFileNotFoundAndThrows()
        {
            var generator = new LookupGenerator("/torneTec/Missing", true);
            generator.Configuration.ModuleConfigurations.Add(new Module("MissingConfig", "/torneTec/Missing"));
            // The test expects the definition file path from the last segment of the reference
            // below BasicSw/Config, just as Sample.arxml is written for /torneTec/Sample.
            string definitionFile = Path.Combine(TestEnvironment.TargetModulesPath, "BasicSw", "Config", "Missing.arxml");
            CodeGeneratorException exception = null;

            string output = TestEnvironment.CaptureOutput(() => exception = Assert.Throws<CodeGeneratorException>(generator.CreateModuleView));

            FileNotFoundException inner = Assert.IsType<FileNotFoundException>(exception.InnerException);
            Assert.Contains("(ArDefinitionFileNotFoundMessage): " + definitionFile, inner.Message);
            // The same text that is put into the FileNotFoundException is also printed for the
            // host.
            Assert.Contains(inner.Message, output);
            // A missing definition file is reported only as not found, not additionally as an
            // unsupported module.
            Assert.DoesNotContain("ModuleNotSupportedMessage", output);
        }

        [Theory]
        [InlineData("/Other/Sample", null)]
        [InlineData("/torneTec/Broken", "<AUTOSAR><AR-PACKAGES>")]
        public void WrapperThatCannotBeMadeSubmitsModuleNotSupportedAndThrows(string definitionReference, string brokenDefinitionFileContent)
        {
            // The first row uses a reference that no written definition matches; the second writes
            // a cut-off definition file for its reference.
            if (brokenDefinitionFileContent != null)
            {
                TestEnvironment.WriteFile("BasicSw/Config/Broken.arxml", brokenDefinitionFileContent);
            }

            var generator = new LookupGenerator(definitionReference, true);
            generator.Configuration.ModuleConfigurations.Add(new Module("ForeignConfig", definitionReference));
            CodeGeneratorException exception = null;

            string output = TestEnvironment.CaptureOutput(() => exception = Assert.Throws<CodeGeneratorException>(generator.CreateModuleView));

            Assert.IsType<CodeGeneratorUtilityException>(exception.InnerException);
            // The message gives the definition reference and then the module name, separated by ";
            // ".
            Assert.Contains("(ModuleNotSupportedMessage): " + definitionReference + "; ForeignConfig", output);
        }

        [Fact]
        public void FailedConversionByTheHostsConverterSubmitsModuleNotSupportedAndThrows()
        {
            var generator = new ViewGenerator();
            generator.Configuration.ModuleConfigurations.Add(TestEnvironment.CreateModule());
            // ModuleConverter is static and shared by all generators, so the original is kept for
            // the restore below.
            Parameters.ConversionMethod original = Parameters.ModuleConverter;
            Parameters.ModuleConverter = FailingConversion;
            CodeGeneratorException exception = null;
            string output;

            try
            {
                output = TestEnvironment.CaptureOutput(() => exception = Assert.Throws<CodeGeneratorException>(generator.CreateModuleView));
            }
            finally
            {
                // Restoring in finally keeps the failing converter from leaking into later tests
                // even if Assert.Throws fails.
                Parameters.ModuleConverter = original;
            }

            Assert.IsType<CodeGeneratorUtilityException>(exception.InnerException);
            Assert.Contains("(ModuleNotSupportedMessage): " + SampleModule.Reference + "; SampleConfig", output);
            // A failed conversion leaves the generator without a module view.
            Assert.Null(generator.View);
        }

        [Theory]
        [InlineData("Container", "/SampleConfig/Channel", "Channel")]
        [InlineData("Module", "/SampleConfig", "SampleConfig")]
        public void ReferenceLookupFindsItsTarget(string kind, string reference, string expectedTargetName)
        {
            Module module = TestEnvironment.CreateModule();
            // The out value is written into a captured local so it can be checked after
            // CaptureOutput returns.
            bool? correctType = null;
            object target = null;

            string output = TestEnvironment.CaptureOutput(() => target = Lookup(module, kind, reference, "General", null, out correctType));

            Assert.Equal(expectedTargetName, kind == "Module" ? ((IModule)target).GetName() : ((IModuleContainer)target).GetName());
            Assert.True(correctType);
            // A successful lookup prints nothing.
            Assert.Equal(string.Empty, output);
        }

        [Theory]
        [InlineData("Container", "/SampleConfig", null, "Module; Container")]
        [InlineData("ChannelContainer", "/SampleConfig/Channel", "ChannelContainer", "ModuleContainer; ChannelContainer")]
        [InlineData("Module", "/SampleConfig/Channel", null, "ModuleContainer; Module")]
        [InlineData("SampleModule", "/SampleConfig", "", "Module; Module")]
        public void ReferenceToTheWrongKindSubmitsWrongReferenceType(string kind, string reference, string expectedTypeName, string typeNames)
        {
            Module module = TestEnvironment.CreateModule();
            bool? correctType = null;
            // The target starts as a non-null object so Assert.Null proves that the lookup itself
            // returned null.
            object target = new object();

            string output = TestEnvironment.CaptureOutput(() => target = Lookup(module, kind, reference, "General", expectedTypeName, out correctType));

            Assert.Null(target);
            Assert.False(correctType);
            // The printed message names the module, the reference, the referencing container and
            // the two type names, in that order.
            Assert.Equal(new[] { "(WrongReferenceTypeInContainerMessage): SampleConfig; " + reference + "; General; " + typeNames }, MessagesIn(output));
        }

        [Theory]
        [InlineData("Container", "/SampleConfig/Missing", "General", "(TargetForReferenceNotFoundMessage): /SampleConfig/Missing; General; SampleConfig")]
        [InlineData("Module", "/OtherConfig", "General", "(TargetForReferenceNotFoundMessage): /OtherConfig; General; SampleConfig")]
        [InlineData("Container", " ", "General", "(EmptyReferenceFoundMessage): General")]
        [InlineData("Module", "", "General", "(EmptyReferenceFoundMessage): General")]
        [InlineData("Container", "/SampleConfig/Channel", null, null)]
        public void ReferenceToNothingOrEmptyReferenceGivesNoTarget(string kind, string reference, string referencingContainerName, string expectedMessage)
        {
            Module module = TestEnvironment.CreateModule();
            bool? correctType;
            object target = new object();

            string output = TestEnvironment.CaptureOutput(() => target = Lookup(module, kind, reference, referencingContainerName, null, out correctType));

            Assert.Null(target);
            Assert.Equal(expectedMessage == null ? new string[0] : new[] { expectedMessage }, MessagesIn(output));
        }

        private static object Lookup(Module module, string kind, string reference, string referencingContainerName, string expectedTypeName, out bool? correctType)
        {
            var table = new SingleModuleReferenceLookupTable<Module>(module);
            // A null or unknown container name matches no container, so FirstOrDefault hands the
            // lookup a null referencing container.
            ModuleContainer referencingContainer = module.Containers.FirstOrDefault(container => container.GetName() == referencingContainerName);

            switch (kind)
            {
                case "Container":
                    return table.GetContainerByReference<ModuleContainer>(reference, referencingContainer, out correctType, expectedTypeName);
                case "ChannelContainer":
                    return table.GetContainerByReference<ChannelContainer>(reference, referencingContainer, out correctType, expectedTypeName);
                case "Module":
                    return table.GetModuleByReference<Module>(reference, referencingContainer, out correctType, expectedTypeName);
                default:
                    // Reached only by the "SampleModule" kind, which asks for the derived module
                    // class.
                    return table.GetModuleByReference<SampleModule>(reference, referencingContainer, out correctType, expectedTypeName);
            }
        }

        private static IEnumerable<string> MessagesIn(string output)
        {
            // Empty lines are dropped, and each line is cut at its first '(' so any text before
            // the message identifier is ignored.
            return output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Substring(line.IndexOf('(')).Replace(" Please contact the support.", string.Empty));
        }

        private static EnumImportExportResult FailingConversion(IModule source, IModule target, out List<IMessage> messages)
        {
            // The host converter reports failure through both an error message and the
            // ImportExportFailed result.
            messages = new List<IMessage> { new Message(Severity.Error, "The host cannot convert '" + source.GetName() + "'.") };
            return EnumImportExportResult.ImportExportFailed;
        }

        /// <summary>A sample generator that shows the module view it created.</summary>
        private class ViewGenerator : SampleGenerator
        {
            public SampleModule View
            {
                get
                {
                    // Exposes the protected ModuleView so the tests can inspect the converted
                    // module.
                    return this.ModuleView;
                }
            }
        }

        /// <summary>A sample generator that looks its module up by the given definition reference.</summary>
        private class LookupGenerator : ViewGenerator
        {
            private readonly string definitionReference;
            private readonly bool throwIfNotFound;

            public LookupGenerator(string definitionReference, bool throwIfNotFound)
            {
                this.definitionReference = definitionReference;
                this.throwIfNotFound = throwIfNotFound;
            }

            protected override SampleModule CreateModuleViewInternal()
            {
                // Uses the fixed reference instead of the one from the generator's Properties,
                // which lets tests ask for modules that are absent or unsupported.
                return this.Configuration.GetModuleConfigurationByDefinitionReference<SampleModule>(this.definitionReference, this.throwIfNotFound);
            }
        }

        /// <summary>A container class that plain containers are not.</summary>
        private class ChannelContainer : ModuleContainer
        {
            /// <summary>
            /// Named "Channel" like the sample container, so a lookup by reference finds the name
            /// and only the class differs.
            /// </summary>
            public ChannelContainer()
                : base("Channel")
            {
            }
        }
    }
}
