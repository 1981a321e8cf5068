/*
 * Declares camera settings: capture sizes named by pixel dimensions, quality in steps of five from
 * 0 to 100, and a callback receiving a view and a FileInfo.
 */
using System.IO;
using System.Windows.Forms;
using CompactLogManager;

using Android;
using Android.App;
using Android.Content;

namespace CompactPictureManager
{
    public enum Resolution
    {
        /// <summary>
        /// NA is value 0, so default(Resolution) is NA.
        /// </summary>
        NA,
        _176X144,
        _320X240,
        _352X288,
        _640X480,
        _800X600,
        _1024X768,
        _1152X864,
        _1280X960,
        _1280X1024,
        _1600X1200,
        _2048X1536,
        _2592X1944,
        _3264X2448,
        /// <summary>
        /// Sizes from here on list the smaller dimension first.
        /// </summary>
        _90X160,
        _120X160,
        _144X176,
        _180X320,
        _240X320,
        _288X352,
        _360X640,
        _480X640,
        _600X800,
        _720X1280,
        _768X1024,
        _972X1296,
        _1024X1280,
        _1200X1600,
        _1536X2048,
        _1944X2592
    }

    public enum Quality { _0, _5, _10, _15, _20, _25, _30, _35, _40, _45, _50, _55, _60, _65, _70, _75, _80, _85, _90, _95, _100 };
    public delegate void PictureTakenEventHandler(Android.Views.View callerControl, FileInfo fi);
}
