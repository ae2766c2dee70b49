// Stand-in for the C code DOM (torneTec.Common.CCodeDom), which cannot be had: the formatter that writes a C file of the
// DOM as plain C text, computed from its nodes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using torneTec.Common.CCodeDom.CCodeMembers;

namespace torneTec.Common.CCodeDom.CCodeFormatters
{
    /// <summary>
    /// Writes a C file as plain C: header comment, include guard of headers, includes, defines, declarations and definitions.
    /// </summary>
    public class CCodeDirectFormatter : ICCodeFormatter
    {
        private const string Indentation = "    ";

        private readonly StringBuilder text = new StringBuilder();
        private int depth;

        /// <inheritdoc />
        public bool SkipEmptySections { get; set; }

        /// <inheritdoc />
        public string Format(CCodeFile file)
        {
            this.text.Clear();
            this.depth = 0;
            this.WriteHeaderComment(file);

            string guard = new string((file.Name + "_H").ToUpperInvariant().Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
            CCodeHeaderFile header = file as CCodeHeaderFile;
            CCodeSourceFile source = file as CCodeSourceFile;
            if (header != null)
            {
                this.Line("#ifndef " + guard);
                this.Line("#define " + guard);
                this.Line(string.Empty);
            }

            this.WriteSection("Includes", file.Includes);
            this.WriteSection("Defines", file.Defines);
            if (header != null)
            {
                this.WriteSection("Variable declarations", header.VariableDeclarations);
                this.WriteSection("Function declarations", header.FunctionDeclarations);
                this.Line("#endif /* " + guard + " */");
            }

            if (source != null)
            {
                this.WriteSection("Variable definitions", source.VariableDefinitions);
                this.WriteSection("Function definitions", source.FunctionDefinitions);
            }

            return this.text.ToString();
        }

        private void WriteHeaderComment(CCodeFile file)
        {
            this.Line("/*" + new string('*', 78));
            this.Line(" * File:        " + file.FileName);
            foreach (var entry in new[] { Tuple.Create("Generator:   ", file.FileHeaderComment.Generator), Tuple.Create("Description: ", file.FileHeaderComment.Description), Tuple.Create(string.Empty, file.FileHeaderComment.Copyright) })
            {
                foreach (string line in (entry.Item2 ?? string.Empty).Split('\n').Where(line => line.Trim().Length > 0))
                {
                    this.Line(" * " + entry.Item1 + line.TrimEnd());
                }
            }

            this.Line(" " + new string('*', 78) + "*/");
            this.Line(string.Empty);
        }

        private void WriteSection<TStatement>(string title, ICollection<TStatement> statements)
            where TStatement : CCodeStatement
        {
            if (this.SkipEmptySections && statements.Count == 0)
            {
                return;
            }

            ICCodeSection section = (ICCodeSection)statements;
            this.Line("/* " + title + " */");
            this.WriteStatements(section.PreStatements);
            this.WriteStatements(statements);
            this.WriteStatements(section.PostStatements);
            this.Line(string.Empty);
        }

        private void WriteStatements(IEnumerable<CCodeStatement> statements)
        {
            foreach (CCodeStatement statement in statements)
            {
                this.WriteStatement(statement);
            }
        }

        private void WriteStatement(CCodeStatement statement)
        {
            this.WriteStatements(statement.PreStatements);
            switch (statement)
            {
                case CCodeEmptyStatement _:
                    this.Line(string.Empty);
                    break;
                case CCodeCommentStatement comment:
                    this.Line("/* " + comment.Comment + " */");
                    break;
                case CCodeCustomStatement custom:
                    Array.ForEach(custom.Lines, this.Line);
                    break;
                case CCodeIncludeStatement include:
                    this.Line("#include \"" + include.IncludedFileName + "\"");
                    break;
                case CCodeDefineStatement define:
                    this.Line("#define " + define.Name + " " + this.Expression(define.Expression) + Comment(define.Comment));
                    break;
                case CCodeMultiDefineStatement multiDefine:
                    this.WriteStatements(multiDefine.Defines);
                    break;
                case CCodePreprocessorDirectiveStatement directive:
                    this.Line(Directive(directive.Directive) + (directive.Expression == null ? string.Empty : " " + this.Expression(directive.Expression)) + Comment(directive.Comment));
                    break;
                case CCodePreprocessorIfStatement preprocessorIf:
                    this.Line("#if " + this.Expression(preprocessorIf.Condition));
                    this.WriteStatements(preprocessorIf.TrueStatements);
                    if (preprocessorIf.FalseStatements.Count > 0)
                    {
                        this.Line("#else");
                        this.WriteStatements(preprocessorIf.FalseStatements);
                    }

                    this.Line("#endif");
                    break;
                case CCodeVariableDeclarationStatement declaration:
                    this.Line((declaration.IsStatic ? "static " : "extern ") + this.Declaration(declaration) + ";");
                    break;
                case CCodeFunctionDeclarationStatement function:
                    this.Line(this.Signature(function) + ";");
                    break;
                case CCodeFunctionDefinitionStatement function:
                    this.Line(this.Signature(function.Declaration));
                    this.WriteBlock(function);
                    break;
                case CCodeIfStatement ifStatement:
                    this.Line("if (" + this.Expression(ifStatement.Condition) + ")");
                    this.WriteBlock(ifStatement);
                    foreach (CCodeElseIfStatement elseIf in ifStatement.ElseIfStatements)
                    {
                        this.Line("else if (" + this.Expression(elseIf.Condition) + ")");
                        this.WriteBlock(elseIf);
                    }

                    break;
                case CCodeForStatement forStatement:
                    this.Line("for (" + this.Simple(forStatement.InitStatement) + "; " + this.Expression(forStatement.Condition) + "; " + this.Simple(forStatement.IncrementStatement) + ")");
                    this.WriteBlock(forStatement);
                    break;
                case CCodeBlockStatement block:
                    this.WriteBlock(block);
                    break;
                default:
                    this.Line(this.Simple(statement) + ";");
                    break;
            }

            this.WriteStatements(statement.PostStatements);
        }

        private void WriteBlock(CCodeBlockStatement block)
        {
            this.Line("{");
            this.depth++;
            this.WriteStatements(block.Definitions);
            this.WriteStatements(block.Statements);
            this.depth--;
            this.Line("}");
        }

        private string Simple(CCodeStatement statement)
        {
            switch (statement)
            {
                case CCodeAssignStatement assign:
                    return this.Expression(assign.Left) + " = " + this.Expression(assign.Right);
                case CCodePostfixStatement postfix:
                    return this.Operand(postfix.Expression) + "++";
                case CCodeFunctionInvokeStatement invoke:
                    return this.Expression(invoke.FunctionCall);
                case CCodeVariableDefinitionStatement definition:
                    return (definition.Declaration.IsStatic ? "static " : string.Empty) + this.Declaration(definition.Declaration)
                        + (definition.InitExpression == null ? string.Empty : " = " + this.Expression(definition.InitExpression));
                default:
                    throw new NotSupportedException("The statement " + statement.GetType().Name + " cannot be formatted.");
            }
        }

        private string Signature(CCodeFunctionDeclarationStatement function)
        {
            string parameters = string.Join(", ", function.Parameters.Select(this.Declaration));
            if (parameters.Length == 0 && function.Style == CCodeFunctionStyle.StrictAnsi)
            {
                parameters = "void";
            }

            return "void " + function.Name + "(" + parameters + ")";
        }

        private string Declaration(CCodeVariableDeclarationStatement declaration)
        {
            string type = declaration.Type.TypeName;
            return (declaration.IsConst ? "const " : string.Empty) + type + (type.EndsWith("*") ? string.Empty : " ") + declaration.Name
                + string.Concat(declaration.ArraySizes.Select(size => "[" + this.Expression(size) + "]"));
        }

        private string Expression(ICCodeExpression expression)
        {
            return this.ExpressionText(expression) + (expression is CCodeDefineStatement ? string.Empty : Comment(expression.Comment));
        }

        private string Operand(ICCodeExpression expression)
        {
            string result = this.Expression(expression);
            return expression is CCodeBinaryOperatorExpression ? "(" + result + ")" : result;
        }

        private string ExpressionText(ICCodeExpression expression)
        {
            switch (expression)
            {
                case CCodeDefineStatement define:
                    return define.Name;
                case CCodePrimitiveExpression primitive:
                    string value = Convert.ToString(primitive.Value, CultureInfo.InvariantCulture);
                    return primitive.Type == null ? value : "(" + primitive.Type.TypeName + ")" + value;
                case CCodeVariableReferenceExpression variable:
                    return variable.Name;
                case CCodeFunctionReferenceExpression function:
                    return function.Name;
                case CCodeFunctionInvokeExpression invoke:
                    return invoke.Name + "(" + string.Join(", ", invoke.Parameters.Select(this.Expression)) + ")";
                case CCodeBinaryOperatorExpression binary:
                    return this.Operand(binary.Left) + " " + BinaryOperator(binary.Operator) + " " + this.Operand(binary.Right);
                case CCodeUnaryOperatorExpression unary:
                    return (unary.Operator == CCodeUnaryOperatorType.AddressOf ? "&" : unary.Operator == CCodeUnaryOperatorType.Dereference ? "*" : "!") + this.Operand(unary.Expression);
                case CCodeCastExpression cast:
                    return "(" + cast.Type.TypeName + ")" + this.Operand(cast.Expression);
                default:
                    throw new NotSupportedException("The expression " + expression.GetType().Name + " cannot be formatted.");
            }
        }

        private static string BinaryOperator(CCodeBinaryOperatorType op)
        {
            switch (op)
            {
                case CCodeBinaryOperatorType.Add:
                    return "+";
                case CCodeBinaryOperatorType.Subtract:
                    return "-";
                case CCodeBinaryOperatorType.Multiply:
                    return "*";
                case CCodeBinaryOperatorType.Divide:
                    return "/";
                case CCodeBinaryOperatorType.GreaterThan:
                    return ">";
                case CCodeBinaryOperatorType.LessThan:
                    return "<";
                default:
                    return "==";
            }
        }

        private static string Directive(CCodePreprocessorDirective directive)
        {
            return directive == CCodePreprocessorDirective.If ? "#if" : directive == CCodePreprocessorDirective.IfDef ? "#ifdef" : "#endif";
        }

        private static string Comment(string comment)
        {
            return string.IsNullOrWhiteSpace(comment) ? string.Empty : " /* " + comment + " */";
        }

        private void Line(string line)
        {
            this.text.Append(line.Length == 0 ? string.Empty : string.Concat(Enumerable.Repeat(Indentation, this.depth)) + line).Append('\n');
        }
    }
}
