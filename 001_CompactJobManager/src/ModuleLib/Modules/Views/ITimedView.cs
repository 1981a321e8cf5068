/*
 * View contract that takes two display strings, elapsed and time.
 */
namespace ModuleLib.Modules.Views
{
    public interface ITimedView
    {
        void SetTime(string elapsed, string time);
    }
}
