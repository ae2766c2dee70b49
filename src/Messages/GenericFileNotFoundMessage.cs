using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicates that a basic software module resource file could not be found.
    /// </summary>
    public class GenericFileNotFoundMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of the <see cref="GenericFileNotFoundMessage"/> class.
        /// </summary>
        /// <param name="filePath">The absolute file path which could not be found.</param>
        public GenericFileNotFoundMessage(string filePath) : base(Severity.Error)
        {
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            // Code 11 tells this apart from the file access message (code 4), which shares the
            // same module numbers and dialog format.
            this.MessageCode = 11;
            this.DialogFormat = DialogFormat.MsgFormatSource_warn_support;
            // The path is the only parameter and is added unchanged.
            this.AddParameter(filePath);
        }
    }
}
