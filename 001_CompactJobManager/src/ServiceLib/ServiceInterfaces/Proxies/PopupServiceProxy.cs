/*
 * Forwards each popup call to whichever IPopUpService is registered in ServiceManager at the
 * moment of the call, so code holding this proxy sees later registrations. A call made before any
 * registration fails in the ServiceManager accessor.
 */
using System;
using PopUpLib;

namespace ServiceLib.ServiceInterfaces.Proxies
{
    public class PopupServiceProxy : IPopUpService
    {
        void IPopUpService.ShowConfirmMsg(string msg, PopUpType type, Action callback)
        {
            ServiceManager.PopUpService.ShowConfirmMsg(msg, type, callback);
        }

        void IPopUpService.ShowYesNoMsg(string msg, PopUpType type, Action<bool> callback)
        {
            ServiceManager.PopUpService.ShowYesNoMsg(msg, type, callback);
        }
    }
}
