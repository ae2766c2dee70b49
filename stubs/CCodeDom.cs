// Stand-in for the C code DOM (torneTec.Common.CCodeDom), which cannot be had: the files, statements and expressions
// that the code generation library builds. CCodeDirectFormatter (CCodeDirectFormatter.cs) writes them as plain C.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using torneTec.Common.CCodeDom.CCodeFormatters;
using torneTec.Common.CCodeDom.CCodeMembers;

namespace torneTec.Common.CCodeDom
{
    /// <summary>
    /// A C file: header comment, includes and defines, written by its formatter.
    /// </summary>
    public abstract class CCodeFile
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeFile"/> class.</summary>
        /// <param name="name">The file name without extension.</param>
        /// <param name="extension">The extension, including the leading dot.</param>
        protected CCodeFile(string name, string extension)
        {
            this.Name = name;
            this.Extension = extension;
            this.FileHeaderComment = new CCodeFileHeaderComment();
            this.Includes = new CCodeStatementCollection();
            this.Defines = new CCodeStatementCollection();
        }

        /// <summary>Gets the file name without extension.</summary>
        public string Name { get; private set; }

        /// <summary>Gets the extension, including the leading dot.</summary>
        public string Extension { get; private set; }

        /// <summary>Gets the file name with extension.</summary>
        public string FileName
        {
            get { return this.Name + this.Extension; }
        }

        /// <summary>Gets or sets the folder the file is written to.</summary>
        public string OutputFolder { get; set; }

        /// <summary>Gets the header comment.</summary>
        public CCodeFileHeaderComment FileHeaderComment { get; private set; }

        /// <summary>Gets or sets the formatter that writes the file.</summary>
        public ICCodeFormatter CCodeFormatter { get; set; }

        /// <summary>Gets the include statements.</summary>
        public ICCodeStatementCollection Includes { get; private set; }

        /// <summary>Gets the define statements.</summary>
        public ICCodeStatementCollection Defines { get; private set; }

        /// <summary>Writes the file into its output folder.</summary>
        public void WriteToFile()
        {
            ICCodeFormatter formatter = this.CCodeFormatter ?? new CCodeDirectFormatter();
            File.WriteAllText(Path.Combine(this.OutputFolder ?? string.Empty, this.FileName), formatter.Format(this));
        }
    }

    /// <summary>
    /// A C header file with variable and function declarations.
    /// </summary>
    public class CCodeHeaderFile : CCodeFile
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeHeaderFile"/> class.</summary>
        /// <param name="fileName">The file name without extension.</param>
        public CCodeHeaderFile(string fileName)
            : base(fileName, ".h")
        {
            this.VariableDeclarations = new CCodeSection<CCodeVariableDeclarationStatement>();
            this.FunctionDeclarations = new CCodeSection<CCodeFunctionDeclarationStatement>();
        }

        /// <summary>Gets the variable declarations.</summary>
        public CCodeSection<CCodeVariableDeclarationStatement> VariableDeclarations { get; private set; }

        /// <summary>Gets the function declarations.</summary>
        public CCodeSection<CCodeFunctionDeclarationStatement> FunctionDeclarations { get; private set; }
    }

    /// <summary>
    /// A C source file with variable and function definitions.
    /// </summary>
    public class CCodeSourceFile : CCodeFile
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeSourceFile"/> class.</summary>
        /// <param name="fileName">The file name without extension.</param>
        public CCodeSourceFile(string fileName)
            : base(fileName, ".c")
        {
            this.VariableDefinitions = new CCodeSection<CCodeVariableDefinitionStatement>();
            this.FunctionDefinitions = new CCodeSection<CCodeFunctionDefinitionStatement>();
        }

        /// <summary>Gets the variable definitions.</summary>
        public CCodeSection<CCodeVariableDefinitionStatement> VariableDefinitions { get; private set; }

        /// <summary>Gets the function definitions.</summary>
        public CCodeSection<CCodeFunctionDefinitionStatement> FunctionDefinitions { get; private set; }
    }

    /// <summary>
    /// A C module: a header and a source file of the same name.
    /// </summary>
    public class CCodeModule
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeModule"/> class.</summary>
        /// <param name="fileName">The file name without extension.</param>
        public CCodeModule(string fileName)
        {
            this.HeaderFile = new CCodeHeaderFile(fileName);
            this.SourceFile = new CCodeSourceFile(fileName);
        }

        /// <summary>Gets the header file.</summary>
        public CCodeHeaderFile HeaderFile { get; private set; }

        /// <summary>Gets the source file.</summary>
        public CCodeSourceFile SourceFile { get; private set; }
    }

    /// <summary>
    /// The comment at the top of a C file.
    /// </summary>
    public class CCodeFileHeaderComment
    {
        /// <summary>Gets or sets the generator that wrote the file.</summary>
        public string Generator { get; set; }

        /// <summary>Gets or sets the description of the file.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the copyright notice.</summary>
        public string Copyright { get; set; }
    }
}

