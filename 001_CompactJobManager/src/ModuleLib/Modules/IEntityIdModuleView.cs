/*
 * Declares exit reasons, lookup modes for driver, vehicle or trailer, and a view that reads or
 * sets an identification, optionally read-only.
 */
using System;

namespace ModuleLib.Modules
{
    public enum EntityIdModuleExitReason
    {
        BACK,
        FWD
    }

    public enum EntityIdModuleMode
    {
        DRIVER_BY_LOGIN,
        VEHICLE_BY_REF,
        TRAILER_BY_REF
    }

    public interface IEntityIdModuleView
    {
        event Action OnForward;
        event Action OnBack;
        string GetIdentification();
        void SetIdentification(string id, bool readOnly);
    }
}
