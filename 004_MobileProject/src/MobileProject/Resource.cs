// Hand-written: the ids of the app's own resources that the code reads (Android's generated part,
// Resource.Designer.cs, holds only the remap of the library projects' ids). The values stand in
// 004_MobileProject/Resources/values.
namespace MobileProject
{
    public partial class Resource
    {
        public partial class Color
        {
            public static int Primary = 2131427417;
        }

        public partial class Drawable
        {
            public static int statisk_map_f2_hvid = 2130837611;
            public static int statisk_map_f2_notification = 2130837612;
        }

        public partial class String
        {
            // MainForm reads it by its number.
            public static int file_provider_authority = 2131165230;
        }
    }
}
