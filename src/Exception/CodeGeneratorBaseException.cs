/*
 * Defines the library's exception hierarchy: an abstract base derived from CodeGenerationException
 * and two concrete subclasses. Each constructor passes its message and optional inner exception to
 * the base unchanged. CodeGeneratorUtilityException is the type thrown by the configuration
 * lookup, the properties reader and SaveCodeFile.
 */
using System;
using torneTec.Veos.Common.Libraries.BuilderTypes.Exceptions;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception
{
    /// <summary>
    /// Basic class for ModelGeneration.Libraries code generator related exceptions.
    /// </summary>
    public abstract class CodeGeneratorBaseException : CodeGenerationException
    {
        /// <summary>
        /// These constructors are public, but the class is abstract, so they can only be called
        /// from subclass constructors.
        /// </summary>
        public CodeGeneratorBaseException(string message)
            : base(message)
        {
        }

        public CodeGeneratorBaseException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Basic class for ModelGeneration.Libraries code generator related exceptions.
    /// </summary>
    public class CodeGeneratorException : CodeGeneratorBaseException
    {
        public CodeGeneratorException(string message)
            : base(message)
        {
        }

        public CodeGeneratorException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class CodeGeneratorUtilityException : CodeGeneratorBaseException
    {
        public CodeGeneratorUtilityException(string message)
            : base(message)
        {
        }

        public CodeGeneratorUtilityException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
