using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicates that an internal error has occured while generating code.
    /// </summary>
    public class InternalCodeGenerationErrorMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of the <see cref="InternalCodeGenerationErrorMessage"/> class.
        /// </summary>
        public InternalCodeGenerationErrorMessage()
            : base(Severity.Error)
        {
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            // This is the only message here that adds no parameter, so it carries nothing about
            // the failure beyond its code.
            this.MessageCode = 10;
            this.DialogFormat = DialogFormat.MsgFormatSource_warn_support;
        }
    }

}
