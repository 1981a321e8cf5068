using System;
using System.Collections.Generic;
using JsonLib;
using ServiceLib;
using XPFCore.Media;

namespace CrossPlatformModule.Utils.JsApi.Internal.ClientCodeHandlers
{
    /// <summary>
    /// Takes a picture of the CMR (a document picture) and answers its path, or null when the
    /// picture is cancelled. DeletePicture and ShowPicture act only on the pictures taken here.
    /// </summary>
    class TakeCmrPictureHandler : AbstractClientCodeHandler
    {
        private static readonly Dictionary<string, XPFImageFile> _pictures = new Dictionary<string, XPFImageFile>();

        public override string Action
        {
            get { return "TakeCmrPicture"; }
        }

        public override void HandleClientCodeCall(XmlObject argument, Action<IJSONConvertible> callback)
        {
            ServiceManager.Camera.TakePicture(XPFImageFile.ScopeEnum.DOCUMENT, delegate (XPFCameraResult result)
            {
                if (result.Result != XPFCameraResult.CamResult.OK)
                {
                    callback(null);
                    return;
                }
                lock (_pictures)
                {
                    _pictures[result.Image.AbsolutePath] = result.Image;
                }
                JSONObject o = new JSONObject();
                o.Set("Path", result.Image.AbsolutePath);
                o.Set("FileName", result.Image.FileName);
                callback(o);
            });
        }

        /// <summary>
        /// The picture taken here with this path, or null.
        /// </summary>
        internal static XPFImageFile GetPicture(string path)
        {
            lock (_pictures)
            {
                XPFImageFile image;
                return _pictures.TryGetValue(path, out image) ? image : null;
            }
        }

        internal static bool RemovePicture(string path)
        {
            lock (_pictures)
            {
                return _pictures.Remove(path);
            }
        }
    }
}
