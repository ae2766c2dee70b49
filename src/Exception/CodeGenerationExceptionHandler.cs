/*
 * Reports an exception that escaped code generation to the builder as messages.
 */
using System;
using torneTec.Veos.Common.Libraries.BuilderCore;
using torneTec.Veos.Common.Libraries.BuilderTypes.Output;
using torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Exception
{
    public static class CodeGenerationExceptionHandler
    {
        public static void ManageUnhandledException(System.Exception unhandledException)
        {
            // The full exception text from ToString is submitted only when the display detail
            // level is at most VerbosityMedium; the generic internal error message below is
            // submitted in every case.
            if (BuilderCore.BuilderCore.Default.Preferences.CodeGenerationLogging.DisplayDetailLevel <= VerbosityLevel.VerbosityMedium)
            {
                new UnhandledExceptionCaughtMessage(unhandledException.ToString()).Submit();
            }

            new InternalCodeGenerationErrorMessage().Submit();
        }
    }
}
