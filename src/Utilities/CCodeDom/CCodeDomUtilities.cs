using torneTec.Common.CCodeDom;
using torneTec.Common.CCodeDom.CCodeMembers;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities.CCodeDom
{
    /// <summary>
    /// Utility for writing C-Code using <see cref="CCodeDomExtensions"/>
    /// </summary>
    public static class CCodeDomUtilities
    {
        #region constants

        /// <summary>
        /// Refers to the <see cref="CCodeDef.OsimMsglevelError"/> definition
        /// </summary>
        public const string OsimMsglevelError = "OSIM_ERROR_MSG";

        /// <summary>
        /// Refers to the <see cref="CCodeDef.OsimMsglevelWarning"/> definition
        /// </summary>
        public const string OsimMsglevelWarning = "OSIM_WARNING_MSG";

        /// <summary>
        /// Refers to the <see cref="CCodeDef.OsimMsglevelInfo"/> definition"
        /// </summary>
        public const string OsimMsglevelInfo = "OSIM_INFO_MSG";

        /// <summary>
        /// Used to build the "#ifdef" and "#endif" lines around the extern "C" block, so the block
        /// is emitted only when compiled as C++.
        /// </summary>
        internal const string CplusplusDefine = "__cplusplus";

        /// <summary>
        /// Extern "C" string.
        /// </summary>
        internal const string ExternCStartExpressionValue = "extern \"C\" {";

        /// <summary>
        /// Should be } to stop extern "C".
        /// </summary>
        internal const string ExternCStopExpressionValue = "}";

        /// <summary>
        /// Refers to OSIM_MESSAGE_SERVICE define.
        /// </summary>
        private const string OsimMessageServiceDefine = "OSIM_MESSAGE_SERVICE";

        /// <summary>
        /// Refers to OSIM_DEBUG define.
        /// </summary>
        private const string OsimDebugMessageServiceDefine = "OSIM_DEBUG";

        /// <summary>
        /// Value of an enabled OSIM switch.
        /// </summary>
        private const string OsimOnOffExpressionValueOn = "OSIM_ENABLED";

        /// <summary>
        /// Value of a disabled OSIM switch.
        /// </summary>
        private const string OsimOnOffExpressionValueOff = "OSIM_DISABLED";

        /// <summary>
        /// Value of an enabled switch.
        /// </summary>
        public const string StdOnOffExpressionValueOn = "STD_ON";

        /// <summary>
        /// Value of a disabled switch.
        /// </summary>
        public const string StdOnOffExpressionValueOff = "STD_OFF";

        /// <summary>
        /// Suffix for _AVAILABLE services.
        /// </summary>
        public const string ServiceAvailableSuffix = "_AVAILABLE";

        /// <summary>
        /// Refers to the Osim_ShowMessage() function.
        /// </summary>
        private const string OsimShowMessageFunctionName = "Osim_ShowMessage";

        /// <summary>
        /// Refers to the Osim_LogFileMessage() function.
        /// </summary>
        private const string OsimLogFileMessageFunctionName = "Osim_LogFileMessage";

        /// <summary>
        /// Refers to the #ifdef __cplusplus statement.
        /// </summary>
        private const string IfDefCplusplusStatment = "#ifdef " + CplusplusDefine;

        /// <summary>
        /// Refers to the #endif __cplusplus */ statement.
        /// </summary>
        private const string EndIfDefCplusplusStatment = "#endif " + "/* " + CplusplusDefine + " */ ";

        #endregion constants

        #region public methods

        #region IfServiceEnabledOrDisabled

        #region Overloaded IfServiceEnabledOrDisabled

        /// <summary>
        /// Create a condition expression "if A_XYZ_AVAILABLE == ON/OFF".
        /// </summary>
        /// <param name="serviceName">input serviceName.</param>
        /// <param name="onOrOff"> True - to compare with AVAILABLE == STD_ON. 
        /// False - to compare with AVAILABLE == STD_OFF.</param>        
        /// <returns>the create "condition expression" as <see cref="ICCodeExpression"/></returns>
        public static ICCodeExpression IfServiceEnabledOrDisabled(string serviceName, bool onOrOff)
        {
            // The service name is compared exactly as passed, with no upper-casing or suffix
            // added, so callers must pass the full define name, e.g. "SAB_AVAILABLE", to match
            // what EnableService and DisableService emit.
            var compareValue = onOrOff ? StdOnOffExpressionValueOn : StdOnOffExpressionValueOff;
            return new CCodeBinaryOperatorExpression(
                    serviceName.ToCodeExpression(),
                    CCodeBinaryOperatorType.EqualityCheck,
                    compareValue.ToCodeExpression());
        }

        #endregion Overloaded IfServiceEnabledOrDisabled

        #endregion IfServiceEnabledOrDisabled

        #region CreateOsimShowMessageStatement

        #region Overloaded CreateOsimShowMessageStatement

        #region Msglevel

        /// <summary>
        /// Create a "if OSIM_MESSAGE_SERVICE: ... Osim_ShowMessage" statement.
        /// </summary>
        /// <param name="errorMessage">Error or Info message.</param>
        /// <param name="message">The message string.</param>
        /// <returns>The created 'Osim_ShowMessage' expression as statement.</returns>
        public static CCodeStatement CreateOsimShowMessageStatement(
            bool errorMessage,
            string message)
        {
            // This overload can only produce the error or info level; the warning level needs the
            // string overload. It passes false to ToCharPointer, unlike the log-file overloads,
            // which use its default.
            return CreateOsimShowMessageStatement(
                errorMessage ? OsimMsglevelError : OsimMsglevelInfo,
                message.ToCharPointer(false));
        }
        #endregion Msglevel

        #endregion Overloaded CreateOsimShowMessageStatement

        #endregion CreateOsimShowMessageStatement

        #region definition enabling / disabling services

        /// <summary>
        /// Toggles a service according to given parameters.
        /// </summary>
        /// <param name="serviceName">Name of service - e.g. Osim, Sab, or synthesized div. service 'SaveAndRestore'.</param>
        /// <param name="enableService">'true' - to enable Service. 'false' - to disable Service.</param>
        /// <returns>The created define statement.</returns>
        public static CCodeDefineStatement EnableOrDisableService(string serviceName, bool enableService)
        {
            // Both branches apply the same upper-casing and "_AVAILABLE" suffix rule; only the
            // STD_ON or STD_OFF value and the comment differ.
            return enableService ? EnableService(serviceName) : DisableService(serviceName);
        }

        /// <summary>
        /// Creates a #define statement for a service to be enabled.
        /// </summary>
        /// <param name="serviceName">The name of the service which should be enabled.</param>
        /// <returns>The created define statement.</returns>
        public static CCodeDefineStatement EnableService(string serviceName)
        {
            // The invariant culture keeps the define name independent of the machine's culture, so
            // letters such as "i" always map to ASCII "I".
            var defineName = serviceName.ToUpperInvariant();
            // Because the name was upper-cased first, a suffix typed in any case is recognised and
            // never appended twice, e.g. "Sab" and "sab_available" both give "SAB_AVAILABLE".
            if (!defineName.EndsWith(ServiceAvailableSuffix))
            {
                defineName += ServiceAvailableSuffix;
            }

            // The define comment keeps the caller's spelling, e.g. "Enable Sab", while the define
            // itself is "SAB_AVAILABLE".
            return new CCodeDefineStatement(defineName, StdOnOffExpressionValueOn.ToCodeExpression(), "Enable " + serviceName);
        }

        /// <summary>
        /// Creates a #define statement for a service to be disabled.
        /// </summary>
        /// <param name="serviceName">The name of the service which should be disabled.</param>
        /// <returns>The created define statement.</returns>
        public static CCodeDefineStatement DisableService(string serviceName)
        {
            // Same naming rule as EnableService, so enabling and disabling the same service always
            // produce the same define name.
            var defineName = serviceName.ToUpperInvariant();
            if (!defineName.EndsWith(ServiceAvailableSuffix))
            {
                defineName += ServiceAvailableSuffix;
            }

            // The comment text uses the service name as passed, not the upper-cased define name.
            return new CCodeDefineStatement(defineName, StdOnOffExpressionValueOff.ToCodeExpression(), "Disable " + serviceName);
        }
        
        #endregion definition enabling / disabling services

        #region CreateOsimShowMessageStatement
        /// <summary>
        /// Create a "if OSIM_MESSAGE_SERVICE: ... Osim_ShowMessage" statement.
        /// </summary>
        /// <param name="messageLevel">Message level specifier.</param>
        /// <param name="messageText">Message text.</param>
        /// <param name="messageParameters">Additional parameters for messages.</param>
        /// <returns>The generated 'Osim_ShowMessage' statement surrounded by a specific "if OSIM_MESSAGE_SERVICE"</returns>
        public static CCodePreprocessorIfStatement CreateOsimShowMessageStatement(
            string messageLevel,
            ICCodeExpression messageText,
            params ICCodeExpression[] messageParameters)
        {
            // The function is referenced by name only; its declaration must be visible in the
            // generated C file.
            var showMessageFunction = new CCodeFunctionReferenceExpression(OsimShowMessageFunctionName);

            // The message level is emitted as a primitive expression before the text, so the level
            // string must be one of the Osim message level names.
            var functionCallStatement = new CCodeFunctionInvokeStatement(showMessageFunction)
            {
                Parameters =
                {
                    new CCodePrimitiveExpression(messageLevel),
                    messageText
                }
            };

            // A params array is empty when no extras are given, but a caller can still pass null
            // explicitly; both cases add no arguments.
            if ((messageParameters != null) && (messageParameters.Length > 0))
            {
                // Extra arguments are appended after the message text in the order given, so they
                // must line up with the placeholders in the format string.
                foreach (var messageParameter in messageParameters)
                {
                    functionCallStatement.Parameters.Add(messageParameter);
                }
            }

            // The call is returned inside a preprocessor if statement keyed on
            // OSIM_MESSAGE_SERVICE rather than as a bare statement.
            return functionCallStatement.EnableIfServiceEnabled(OsimMessageServiceDefine);
        }
        #endregion CreateOsimShowMessageStatement

        #region CreateOsimLogFileMessageStatement

        #region Overloaded CreateOsimLogFileMessageStatement
        /// <summary>
        /// Create an "Osim_LogMessage" statement surrounded by a specific "if OSIM_DEBUG" condition.
        /// </summary>
        /// <param name="moduleNumber">The unique module ID.</param>
        /// <param name="serviceNumber">The unique (module context specific) service function number</param>
        /// <param name="message">The log-message format-string.</param>
        /// <returns>The 'Osim_LogMessage' statement surrounded by debug condition</returns>
        public static CCodePreprocessorIfStatement CreateOsimLogFileMessageStatement(
            ushort moduleNumber,
            short serviceNumber,
            string message)
        {
            // The numeric module ID becomes a literal expression; the string overloads below use a
            // define name instead. All overloads end in the expression-based overload that builds
            // the call.
            return CreateOsimLogFileMessageStatement(
                moduleNumber.ToCodeExpression(),
                serviceNumber,
                message.ToCharPointer());
        }

        /// <summary>
        /// Create an "Osim_LogMessage" statement surrounded by a specific "if OSIM_DEBUG" condition.
        /// </summary>
        /// <param name="moduleNumber">The unique module ID.</param>
        /// <param name="serviceNumber">The unique (module context specific) service function number</param>
        /// <param name="messageText">The log-message format-string.</param>
        /// <param name="messageParameters">The additional expressions to be formatted within the message string</param>
        /// <returns>The 'Osim_LogMessage' statement surrounded by debug condition</returns>
        public static CCodePreprocessorIfStatement CreateOsimLogFileMessageStatement(
            ushort moduleNumber,
            short serviceNumber,
            ICCodeExpression messageText,
            params ICCodeExpression[] messageParameters)
        {
            // Forwards the params array unchanged, so a null array reaches the final overload as
            // null.
            return CreateOsimLogFileMessageStatement(
                moduleNumber.ToCodeExpression(),
                serviceNumber,
                messageText,
                messageParameters);
        }

        /// <summary>
        /// Create an "Osim_LogMessage" statement surrounded by a specific "if OSIM_DEBUG" condition.
        /// </summary>
        /// <param name="defineName">The name of the module ID definition.</param>
        /// <param name="serviceNumber">The unique (module context specific) service function number</param>
        /// <param name="message">The log-message format-string.</param>
        /// <returns>The 'Osim_LogMessage' statement surrounded by debug condition</returns>
        public static CCodePreprocessorIfStatement CreateOsimLogFileMessageStatement(
            string defineName,
            short serviceNumber,
            string message)
        {
            // The define name is emitted as an identifier, so the module ID is resolved by the C
            // preprocessor, not fixed at generation time.
            return CreateOsimLogFileMessageStatement(
                defineName.ToCodeExpression(),
                serviceNumber,
                message.ToCharPointer());
        }

        /// <summary>
        /// Create an "Osim_LogMessage" statement surrounded by a specific "if OSIM_DEBUG" condition.
        /// </summary>
        /// <param name="defineName">The name of the module ID definition.</param>
        /// <param name="serviceNumber">The unique (module context specific) service function number</param>
        /// <param name="messageText">The log-message format-string.</param>
        /// <param name="messageParameters">The additional expressions to be formatted within the message string</param>
        /// <returns>The 'Osim_LogMessage' statement surrounded by debug condition</returns>
        public static CCodePreprocessorIfStatement CreateOsimLogFileMessageStatement(
            string defineName,
            short serviceNumber,
            ICCodeExpression messageText,
            params ICCodeExpression[] messageParameters)
        {
            // Forwards the params array unchanged to the expression-based overload.
            return CreateOsimLogFileMessageStatement(
                defineName.ToCodeExpression(),
                serviceNumber,
                messageText,
                messageParameters);
        }

        /// <summary>
        /// Create an "Osim_LogMessage" statement surrounded by a specific "if OSIM_DEBUG" condition.
        /// </summary>
        /// <param name="moduleIdentifier">The expression used for module ID the log-message is spit out.</param>
        /// <param name="serviceNumber">The unique (module context specific) service function number</param>
        /// <param name="message">The log-message format-string.</param>
        /// <returns>The 'Osim_LogMessage' statement surrounded by debug condition</returns>
        public static CCodePreprocessorIfStatement CreateOsimLogFileMessageStatement(
            ICCodeExpression moduleIdentifier,
            short serviceNumber,
            string message)
        {
            // The string message is converted to a char pointer here and no extra parameters are
            // passed, so the format string should contain no placeholders.
            return CreateOsimLogFileMessageStatement(
                moduleIdentifier,
                serviceNumber,
                message.ToCharPointer());
        }

        /// <summary>
        /// Create an "Osim_LogMessage" statement surrounded by a specific "if OSIM_DEBUG" condition.
        /// </summary>
        /// <param name="moduleIdentifier">The expression used for module ID the log-message is spit out.</param>
        /// <param name="serviceNumber">The unique (module context specific) service function number</param>
        /// <param name="messageText">The log-message format-string.</param>
        /// <param name="messageParameters">The additional expressions to be formatted within the message string</param>
        /// <returns>The 'Osim_LogMessage' statement surrounded by debug condition</returns>
        public static CCodePreprocessorIfStatement CreateOsimLogFileMessageStatement(
            ICCodeExpression moduleIdentifier,
            short serviceNumber,
            ICCodeExpression messageText,
            params ICCodeExpression[] messageParameters)
        {
            // The function is referenced by name only; its declaration must be visible in the
            // generated C file.
            var functionReference = new CCodeFunctionReferenceExpression(OsimLogFileMessageFunctionName);

            // Argument order of the generated call is module identifier, service number, message
            // text, then any extra parameters.
            var functionCallStatement = new CCodeFunctionInvokeStatement(functionReference)
            {
                Parameters =
                {
                    moduleIdentifier,
                    serviceNumber.ToCodeExpression(),
                    messageText
                }
            };

            // A null or empty params array adds nothing, so only module, service number and text
            // are passed.
            if ((messageParameters != null) && (messageParameters.Length > 0))
            {
                foreach (var messageParameter in messageParameters)
                {
                    functionCallStatement.Parameters.Add(messageParameter);
                }
            }

            // Log-file calls are guarded by OSIM_DEBUG, not by OSIM_MESSAGE_SERVICE as
            // Osim_ShowMessage is, so the two kinds of output are switched independently.
            return functionCallStatement.EnableIfServiceEnabled(OsimDebugMessageServiceDefine);
        }
        #endregion Overloaded CreateOsimLogFileMessageStatement
        #endregion CreateOsimLogFileMessageStatement

        #endregion public methods

        #region extern "C" INCLUDE GUARDS

        /// <summary>
        /// The to start extern "C" {
        /// </summary>
        public static readonly CCodeCustomStatement ExternCStartExpression =
            new CCodeCustomStatement(new[]
                    {
                        IfDefCplusplusStatment,
                        ExternCStartExpressionValue,
                        EndIfDefCplusplusStatment
                    });

        /// <summary>
        /// The to stop } // extern "C".
        /// </summary>
        public static readonly CCodeCustomStatement ExternCStopExpression =
            new CCodeCustomStatement(new[]
                    {
                        IfDefCplusplusStatment,
                        ExternCStopExpressionValue,
                        EndIfDefCplusplusStatment
                    });

        #endregion extern "C" INCLUDE GUARDS
    }
}
