/*
 * Shared wrapper over the platform camera. TakePicture tags the image of a successful picture with
 * the requested scope before passing the result on, while ShowPicture and IsAvailable pass
 * straight through.
 */
using System;
using XPFCore;
using XPFCore.Media;

namespace ServiceLib.Utils
{
    public class CameraService
    {
        /// <summary>
        /// Internal with a private constructor, so ServiceManager.Camera is how code outside this
        /// library reaches it.
        /// </summary>
        internal static readonly CameraService Instance = new CameraService();

        private CameraService()
        {
        }

        #region public methods

        public bool IsAvailable
        {
            get { return Platform.Instance.Camera.IsAvailable; }
        }

        public void TakePicture(XPFImageFile.ScopeEnum scope, Action<XPFCameraResult> onDone)
        {
            // With no callback the camera is not opened at all.
            if ( onDone != null)
            {
                Platform.Instance.Camera.TakePicture(
                    (picture)=> {
                        // Scope is set only on OK results; any other result reaches onDone
                        // unchanged.
                        if ( picture.Result == XPFCameraResult.CamResult.OK )
                                picture.Image.Scope = scope;
                            onDone(picture); 
                        } );
            }
        }

        public void ShowPicture(string path)
        {
            Platform.Instance.Camera.ShowPicture(path);
        }

        #endregion 
    }
}
