using System.IO;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
    /// <summary>
    /// Deletes a picture taken by TakeCmrPicture, given its path; answers whether it was one.
    /// </summary>
    class DeletePictureHandler : SyncClientCodeHandler
    {
        public override string Action
        {
            get { return "DeletePicture"; }
        }

        protected override IJSONConvertible HandleClientCodeCall(XmlObject argument)
        {
            string path = argument.AsString;
            bool deleted = TakeCmrPictureHandler.RemovePicture(path);
            if (deleted)
            {
                File.Delete(path);
            }
            return new JSONBoolean(deleted);
        }
    }
}
