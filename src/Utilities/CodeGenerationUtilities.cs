using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using torneTec.Common.CCodeDom;
using torneTec.Common.CCodeDom.CCodeMembers;
using torneTec.Veos.Common.Libraries.BuilderCore.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.IO;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.CodeGeneration;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities
{
    /// <summary>
    /// This class provides helper methods for working with code generation.
    /// </summary>
    public static class CodeGenerationUtilities
    {
        #region const regex search patterns

        /// <summary>
        /// This is a RegEx pattern string describing the valid C-Code identifier start characters.
        /// </summary>
        private const string HeadPatternCIdentifier = "[_a-zA-Z]";

        /// <summary>
        /// This is a RegEx pattern string describing the valid C-Code identifier character generation
        /// characters.
        /// </summary>
        private const string TailPatternCIdentifier = "[_a-zA-Z0-9]";

        /// <summary>
        /// This is a RegEx pattern string describing "zero or more" characters.
        /// </summary>
        private const string ZeroOrUnlimitedTimes = "*";

        /// <summary>
        /// This is a RegEx pattern string describing characters at line or string start.
        /// </summary>
        private const string LineStart = "^";

        /// <summary>
        /// This is a RegEx pattern string describing characters at line or string end.
        /// </summary>
        private const string LineEnd = "$";

        /// <summary>
        /// This is a regular expression pattern used to find check if a string is a valid C-Code identifier.
        /// </summary>
        private static readonly Regex CIdentifierRegularExpression =
            new Regex(LineStart + HeadPatternCIdentifier + TailPatternCIdentifier +
                                ZeroOrUnlimitedTimes + LineEnd);

        #endregion const regex search patterns

        /// <summary>
        /// Checks for a given string if it is a valid C-Code identifier.
        /// </summary>
        /// <remarks>
        /// This method checks if a C-Identifier is a valid based on the syntax described at
        /// http://msdn.microsoft.com/en-us/library/e7f8y25b.aspx
        /// </remarks>
        /// <param name="value">The value to check</param>
        /// <returns>True, in case the input value is a valid code identifier.</returns>
        public static bool IsStringCIdentifier(string value)
        {
            // Normalize throws on null, so callers must check for null first. Normalizing does not
            // widen what matches: only ASCII letters, digits and underscore are accepted.
            value = value.Normalize();

            // The pattern is ^[_a-zA-Z][_a-zA-Z0-9]*$. For example, "_a1" and "x" match, while
            // "1a", "a-b" and an empty string don't.
            return CIdentifierRegularExpression.IsMatch(value);
        }

        /// <summary>
        /// Alias for String.Format
        /// </summary>
        /// <param name="formattedString">String argument</param>
        /// <param name="parameters">String format arguments</param>
        /// <returns>Formatted string</returns>
        public static string FormatString(this string formattedString, params object[] parameters)
        {
            return string.Format(formattedString, parameters);
        }

        /// <summary>
        /// Extension method checking if a string is a valid C-Code identifier.
        /// </summary>
        /// <param name="value">The value to check</param>
        /// <returns>True, in case the input value is a valid code identifier.</returns>
        public static bool IsCIdentifier(this string value)
        {
            return IsStringCIdentifier(value);
        }

        /// <summary>
        /// Extension method for generating code file
        /// </summary>
        /// <param name="fileDescriptor">The descriptor of the file</param>
        /// <returns>The generated code file</returns>
        public static ICodeFile ToCodeFile(this ICodeFileDescriptor fileDescriptor)
        {
            return new CodeFile(fileDescriptor);
        }

        /// <summary>
        /// Extension method for getting the descriptor of a code file
        /// </summary>
        /// <param name="codeFile">The code file</param>
        /// <returns>The descriptor of the code file</returns>
        public static ICodeFileDescriptor ToCodeFileDescriptor(this ICodeFile codeFile)
        {
            // A CodeFile hands back the descriptor it was built from, so ToCodeFile followed by
            // this call returns the same descriptor. Any other ICodeFile gets a fresh descriptor
            // built from its Name and Path.
            if (codeFile is CodeFile)
            {
                return ((CodeFile)codeFile).CodeFileDescriptor;
            }

            return new CodeFileDescriptor(codeFile.Name, codeFile.Path);
        }

        /// <summary>
        /// This method iterates over all depenedencies and sub-dependencies in order to find all of the contained ICodeFiles
        /// </summary>
        /// <param name="dependencies">All <see cref="ICodeFile"/>s that have been found</param>
        /// <param name="codeFile">Found <see cref="ICodeFile"/> that should be traversed</param>
        internal static void DetermineDependenciesRecursive(this ICollection<ICodeFile> dependencies, ICodeFile codeFile)
        {
            foreach (var innerCodeFile in codeFile.Dependencies)
            {
                // The membership check before recursing keeps cycles and shared dependencies from
                // being walked twice. Results come out in depth-first order, and the starting file
                // is only added if a cycle leads back to it.
                if (!dependencies.Contains(innerCodeFile))
                {
                    dependencies.Add(innerCodeFile);
                    DetermineDependenciesRecursive(dependencies, innerCodeFile);
                }
            }
        }

        /// <summary>
        /// Determine include dependencies for a given CCodeFile.
        /// </summary>
        /// <param name="codeFile">The <see cref="CCodeFile"/> that should be analyzed for its dependencies.</param>
        /// <returns>All include dependencies.</returns>
        internal static IEnumerable<string> DetermineDependenciesFromIncludes(CCodeFile codeFile)
        {
            var dependencies = new List<string>();
            // A null file gives an empty result instead of throwing.
            if (codeFile != null)
            {
                // Only entries of type CCodeIncludeStatement contribute; other entries in Includes
                // are skipped.
                dependencies.AddRange(codeFile.Includes.OfType<CCodeIncludeStatement>().Select(includeStatement => includeStatement.IncludedFileName));
            }

            return dependencies.ToArray();
        }
    }
}
