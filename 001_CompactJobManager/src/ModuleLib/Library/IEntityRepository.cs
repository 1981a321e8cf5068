/*
 * Generic lookup of driver, vehicle and trailer by string reference, with the types chosen by the
 * implementer.
 */
namespace ModuleLib.Library
{
    public interface IEntityRepository<TDriver, TVehicle, TTrailer>
    {
        TDriver GetDriverByLogin(string reference);
        TVehicle GetVehicleByRef(string reference);
        TTrailer GetTrailerByRef(string reference);
    }
}
