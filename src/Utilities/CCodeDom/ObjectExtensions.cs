using System.Globalization;
using torneTec.Common.CCodeDom;
using torneTec.Common.CCodeDom.CCodeMembers;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities.CCodeDom
{
    /// <summary>
    /// Utility for C-Code generation using torneTec.Common.CCodeDom.
    /// </summary>
    /// <remarks>
    /// This utility class provides extension methods for generationg C-Code using torneTec.Common.CCodeDom.
    /// </remarks>
    public static class ObjectExtensions
    {
        #region constant values

        /// <summary>
        /// Character to be used for pointer values defined as strings.
        /// </summary>
        private const string CharPointerDelimiters = "\"";

        /// <summary>
        /// Name of the char type
        /// </summary>
        private const string CharTypeName = "char";

        #endregion constant values

        #region various type references

        private static readonly CCodeTypeReference CharTypeReference =
            new CCodeTypeReference(CharTypeName);

        /// <summary>
        /// Static initializers run in textual order, so CharTypeReference must stay declared above
        /// this field; otherwise it would still be null when the pointer type is built.
        /// </summary>
        private static readonly CCodeTypeReference CharPointerReference =
            new CCodeTypeReference(new CCodePointerTypeDeclarationStatement(CharTypeReference));

        #endregion various type references

        #region object extension methods

        /// <summary>
        /// Convert simple values to CCodeDom members.
        /// </summary>
        /// <remarks>
        /// Converts common values to their CCodeDom (CCodePrimitiveExpression) representations, including C-arrays.
        /// This extension method is only applicable for 'constant' values that can be implicitlyconverted to string. 
        /// </remarks>
        /// <param name="constantValue">The constant value.</param>
        /// <returns>The 'CCodeDom'-represenatation for the value.</returns>
        public static ICCodeExpression ToCodeExpression(this object constantValue)
        {
            // An existing expression is returned as the same instance, so the comment overloads
            // set Comment on the caller's object rather than on a copy.
            if (constantValue is ICCodeExpression)
            {
                return (ICCodeExpression)constantValue;
            }
            
            // Strings are passed in unchanged; only other values are formatted below.
            if (constantValue is string)
            {
                return new CCodePrimitiveExpression(constantValue);
            }

            // Invariant culture keeps the formatting culture-independent, e.g. 1.5 stays "1.5"
            // instead of "1,5" under a culture with a comma decimal separator.
            return new CCodePrimitiveExpression(
                System.Convert.ToString(
                        constantValue,
                        CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Same as the first overload but uses another type for implicit cast.
        /// </summary>
        /// <param name="constantValue">The value do convert.</param>
        /// <param name="typeToUse">the implicit type to write in front of the expression.</param>
        /// <returns>The 'CCodeDom'-represenatation for the value.</returns>
        public static ICCodeExpression ToCodeExpression(this object constantValue, CCodeTypeReference typeToUse)
        {
            // Unlike the first overload, strings and existing expressions are not special-cased
            // here; every value is passed through Convert.ToString.
            return new CCodePrimitiveExpression(
                System.Convert.ToString(
                        constantValue,
                        CultureInfo.InvariantCulture),
                typeToUse);
        }

        /// <summary>
        /// Same as the first overload but adds a comment.
        /// </summary>
        /// <param name="constantValue">The value do convert.</param>
        /// <param name="comment">a commentary string</param>
        /// <returns>The 'CCodeDom'-represenatation for the value.</returns>
        public static ICCodeExpression ToCodeExpression(this object constantValue, string comment)
        {
            var codeExpression = ToCodeExpression(constantValue);
            codeExpression.Comment = comment;

            return codeExpression;
        }

        /// <summary>
        /// Same as the first overload but adds a commentary text and uses another type.
        /// </summary>
        /// <param name="constantValue">The value do convert.</param>
        /// <param name="typeToUse">the implicit type to write in front of the expression.</param>
        /// <param name="comment">a commentary string</param>
        /// <returns>The 'CCodeDom'-represenatation for the value.</returns>
        public static ICCodeExpression ToCodeExpression(this object constantValue, CCodeTypeReference typeToUse, string comment)
        {
            var codeExpression = ToCodeExpression(constantValue, typeToUse);
            codeExpression.Comment = comment;

            return codeExpression;
        }

        /// <summary>
        /// Converts a simple values to a CCodeDom representations of it in type char*.
        /// </summary>
        /// <remarks>
        /// This method sets strings into `"` and casts the result to `char*`.
        /// </remarks>
        /// <param name="constantValue">The input string value.</param>
        /// <param name="useTypeCast">Whether the char*-typecast should be performed.</param>
        /// <returns>The converted output 'CCodeDom'-expression.</returns>
        public static ICCodeExpression ToCharPointer(this string constantValue, bool useTypeCast = true)
        {
            // The value is placed between the quotes as given; a null string yields an empty
            // quoted literal, because string concatenation treats null as empty.
            ICCodeExpression codeExpression =
                new CCodePrimitiveExpression(CharPointerDelimiters + constantValue + CharPointerDelimiters);

            if (useTypeCast)
            {
                // All casts share the single static char* type reference.
                codeExpression = new CCodeCastExpression(
                    CharPointerReference,
                    codeExpression);
            }

            return codeExpression;
        }
        #endregion object extension methods
    }
}
