/*
 * Wraps a code file descriptor as a code file and builds its dependency tree. The constructor
 * turns each descriptor dependency into a new CodeFile, which does the same for its own
 * dependencies, and DetermineDependencies collects the tree into one set. Two files count as equal
 * when their descriptors' full paths are equal.
 */
using System.Collections.Generic;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration
{
	internal class CodeFile : ICodeFile
	{
		private readonly ICodeFileDescriptor descriptor;
		private readonly IList<ICodeFile> dependencies; 

		public CodeFileFormat FileFormat
		{
			get { return descriptor.FileFormat; }
		}

		public string Name
		{
			get { return descriptor.Name; }
		}

		public string Path
		{
			get { return descriptor.Path; }
			// A null path is stored as an empty string.
			set { descriptor.Path = value ?? string.Empty; }
		}

		public ICollection<ICodeFile> Dependencies
		{
			get { return dependencies; }
		}

		internal ICodeFileDescriptor CodeFileDescriptor
		{
			get { return descriptor; }
		}

		public CodeFile(ICodeFileDescriptor codeFileDescriptor)
		{
			if (codeFileDescriptor == null)
				throw new System.ArgumentNullException("codeFileDescriptor");

			this.descriptor = codeFileDescriptor;

			dependencies = new List<ICodeFile>();
			foreach (var fileDescriptorDependency in this.descriptor.Dependencies)
			{
				dependencies.Add(new CodeFile(fileDescriptorDependency));
			}
		}

		public IEnumerable<ICodeFile> DetermineDependencies()
		{
			// A hash set, so a file reached through several routes is returned once, using the
			// FullPath equality below.
			var dependencies = new HashSet<ICodeFile>();

			foreach (var fileDependency in this.dependencies)
			{
				dependencies.DetermineDependenciesRecursive(fileDependency);
				dependencies.Add(fileDependency);
			}

			return dependencies;
		}

		public override bool Equals(object obj)
		{
			var other = obj as CodeFile;
			// Ordinal, case-sensitive comparison; it must stay in line with GetHashCode for the
			// set in DetermineDependencies to work.
			return other != null && string.Equals(descriptor.FullPath, other.descriptor.FullPath);
		}

		public override int GetHashCode()
		{
			return descriptor.FullPath.GetHashCode();
		}
	}
}
