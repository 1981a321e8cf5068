/*
 * Defines minimal Font, Image and Bitmap types in the System.Drawing namespace. Font keeps only a
 * name and a style, and the size passed to its constructor is not stored. Image and Bitmap declare
 * no members.
 */
namespace System.Drawing
{
    public class Font 
    {
        private string _name;

        private FontStyle _style;

        public Font(string name, float size, FontStyle style)
        {
            _name = name;
            _style = style;
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        public FontStyle Style
        {
            get
            {
                return _style;
            }

            set
            {
                _style = value;
            }
        }
    }

    public class Image
    {

    }

    public class Bitmap     
    {

    }
}
