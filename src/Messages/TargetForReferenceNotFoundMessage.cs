using torneTec.Veos.Common.Libraries.BuilderCore.Messages;
using torneTec.Veos.Common.Libraries.VeosTypes;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Messages
{
    /// <summary>
    /// Message indicates that the target of a given reference could not be found.
    /// </summary>
    public class TargetForReferenceNotFoundMessage : RawBuilderMessage
    {
        /// <summary>
        /// Constructor initializes a new instance of the <see cref="TargetForReferenceNotFoundMessage"/> class.
        /// </summary>
        /// <param name="reference">The reference for which no target could be found.</param>
        /// <param name="containerName">The container that holds the reference.</param>
        /// <param name="moduleName">The module which the reference was deifned in.</param>
        public TargetForReferenceNotFoundMessage(string reference, string containerName, string moduleName)
            : base(Severity.Error)
        {
            this.ModuleName = Constants.ModuleName;
            this.MainModuleNumber = Constants.MainModuleNumber;
            this.SubModuleNumber = Constants.SubModuleNumber;
            // The lookup table submits code 7 when a reference resolves to no target.
            this.MessageCode = 7;
            this.DialogFormat = DialogFormat.MsgFormatSource_warn_support;
            // Order is reference, referencing container, module.
            // WrongReferenceTypeInContainerMessage puts the module first instead, so the two
            // orders must not be mixed up.
            this.AddParameter(reference);
            this.AddParameter(containerName);
            this.AddParameter(moduleName);
        }
    }
}
