/*
 * Builds, from a generic file configuration, one list of platform-neutral code files and one list
 * per target platform, then returns the right list for a requested platform. The constructor
 * stores the configuration and runs Refresh once, which fills both stores. The indexer matches a
 * requested platform by compiler and target board, not by object identity. When nothing matches,
 * it returns the neutral list for a neutral platform and a shared empty list for any other.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.Veos.Common.Libraries.BuilderCore.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderCore.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration.BswImplementation
{
	internal class BswImplementationFileCollection
	{
		#region Fields

		private readonly GenericFileConfiguration configuration;
		/// <summary>
		/// Keys are platforms built in Refresh; whether two keys count as the same is up to the
		/// equality of the platform type.
		/// </summary>
		private readonly Dictionary<ITargetPlatform, ICodeFileCollection> platformSpecificFiles;
		private readonly ICodeFileCollection independentFiles;

		#endregion

		#region Properties

		public ICodeFileCollection IndependentFiles
		{
			get { return independentFiles; }
		}

		/// <summary>
		/// One instance shared by every object of this class and returned for platforms that have
		/// no files.
		/// </summary>
		private static readonly ICodeFileCollection EmptyCodeFileCollection = new CodeFileCollection(new NeutralTargetPlatform());

		public ICodeFileCollection this[ITargetPlatform platform]
		{
			get
			{
				ITargetPlatform equivalentPlatform = GetEquivalentPlatform(platform);
				if (equivalentPlatform != null && platformSpecificFiles.ContainsKey(equivalentPlatform))
				{
					return platformSpecificFiles[equivalentPlatform];
				}

				// Reached only when no key has the same compiler and board.
				if (platform is NeutralTargetPlatform)
					return independentFiles;
				return EmptyCodeFileCollection;
			}
		}

		#endregion

		#region (De)Serialization
		private BswImplementationFileCollection()
		{
			independentFiles = new CodeFileCollection(new NeutralTargetPlatform());
			platformSpecificFiles = new Dictionary<ITargetPlatform, ICodeFileCollection>();
		}

		public BswImplementationFileCollection(GenericFileConfiguration genericFileConfiguration)
			: this()
		{
			if (genericFileConfiguration == null)
				throw new System.ArgumentNullException("genericFileConfiguration");

			configuration = genericFileConfiguration;
			Refresh();
		}
		#endregion

		internal IEnumerable<ITargetPlatform> GetSupportedPlatforms()
		{
			return platformSpecificFiles.Keys;
		}

		private ITargetPlatform GetEquivalentPlatform(ITargetPlatform platform)
		{
			if (platform == null || platform.DesiredTargetPlatform == null)
				return null;

			// Matches on compiler and target board only, case-sensitively: a request for compiler
			// X and board B returns the first key with exactly X and B, even if it is another
			// object. Keys without a desired platform never match.
			ITargetPlatform equivalentPlatform = platformSpecificFiles.Keys.FirstOrDefault(tp => (tp.DesiredTargetPlatform != null) 
				&& string.Equals(tp.DesiredTargetPlatform.Compiler, platform.DesiredTargetPlatform.Compiler, System.StringComparison.InvariantCulture)
				&& string.Equals(tp.DesiredTargetPlatform.TargetBoard, platform.DesiredTargetPlatform.TargetBoard, System.StringComparison.InvariantCulture));

			return equivalentPlatform;
		}

		private void Refresh()
		{
			independentFiles.Clear();
			foreach (string fileName in configuration.PlatformNeutralFiles)
			{
				independentFiles.Add(new CodeFileDescriptor(fileName));
			}

			platformSpecificFiles.Clear();
			foreach (string platformName in configuration.GetSupportedPlatforms())
			{
				torneTec.Veos.Common.Libraries.VeosCore.ITsmConfiguration targetPlatformConfiguration;
				// A platform name whose configuration can't be read is skipped and gets no entry.
				if (!Parameters.ConfigurationReader.TryGetConfiguration(platformName, out targetPlatformConfiguration, true))
					continue;

		
				ITargetPlatform targetPlatform = new TargetPlatform(targetPlatformConfiguration);
				// Two platform names that yield equal platforms share one collection, and both
				// sets of files are appended to it.
				if (!platformSpecificFiles.ContainsKey(targetPlatform))
				{
					platformSpecificFiles.Add(targetPlatform, new CodeFileCollection(targetPlatform));
				}

				ICodeFileCollection fileCollection = platformSpecificFiles[targetPlatform];
				foreach (string fileName in configuration.GetPlatformSpecificFiles(platformName))
				{
					fileCollection.Add(new CodeFileDescriptor(fileName));
				}
			}
		}
	}
}
