using System.IO;
using JsonLib;
using XPFCore.Media;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
    /// <summary>
    /// Deletes a picture taken by TakeCmrPicture and its thumbnail, given its path; answers whether it was one.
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
            XPFImageFile picture = TakeCmrPictureHandler.GetPicture(path);
            bool deleted = TakeCmrPictureHandler.RemovePicture(path);
            if (deleted)
            {
                File.Delete(path);
                File.Delete(picture.ThumbnailPath);
            }
            return new JSONBoolean(deleted);
        }
    }
}
