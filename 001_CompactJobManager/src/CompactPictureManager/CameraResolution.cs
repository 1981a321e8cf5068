/*
 * Wraps a camera resolution as a width and height pair, the matching Resolution code from XPFCore,
 * and an index and display string supplied at construction. The four-argument constructor stores
 * the size and then maps it to a code, throwing ApplicationException when the pair is not in the
 * fixed list. The parameterless constructor leaves the size at 0x0, the index at -1 and the code
 * at the enum's default value. Instances are ordered by pixel area through CompareTo, and ToString
 * prints the stored size.
 */
using System;
using System.Drawing;

using XPFCore;

namespace CompactPictureManager
{
    public class CameraResolution : System.IComparable<CameraResolution>
    {
        #region Members
        /// <summary>
        /// Only SetResolution(Size) sets this field. The Width and Height setters do not refresh
        /// it, so after a setter call it can name a different size from the one in _size.
        /// </summary>
        private Resolution _resolutionCode;
        private Size _size = new Size(0, 0);
        /// <summary>
        /// Stays at -1 when the parameterless constructor is used, because no setter exists for it.
        /// </summary>
        private int _index = -1;
        /// <summary>
        /// Holds the display text passed to the four-argument constructor; ToString builds its text
        /// from _size, not from this string.
        /// </summary>
        private string _itemString = string.Empty;
        #endregion

        #region Constructors
        public CameraResolution()
        {
        }
        /// <summary>
        /// The size is stored before it is validated, so an unlisted pair makes the whole
        /// construction throw and no instance is returned. For example, (640, 480, 2, text) yields
        /// code _640X480, while (641, 480, 2, text) throws.
        /// </summary>
        public CameraResolution(int width, int height, int index, string itemString)
        {
            _size = new Size(width, height);
            _index = index;
            _itemString = itemString;
            SetResolution(_size);
        }
        #endregion

