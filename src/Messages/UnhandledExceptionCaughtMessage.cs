using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicates that an unexpected exception has occured.
    /// </summary>
    public class UnhandledExceptionCaughtMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of the <see cref="UnhandledExceptionCaughtMessage"/> class.
        /// </summary>
        public UnhandledExceptionCaughtMessage(string exceptionRepresentation) : base(Severity.Notice)
        {
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            // This is the only message here with notice severity, and one of two using the occur
            // dialog format.
            this.MessageCode = 9;
            this.DialogFormat = DialogFormat.MsgFormatSource_occur;
            // The exception arrives as text, and the caller's representation is passed on
            // unchanged.
            this.AddParameter(exceptionRepresentation);
        }
    }
}
