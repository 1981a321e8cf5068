// Hand-written: the resource ids of this library that the code reads, with the app's numbers
// (those that 004's Resource.Designer.cs gives them).
namespace CompactProjects
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public static int entry_background_highlighted = 2130837591;
        }
    }
}