namespace torneTec.Common.CCodeDom.CCodeFormatters
{
    /// <summary>
    /// Turns a C file into its text.
    /// </summary>
    public interface ICCodeFormatter
    {
        /// <summary>Gets or sets a value indicating whether sections without statements are left out.</summary>
        bool SkipEmptySections { get; set; }

        /// <summary>Formats a file.</summary>
        /// <param name="file">The file.</param>
        /// <returns>The C text.</returns>
        string Format(CCodeFile file);
    }
}

namespace torneTec.Common.CCodeDom.CCodeMembers
{
    #region Collections and sections

    /// <summary>A list of statements.</summary>
    public interface ICCodeStatementCollection : IList<CCodeStatement>
    {
    }

    /// <summary>A part of a file, with statements written before and after it.</summary>
    public interface ICCodeSection
    {
        /// <summary>Gets the statements written before the section.</summary>
        ICCodeStatementCollection PreStatements { get; }

        /// <summary>Gets the statements written after the section.</summary>
        ICCodeStatementCollection PostStatements { get; }
    }

    /// <summary>A part of a block that takes statements.</summary>
    public interface ICCodeBlockStatementsSection
    {
        /// <summary>Adds a statement.</summary>
        /// <param name="statement">The statement.</param>
        void Add(CCodeStatement statement);
    }

    /// <summary>
    /// A section of a file holding statements of one kind.
    /// </summary>
    /// <typeparam name="TStatement">The kind of statement.</typeparam>
    public class CCodeSection<TStatement> : Collection<TStatement>, ICCodeSection where TStatement : CCodeStatement
    {
        private CCodeStatementCollection preStatements;
        private CCodeStatementCollection postStatements;

        /// <inheritdoc />
        public ICCodeStatementCollection PreStatements
        {
            get { return this.preStatements ?? (this.preStatements = new CCodeStatementCollection()); }
        }

        /// <inheritdoc />
        public ICCodeStatementCollection PostStatements
        {
            get { return this.postStatements ?? (this.postStatements = new CCodeStatementCollection()); }
        }
    }

    /// <summary>A section holding any statements.</summary>
    public class CCodeStatementCollection : CCodeSection<CCodeStatement>, ICCodeStatementCollection
    {
    }

    /// <summary>A list of expressions, e.g. the parameters of a call or the sizes of an array.</summary>
    public class CCodeExpressionCollection : Collection<ICCodeExpression>
    {
        /// <summary>Adds a number.</summary>
        /// <param name="expression">The number.</param>
        public void Add(int expression)
        {
            this.Add(new CCodePrimitiveExpression(expression));
        }

        /// <summary>Adds an expression given as its text.</summary>
        /// <param name="expression">The text.</param>
        public void Add(string expression)
        {
            this.Add(new CCodePrimitiveExpression(expression));
        }
    }

    #endregion

    #region Types

