namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities.CCodeDom
{
    using System.Globalization;
    using torneTec.Common.CCodeDom;
    using torneTec.Common.CCodeDom.CCodeMembers;

    /// <summary>
    /// Provides a lot of extension methods for all the objects of CCodeDOM
    /// </summary>
    public static class CCodeDomExtensions
    {
        #region Members

        /// <summary>
        /// Includes the true statement.
        /// </summary>
        /// <param name="preprocessorIfStatement">The preprocessor if statement.</param>
        /// <param name="statement">The statement.</param>
        /// <returns>
        /// Returns the preprocessor if statement ... on an including style
        /// </returns>
        public static CCodePreprocessorIfStatement IncludeTrueStatement(this CCodePreprocessorIfStatement preprocessorIfStatement, CCodeStatement statement)
        {
            // Returns the same node so further Include calls can be chained.
            preprocessorIfStatement.TrueStatements.Add(statement);
            return preprocessorIfStatement;
        }
        
        /// <summary>
        /// Includes the false statement.
        /// </summary>
        /// <param name="preprocessorIfStatement">The preprocessor if statement.</param>
        /// <param name="statement">The statement.</param>
        /// <returns>
        /// Returns the preprocessor if statement ... on an including style
        /// </returns>
        public static CCodePreprocessorIfStatement IncludeFalseStatement(this CCodePreprocessorIfStatement preprocessorIfStatement, CCodeStatement statement)
        {
            preprocessorIfStatement.FalseStatements.Add(statement);
            return preprocessorIfStatement;
        }

        /// <summary>
        /// Adds the comment to the end of function.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="comment">The comment.</param>
        /// <returns>Returns the function_definition_statement... on an including style</returns>
        public static CCodeFunctionDefinitionStatement AddComment(this CCodeFunctionDefinitionStatement block, string comment)
        {
            // Appended after the statements already present, so it ends the function only when
            // added last.
            block.Statements.Add(new CCodeCommentStatement(comment));
            return block;
        }

        /// <summary>
        /// Adds an else if statement
        /// </summary>
        /// <param name="ifStatement">The statement where the else if</param>
        /// <param name="condition">The condition of the else if</param>
        /// <returns>Returns an else if statement</returns>
        public static CCodeElseIfStatement AddElseIfStatement(this CCodeIfStatement ifStatement, ICCodeExpression condition)
        {
            // Nothing is added to any statement list here. The if statement is only handed to the
            // constructor, so any linking to it happens there.
            CCodeElseIfStatement elseifStatement = new CCodeElseIfStatement(ifStatement)
            {
                Condition = condition
            };

            return elseifStatement;
        }

        /// <summary>
        /// add an empty statement
        /// </summary>
        /// <param name="block">add empty statement to block</param>
        public static void AddEmptyStatement(this CCodeBlockStatement block)
        {
            block.Statements.Add(new CCodeEmptyStatement());
        }

        /// <summary>
        /// Adds an empty statement to the block
        /// </summary>
        /// <param name="block">The block.</param>
        public static void AddEmptyStatement(this CCodeFunctionDefinitionStatement block)
        {
            block.Statements.Add(new CCodeEmptyStatement());
        }

        /// <summary>
        /// Adds an for loop to the active statement block.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="init">The initialize.</param>
        /// <param name="condition">The condition.</param>
        /// <param name="increment">The increment.</param>
        /// <returns>Returns the for statement</returns>
        public static CCodeForStatement AddForLoop(this CCodeBlockStatement block, CCodeStatement init, ICCodeExpression condition, CCodeStatement increment)
        {
            // Added to the block and also returned, so the caller can fill in its body.
            CCodeForStatement forStatement = new CCodeForStatement
            {
                InitStatement = init,
                Condition = condition,
                IncrementStatement = increment
            };

            block.Statements.Add(forStatement);

            return forStatement;
        }

        /// <summary>
        /// Adds a function call with parameters to the active block
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="parameters">The parameters, which is passed to the function
        /// Can be set of <see cref="ICCodeExpression"/> or <see cref="string"/>
        /// </param>
        /// <returns>Returns the function call</returns>
        public static CCodeFunctionInvokeStatement AddFunctionCall(this CCodeBlockStatement block, string functionName, params object[] parameters)
        {
            // The parameter rules of CreateFunctionCall apply here: expressions are kept, strings
            // pass through, other values are converted.
            var functionCallExpression = CreateFunctionCall(functionName, parameters);

            var functionCallStatement = new CCodeFunctionInvokeStatement(functionCallExpression);

            block.Statements.Add(functionCallStatement);

            return functionCallStatement;
        }
        
        /// <summary>
        /// Adds a function call with parameters to the active block
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="parameters">The parameters, which is passed to the function</param>
        /// <returns>Returns the function call</returns>
        public static CCodeFunctionInvokeStatement AddFunctionCall(this CCodeFunctionDefinitionStatement block, string functionName, params object[] parameters)
        {
            // Same as the block overload, but the call goes into the function's own statement
            // list.
            var functionCallExpression = CreateFunctionCall(functionName, parameters);

            var functionCallStatement = new CCodeFunctionInvokeStatement(functionCallExpression);

            block.Statements.Add(functionCallStatement);

            return functionCallStatement;
        }

        /// <summary>
        /// Adds an if statement
        /// </summary>
        /// <param name="block">The statement where the if</param>
        /// <param name="condition">The condition of the if</param>
        /// <returns>Returns an if statement</returns>
        public static CCodeIfStatement AddIfStatement(this CCodeBlockStatement block, ICCodeExpression condition)
        {
            CCodeIfStatement ifStatement = new CCodeIfStatement
            {
                Condition = condition
            };

            block.Statements.Add(ifStatement);
            return ifStatement;
        }

        /// <summary>
        /// Adds an if statement
        /// </summary>
        /// <param name="block">The statements where the if</param>
        /// <param name="condition">The condition of the if</param>
        /// <returns>Returns an if statement</returns>
        public static CCodeIfStatement AddIfStatement(this ICCodeBlockStatementsSection block, ICCodeExpression condition)
        {
            CCodeIfStatement ifStatement = new CCodeIfStatement
            {
                Condition = condition
            };

            // This overload adds directly to the section rather than to a Statements list.
            block.Add(ifStatement);
            return ifStatement;
        }

        /// <summary>
        /// Adds a variable to the given block
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="typeReference">The type reference.</param>
        /// <returns>Returns the expression of the created variable</returns>
        public static CCodeVariableReferenceExpression AddVariable(this CCodeBlockStatement block, string variableName, CCodeTypeReference typeReference)
        {
            // Stored in the block's Definitions list, apart from its Statements. The returned
            // reference wraps the definition, which is what SetInitValue writes to.
            CCodeVariableDeclarationStatement declaration = new CCodeVariableDeclarationStatement(typeReference, variableName);
            CCodeVariableDefinitionStatement definition = new CCodeVariableDefinitionStatement(declaration);
            block.Definitions.Add(definition);
            return new CCodeVariableReferenceExpression(definition);
        }

        /// <summary>
        /// Adds a variable to the given block
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="typeReference">The type reference.</param>
        /// <returns>Returns the expression of the created variable</returns>
        public static CCodeVariableReferenceExpression AddVariable(this CCodeSourceFile block, string variableName, CCodeTypeReference typeReference)
        {
            // Same as the block overload, but stored among the file's VariableDefinitions.
            CCodeVariableDeclarationStatement declaration = new CCodeVariableDeclarationStatement(typeReference, variableName);
            CCodeVariableDefinitionStatement definition = new CCodeVariableDefinitionStatement(declaration);
            block.VariableDefinitions.Add(definition);
            return new CCodeVariableReferenceExpression(definition);
        }

        /// <summary>
        /// Adds a variable to the given block
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="typeReference">The type reference.</param>
        /// <returns>Returns the expression of the created variable</returns>
        public static CCodeVariableReferenceExpression AddVariable(this CCodeHeaderFile block, string variableName, CCodeTypeReference typeReference)
        {
            // A header gets only the declaration and no definition is created, so the returned
            // reference wraps the declaration alone.
            CCodeVariableDeclarationStatement declaration = new CCodeVariableDeclarationStatement(typeReference, variableName);
            block.VariableDeclarations.Add(declaration);
            return new CCodeVariableReferenceExpression(declaration);
        }

        /// <summary>
        /// Inserts the function call.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="index">The index.</param>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Returns the function call</returns>
        public static CCodeFunctionInvokeStatement InsertFunctionCall(this CCodeBlockStatement block, int index, string functionName, params object[] parameters)
        {
            var functionCallExpression = CreateFunctionCall(functionName, parameters);

            var functionCallStatement = new CCodeFunctionInvokeStatement(functionCallExpression);

            // index counts the existing statements: 0 puts the call first, Statements.Count puts
            // it last.
            block.Statements.Insert(index, functionCallStatement);

            return functionCallStatement;
        }

        /// <summary>
        /// Surround the current statement with if def statements
        /// </summary>
        /// <param name="statement">Where to surround</param>
        /// <param name="definedPreprocessorStatement">ifdef <paramref name="definedPreprocessorStatement"/></param>
        /// <returns>Returns the input statement</returns>
        public static CCodeStatement SurroundWithIfDefStatement(this CCodeStatement statement, string definedPreprocessorStatement)
        {
            return statement.SurroundWithIfDefStatement(ObjectExtensions.ToCodeExpression(definedPreprocessorStatement));
        }

        /// <summary>
        /// Surround the current statement with if def statements
        /// </summary>
        /// <param name="statement">Where to surround</param>
        /// <param name="definedPreprocessorStatement">ifdef <paramref name="definedPreprocessorStatement"/></param>
        /// <returns>Returns the input statement</returns>
        public static CCodeStatement SurroundWithIfDefStatement(this CCodeStatement statement, ICCodeExpression definedPreprocessorStatement)
        {
            var ifDef = new CCodePreprocessorDirectiveStatement(CCodePreprocessorDirective.IfDef,
                definedPreprocessorStatement);
            // Inserted at the front so the new #ifdef encloses any directives already there, while
            // its #endif is appended last. Wrapping with A and then B gives #ifdef B, #ifdef A,
            // statement, #endif, #endif.
            statement.PreStatements.Insert(0, ifDef);
            var ifEnd = new CCodePreprocessorDirectiveStatement(CCodePreprocessorDirective.EndIf);
            // Only a primitive expression puts its value into the directive's comment; any other
            // expression leaves Comment unset.
            if (definedPreprocessorStatement is CCodePrimitiveExpression)
                ifDef.Comment = ((CCodePrimitiveExpression)definedPreprocessorStatement).Value.ToString();
            statement.PostStatements.Add(ifEnd);
            return statement;
        }

        /// <summary>
        /// Surround the current statement with if statement statements
        /// </summary>
        /// <param name="statement">Where to surround</param>
        /// <param name="preprocessorControlStatement">if <paramref name="preprocessorControlStatement"/></param>
        /// <returns>Returns the input statement</returns>
        public static CCodeStatement SurroundWithIfStatement(this CCodeStatement statement, ICCodeExpression preprocessorControlStatement)
        {
            var ifDef = new CCodePreprocessorDirectiveStatement(CCodePreprocessorDirective.If,
                preprocessorControlStatement);
            // Same ordering as the #ifdef variant: front insert and tail append keep repeated
            // wraps properly nested.
            statement.PreStatements.Insert(0, ifDef);
            var ifEnd = new CCodePreprocessorDirectiveStatement(CCodePreprocessorDirective.EndIf);
            if (preprocessorControlStatement is CCodePrimitiveExpression)
                ifDef.Comment = ((CCodePrimitiveExpression)preprocessorControlStatement).Value.ToString();
            statement.PostStatements.Add(ifEnd);
            return statement;
        }

        /// <summary>
        /// Surround the current statement with extern c statements
        /// </summary>
        /// <param name="statement">Where to surround</param>
        /// <returns>Returns the input statement</returns>
        public static CCodeStatement SurroundWithExternCExpression(this CCodeStatement statement)
        {
            // The start marker goes first and the stop marker last, so both enclose whatever
            // PreStatements and PostStatements already hold.
            statement.PreStatements.Insert(0, CCodeDomUtilities.ExternCStartExpression);
            statement.PostStatements.Add(CCodeDomUtilities.ExternCStopExpression);
            return statement;
        }

        /// <summary>
        /// Surround the current statements with extern c statements
        /// </summary>
        /// <param name="statements">Where to surround</param>
        /// <returns>Returns the input statements</returns>
        public static ICCodeStatementCollection SurroundWithExternCExpression(this ICCodeStatementCollection statements)
        {
            // The markers go into the collection itself, around its present items. An item
            // appended after this call lands outside the block, so call this once the collection
            // is complete.
            statements.Insert(0, CCodeDomUtilities.ExternCStartExpression);
            statements.Add(CCodeDomUtilities.ExternCStopExpression);
            return statements;
        }

        /// <summary>
        /// Surround the current statements with extern c statements
        /// </summary>
        /// <param name="statements">Where to surround</param>
        /// <returns>Returns the input statements</returns>
        public static ICCodeSection SurroundWithExternCExpression(this ICCodeSection statements)
        {
            // Uses the section's pre and post lists, the same way as the statement overload.
            statements.PreStatements.Insert(0, CCodeDomUtilities.ExternCStartExpression);
            statements.PostStatements.Add(CCodeDomUtilities.ExternCStopExpression);
            return statements;
        }

        /// <summary>
        /// Wrap the statement within an #if block
        /// </summary>
        /// <param name="statement">Where to wrap</param>
        /// <param name="serviceName">Name of the service that is checked for preprocessor directive</param>
        /// <returns>#if (service enabled) statement #endif</returns>
        public static CCodePreprocessorIfStatement EnableIfServiceEnabled(this CCodeStatement statement, string serviceName)
        {
            // Builds a new node that holds the statement. The statement stays wherever it already
            // was, so the caller must put the returned node in its place.
            var preprocessorIfStatement = new CCodePreprocessorIfStatement();
            preprocessorIfStatement.Condition = CCodeDomUtilities.IfServiceEnabledOrDisabled(serviceName, true);
            preprocessorIfStatement.TrueStatements.Add(statement);
            return preprocessorIfStatement;
        }

        /// <summary>
        /// Wrap the statement within an #if block
        /// </summary>
        /// <param name="statement">Where to wrap</param>
        /// <param name="serviceName">Name of the service that is checked for preprocessor directive</param>
        /// <returns>#if (service disabled) statement #endif</returns>
        public static CCodePreprocessorIfStatement EnableIfServiceDisabled(this CCodeStatement statement, string serviceName)
        {
            // Same as the enabled variant, but passes false to get the disabled form of the check.
            var preprocessorIfStatement = new CCodePreprocessorIfStatement();
            preprocessorIfStatement.Condition = CCodeDomUtilities.IfServiceEnabledOrDisabled(serviceName, false);
            preprocessorIfStatement.TrueStatements.Add(statement);
            return preprocessorIfStatement;
        }

        /// <summary>
        /// Adds a multi define <see cref="CCodeMultiDefineStatement.Defines"/> statement for "\#define XYZ value"
        /// </summary>
        /// <param name="codeFile">The code file where the multi define will be added</param>
        /// <param name="comment">The comment that will be added infront of the define</param>
        /// <returns>The added statement</returns>
        public static CCodeMultiDefineStatement AddMultiDefine(this CCodeFile codeFile, string comment = "")
        {
            var multiDefine = new CCodeMultiDefineStatement();
            // Leads with an empty statement; the comment follows only when it holds non-blank
            // text.
            multiDefine.PreStatements.Add(new CCodeEmptyStatement());
            if (!string.IsNullOrWhiteSpace(comment))
            {
                multiDefine.PreStatements.Add(new CCodeCommentStatement(comment));
            }

            codeFile.Defines.Add(multiDefine);
            return multiDefine;
        }

        /// <summary>
        /// Adds a define statement for "\#define defineName defineValue"
        /// </summary>
        /// <param name="multiDefine">The multi define where the single define will be added</param>
        /// <param name="defineName">Name of the define</param>
        /// <param name="defineValue">The define value</param>
        /// <returns>The added statement</returns>
        public static CCodeDefineStatement AddDefine(this CCodeMultiDefineStatement multiDefine, string defineName, object defineValue)
        {
            // Invariant culture keeps the text independent of the machine locale, e.g. 1.5 stays
            // "1.5" and never becomes "1,5". A null value gives an empty string.
            var value = System.Convert.ToString(defineValue, CultureInfo.InvariantCulture);
            // Wrapped as a variable reference rather than a primitive, so the converted text is
            // used as written.
            var define = new CCodeDefineStatement(defineName, new CCodeVariableReferenceExpression(value));
            multiDefine.Defines.Add(define);
            return define;
        }

        /// <summary>
        /// Adds a define statement for "\#define defineName defineValue"
        /// </summary>
        /// <param name="codeFile">The code file where the define will be added</param>
        /// <param name="defineName">Name of the define.</param>
        /// <param name="defineValue">The define value.</param>
        /// <param name="comment">An optional comment in front of the define</param>
        /// <returns>The added statement</returns>
        public static CCodeDefineStatement AddDefine(this CCodeFile codeFile, string defineName, object defineValue, string comment = "")
        {
            // Same conversion as the multi define overload: invariant culture, and null becomes an
            // empty string.
            var value = System.Convert.ToString(defineValue, CultureInfo.InvariantCulture);
            var define = new CCodeDefineStatement(defineName, new CCodeVariableReferenceExpression(value));
            // Every define is preceded by its own empty statement. The comment is added only when
            // it has non-blank text, so the default empty comment adds nothing.
            codeFile.Defines.Add(new CCodeEmptyStatement());
            if (!string.IsNullOrWhiteSpace(comment))
            {
                codeFile.Defines.Add(new CCodeCommentStatement(comment));
            }

            codeFile.Defines.Add(define);
            return define;
        }
        
        /// <summary>
        /// Adds a new function to the source part of the file (with body)
        /// </summary>
        /// <param name="codeSourceFile">The source file where the function will be added</param>
        /// <param name="functionName">Name of the functions</param>
        /// <returns>The added function</returns>
        public static CCodeFunctionDefinitionStatement AddFunction(this CCodeSourceFile codeSourceFile, string functionName)
        {
            var function = new CCodeFunctionDefinitionStatement(functionName);
            // Only source definitions get StrictAnsi. Header declarations from the overload below
            // keep whatever style their constructor sets.
            function.Declaration.Style = CCodeFunctionStyle.StrictAnsi;
            codeSourceFile.FunctionDefinitions.Add(function);
            return function;
        }

        /// <summary>
        /// Adds a new function to the header part of the file (without body)
        /// </summary>
        /// <param name="codeSourceFile">The header source file where the function will be added</param>
        /// <param name="functionName">Name of the functions</param>
        /// <returns>The added function</returns>
        public static CCodeFunctionDeclarationStatement AddFunction(this CCodeHeaderFile codeSourceFile, string functionName)
        {
            var function = new CCodeFunctionDeclarationStatement(functionName);
            codeSourceFile.FunctionDeclarations.Add(function);
            return function;
        }

        /// <summary>
        /// Adds a parameter to a function (with body)
        /// </summary>
        /// <param name="function">The function where the parameter will be added</param>
        /// <param name="parameterType">Type of the parameter</param>
        /// <param name="parameterName">Name of the parameter</param>
        /// <returns>The parameter, which itself can be a variable (values for initialization missing)</returns>
        public static CCodeVariableDeclarationStatement AddParameter(this CCodeFunctionDefinitionStatement function, string parameterType, string parameterName)
        {
            var parameter = new CCodeVariableDeclarationStatement(new CCodeTypeReference(parameterType), parameterName);
            function.Parameters.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// Adds a parameter to a function (without body)
        /// </summary>
        /// <param name="function">The function where the parameter will be added</param>
        /// <param name="parameterType">Type of the parameter</param>
        /// <param name="parameterName">Name of the parameter</param>
        /// <returns>The parameter, which itself can be a variable (values for initialization missing)</returns>
        public static CCodeVariableDeclarationStatement AddParameter(this CCodeFunctionDeclarationStatement function, string parameterType, string parameterName)
        {
            var parameter = new CCodeVariableDeclarationStatement(new CCodeTypeReference(parameterType), parameterName);
            function.Parameters.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeBinaryOperatorType.Add"/>
        /// </summary>
        /// <param name="left">The left part</param>
        /// <param name="right">The right part</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>a + b</c>
        /// a = variable reference, b = variable reference
        /// </example>
        public static ICCodeExpression Add(this ICCodeExpression left, ICCodeExpression right)
        {
            // Builds only the expression; nothing is added to any block.
            return new CCodeBinaryOperatorExpression(left, CCodeBinaryOperatorType.Add, right);
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeBinaryOperatorType.Add"/>
        /// </summary>
        /// <param name="left">The left part</param>
        /// <param name="right">The right part</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>a + 2</c>
        /// a = variable reference, 2 = primitive expression
        /// </example>
        public static ICCodeExpression Add(this ICCodeExpression left, object right)
        {
            // Overloads are chosen by static type. An expression held in an object variable comes
            // here and is wrapped as a primitive instead of going to the overload above.
            return new CCodeBinaryOperatorExpression(left, CCodeBinaryOperatorType.Add, new CCodePrimitiveExpression(right));
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeBinaryOperatorType.Subtract"/>
        /// </summary>
        /// <param name="left">The left part</param>
        /// <param name="right">The right part</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>a - 2</c>
        /// a = variable reference, 2 = primitive expression
        /// </example>
        public static ICCodeExpression Subtract(this ICCodeExpression left, object right)
        {
            return new CCodeBinaryOperatorExpression(left, CCodeBinaryOperatorType.Subtract, new CCodePrimitiveExpression(right));
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeUnaryOperatorType.AddressOf"/>
        /// </summary>
        /// <param name="expression">The expression</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>&amp;a</c>
        /// </example>
        public static ICCodeExpression AddressOf(this ICCodeExpression expression)
        {
            return new CCodeUnaryOperatorExpression(CCodeUnaryOperatorType.AddressOf, expression);
        }

        /// <summary>
        /// Adds an statement <see cref="CCodeAssignStatement"/> for an expression <see cref="CCodeAssignOperatorType.Assign"/>
        /// </summary>
        /// <param name="lhs">The left part. Normally a variable</param>
        /// <param name="rhs">The right part. Normally a value</param>
        /// <returns>The statement</returns>
        /// <example>
        /// <c>a = b</c>
        /// a = variable reference, b = variable reference
        /// </example>
        public static CCodeAssignStatement Assign(this ICCodeExpression lhs, ICCodeExpression rhs)
        {
            return new CCodeAssignStatement(lhs, CCodeAssignOperatorType.Assign, rhs);
        }

        /// <summary>
        /// Adds an statement <see cref="CCodeAssignStatement"/> for an expression <see cref="CCodeAssignOperatorType.Assign"/>
        /// </summary>
        /// <param name="lhs">The left part. Normally a variable</param>
        /// <param name="rhs">The right part. Normally a value</param>
        /// <returns>The statement</returns>
        /// <example>
        /// <c>a = 2</c>
        /// a = variable reference, 2 = primitive expression
        /// </example>
        public static CCodeAssignStatement Assign(this ICCodeExpression lhs, object rhs)
        {
            // Same rule as the object overload of Add: rhs is always wrapped as a primitive, even
            // when it is an expression typed as object.
            return new CCodeAssignStatement(lhs, CCodeAssignOperatorType.Assign, new CCodePrimitiveExpression(rhs));
        }

        /// <summary>
        /// Adds an cast statement
        /// </summary>
        /// <param name="expression">The expression which will be casted</param>
        /// <param name="typeReference">The type reference where the expression will be casted to</param>
        /// <returns>The statement</returns>
        /// <example>
        /// <c>(long*) a</c>
        /// a = expression, long* = CCodeTypeReference
        /// </example>
        public static ICCodeExpression CastTo(this ICCodeExpression expression, CCodeTypeReference typeReference)
        {
            // The cast node takes the type first and the operand second, the reverse of this
            // method's arguments.
            return new CCodeCastExpression(typeReference, expression);
        }

        /// <summary>
        /// Adds an cast statement
        /// </summary>
        /// <param name="expression">The expression which will be casted</param>
        /// <param name="typeReference">The type reference where the expression will be casted to</param>
        /// <returns>The statement</returns>
        /// <example>
        /// <c>(long) a</c>
        /// a = expression, long = type name
        /// </example>
        public static ICCodeExpression CastTo(this ICCodeExpression expression, string typeReference)
        {
            return new CCodeCastExpression(new CCodeTypeReference(typeReference), expression);
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeUnaryOperatorType.Dereference"/>
        /// </summary>
        /// <param name="expression">The expression</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>*a</c>
        /// </example>
        public static ICCodeExpression Dereference(this ICCodeExpression expression)
        {
            return new CCodeUnaryOperatorExpression(CCodeUnaryOperatorType.Dereference, expression);
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeBinaryOperatorType.IsEqualTo"/>
        /// </summary>
        /// <param name="left">The left part</param>
        /// <param name="right">The right part</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>a == b</c>
        /// a = variable reference, b = variable reference
        /// </example>
        public static ICCodeExpression EqualTo(this ICCodeExpression left, ICCodeExpression right)
        {
            return new CCodeBinaryOperatorExpression(left, CCodeBinaryOperatorType.IsEqualTo, right);
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeBinaryOperatorType.IsEqualTo"/>
        /// </summary>
        /// <param name="left">The left part</param>
        /// <param name="right">The right part</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>a == 2</c>
        /// a = variable reference, 2 = primitive expression
        /// </example>
        public static ICCodeExpression EqualTo(this ICCodeExpression left, object right)
        {
            return new CCodeBinaryOperatorExpression(left, CCodeBinaryOperatorType.IsEqualTo, new CCodePrimitiveExpression(right));
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeBinaryOperatorType.GreaterThan"/>
        /// </summary>
        /// <param name="left">The left part</param>
        /// <param name="right">The right part</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>a &gt; b</c>
        /// a = variable reference, b = variable reference
        /// </example>
        public static ICCodeExpression GreaterThan(this ICCodeExpression left, ICCodeExpression right)
        {
            return new CCodeBinaryOperatorExpression(left, CCodeBinaryOperatorType.GreaterThan, right);
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeBinaryOperatorType.GreaterThan"/>
        /// </summary>
        /// <param name="left">The left part</param>
        /// <param name="right">The right part</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>a &gt; 2</c>
        /// a = variable reference, 2 = primitive expression
        /// </example>
        public static ICCodeExpression GreaterThan(this ICCodeExpression left, object right)
        {
            return new CCodeBinaryOperatorExpression(left, CCodeBinaryOperatorType.GreaterThan, new CCodePrimitiveExpression(right));
        }

        /// <summary>
        /// Adds an statement <see cref="CCodePostfixOperatorType.Increment"/>
        /// </summary>
        /// <param name="lhs">the expression on which the increment operator will be executed</param>
        /// <returns>The statement</returns>
        /// <example>
        /// <c>a++</c>
        /// a = variable reference
        /// </example>
        public static CCodePostfixStatement Increment(this ICCodeExpression lhs)
        {
            return new CCodePostfixStatement(lhs, CCodePostfixOperatorType.Increment);
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeBinaryOperatorType.LessThan"/>
        /// </summary>
        /// <param name="left">The left part</param>
        /// <param name="right">The right part</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>a &lt; b</c>
        /// a = variable reference, b = variable reference
        /// </example>
        public static ICCodeExpression LessThan(this ICCodeExpression left, ICCodeExpression right)
        {
            return new CCodeBinaryOperatorExpression(left, CCodeBinaryOperatorType.LessThan, right);
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeBinaryOperatorType.LessThan"/>
        /// </summary>
        /// <param name="left">The left part</param>
        /// <param name="right">The right part</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>a &lt; 2</c>
        /// a = variable reference, 2 = primitive expression
        /// </example>
        public static ICCodeExpression LessThan(this ICCodeExpression left, object right)
        {
            return new CCodeBinaryOperatorExpression(left, CCodeBinaryOperatorType.LessThan, new CCodePrimitiveExpression(right));
        }
        
        /// <summary>
        /// Adds an expression <see cref="CCodeBinaryOperatorType.Multiply"/>
        /// </summary>
        /// <param name="left">The left part</param>
        /// <param name="right">The right part</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>a * 2</c>
        /// a = variable reference, 2 = primitive expression
        /// </example>
        public static ICCodeExpression Multiply(this ICCodeExpression left, object right)
        {
            return new CCodeBinaryOperatorExpression(left, CCodeBinaryOperatorType.Multiply, new CCodePrimitiveExpression(right));
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeBinaryOperatorType.Divide"/>
        /// </summary>
        /// <param name="left">The left part</param>
        /// <param name="right">The right part</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>a / 2</c>
        /// a = variable reference, 2 = primitive expression
        /// </example>
        public static ICCodeExpression Divide(this ICCodeExpression left, object right)
        {
            return new CCodeBinaryOperatorExpression(left, CCodeBinaryOperatorType.Divide, new CCodePrimitiveExpression(right));
        }

        /// <summary>
        /// Adds an expression <see cref="CCodeUnaryOperatorType.Not"/>
        /// </summary>
        /// <param name="lhs">The expression</param>
        /// <returns>The expression</returns>
        /// <example>
        /// <c>!a</c>
        /// </example>
        public static ICCodeExpression Not(this ICCodeExpression lhs)
        {
            return new CCodeUnaryOperatorExpression(CCodeUnaryOperatorType.Not, lhs);
        }
        
        /// <summary>
        /// Adds the <see cref="CCodeVariableDefinitionStatement"/> and 
        /// <see cref="CCodeVariableDeclarationStatement"/> as a static variable
        /// </summary>
        /// <param name="reference">The reference which become static</param>
        /// <returns>The same reference as given in the function</returns>
        public static CCodeVariableReferenceExpression MakeStatic(this CCodeVariableReferenceExpression reference)
        {
            // Returns the same reference so calls can be chained, e.g.
            // AddVariable(...).MakeStatic().MakeConst().
            reference.Declaration.IsStatic = true;
            return reference;
        }

        /// <summary>
        /// Adds the <see cref="CCodeVariableDefinitionStatement"/> and 
        /// <see cref="CCodeVariableDeclarationStatement"/> as a const variable
        /// </summary>
        /// <param name="reference">The reference which become const</param>
        /// <returns>The same reference as given in the function</returns>
        public static CCodeVariableReferenceExpression MakeConst(this CCodeVariableReferenceExpression reference)
        {
            reference.Declaration.IsConst = true;
            return reference;
        }

        /// <summary>
        /// Adds the <see cref="CCodeVariableDefinitionStatement"/> and 
        /// <see cref="CCodeVariableDeclarationStatement"/> as an array of <paramref name="arraySize"/>
        /// </summary>
        /// <param name="reference">The reference which become the array</param>
        /// <param name="arraySize">Size of the array.</param>
        /// <returns>The same reference as given in the function</returns>
        public static CCodeVariableReferenceExpression MakeArray(this CCodeVariableReferenceExpression reference, int arraySize)
        {
            // Each call adds one more size, so MakeArray(3).MakeArray(4) leaves two sizes, 3 and
            // 4, in that order.
            reference.Declaration.ArraySizes.Add(arraySize);
            return reference;
        }

        /// <summary>
        /// Sets the init value for <see cref="CCodeVariableDefinitionStatement.InitExpression"/>
        /// </summary>
        /// <param name="reference">The reference where the value will be set</param>
        /// <param name="initValue">The initialize value.</param>
        /// <returns>The same reference as given in the function</returns>
        public static CCodeVariableReferenceExpression SetInitValue(this CCodeVariableReferenceExpression reference, object initValue)
        {
            // Writes through Definition. The header AddVariable builds its reference from a
            // declaration only, so use this on block or source file variables.
            reference.Definition.InitExpression = new CCodePrimitiveExpression(initValue);
            return reference;
        }

        /// <summary>
        /// Creates a variable with the given name
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <returns>An instance of <see cref="CCodeVariableReferenceExpression"/></returns>
        public static CCodeVariableReferenceExpression CreateVariable(string variableName)
        {
            // Refers to the name only and creates no declaration or definition, unlike
            // AddVariable.
            return new CCodeVariableReferenceExpression(variableName);
        }

        /// <summary>
        /// Create a function call
        /// </summary>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="parameters">The parameters, which is passed to the function
        /// Can be set of <see cref="ICCodeExpression"/> or <see cref="string"/>
        /// </param>
        /// <returns>The function call expression</returns>
        public static CCodeFunctionInvokeExpression CreateFunctionCall(string functionName, params object[] parameters)
        {
            var functionCallExpression = new CCodeFunctionInvokeExpression()
            {
                Name = functionName
            };

            // A lone null argument binds as the parameters array itself, and this loop then
            // throws. Calling with no arguments gives an empty array and a call without
            // parameters.
            foreach (var parameter in parameters)
            {
                // Expressions are checked first and kept as they are.
                if (parameter is ICCodeExpression)
                {
                    functionCallExpression.Parameters.Add(parameter as ICCodeExpression);
                }
                else if (parameter is string)
                {
                    // Strings go in unchanged, e.g. "sizeof(x)" is passed exactly as written.
                    functionCallExpression.Parameters.Add(parameter as string);
                }
                else
                {
                    // Any other value, numbers included, is converted with invariant culture, e.g.
                    // 2.5 gives "2.5" on every machine. A null element becomes an empty string.
                    functionCallExpression.Parameters.Add(System.Convert.ToString(parameter, CultureInfo.InvariantCulture));
                }
            }

            return functionCallExpression;
        }

        /// <summary>
        /// Creates the if statement.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <returns>Returns an if statement</returns>
        public static CCodeIfStatement CreateIfStatement(ICCodeExpression condition)
        {
            // Not added anywhere; unlike AddIfStatement, the caller has to place it.
            CCodeIfStatement ifStatement = new CCodeIfStatement
            {
                Condition = condition
            };
            return ifStatement;
        }
        #endregion
    }
}
