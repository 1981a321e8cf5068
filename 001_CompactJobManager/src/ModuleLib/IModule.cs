/*
 * Module contract: Init takes an isBack flag, with translation and show hooks.
 */
namespace ModuleLib
{
    public interface IModule
    {
        void Init(bool isBack);
        void TranslateCustomControls();
        void OnShow();
    }
}