    /// <summary>A C type, compared by its name.</summary>
    public class CCodeTypeReference
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeTypeReference"/> class.</summary>
        /// <param name="typeName">The type name.</param>
        public CCodeTypeReference(string typeName)
        {
            this.TypeName = typeName;
        }

        /// <summary>Initializes a new instance of the <see cref="CCodeTypeReference"/> class for a pointer type.</summary>
        /// <param name="pointerType">The pointer type.</param>
        public CCodeTypeReference(CCodePointerTypeDeclarationStatement pointerType)
            : this(pointerType.BaseType.TypeName + " *")
        {
        }

        /// <summary>Gets the type name.</summary>
        public string TypeName { get; private set; }

        /// <summary>Compares two types by their names.</summary>
        public static bool operator ==(CCodeTypeReference left, CCodeTypeReference right)
        {
            return string.Equals(left?.TypeName, right?.TypeName);
        }

        /// <summary>Compares two types by their names.</summary>
        public static bool operator !=(CCodeTypeReference left, CCodeTypeReference right)
        {
            return !(left == right);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is CCodeTypeReference && this == (CCodeTypeReference)obj;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return (this.TypeName ?? string.Empty).GetHashCode();
        }
    }

    /// <summary>The platform types.</summary>
    public class CCodeBaseType : CCodeTypeReference
    {
        /// <summary>boolean</summary>
        public static readonly CCodeBaseType Boolean = new CCodeBaseType("boolean");
        /// <summary>char</summary>
        public static readonly CCodeBaseType Char8 = new CCodeBaseType("char");
        /// <summary>wchar_t</summary>
        public static readonly CCodeBaseType Char16 = new CCodeBaseType("wchar_t");
        /// <summary>float32</summary>
        public static readonly CCodeBaseType Float32 = new CCodeBaseType("float32");
        /// <summary>float64</summary>
        public static readonly CCodeBaseType Float64 = new CCodeBaseType("float64");
        /// <summary>long long</summary>
        public static readonly CCodeBaseType LongLong = new CCodeBaseType("long long");
        /// <summary>void *</summary>
        public static readonly CCodeBaseType Pointer = new CCodeBaseType("void *");
        /// <summary>16 bit pointer</summary>
        public static readonly CCodeBaseType Pointer16 = new CCodeBaseType("ptr16");
        /// <summary>32 bit pointer</summary>
        public static readonly CCodeBaseType Pointer32 = new CCodeBaseType("ptr32");
        /// <summary>64 bit pointer</summary>
        public static readonly CCodeBaseType Pointer64 = new CCodeBaseType("ptr64");
        /// <summary>signed int</summary>
        public static readonly CCodeBaseType SInt = new CCodeBaseType("signed int");
        /// <summary>sint8</summary>
        public static readonly CCodeBaseType SInt8 = new CCodeBaseType("sint8");
        /// <summary>sint16</summary>
        public static readonly CCodeBaseType SInt16 = new CCodeBaseType("sint16");
        /// <summary>sint32</summary>
        public static readonly CCodeBaseType SInt32 = new CCodeBaseType("sint32");
        /// <summary>sint64</summary>
        public static readonly CCodeBaseType SInt64 = new CCodeBaseType("sint64");
        /// <summary>unsigned int</summary>
        public static readonly CCodeBaseType UInt = new CCodeBaseType("unsigned int");
        /// <summary>uint8</summary>
        public static readonly CCodeBaseType UInt8 = new CCodeBaseType("uint8");
        /// <summary>uint16</summary>
        public static readonly CCodeBaseType UInt16 = new CCodeBaseType("uint16");
        /// <summary>uint32</summary>
        public static readonly CCodeBaseType UInt32 = new CCodeBaseType("uint32");
        /// <summary>uint64</summary>
        public static readonly CCodeBaseType UInt64 = new CCodeBaseType("uint64");

        private CCodeBaseType(string typeName)
            : base(typeName)
        {
        }
    }

    /// <summary>A pointer to a type.</summary>
    public class CCodePointerTypeDeclarationStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodePointerTypeDeclarationStatement"/> class.</summary>
        /// <param name="baseType">The type pointed to.</param>
        public CCodePointerTypeDeclarationStatement(CCodeTypeReference baseType)
        {
            this.BaseType = baseType;
        }

        /// <summary>Gets the type pointed to.</summary>
        public CCodeTypeReference BaseType { get; private set; }
    }

    #endregion

    #region Expressions

    /// <summary>A C expression.</summary>
    public interface ICCodeExpression
    {
        /// <summary>Gets or sets a comment written after the expression.</summary>
        string Comment { get; set; }
    }

    /// <summary>Base class of the expressions.</summary>
    public abstract class CCodeExpression : ICCodeExpression
    {
        /// <inheritdoc />
        public string Comment { get; set; }
    }

    /// <summary>A constant, written as its invariant text.</summary>
    public class CCodePrimitiveExpression : CCodeExpression
    {
        /// <summary>Initializes a new instance of the <see cref="CCodePrimitiveExpression"/> class.</summary>
        /// <param name="value">The value.</param>
        public CCodePrimitiveExpression(object value)
            : this(value, null)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="CCodePrimitiveExpression"/> class with a type it is cast to.</summary>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        public CCodePrimitiveExpression(object value, CCodeTypeReference type)
        {
            this.Value = value;
            this.Type = type;
        }

        /// <summary>Gets the value.</summary>
        public object Value { get; private set; }

        /// <summary>Gets the type, or <c>null</c>.</summary>
        public CCodeTypeReference Type { get; private set; }
    }

    /// <summary>A reference to a variable.</summary>
    public class CCodeVariableReferenceExpression : CCodeExpression
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeVariableReferenceExpression"/> class.</summary>
        /// <param name="name">The variable name.</param>
        public CCodeVariableReferenceExpression(string name)
        {
            this.Name = name;
        }

        /// <summary>Initializes a new instance of the <see cref="CCodeVariableReferenceExpression"/> class.</summary>
        /// <param name="declaration">The declaration of the variable.</param>
        public CCodeVariableReferenceExpression(CCodeVariableDeclarationStatement declaration)
            : this(declaration.Name)
        {
            this.Declaration = declaration;
        }

        /// <summary>Initializes a new instance of the <see cref="CCodeVariableReferenceExpression"/> class.</summary>
        /// <param name="definition">The definition of the variable.</param>
        public CCodeVariableReferenceExpression(CCodeVariableDefinitionStatement definition)
            : this(definition.Declaration)
        {
            this.Definition = definition;
        }

        /// <summary>Gets the variable name.</summary>
        public string Name { get; private set; }

        /// <summary>Gets the declaration, or <c>null</c>.</summary>
        public CCodeVariableDeclarationStatement Declaration { get; private set; }

        /// <summary>Gets the definition, or <c>null</c>.</summary>
        public CCodeVariableDefinitionStatement Definition { get; private set; }
    }

    /// <summary>A reference to a function.</summary>
    public class CCodeFunctionReferenceExpression : CCodeExpression
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeFunctionReferenceExpression"/> class.</summary>
        /// <param name="functionName">The function name.</param>
        public CCodeFunctionReferenceExpression(string functionName)
        {
            this.Name = functionName;
        }

        /// <summary>Gets the function name.</summary>
        public string Name { get; private set; }
    }

    /// <summary>A function call.</summary>
    public class CCodeFunctionInvokeExpression : CCodeExpression
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeFunctionInvokeExpression"/> class.</summary>
        public CCodeFunctionInvokeExpression()
        {
            this.Parameters = new CCodeExpressionCollection();
        }

        /// <summary>Gets or sets the function name.</summary>
        public string Name { get; set; }

        /// <summary>Gets the parameters.</summary>
        public CCodeExpressionCollection Parameters { get; private set; }
    }

    /// <summary>The binary operators.</summary>
    public enum CCodeBinaryOperatorType
    {
        /// <summary>+</summary>
        Add,
        /// <summary>-</summary>
        Subtract,
        /// <summary>*</summary>
        Multiply,
        /// <summary>/</summary>
        Divide,
        /// <summary>== in preprocessor conditions</summary>
        EqualityCheck,
        /// <summary>==</summary>
        IsEqualTo,
        /// <summary>&gt;</summary>
        GreaterThan,
        /// <summary>&lt;</summary>
        LessThan
    }

    /// <summary>A binary operation.</summary>
    public class CCodeBinaryOperatorExpression : CCodeExpression
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeBinaryOperatorExpression"/> class.</summary>
        /// <param name="left">The left operand.</param>
        /// <param name="op">The operator.</param>
        /// <param name="right">The right operand.</param>
        public CCodeBinaryOperatorExpression(ICCodeExpression left, CCodeBinaryOperatorType op, ICCodeExpression right)
        {
            this.Left = left;
            this.Operator = op;
            this.Right = right;
        }

        /// <summary>Gets the left operand.</summary>
        public ICCodeExpression Left { get; private set; }

        /// <summary>Gets the operator.</summary>
        public CCodeBinaryOperatorType Operator { get; private set; }

        /// <summary>Gets the right operand.</summary>
        public ICCodeExpression Right { get; private set; }
    }

    /// <summary>The unary operators.</summary>
    public enum CCodeUnaryOperatorType
    {
        /// <summary>&amp;</summary>
        AddressOf,
        /// <summary>*</summary>
        Dereference,
        /// <summary>!</summary>
        Not
    }

    /// <summary>A unary operation.</summary>
    public class CCodeUnaryOperatorExpression : CCodeExpression
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeUnaryOperatorExpression"/> class.</summary>
        /// <param name="op">The operator.</param>
        /// <param name="expression">The operand.</param>
        public CCodeUnaryOperatorExpression(CCodeUnaryOperatorType op, ICCodeExpression expression)
        {
            this.Operator = op;
            this.Expression = expression;
        }

        /// <summary>Gets the operator.</summary>
        public CCodeUnaryOperatorType Operator { get; private set; }

        /// <summary>Gets the operand.</summary>
        public ICCodeExpression Expression { get; private set; }
    }

    /// <summary>A type cast.</summary>
    public class CCodeCastExpression : CCodeExpression
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeCastExpression"/> class.</summary>
        /// <param name="type">The type cast to.</param>
        /// <param name="expression">The expression cast.</param>
        public CCodeCastExpression(CCodeTypeReference type, ICCodeExpression expression)
        {
            this.Type = type;
            this.Expression = expression;
        }

        /// <summary>Gets the type cast to.</summary>
        public CCodeTypeReference Type { get; private set; }

        /// <summary>Gets the expression cast.</summary>
        public ICCodeExpression Expression { get; private set; }
    }

    #endregion

    #region Statements

    /// <summary>Base class of the statements, with statements written before and after it.</summary>
    public abstract class CCodeStatement : ICCodeSection
    {
        /// <inheritdoc />
        public ICCodeStatementCollection PreStatements { get; } = new CCodeStatementCollection();

        /// <inheritdoc />
        public ICCodeStatementCollection PostStatements { get; } = new CCodeStatementCollection();
    }

    /// <summary>A comment line.</summary>
    public class CCodeCommentStatement : CCodeStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeCommentStatement"/> class.</summary>
        /// <param name="comment">The comment.</param>
        public CCodeCommentStatement(string comment)
        {
            this.Comment = comment;
        }

        /// <summary>Gets the comment.</summary>
        public string Comment { get; private set; }
    }

    /// <summary>An empty line.</summary>
    public class CCodeEmptyStatement : CCodeStatement
    {
    }

    /// <summary>Lines written as they are.</summary>
    public class CCodeCustomStatement : CCodeStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeCustomStatement"/> class.</summary>
        /// <param name="lines">The lines.</param>
        public CCodeCustomStatement(string[] lines)
        {
            this.Lines = lines;
        }

        /// <summary>Gets the lines.</summary>
        public string[] Lines { get; private set; }
    }

    /// <summary>An <c>#include</c>.</summary>
    public class CCodeIncludeStatement : CCodeStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeIncludeStatement"/> class.</summary>
        /// <param name="includedFileName">The included file.</param>
        public CCodeIncludeStatement(string includedFileName)
        {
            this.IncludedFileName = includedFileName;
        }

        /// <summary>Gets the included file.</summary>
        public string IncludedFileName { get; private set; }
    }

    /// <summary>A <c>#define</c>; as an expression it stands for its name.</summary>
    public class CCodeDefineStatement : CCodeStatement, ICCodeExpression
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeDefineStatement"/> class.</summary>
        /// <param name="name">The name.</param>
        /// <param name="expression">The value.</param>
        public CCodeDefineStatement(string name, ICCodeExpression expression)
            : this(name, expression, null)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="CCodeDefineStatement"/> class.</summary>
        /// <param name="name">The name.</param>
        /// <param name="expression">The value.</param>
        /// <param name="comment">The comment.</param>
        public CCodeDefineStatement(string name, ICCodeExpression expression, string comment)
        {
            this.Name = name;
            this.Expression = expression;
            this.Comment = comment;
        }

        /// <summary>Gets the name.</summary>
        public string Name { get; private set; }

        /// <summary>Gets the value.</summary>
        public ICCodeExpression Expression { get; private set; }

        /// <inheritdoc />
        public string Comment { get; set; }
    }

    /// <summary>A group of <c>#define</c>s.</summary>
    public class CCodeMultiDefineStatement : CCodeStatement
    {
        /// <summary>Gets the defines.</summary>
        public IList<CCodeDefineStatement> Defines { get; } = new List<CCodeDefineStatement>();
    }

    /// <summary>The preprocessor directives.</summary>
    public enum CCodePreprocessorDirective
    {
        /// <summary>#if</summary>
        If,
        /// <summary>#ifdef</summary>
        IfDef,
        /// <summary>#endif</summary>
        EndIf
    }

    /// <summary>A single preprocessor directive line.</summary>
    public class CCodePreprocessorDirectiveStatement : CCodeStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodePreprocessorDirectiveStatement"/> class.</summary>
        /// <param name="directive">The directive.</param>
        public CCodePreprocessorDirectiveStatement(CCodePreprocessorDirective directive)
            : this(directive, null)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="CCodePreprocessorDirectiveStatement"/> class.</summary>
        /// <param name="directive">The directive.</param>
        /// <param name="expression">The condition.</param>
        public CCodePreprocessorDirectiveStatement(CCodePreprocessorDirective directive, ICCodeExpression expression)
        {
            this.Directive = directive;
            this.Expression = expression;
        }

        /// <summary>Gets the directive.</summary>
        public CCodePreprocessorDirective Directive { get; private set; }

        /// <summary>Gets the condition, or <c>null</c>.</summary>
        public ICCodeExpression Expression { get; private set; }

        /// <summary>Gets or sets a comment written after the directive.</summary>
        public string Comment { get; set; }
    }

    /// <summary>An <c>#if</c> / <c>#else</c> / <c>#endif</c> around statements.</summary>
    public class CCodePreprocessorIfStatement : CCodeStatement
    {
        /// <summary>Gets or sets the condition.</summary>
        public ICCodeExpression Condition { get; set; }

        /// <summary>Gets the statements kept when the condition holds.</summary>
        public ICCodeStatementCollection TrueStatements { get; } = new CCodeStatementCollection();

        /// <summary>Gets the statements kept otherwise.</summary>
        public ICCodeStatementCollection FalseStatements { get; } = new CCodeStatementCollection();
    }

    /// <summary>The declaration of a variable or parameter.</summary>
    public class CCodeVariableDeclarationStatement : CCodeStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeVariableDeclarationStatement"/> class.</summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        public CCodeVariableDeclarationStatement(CCodeTypeReference type, string name)
        {
            this.Type = type;
            this.Name = name;
            this.ArraySizes = new CCodeExpressionCollection();
        }

        /// <summary>Gets the type.</summary>
        public CCodeTypeReference Type { get; private set; }

        /// <summary>Gets the name.</summary>
        public string Name { get; private set; }

        /// <summary>Gets or sets a value indicating whether the variable is const.</summary>
        public bool IsConst { get; set; }

        /// <summary>Gets or sets a value indicating whether the variable is static.</summary>
        public bool IsStatic { get; set; }

        /// <summary>Gets the array sizes, one per dimension.</summary>
        public CCodeExpressionCollection ArraySizes { get; private set; }
    }

    /// <summary>The definition of a variable.</summary>
    public class CCodeVariableDefinitionStatement : CCodeStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeVariableDefinitionStatement"/> class.</summary>
        /// <param name="declaration">The declaration.</param>
        public CCodeVariableDefinitionStatement(CCodeVariableDeclarationStatement declaration)
        {
            this.Declaration = declaration;
        }

        /// <summary>Gets the declaration.</summary>
        public CCodeVariableDeclarationStatement Declaration { get; private set; }

        /// <summary>Gets or sets the initial value, or <c>null</c>.</summary>
        public ICCodeExpression InitExpression { get; set; }
    }

    /// <summary>The styles of function declarations.</summary>
    public enum CCodeFunctionStyle
    {
        /// <summary>An empty parameter list is written as <c>()</c>.</summary>
        Default,
        /// <summary>An empty parameter list is written as <c>(void)</c>.</summary>
        StrictAnsi
    }

    /// <summary>The declaration of a <c>void</c> function.</summary>
    public class CCodeFunctionDeclarationStatement : CCodeStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeFunctionDeclarationStatement"/> class.</summary>
        /// <param name="name">The function name.</param>
        public CCodeFunctionDeclarationStatement(string name)
        {
            this.Name = name;
        }

        /// <summary>Gets the function name.</summary>
        public string Name { get; private set; }

        /// <summary>Gets or sets the style.</summary>
        public CCodeFunctionStyle Style { get; set; }

        /// <summary>Gets the parameters.</summary>
        public IList<CCodeVariableDeclarationStatement> Parameters { get; } = new List<CCodeVariableDeclarationStatement>();
    }

    /// <summary>A block: local variable definitions and statements in braces.</summary>
    public class CCodeBlockStatement : CCodeStatement, ICCodeBlockStatementsSection
    {
        /// <summary>Gets the local variable definitions.</summary>
        public IList<CCodeVariableDefinitionStatement> Definitions { get; } = new List<CCodeVariableDefinitionStatement>();

        /// <summary>Gets the statements.</summary>
        public ICCodeStatementCollection Statements { get; } = new CCodeStatementCollection();

        /// <inheritdoc />
        public void Add(CCodeStatement statement)
        {
            this.Statements.Add(statement);
        }
    }

    /// <summary>The definition of a function: its declaration and its body.</summary>
    public class CCodeFunctionDefinitionStatement : CCodeBlockStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeFunctionDefinitionStatement"/> class.</summary>
        /// <param name="name">The function name.</param>
        public CCodeFunctionDefinitionStatement(string name)
        {
            this.Declaration = new CCodeFunctionDeclarationStatement(name);
        }

        /// <summary>Gets the declaration.</summary>
        public CCodeFunctionDeclarationStatement Declaration { get; private set; }

        /// <summary>Gets the parameters.</summary>
        public IList<CCodeVariableDeclarationStatement> Parameters
        {
            get { return this.Declaration.Parameters; }
        }
    }

    /// <summary>An <c>if</c> with its body and its <c>else if</c>s.</summary>
    public class CCodeIfStatement : CCodeBlockStatement
    {
        /// <summary>Gets or sets the condition.</summary>
        public ICCodeExpression Condition { get; set; }

        /// <summary>Gets the <c>else if</c>s.</summary>
        public IList<CCodeElseIfStatement> ElseIfStatements { get; } = new List<CCodeElseIfStatement>();
    }

    /// <summary>An <c>else if</c> of an <c>if</c>.</summary>
    public class CCodeElseIfStatement : CCodeBlockStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeElseIfStatement"/> class and appends it to its <c>if</c>.</summary>
        /// <param name="ifStatement">The <c>if</c>.</param>
        public CCodeElseIfStatement(CCodeIfStatement ifStatement)
        {
            ifStatement.ElseIfStatements.Add(this);
        }

        /// <summary>Gets or sets the condition.</summary>
        public ICCodeExpression Condition { get; set; }
    }

    /// <summary>A <c>for</c> loop.</summary>
    public class CCodeForStatement : CCodeBlockStatement
    {
        /// <summary>Gets or sets the initialisation.</summary>
        public CCodeStatement InitStatement { get; set; }

        /// <summary>Gets or sets the condition.</summary>
        public ICCodeExpression Condition { get; set; }

        /// <summary>Gets or sets the increment.</summary>
        public CCodeStatement IncrementStatement { get; set; }
    }

    /// <summary>The assignment operators.</summary>
    public enum CCodeAssignOperatorType
    {
        /// <summary>=</summary>
        Assign
    }

    /// <summary>An assignment.</summary>
    public class CCodeAssignStatement : CCodeStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeAssignStatement"/> class.</summary>
        /// <param name="left">The target.</param>
        /// <param name="op">The operator.</param>
        /// <param name="right">The value.</param>
        public CCodeAssignStatement(ICCodeExpression left, CCodeAssignOperatorType op, ICCodeExpression right)
        {
            this.Left = left;
            this.Operator = op;
            this.Right = right;
        }

        /// <summary>Gets the target.</summary>
        public ICCodeExpression Left { get; private set; }

        /// <summary>Gets the operator.</summary>
        public CCodeAssignOperatorType Operator { get; private set; }

        /// <summary>Gets the value.</summary>
        public ICCodeExpression Right { get; private set; }
    }

    /// <summary>The postfix operators.</summary>
    public enum CCodePostfixOperatorType
    {
        /// <summary>++</summary>
        Increment
    }

    /// <summary>A postfix operation.</summary>
    public class CCodePostfixStatement : CCodeStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodePostfixStatement"/> class.</summary>
        /// <param name="expression">The operand.</param>
        /// <param name="op">The operator.</param>
        public CCodePostfixStatement(ICCodeExpression expression, CCodePostfixOperatorType op)
        {
            this.Expression = expression;
            this.Operator = op;
        }

        /// <summary>Gets the operand.</summary>
        public ICCodeExpression Expression { get; private set; }

        /// <summary>Gets the operator.</summary>
        public CCodePostfixOperatorType Operator { get; private set; }
    }

    /// <summary>A function call statement.</summary>
    public class CCodeFunctionInvokeStatement : CCodeStatement
    {
        /// <summary>Initializes a new instance of the <see cref="CCodeFunctionInvokeStatement"/> class.</summary>
        /// <param name="functionCall">The call.</param>
        public CCodeFunctionInvokeStatement(CCodeFunctionInvokeExpression functionCall)
        {
            this.FunctionCall = functionCall;
        }

        /// <summary>Initializes a new instance of the <see cref="CCodeFunctionInvokeStatement"/> class.</summary>
        /// <param name="function">The function called.</param>
        public CCodeFunctionInvokeStatement(CCodeFunctionReferenceExpression function)
            : this(new CCodeFunctionInvokeExpression { Name = function.Name })
        {
        }

        /// <summary>Gets the call.</summary>
        public CCodeFunctionInvokeExpression FunctionCall { get; private set; }

        /// <summary>Gets the parameters.</summary>
        public CCodeExpressionCollection Parameters
        {
            get { return this.FunctionCall.Parameters; }
        }
    }

    #endregion
}
