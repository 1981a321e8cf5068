/*
 * Declares two void methods: one sets the draw mode, the other fills a list box.
 */
namespace CompactModuleManager
{
    public interface IFillListBoxModule 
    {
        void SetDrawMode();
        void FillListBox();
    }
}
