/*
 * Two pop-up kinds; OK is 0, the default value.
 */
namespace PopUpLib
{
    public enum PopUpType
    {
        OK,
        ERROR
    }
}
