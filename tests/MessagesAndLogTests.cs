/*
 * Checks how a generator's messages reach the host. The first test runs a full generation into a
 * fresh target directory, then reads the log file written there and the captured console output.
 * The second test makes module view creation throw and checks the wrapping exception and what is
 * printed at two display detail levels. Both tests use small generators derived from
 * SampleGenerator that override a single step. The detail level is a shared preference, so the
 * second test restores it in a finally block.
 */
using System;
using System.IO;
using torneTec.Veos.Common.Libraries.BuilderCore.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.Output;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Properties;
using Xunit;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Tests
{
    public class MessagesAndLogTests
    {
        [Fact]
        public void GeneratorLinesAndProgressEndUpInTheLogFileOfTheTargetDirectory()
        {
            var generator = new LoggingGenerator();
            // The log text checked below is formatted from this module's name and definition
            // reference, so the generator needs exactly this configuration.
            generator.Configuration.ModuleConfigurations.Add(TestEnvironment.CreateModule());
            string targetDirectory = TestEnvironment.NewDirectory();

            string output = TestEnvironment.CaptureOutput(() => generator.StartCodeGeneration(new NeutralTargetPlatform(), targetDirectory));

            // The test expects the log file to be named after the generator class and placed in
            // the target directory.
            string log = File.ReadAllText(Path.Combine(targetDirectory, "LoggingGenerator.log"));
            // The started text takes the module name, its definition reference and the target
            // directory, in that order.
            Assert.Contains(string.Format(LogFileMessageTexts.LogText_CodeGenerationStarted, "SampleConfig", SampleModule.Reference, targetDirectory), log);
            Assert.Contains("Generator log line", log);
            Assert.Contains("Generator message", log);
            // The output line is only checked in the captured console text, not in the log.
            Assert.Contains("Generator output line", output);
        }

        [Theory]
        [InlineData(VerbosityLevel.Medium, true)]
        [InlineData(VerbosityLevel.Warning, false)]
        public void ExceptionInTheModuleViewIsReportedAndWrapped(VerbosityLevel displayDetailLevel, bool detailsShown)
        {
            var generator = new ThrowingGenerator();
            // This preference belongs to the process-wide default instance, so changing it affects
            // every generator until it is restored.
            var preferences = BuilderCore.BuilderCore.Default.Preferences.CodeGenerationLogging;
            VerbosityLevel original = preferences.DisplayDetailLevel;
            CodeGeneratorException exception = null;
            string output;
            preferences.DisplayDetailLevel = displayDetailLevel;
            try
            {
                // Assert.Throws runs inside CaptureOutput so the messages printed while the
                // exception is handled are captured, and the lambda keeps the exception for the
                // checks below.
                output = TestEnvironment.CaptureOutput(() => exception = Assert.Throws<CodeGeneratorException>(() => generator.CreateModuleView()));
            }
            finally
            {
                preferences.DisplayDetailLevel = original;
            }

            Assert.Equal(Resources.CodeGeneration_UnhandledException, exception.Message);
            Assert.Same(generator.Thrown, exception.InnerException);
            // The parenthesised names are the message identifiers as they appear in the printed
            // output.
            int errorIndex = output.IndexOf("(InternalCodeGenerationErrorMessage)", StringComparison.Ordinal);
            int detailsIndex = output.IndexOf("(UnhandledExceptionCaughtMessage)", StringComparison.Ordinal);
            Assert.True(errorIndex >= 0, output);
            // At Medium the details message must appear before the error message; at Warning it
            // must not appear at all.
            Assert.Equal(detailsShown, detailsIndex >= 0 && detailsIndex < errorIndex);
            // Exception.ToString includes the type, message and stack trace, so this checks that
            // the full exception text is shown only with details.
            Assert.Equal(detailsShown, output.Contains(generator.Thrown.ToString()));
        }

        /// <summary>A generator that writes a log line, a message and an output line while it generates.</summary>
        private class LoggingGenerator : SampleGenerator
        {
            protected override bool StartCodeGenerationInternal(ICodeFileCollection codeFiles)
            {
                this.WriteLogMessage("Generator log line", VerbosityLevel.Medium);
                this.WriteMessage("Generator message");
                this.WriteOutputMessage("Generator output line");
                return true;
            }
        }

        /// <summary>A generator whose module view cannot be created.</summary>
        private class ThrowingGenerator : SampleGenerator
        {
            public InvalidOperationException Thrown { get; private set; }

            protected override SampleModule CreateModuleViewInternal()
            {
                // The exception is stored before it is thrown so the test can check that the very
                // same instance becomes the InnerException.
                this.Thrown = new InvalidOperationException("The module view is broken.");
                throw this.Thrown;
            }
        }
    }
}
