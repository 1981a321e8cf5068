/*
 * Carries a free-text description and a list of image files attached to a check, with a copy
 * constructor and an emptiness test that decides whether any extra information was given.
 */
using System.Collections.Generic;
using XPFCore.Media;

namespace JobLib
{
    public class FurtherCheckInfo
    {
        private string _description;
        private List<XPFImageFile> _images;

        public FurtherCheckInfo()
        {
        }

        // copy constructor
        public FurtherCheckInfo(FurtherCheckInfo info)
        {
            _description = info.Description;
            // The list is copied, so adding or removing images on the copy leaves the source list
            // as it was; the image objects themselves are shared. Reading info.Images creates the
            // source list if it is missing, so a source with no images still copies.
            _images = new List<XPFImageFile>(info.Images);
        }

        public string Description
        {
            get { return _description;  }
            set { _description = value; }
        }

        public List<XPFImageFile> Images
        {
            get
            {
                // Created on first read so callers can add to Images without checking for null.
                if (_images == null)
                    _images = new List<XPFImageFile>();

                return _images;
            }
            set { _images = value; }
        }

        public bool IsEmpty
        {
            get
            {
                // Empty means no images and a null or empty description; a description of spaces
                // alone counts as content.
                if (Images.Count == 0 && string.IsNullOrEmpty(_description))
                    return true;
                else
                    return false;
            }
        }
    }
}
