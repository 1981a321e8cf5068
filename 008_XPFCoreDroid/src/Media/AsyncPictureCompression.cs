/*
 * Processes a captured photo off the UI thread. It decodes the file, rotates it upright from its
 * EXIF orientation tag, writes a 45x45 thumbnail beside it and keeps JPEG bytes at the configured
 * quality. OnPostExecute then gives the callback an OK result with those bytes and the thumbnail
 * path, or a CANCEL result when processing failed. PictureHandlingOptions supplies the quality and
 * scaling factor.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using XPFCore.Media;
using XPFCore.Services;

namespace XPFCore.Droid.Media
{
    public class AsyncPictureCompression : AsyncTask
    {
        private Java.IO.File _image;
        /// <summary>
        /// Set only when background processing succeeds; a null value here is how OnPostExecute
        /// learns of a failure.
        /// </summary>
        private byte[] _imageBytes;
        private Action<XPFCameraResult> _onFinish;
        private PictureHandlingOptions _options;
        /// <summary>
        /// The thumbnail path is the image's canonical path plus this suffix, e.g. ".../pic.jpg"
        /// gives ".../pic.jpg_tb".
        /// </summary>
        private const string THUMBNAIL_EXTENSION = "_tb";
        internal AsyncPictureCompression(Java.IO.File image, Action<XPFCameraResult> onFinish, PictureHandlingOptions opts = null)
        {
            _image = image;
            _onFinish = onFinish;
            // Without options, quality is 75 and scaling factor 1, which decodes at full size.
            _options = opts == null ? new PictureHandlingOptions(75, 1, false) : opts;
        }
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            try
            {
                // Orientation is read from the file because the decoded bitmap carries no EXIF
                // data.
                ExifInterface exif = new ExifInterface(_image.AbsolutePath);

                using (Android.Graphics.Bitmap origin = DroidCamera.DecodeSampledBitmapFromFile(_image, _options.ScalingFactor))
                {
                    //Lets check if the picture is rotated.. and rotate it
                    int rotationDegrees = 0;
                    // A missing tag yields 0, which matches no case below and leaves the picture
                    // unrotated.
                    var orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, 0);
                    switch (orientation)
                    {
                        case (int)Android.Media.Orientation.Rotate90:
                            rotationDegrees = 90;
                            break;
                        case (int)Android.Media.Orientation.Rotate180:
                            rotationDegrees = 180;
                            break;
                        case (int)Android.Media.Orientation.Rotate270:
                            rotationDegrees = 270;
                            break;
                    }

                    // Rotation makes a second full-size bitmap, so it is done only when the tag
                    // asks for it.
                    if (rotationDegrees != 0)
                    {
                        Matrix matrix = new Matrix();
                        matrix.PreRotate(rotationDegrees);
                        // The rotated copy is disposed here, while the outer using disposes the
                        // decoded original.
                        using (var picture = Android.Graphics.Bitmap.CreateBitmap(origin, 0, 0, origin.Width, origin.Height, matrix, false))
                        {
                            DroidCamera.CreateThumbnail(picture, _image.CanonicalPath + THUMBNAIL_EXTENSION);
                            _imageBytes = DroidCamera.CompressAndGetBytes(picture, _options.CompressionQuality);
                        }
                    }
                    else
                    {
                        DroidCamera.CreateThumbnail(origin, _image.CanonicalPath + THUMBNAIL_EXTENSION);
                        _imageBytes = DroidCamera.CompressAndGetBytes(origin, _options.CompressionQuality);
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure, including a file that cannot be decoded, is logged and swallowed.
                // That leaves _imageBytes null, so the caller receives CANCEL.
                ServiceManager.Logger.Error($"DoInBackground in AsyncHandling task at DroidCamera: {ex}");
            }

            // The result is passed through fields rather than the return value.
            return null;
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            // Runs on the UI thread. A picture that could not be processed is reported as not
            // taken, as a cancelled one is.
            if (_imageBytes == null)
            {
                _onFinish.Invoke(new XPFCameraResult(null, XPFCameraResult.CamResult.CANCEL));
                return;
            }
            // The image keeps the path as given, while the thumbnail path uses the canonical form
            // built in DoInBackground.
            var resultObject = new XPFCameraResult(new XPFImageFile(_image.Path, _imageBytes), XPFCameraResult.CamResult.OK);
            resultObject.Image.ThumbnailPath = _image.CanonicalPath + THUMBNAIL_EXTENSION;
            _onFinish.Invoke(resultObject);
        }
    }

    /// <summary>
    /// Mutable holder for how a picture is processed.
    /// </summary>
    public class PictureHandlingOptions
    {
        private bool _createThumbnail;
        private int _scalingFactor;
        private int _compressionQuality;

        public bool CreateThumbnail { get => _createThumbnail; set => _createThumbnail = value; }

        public int ScalingFactor { get => _scalingFactor; set => _scalingFactor = value; }

        public int CompressionQuality { get => _compressionQuality; set => _compressionQuality = value; }

        /// <summary>
        /// Defaults match those AsyncPictureCompression uses when given no options.
        /// </summary>
        public PictureHandlingOptions(int compressionQuality = 75, int scalingFactor = 1, bool createThumbnail = false)
        {
            _compressionQuality = compressionQuality;
            _scalingFactor = scalingFactor;
            _createThumbnail = createThumbnail;
        }
    }
}
