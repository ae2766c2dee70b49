using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicates that a referenced definition file was not found.
    /// </summary>
    public class ArDefinitionFileNotFoundMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of the <see cref="ArDefinitionFileNotFoundMessage"/> class.
        /// </summary>
        /// <param name="fileName">The file that could not be found.</param>
        public ArDefinitionFileNotFoundMessage(string fileName) : base(Severity.Error)
        {
            // Shared constants place this message under the same module as the other messages
            // here; only MessageCode 2 and the parameter set it apart.
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            this.MessageCode = 2;
            this.DialogFormat = DialogFormat.MsgFormatSource_warn_support;
            // The file name is the only parameter.
            this.AddParameter(fileName);
        }
    }
}