        #region Properties
        public int Width
        {
            get { return _size.Width; }
            // Size is rebuilt with the new width and the old height, and the resolution code is
            // left as it was.
            set { _size = new Size(value, _size.Height); }
        }
        public int Height
        {
            get { return _size.Height; }
            set { _size = new Size(_size.Width,value); }
        }
        public int Index
        {
            get { return _index; }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Does the reverse of the Size overload, writing _size from a code. A code not listed here
        /// falls to the default branch and leaves _size unchanged, without throwing.
        /// </summary>
        private void SetResolution(Resolution r)
        {
            switch (r)
            {
                case Resolution._176X144:
                    _size = new Size(176, 144);
                    break;
                case Resolution._320X240:
                    _size = new Size(320, 240);
                    break;
                case Resolution._352X288:
                    _size = new Size(352, 288);
                    break;
                case Resolution._640X480:
                    _size = new Size(640, 480);
                    break;
                case Resolution._800X600:
                    _size = new Size(800, 600);
                    break;
                case Resolution._1024X768:
                    _size = new Size(1024, 768);
                    break;
                case Resolution._1152X864:
                    _size = new Size(1152, 864);
                    break;
                case Resolution._1280X960:
                    _size = new Size(1280, 960);
                    break;
                case Resolution._1280X1024:
                    _size = new Size(1280, 1024);
                    break;
                case Resolution._1600X1200:
                    _size = new Size(1600, 1200);
                    break;
                // Width and height order is significant throughout, so 1944x2592 here and
                // 2592x1944 below are two distinct codes.
                case Resolution._1944X2592:
                    _size = new Size(1944, 2592);
                    break;
                case Resolution._2048X1536:
                    _size = new Size(2048, 1536);
                    break;
                case Resolution._2592X1944:
                    _size = new Size(2592, 1944);
                    break;
                case Resolution._3264X2448:
                    _size = new Size(3264, 2448);
                    break;
                // From this case on, the codes are portrait sizes, with width smaller than height,
                // such as the 176x144 and 240x320 pairs swapped.
                case Resolution._144X176:
                    _size = new Size(144, 176);
                    break;
                case Resolution._240X320:
                    _size = new Size(240, 320);
                    break;
                case Resolution._288X352:
                    _size = new Size(288, 352);
                    break;
                case Resolution._480X640:
                    _size = new Size(480, 640);
                    break;
                case Resolution._600X800:
                    _size = new Size(600, 800);
                    break;
                case Resolution._768X1024:
                    _size = new Size(768, 1024);
                    break;
                case Resolution._1024X1280:
                    _size = new Size(1024, 1280);
                    break;
                case Resolution._1200X1600:
                    _size = new Size(1200, 1600);
                    break;
                case Resolution._1536X2048:
                    _size = new Size(1536, 2048);
                    break;
                // These are portrait sizes at 9:16, for example 360/640, except 120x160 and
                // 972x1296, which are 3:4.
                case Resolution._90X160:
                    _size = new Size(90, 160);
                    break;
                case Resolution._120X160:
                    _size = new Size(120, 160);
                    break;
                case Resolution._180X320:
                    _size = new Size(180, 320);
                    break;
                case Resolution._360X640:
                    _size = new Size(360, 640);
                    break;
                case Resolution._720X1280:
                    _size = new Size(720, 1280);
                    break;
                case Resolution._972X1296:
                    _size = new Size(972, 1296);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Both dimensions must match exactly and in order, so (480, 640) gives _480X640 and not
        /// _640X480. Any other pair throws ApplicationException with the pair in its message, for
        /// example "(641, 480)", and _size is not changed.
        /// </summary>
        private void SetResolution(Size s)
        {
            if (s.Width == 176 && s.Height == 144)
                _resolutionCode = Resolution._176X144;
            else if (s.Width == 320 && s.Height == 240)
                _resolutionCode = Resolution._320X240;
            else if (s.Width == 352 && s.Height == 288)
                _resolutionCode = Resolution._352X288;
            else if (s.Width == 640 && s.Height == 480)
                _resolutionCode = Resolution._640X480;
            else if (s.Width == 800 && s.Height == 600)
                _resolutionCode = Resolution._800X600;
            else if (s.Width == 1024 && s.Height == 768)
                _resolutionCode = Resolution._1024X768;
            else if (s.Width == 1152 && s.Height == 864)
                _resolutionCode = Resolution._1152X864;
            else if (s.Width == 1280 && s.Height == 960)
                _resolutionCode = Resolution._1280X960;
            else if (s.Width == 1280 && s.Height == 1024)
                _resolutionCode = Resolution._1280X1024;
            else if (s.Width == 1600 && s.Height == 1200)
                _resolutionCode = Resolution._1600X1200;
            else if (s.Width == 1944 && s.Height == 2592)
                _resolutionCode = Resolution._1944X2592;
            else if (s.Width == 2048 && s.Height == 1536)
                _resolutionCode = Resolution._2048X1536;
            else if (s.Width == 2592 && s.Height == 1944)
                _resolutionCode = Resolution._2592X1944;
            else if (s.Width == 3264 && s.Height == 2448)
                _resolutionCode = Resolution._3264X2448;
            else if (s.Width == 144 && s.Height == 176)
                _resolutionCode = Resolution._144X176;
            else if (s.Width == 240 && s.Height == 320)
                _resolutionCode = Resolution._240X320;
            else if (s.Width == 288 && s.Height == 352)
                _resolutionCode = Resolution._288X352;
            else if (s.Width == 480 && s.Height == 640)
                _resolutionCode = Resolution._480X640;
            else if (s.Width == 600 && s.Height == 800)
                _resolutionCode = Resolution._600X800;
            else if (s.Width == 768 && s.Height == 1024)
                _resolutionCode = Resolution._768X1024;
            else if (s.Width == 1024 && s.Height == 1280)
                _resolutionCode = Resolution._1024X1280;
            else if (s.Width == 1200 && s.Height == 1600)
                _resolutionCode = Resolution._1200X1600;
            else if (s.Width == 1536 && s.Height == 2048)
                _resolutionCode = Resolution._1536X2048;
            else if (s.Width == 90 && s.Height == 160)
                _resolutionCode = Resolution._90X160;
            else if (s.Width == 120 && s.Height == 160)
                _resolutionCode = Resolution._120X160;
            else if (s.Width == 180 && s.Height == 320)
                _resolutionCode = Resolution._180X320;
            else if (s.Width == 360 && s.Height == 640)
                _resolutionCode = Resolution._360X640;
            else if (s.Width == 720 && s.Height == 1280)
                _resolutionCode = Resolution._720X1280;
            else if (s.Width == 972 && s.Height == 1296)
                _resolutionCode = Resolution._972X1296;
            else
                throw new ApplicationException("CameraResolution - SetResolution(" + s.Width + ", " + s.Height + ") ERROR : this resolution is not yet managed");
        }
        #endregion

        #region Public  Functions
        public override string ToString()
        {
            // The text has a leading space and uses the current _size, so it reflects any setter
            // calls; 640 by 480 prints " 640x480".
            return  " " + _size.Width + "x" + _size.Height;
        }
        #endregion
        #region Interface Implementation
        /// <summary>
        /// Orders instances by area, not by width or height. Comparing 1280x960 (1,228,800) with
        /// 1280x1024 (1,310,720) gives a negative result. Swapped orientations such as 640x480 and
        /// 480x640 (307,200 each) compare as equal. other must not be null, because its Width is
        /// read directly.
        /// </summary>
        public int CompareTo(CameraResolution other)
        {
            int otherSize = other.Width * other.Height;
            int mySize = Width * Height;
            return mySize.CompareTo(otherSize);
        }

        #endregion

    }
}
