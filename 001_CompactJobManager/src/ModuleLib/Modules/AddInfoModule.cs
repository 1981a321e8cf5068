/*
 * Drives a view where the user types a description and takes pictures for a check, collecting both
 * in a working FurtherCheckInfo. The view's delete and camera events edit the image list, Edit
 * preloads an existing info, and GetInfoAndFlush hands back a copy and clears the working state
 * for the next use. Reset clears the state and resets the view.
 */
using System;
using System.Collections.Generic;
using JobLib;
using XPFCore.Media;
using PopUpLib;
using ServiceLib;

namespace ModuleLib.Modules
{
    public class AddInfoModule : ModuleBase<AddInfoModuleEnum>
    {
        private IAddInfoModuleView _view;
        private FurtherCheckInfo _info;
        /// <summary>
        /// Starts at 0, which blocks every picture until MaxAllowedPics is set.
        /// </summary>
        private int _maxAllowedPictures;

        public AddInfoModule(IAddInfoModuleView view) : base()
        {
            _view = view;
            _info = new FurtherCheckInfo();

            _view.OnPictureDeleteClicked += (path) =>
            {
                // Matches on absolute path, and only the first match is removed.
                XPFImageFile image = _info.Images.Find((obj) =>
                {
                    return obj.AbsolutePath == path;
                });

                _info.Images.Remove(image);

                // The buttons are hidden once the last picture is deleted.
                if (_info.Images.Count == 0)
                    _view.HideButtons();
            };
            
            _view.OnPictureButtonClicked += () =>
                {
                    // The limit is checked before the camera opens. A picture is added only when
                    // the camera reports OK, and its thumbnail slot is the new count, so the third
                    // picture goes to slot 3.
                    if (_info.Images.Count < MaxAllowedPics)
                        ServiceLib.ServiceManager.Camera.TakePicture(
                            XPFImageFile.ScopeEnum.NONE,
                            (obj) =>
                            {
                                if (obj.Result == XPFCameraResult.CamResult.OK)
                                {
                                    _info.Images.Add(obj.Image);
                                    _view.SetPictureThumbnail(obj.Image, _info.Images.Count);
                                }
                            });
                    else
                        ServiceLib.ServiceManager.PopUpService.ShowConfirmMsg("tooManyPictures", PopUpType.ERROR, null);
                };
        }

        // Technically this updates the title of the object
        public void SetHint(string hint)
        {
            _view.SetInfoText(hint);
        }

        public void Edit(FurtherCheckInfo info)
        {
            _view.UserInput = info.Description;
            // Works on a copy, so edits here leave the caller's info unchanged until it is fetched
            // back.
            _info = new FurtherCheckInfo(info);

            // Thumbnail slots are 1-based, which matches the count passed when pictures are taken.
            for (int i = 0; i < info.Images.Count; ++i)
                _view.SetPictureThumbnail(info.Images[i], i + 1);
        }

        public FurtherCheckInfo GetInfoAndFlush()
        {
            // The description is read from the view only at fetch time, because typing is not
            // tracked as it happens.
            _info.Description = _view.UserInput;
            
            // Returns null when no text and no picture were entered, and the working state is then
            // left as it is.
            if (_info.IsEmpty == false)
            {
                // A copy is returned because FlushInfo clears the working list right after this.
                FurtherCheckInfo retFrtherInfo = new FurtherCheckInfo(_info);
                FlushInfo();
                return retFrtherInfo;
            }
            else
                return null;
        }
        
        private void FlushInfo()
        {
            _info.Description = "";
            _info.Images.Clear();
        }

        // Call only to reset and hide the view
        public void Reset(string title = "")
        {
            FlushInfo();
            _view.ResetView(title);
        }

        public void EnableCamera(bool enabled)
        {
            _view.PicBtnVisible(enabled);
        }

        public int MaxAllowedPics
        {
            get { return _maxAllowedPictures; }
            set { _maxAllowedPictures = value; }
        }

    }
}
