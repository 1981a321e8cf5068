using JsonLib;
using ServiceLib;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
    /// <summary>
    /// Shows a picture taken by TakeCmrPicture, given its path; answers whether it was one.
    /// </summary>
    class ShowPictureHandler : SyncClientCodeHandler
    {
        public override string Action
        {
            get { return "ShowPicture"; }
        }

        protected override IJSONConvertible HandleClientCodeCall(XmlObject argument)
        {
            string path = argument.AsString;
            bool found = TakeCmrPictureHandler.GetPicture(path) != null;
            if (found)
            {
                ServiceManager.Camera.ShowPicture(path);
            }
            return new JSONBoolean(found);
        }
    }
}
