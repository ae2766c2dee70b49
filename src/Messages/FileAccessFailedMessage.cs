using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicates that a basic software database file could not be accessed or is corrupted.
    /// </summary>
    public class FileAccessFailedMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of the the <see cref="FileAccessFailedMessage"/> class.
        /// </summary>
        /// <param name="fileName">The name of a file that cannot be accessed or is corrupted.</param>
        public FileAccessFailedMessage(IOffSimParameterListItem fileName) : base(Severity.Error)
        {
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            // Together with the module name and numbers above, this code identifies the message;
            // the other messages in this library use different codes.
            this.MessageCode = 4;
            this.DialogFormat = DialogFormat.MsgFormatSource_warn_support;
            // The file item is the only parameter, and it is passed as the list item rather than
            // as a string.
            this.AddParameter(fileName);
        }
    }
}
