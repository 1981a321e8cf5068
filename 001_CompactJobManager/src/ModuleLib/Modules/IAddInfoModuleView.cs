/*
 * Declares the view for entering extra information: forward, back and picture events, a delete
 * event carrying a string, settable user input, thumbnails placed by position, and a reset with an
 * optional title.
 */
using System;
using XPFCore.Media;

namespace ModuleLib.Modules
{
    public enum AddInfoModuleEnum
    {
        BACK,
        FWD
    }

    public interface IAddInfoModuleView
    {
        event Action OnForward;
        event Action OnBack;
        event Action OnPictureButtonClicked;
        event Action<string> OnPictureDeleteClicked;
        void PicBtnVisible(bool yesNo);
        void HideButtons();
        void SetInfoText(string hint);
        string UserInput { get; set; }
        void SetPictureThumbnail(XPFImageFile image, int position);
        void ResetView(string title = "");
    }
}
