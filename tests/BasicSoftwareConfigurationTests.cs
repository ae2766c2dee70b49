/*
 * Checks how a generator finds its basic software configuration (an XML .bsw file under
 * BasicSw/Config, named after the implementation) and uses its file lists. It covers which generic
 * files are copied flat into the output directory for the neutral and the TSM platform, and how
 * all five file kinds resolve to full paths. It also covers how a missing listed file or a missing
 * configuration is reported, and which earlier files RemoveEarlierGeneratedFiles deletes. Tests
 * that write a configuration delete it in a finally block, so no other test or generator reads it.
 * Nested generators reuse SampleGenerator under another basic software name or replace its
 * generation step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Veos.Common.Libraries.BuilderCore.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration.BswImplementation;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.MetaData;
using Xunit;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Tests
{
    public class BasicSoftwareConfigurationTests
    {
        /// <summary>
        /// Implementation names whose configurations these tests write and delete themselves; the
        /// two used in provider attributes below also give the nested generators their names.
        /// </summary>
        private const string ListsName = "FileListsBsw";
        private const string MissingFileName = "MissingFileBsw";
        private const string NoConfigurationName = "NoConfigurationBsw";

        [Fact]
        public void GenerationCopiesNeutralFilesForNeutralPlatformAndAddsTsmFilesForTsmPlatform()
        {
            var generator = new SampleGenerator();
            // A generator needs a module configuration, and a module view that validates, before
            // it can generate.
            generator.Configuration.ModuleConfigurations.Add(TestEnvironment.CreateModule());
            generator.CreateModuleView();
            Assert.True(generator.Validate());

            string neutralDirectory = TestEnvironment.NewDirectory();
            // For the neutral platform only the files of the Generic folder are expected.
            ICodeFileCollection neutralFiles = generator.StartCodeGeneration(new NeutralTargetPlatform(), neutralDirectory);
            AssertCopied(neutralDirectory, neutralFiles, "Generic/Sample_Lib.c", "Generic/Sample_Types.h");

            // The TSM platform adds the board source from its SampleBoard/SampleCc folder; all
            // files still land directly in the output directory, without subfolders.
            ITargetPlatform tsmPlatform = TestEnvironment.TsmPlatform();
            string tsmDirectory = TestEnvironment.NewDirectory();
            ICodeFileCollection tsmFiles = generator.StartCodeGeneration(tsmPlatform, tsmDirectory);
            AssertCopied(tsmDirectory, tsmFiles, "SampleBoard/SampleCc/Sample_Board.c", "Generic/Sample_Lib.c", "Generic/Sample_Types.h");

            // A second run of the same generator into a fresh directory is expected to give the
            // same three files as the first.
            string otherDirectory = TestEnvironment.NewDirectory();
            ICodeFileCollection otherFiles = generator.StartCodeGeneration(tsmPlatform, otherDirectory);
            AssertCopied(otherDirectory, otherFiles, "SampleBoard/SampleCc/Sample_Board.c", "Generic/Sample_Lib.c", "Generic/Sample_Types.h");
        }

        [Fact]
        public void ConfigurationIsReadWithAllFileListsAndReportsTsmItDoesNotKnow()
        {
            string output;
            // Initialised because it is assigned only inside the lambda, which the compiler cannot
            // prove runs.
            BswImplementationFileCollection configuration = null;
            try
            {
                // The XML lists all five kinds with prefix G as generic files, one file for an
                // OtherBoard controller the test environment does not know, and all five kinds
                // with prefix B for SampleBoard/SampleCc.
                WriteConfiguration(ListsName, "<GenericFiles>" + FileLists("G") + @"</GenericFiles>
  <PlatformSpecificFiles Controller=""OtherBoard"" Compiler=""SampleCc"">
    <SourceFiles><SourceFile>Other_Board.c</SourceFile></SourceFiles>
  </PlatformSpecificFiles>
  <PlatformSpecificFiles Controller=""SampleBoard"" Compiler=""SampleCc"">" + FileLists("B") + "</PlatformSpecificFiles>");
                // Console output is captured while reading, because the unknown platform is
                // reported there while reading still returns a configuration.
                output = TestEnvironment.CaptureOutput(() => configuration = ImplementationConfigurationReader.GetConfiguration(ListsName));
            }
            finally
            {
                File.Delete(ConfigurationPath(ListsName));
            }

            // Path.Combine uses the system's directory separator, so the report is matched as the
            // system writes that path.
            AssertMessage(output, "BasicSoftwareConfigurationContainsUnknownTsmMessage", ListsName, Path.Combine("OtherBoard", "SampleCc"));
            Assert.NotNull(configuration);
            string bswDirectory = Path.Combine(TestEnvironment.TargetModulesPath, "BasicSw", ListsName);
            AssertFullPaths(Path.Combine(bswDirectory, "Generic"), "G", configuration.IndependentFiles);
            // The SampleBoard/SampleCc entry is expected under TestEnvironment's controller and
            // compiler folders, so those must name the same board and compiler as the XML.
            AssertFullPaths(Path.Combine(bswDirectory, TestEnvironment.Controller, TestEnvironment.Compiler), "B", configuration[TestEnvironment.TsmPlatform()]);
            // The unknown OtherBoard entry is reported but not kept, which leaves one supported
            // platform.
            Assert.Single(configuration.GetSupportedPlatforms());
        }

        /// <summary>
        /// Cases: generic header missing with copying of generic files on, the same with copying
        /// off, and the board source missing; each must stop generation with the missing full path,
        /// so the check does not depend on CopyGenericFiles.
        /// </summary>
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, false)]
        [InlineData(false, true)]
        public void MissingGenericFileIsReportedAndStopsGeneration(bool copyGenericFiles, bool platformFileMissing)
        {
            string bswDirectory = Path.Combine(TestEnvironment.TargetModulesPath, "BasicSw", MissingFileName);
            try
            {
                WriteConfiguration(MissingFileName, @"<GenericFiles><HeaderFiles><HeaderFile>Missing_Types.h</HeaderFile></HeaderFiles></GenericFiles>
  <PlatformSpecificFiles Controller=""SampleBoard"" Compiler=""SampleCc"">
    <SourceFiles><SourceFile>Missing_Board.c</SourceFile></SourceFiles>
  </PlatformSpecificFiles>");
                // Both listed files are written first, so their folders exist, and then exactly
                // one of them is deleted.
                TestEnvironment.WriteFile("BasicSw/" + MissingFileName + "/Generic/Missing_Types.h", "/* types */\n");
                TestEnvironment.WriteFile("BasicSw/" + MissingFileName + "/SampleBoard/SampleCc/Missing_Board.c", "/* board */\n");
                string missingPath = platformFileMissing
                    ? Path.Combine(bswDirectory, TestEnvironment.Controller, TestEnvironment.Compiler, "Missing_Board.c")
                    : Path.Combine(bswDirectory, "Generic", "Missing_Types.h");
                File.Delete(missingPath);

                var generator = new MissingFileGenerator();
                generator.Configuration.CopyGenericFiles = copyGenericFiles;
                generator.Configuration.ModuleConfigurations.Add(TestEnvironment.CreateModule());
                CodeGeneratorUtilityException exception = null;
                // Assert.Throws runs inside CaptureOutput, so the output written before the
                // exception is kept.
                string output = TestEnvironment.CaptureOutput(() => exception = Assert.Throws<CodeGeneratorUtilityException>(
                    () => generator.StartCodeGeneration(TestEnvironment.TsmPlatform(), TestEnvironment.NewDirectory())));

                AssertMessage(exception.Message, "GenericFileNotFoundMessage", missingPath);
                // The exception text must also appear in the console output.
                Assert.Contains(exception.Message, output);
            }
            finally
            {
                File.Delete(ConfigurationPath(MissingFileName));
                // Deleting recursively removes the written folders and the remaining file.
                Directory.Delete(bswDirectory, true);
            }
        }

        [Fact]
        public void ImplementationWithoutConfigurationIsReportedAndGetsNoGenericFilesUntilItsConfigurationIsAdded()
        {
            NoConfigurationGenerator generator = null;
            string output;
            try
            {
                // The only configuration written has a name that merely begins with
                // NoConfigurationName, so the "not found" report also shows that a name prefix is
                // not taken as the generator's own name.
                WriteConfiguration(NoConfigurationName + "Spare", "<GenericFiles><HeaderFiles><HeaderFile>Spare_Types.h</HeaderFile></HeaderFiles></GenericFiles>");
                // The constructor reads the configuration, so its report is captured here.
                output = TestEnvironment.CaptureOutput(() => generator = new NoConfigurationGenerator());
            }
            finally
            {
                File.Delete(ConfigurationPath(NoConfigurationName + "Spare"));
            }

            AssertMessage(output, "BasicSoftwareConfigurationNotFoundMessage", NoConfigurationName);
            // Without a configuration the properties stay incomplete and both generic lists are
            // empty rather than null.
            Assert.False(generator.Properties.IsComplete);
            Assert.Empty(generator.Properties.PlatformNeutralGenericFiles);
            Assert.Empty(generator.Properties.GetGenericFilesForPlatform(TestEnvironment.TsmPlatform()));

            try
            {
                // Reset is called only after the configuration exists, and it makes the same
                // generator read it again.
                WriteConfiguration(NoConfigurationName, "<GenericFiles><HeaderFiles><HeaderFile>Late_Types.h</HeaderFile></HeaderFiles></GenericFiles>");
                generator.Reset();

                Assert.True(generator.Properties.IsComplete);
                Assert.Equal(new[] { "Late_Types.h" }, generator.Properties.PlatformNeutralGenericFiles.Select(file => file.Name));
            }
            finally
            {
                File.Delete(ConfigurationPath(NoConfigurationName));
            }
        }

        [Fact]
        public void RemoveEarlierGeneratedFilesDeletesGenericFilesOfAllPlatformsAndKeepsOthers()
        {
            string directory = TestEnvironment.NewDirectory();
            // Three of these are Sample generic files, Sample_Board.c belonging only to the TSM
            // platform; Own.c is in no list.
            foreach (string name in new[] { "Sample_Types.h", "Sample_Lib.c", "Sample_Board.c", "Own.c" })
            {
                File.WriteAllText(Path.Combine(directory, name), "/* earlier run */\n");
            }

            var generator = new CleaningGenerator();
            generator.Configuration.ModuleConfigurations.Add(TestEnvironment.CreateModule());
            // Generation runs for the neutral platform, yet Sample_Board.c is expected to be
            // removed along with the neutral files.
            generator.StartCodeGeneration(new NeutralTargetPlatform(), directory);

            Assert.Equal(new[] { "Own.c" }, generator.FilesAfterRemoval);
        }

        [Fact]
        public void LibraryFileListSurvivesSerialisationAndSavingAsLibraryFileElements()
        {
            var files = new TypeLibraryFiles { LibraryFile = new[] { "Math.lib", "Io.lib" } };

            string xml = files.Serialize();
            Assert.Contains("<LibraryFile>Math.lib</LibraryFile>", xml);
            Assert.Equal(files.LibraryFile, TypeLibraryFiles.Deserialize(xml).LibraryFile);

            string path = Path.Combine(TestEnvironment.NewDirectory(), "Libraries.xml");
            files.SaveToFile(path);
            Assert.Equal(files.LibraryFile, TypeLibraryFiles.LoadFromFile(path).LibraryFile);
        }

        /// <summary>
        /// Overwrites the .bsw file with the content inside a BasicSoftwareImplementation root
        /// whose name attribute is the implementation name.
        /// </summary>
        private static void WriteConfiguration(string name, string content)
        {
            File.WriteAllText(ConfigurationPath(name), "<BasicSoftwareImplementation name=\"" + name + "\">\n  " + content + "\n</BasicSoftwareImplementation>");
        }

        private static string ConfigurationPath(string name)
        {
            return Path.Combine(TestEnvironment.TargetModulesPath, "BasicSw", "Config", name + ".bsw");
        }

        private static string FileLists(string prefix)
        {
            // Builds one list per kind: for prefix G the first is
            // <AssemblerFiles><AssemblerFile>G_Assembler.s</AssemblerFile></AssemblerFiles>,
            // followed by Header (.h), Library (.lib), Object (.o) and Source (.c).
            return string.Concat(new[] { "Assembler:s", "Header:h", "Library:lib", "Object:o", "Source:c" }.Select(kind => kind.Split(':')).Select(kind =>
                string.Format("<{0}Files><{0}File>{1}_{0}.{2}</{0}File></{0}Files>", kind[0], prefix, kind[1])));
        }

        private static void AssertFullPaths(string directory, string prefix, ICodeFileCollection files)
        {
            // Expects the names FileLists writes, such as G_Header.h, each in the given directory;
            // both sides are sorted, so list order does not matter.
            var expected = new[] { "Assembler.s", "Header.h", "Library.lib", "Object.o", "Source.c" }.Select(name => Path.Combine(directory, prefix + "_" + name));
            Assert.Equal(Sorted(expected), Sorted(files.Select(file => file.FullPath)));
        }

        private static void AssertCopied(string directory, ICodeFileCollection files, params string[] sources)
        {
            // Sources are paths relative to the sample implementation folder; only their file
            // names are expected in the output.
            string[] names = Sorted(sources.Select(Path.GetFileName));
            Assert.Equal(names, Sorted(files.Select(file => file.Name)));
            // Every file descriptor must point directly into the output directory.
            Assert.All(files, file => Assert.Equal(Path.Combine(directory, file.Name), file.FullPath));
            // The directory must hold exactly these files, apart from logs.
            Assert.Equal(names, CodeFilesIn(directory));
            foreach (string source in sources)
            {
                string sourcePath = Path.Combine(TestEnvironment.TargetModulesPath, "BasicSw", TestEnvironment.BasicSoftwareName, source);
                // Each copy must match the text of its source file.
                Assert.Equal(File.ReadAllText(sourcePath), File.ReadAllText(Path.Combine(directory, Path.GetFileName(source))));
            }
        }

        private static string[] CodeFilesIn(string directory)
        {
            // .log files are left out, so a log written into the output directory does not count
            // as a code file.
            return Sorted(Directory.GetFiles(directory).Select(Path.GetFileName).Where(name => !name.EndsWith(".log", StringComparison.Ordinal)));
        }

        private static string[] Sorted(IEnumerable<string> values)
        {
            // Ordinal order keeps the comparison independent of culture.
            return values.OrderBy(value => value, StringComparer.Ordinal).ToArray();
        }

        private static void AssertMessage(string text, string messageClass, params string[] parameters)
        {
            // The message class and all parameters must sit on one line: a line with
            // BasicSoftwareConfigurationNotFoundMessage and NoConfigurationBsw passes, while the
            // two on separate lines do not.
            Assert.Contains(text.Split('\n'), line => line.Contains(messageClass) && parameters.All(line.Contains));
        }

        /// <summary>A generator of a basic software whose configuration names files that a test removes from the disk.</summary>
        [CodeGenerationProvider(typeof(SampleModule), MissingFileName)]
        private class MissingFileGenerator : SampleGenerator
        {
        }

        /// <summary>A generator of a basic software that has no configuration.</summary>
        [CodeGenerationProvider(typeof(SampleModule), NoConfigurationName)]
        private class NoConfigurationGenerator : SampleGenerator
        {
        }

        /// <summary>A generator that removes the files of an earlier run and notes which files are left.</summary>
        private class CleaningGenerator : SampleGenerator
        {
            /// <summary>
            /// Snapshot of the output directory's file names, taken inside the generation step.
            /// </summary>
            public string[] FilesAfterRemoval { get; private set; }

            protected override bool StartCodeGenerationInternal(ICodeFileCollection codeFiles)
            {
                // This step only removes files; it generates nothing itself.
                this.RemoveEarlierGeneratedFiles();
                // Listing here, directly after the removal, records what the removal left before
                // generation goes on.
                this.FilesAfterRemoval = CodeFilesIn(this.RecentOutputDirectory);
                return true;
            }
        }
    }
}
