/*
 * Finds the code file collection of a basic software implementation by name, reading it from the
 * configuration files in one directory. Each file whose name ends in the configured extension is
 * deserialized and turned into a generic file configuration, then into a
 * BswImplementationFileCollection. The result is kept in a static cache together with its
 * implementation name and file name. GetConfiguration answers from that cache and rebuilds it once
 * from disk on a miss. The directory is set by Init, which runs in the static constructor and
 * again whenever the directory property is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.BuilderTypes.Messages;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities;
using torneTec.Veos.Common.Libraries.VeosCore.IO;
using FileAccess = torneTec.Veos.Common.Libraries.VeosCore.IO.FileAccess;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration.BswImplementation
{
	internal static class ImplementationConfigurationReader
	{
		#region Properties
		/// <summary>
		/// Each entry holds the implementation name from the file content, the file name, and the
		/// built collection; lookups go through the extension methods at the end.
		/// </summary>
		private static readonly IList<Tuple<string, string, BswImplementationFileCollection>> implementationCache;
		public static DirectoryAccess ConfigurationDirectory { get; internal set; }
		#endregion Properties

		#region Constructor

		static ImplementationConfigurationReader()
		{
			implementationCache = new List<Tuple<string, string, BswImplementationFileCollection>>();
			Init();
		}
		#endregion Constructor

		public static BswImplementationFileCollection GetConfiguration(string basicSoftwareImplementationName)
		{
			// Reads the directory from the parameters again if it was reset to null through the
			// internal setter.
			if(ConfigurationDirectory == null)
			{
				Init();
			}
			CodeGenerationLogManager.LogMessage(string.Format("Reading settings from {0}", ConfigurationDirectory.FullPath));

			// A miss forces one full rebuild, so files added since the last scan are picked up; a
			// second miss means no file provides the name.
			if (!implementationCache.ContainsImplementation(basicSoftwareImplementationName))
			{
				CodeGenerationLogManager.LogMessage("Settings not found in first attempt. Refreshing");
				RefreshImplementationCache();
			}

			if (!implementationCache.ContainsImplementation(basicSoftwareImplementationName))
			{
				CodeGenerationLogManager.LogMessage("Settings not found in second attempt. Erroneous config directory.");
				new BasicSoftwareConfigurationNotFoundMessage(basicSoftwareImplementationName).Submit();
				// Callers get null, not an exception, for an unknown implementation; the message
				// has already been submitted.
				return null;
			}

			return implementationCache.GetImplementation(basicSoftwareImplementationName);
        }

		private static void RefreshImplementationCache()
		{
			// Cleared before the checks below, so a missing directory leaves the cache empty and
			// every later lookup misses.
			implementationCache.Clear();
			if (!ConfigurationDirectory.Exists)
			{
				CodeGenerationLogManager.LogMessage(string.Format("Configuration directory '{0}' not found.", ConfigurationDirectory.FullPath), BuilderTypes.Output.VerbosityLevel.Warning);
				return ;
			}
			var files = ConfigurationDirectory.ListFiles().Where(item => item.Name.EndsWith(Constants.BasicSoftwareConfigFileExtension)).ToArray();
			CodeGenerationLogManager.LogMessage(string.Format("Found {0} config files.", files.Length));

			foreach (var file in files)
			{
                try
                {
					
					CodeGenerationLogManager.LogMessage(string.Format("Parsing file {0}", file.FullPath));
                    // Passes false, so no name mismatch message is submitted while scanning.
                    var bswImplementation = ReadConfigurationFromFile(file, file.Name, false);
					CodeGenerationLogManager.LogMessage(string.Format("Implementation found {0}", bswImplementation.name));
                    var genericFileConfiguration = new GenericFileConfiguration(bswImplementation, ConfigurationDirectory.Parent);
                    CodeGenerationLogManager.LogMessage(string.Format("Found {0} generic files", genericFileConfiguration.PlatformNeutralFiles.Count()));
                    var implementationFiles = new BswImplementationFileCollection(genericFileConfiguration);
                    implementationCache.Add(new Tuple<string, string, BswImplementationFileCollection>(bswImplementation.name, file.Name, implementationFiles));
                }
                catch (System.Exception e)
                {
					CodeGenerationLogManager.LogMessage(string.Format("Error: {0} ({1}): {2}", e.Message, e.GetType().FullName, e.StackTrace));
                    CodeGenerationLogManager.LogMessage(CodeGenerationUtilities.FormatString("Error while reading basic software implementation configuration from file '{0}'.", file.FullPath), BuilderTypes.Output.VerbosityLevel.Warning);
                    CodeGenerationLogManager.LogMessage(e.ToString());
                }
			}
		}

		private static TypeBasicSoftwareImplementation ReadConfigurationFromFile(FileAccess fileAccess, string bswImplementationName, bool submitWarningMessage = true)
		{
			string bswConfigurationFileContent = GetFileContent(fileAccess);
			TypeBasicSoftwareImplementation bswImplementation = TypeBasicSoftwareImplementation.Deserialize(bswConfigurationFileContent);

			if (submitWarningMessage && !string.Equals(bswImplementation.name, bswImplementationName, StringComparison.InvariantCultureIgnoreCase))
				new ImplementationNameMismatchMessage(fileAccess.Name, bswImplementationName, bswImplementation.name).Submit();

			return bswImplementation;
		}

		/// <summary>
		/// Get the content of the described file as string
		/// </summary>
		/// <param name="fileAccess">the file descriptor</param>
		/// <returns>String containing the files content</returns>
		private static string GetFileContent(FileAccess fileAccess)
		{
			try
			{
				using (StreamReader fileReader = new StreamReader(fileAccess.ReadFile()))
				{
					return fileReader.ReadToEnd();
				}
			}
			catch (System.Exception exception)
			{
				// Any read failure is reported as a submitted file access message and rethrown
				// with the original exception as the inner exception.
				var parameter = BuilderCore.Messages.MessageParameter.EncodeFileInformation(fileAccess.FullPath);
				var message = new FileAccessFailedMessage(parameter).Submit();
				throw new CodeGeneratorUtilityException(message.MessageText, exception);
			}
		}

		private static void Init()
		{
			CodeGenerationLogManager.LogMessage("Initializing ...");
			TargetModulesDirectoryAccess targetModulesDirectory = Parameters.TargetModulesDirectory;
			CodeGenerationLogManager.LogMessage(string.Format("Using application root {0}.", targetModulesDirectory.FullPath));

			ConfigurationDirectory = targetModulesDirectory.BasicSw.Config;
		}

		private static bool ContainsImplementation(this IEnumerable<Tuple<string, string, BswImplementationFileCollection>> collection, string implementationName)
		{
			return collection.Any(tuple => IsBswImplementationWithCorrespondingName(tuple, implementationName));
		}

		private static BswImplementationFileCollection GetImplementation(this IEnumerable<Tuple<string, string, BswImplementationFileCollection>> collection, string implementationName)
		{
			// Call only after ContainsImplementation returned true, since First throws when
			// nothing matches.
			return collection.First(tuple => IsBswImplementationWithCorrespondingName(tuple, implementationName)).Item3;
		}

		private static bool IsBswImplementationWithCorrespondingName(Tuple<string, string, BswImplementationFileCollection> implementationEntry, string implementationName)
		{
			// An entry matches by its implementation name or by its file name without extension,
			// ignoring case. For example, an entry named MyImpl read from a file called Board1
			// plus the extension is found by both 'myimpl' and 'BOARD1'. When several entries
			// match, GetImplementation returns the first in scan order.
			return string.Equals(implementationEntry.Item1, implementationName, StringComparison.InvariantCultureIgnoreCase) || (!string.IsNullOrWhiteSpace(implementationEntry.Item2) && string.Equals(Path.GetFileNameWithoutExtension(implementationEntry.Item2), implementationName, StringComparison.InvariantCultureIgnoreCase));
		}
	}
}
