using CrossPlatformModule.Utils.JsApi;
using JobLib;
using JsonLib;
using ModuleLib.Library;

namespace MobileProject
{
    /// <summary>
    /// Lets a page look up drivers, vehicles and trailers: "GetDriverByLogin", "GetVehicleByRef"
    /// and "GetTrailerByRef" take the reference and answer { id, name, reference }, or null when
    /// it is unknown.
    /// </summary>
    public static class JSEntityRepository
    {
        public static void ExtendApi(JavascriptApi api, IEntityRepository<Driver, Vehicle, Trailer> repository)
        {
            api.RegisterCallHandler("GetDriverByLogin", args =>
            {
                Driver d = repository.GetDriverByLogin(args.AsString);
                return d == null ? null : ToJson(d.Id, d.Name, d.Reference);
            });
            api.RegisterCallHandler("GetVehicleByRef", args =>
            {
                Vehicle v = repository.GetVehicleByRef(args.AsString);
                return v == null ? null : ToJson(v.Id, v.Name, v.Reference);
            });
            api.RegisterCallHandler("GetTrailerByRef", args =>
            {
                Trailer t = repository.GetTrailerByRef(args.AsString);
                return t == null ? null : ToJson(t.Id, t.Name, t.Reference);
            });
        }

        private static JSONObject ToJson(int id, string name, string reference)
        {
            JSONObject o = new JSONObject();
            o.Set("id", id);
            o.Set("name", name);
            o.Set("reference", reference);
            return o;
        }
    }
}
