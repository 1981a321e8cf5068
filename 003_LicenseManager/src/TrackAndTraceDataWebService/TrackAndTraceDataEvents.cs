// The async completion pairs of TrackAndTraceData's calls, in the pattern wsdl.exe generates:
// a delegate plus an AsyncCompletedEventArgs whose Result is the call's first result.
namespace LicenseManager.TrackAndTraceDataWebService {
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Shared base for every completion args type below: it keeps the raw results array and exposes
    /// its first element typed as T, while the AsyncCompletedEventArgs base holds the error, the
    /// cancel flag and the user state passed in.
    /// </summary>
    public abstract class CompletedEventArgs<T> : AsyncCompletedEventArgs {
        /// <summary>
        /// Only element 0 is ever read by Result; any further elements are kept but not exposed
        /// through this class.
        /// </summary>
        private readonly object[] results;

        /// <summary>
        /// Internal, so only code in this assembly can create completions; results is not touched
        /// when the call failed or was cancelled, because Result throws first.
        /// </summary>
        internal CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public T Result {
            get {
                // Throws TargetInvocationException wrapping Error when the call failed, or
                // InvalidOperationException when it was cancelled, so a handler should check
                // e.Error and e.Cancelled before reading Result.
                this.RaiseExceptionIfNecessary();
                // Casts element 0 on every read: for a reference T a null element gives null, for
                // a value T such as bool or DateTime a null element throws NullReferenceException,
                // and an element of another type throws InvalidCastException.
                return ((T)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Handler and args for GetFuelGaugeLevelBySerial completions; e.Result gives a
    /// System.Data.DataTable, or null when the first result is null.
    /// </summary>
    public delegate void GetFuelGaugeLevelBySerialCompletedEventHandler(object sender, GetFuelGaugeLevelBySerialCompletedEventArgs e);
    public class GetFuelGaugeLevelBySerialCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetFuelGaugeLevelBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// Same DataTable result as the BySerial pair above, raised for GetFuelGaugeLevelByDeviceName;
    /// read e.Result only after checking e.Error.
    /// </summary>
    public delegate void GetFuelGaugeLevelByDeviceNameCompletedEventHandler(object sender, GetFuelGaugeLevelByDeviceNameCompletedEventArgs e);
    public class GetFuelGaugeLevelByDeviceNameCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetFuelGaugeLevelByDeviceNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetTemperatureBySerial completion; Result is cast, not converted, so a first result that is
    /// not a DataTable throws InvalidCastException.
    /// </summary>
    public delegate void GetTemperatureBySerialCompletedEventHandler(object sender, GetTemperatureBySerialCompletedEventArgs e);
    public class GetTemperatureBySerialCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetTemperatureBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetTemperatureByDeviceName completion with a DataTable Result; e.UserState returns the state
    /// object given to the constructor, untouched.
    /// </summary>
    public delegate void GetTemperatureByDeviceNameCompletedEventHandler(object sender, GetTemperatureByDeviceNameCompletedEventArgs e);
    public class GetTemperatureByDeviceNameCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetTemperatureByDeviceNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetThermoDataBySerial completion; Result is typed DeviceTemperature and is cast from element
    /// 0 each time it is read.
    /// </summary>
    public delegate void GetThermoDataBySerialCompletedEventHandler(object sender, GetThermoDataBySerialCompletedEventArgs e);
    public class GetThermoDataBySerialCompletedEventArgs : CompletedEventArgs<DeviceTemperature> { internal GetThermoDataBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetThermoDataByDeviceName completion, typed DeviceTemperature like its BySerial twin;
    /// e.Cancelled set makes Result throw InvalidOperationException.
    /// </summary>
    public delegate void GetThermoDataByDeviceNameCompletedEventHandler(object sender, GetThermoDataByDeviceNameCompletedEventArgs e);
    public class GetThermoDataByDeviceNameCompletedEventArgs : CompletedEventArgs<DeviceTemperature> { internal GetThermoDataByDeviceNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetNextThermoDateByDeviceName completion; Result is a DateTime value, so a null first result
    /// throws on unboxing instead of yielding null.
    /// </summary>
    public delegate void GetNextThermoDateByDeviceNameCompletedEventHandler(object sender, GetNextThermoDateByDeviceNameCompletedEventArgs e);
    public class GetNextThermoDateByDeviceNameCompletedEventArgs : CompletedEventArgs<System.DateTime> { internal GetNextThermoDateByDeviceNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetNextThermoDateBySerial completion with a DateTime Result; a boxed value of another type,
    /// even a string holding a date, throws InvalidCastException rather than being parsed.
    /// </summary>
    public delegate void GetNextThermoDateBySerialCompletedEventHandler(object sender, GetNextThermoDateBySerialCompletedEventArgs e);
    public class GetNextThermoDateBySerialCompletedEventArgs : CompletedEventArgs<System.DateTime> { internal GetNextThermoDateBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetLastPositionDataSetBySN completion; Result is a whole System.Data.DataSet rather than a
    /// single table.
    /// </summary>
    public delegate void GetLastPositionDataSetBySNCompletedEventHandler(object sender, GetLastPositionDataSetBySNCompletedEventArgs e);
    public class GetLastPositionDataSetBySNCompletedEventArgs : CompletedEventArgs<System.Data.DataSet> { internal GetLastPositionDataSetBySNCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetLastPositionDataSetByID completion, also giving a DataSet in Result, null when element 0
    /// is null.
    /// </summary>
    public delegate void GetLastPositionDataSetByIDCompletedEventHandler(object sender, GetLastPositionDataSetByIDCompletedEventArgs e);
    public class GetLastPositionDataSetByIDCompletedEventArgs : CompletedEventArgs<System.Data.DataSet> { internal GetLastPositionDataSetByIDCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetPositionsByDateTime completion; DataSet Result, read through the same error check as
    /// every other pair.
    /// </summary>
    public delegate void GetPositionsByDateTimeCompletedEventHandler(object sender, GetPositionsByDateTimeCompletedEventArgs e);
    public class GetPositionsByDateTimeCompletedEventArgs : CompletedEventArgs<System.Data.DataSet> { internal GetPositionsByDateTimeCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetLastPositionBySerial completion; its Result is a DataTable, unlike the DataSet of
    /// GetLastPositionDataSetBySN.
    /// </summary>
    public delegate void GetLastPositionBySerialCompletedEventHandler(object sender, GetLastPositionBySerialCompletedEventArgs e);
    public class GetLastPositionBySerialCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetLastPositionBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetLastPositionByDeviceName completion with a DataTable Result; each read of Result runs the
    /// error check again.
    /// </summary>
    public delegate void GetLastPositionByDeviceNameCompletedEventHandler(object sender, GetLastPositionByDeviceNameCompletedEventArgs e);
    public class GetLastPositionByDeviceNameCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetLastPositionByDeviceNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetPositionsBySerial completion; DataTable Result, null when the first result is null.
    /// </summary>
    public delegate void GetPositionsBySerialCompletedEventHandler(object sender, GetPositionsBySerialCompletedEventArgs e);
    public class GetPositionsBySerialCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetPositionsBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetPositionsByDeviceName completion; DataTable Result, cast without conversion from element
    /// 0.
    /// </summary>
    public delegate void GetPositionsByDeviceNameCompletedEventHandler(object sender, GetPositionsByDeviceNameCompletedEventArgs e);
    public class GetPositionsByDeviceNameCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetPositionsByDeviceNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllPositionsBySerial completion; DataTable Result, throwing TargetInvocationException
    /// when e.Error is set.
    /// </summary>
    public delegate void GetAllPositionsBySerialCompletedEventHandler(object sender, GetAllPositionsBySerialCompletedEventArgs e);
    public class GetAllPositionsBySerialCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAllPositionsBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllPositionsByDeviceName completion; same DataTable Result and error rules as its
    /// BySerial twin.
    /// </summary>
    public delegate void GetAllPositionsByDeviceNameCompletedEventHandler(object sender, GetAllPositionsByDeviceNameCompletedEventArgs e);
    public class GetAllPositionsByDeviceNameCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAllPositionsByDeviceNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetNextPositionDateBySerial completion; DateTime Result, so it can never be null and a null
    /// element throws.
    /// </summary>
    public delegate void GetNextPositionDateBySerialCompletedEventHandler(object sender, GetNextPositionDateBySerialCompletedEventArgs e);
    public class GetNextPositionDateBySerialCompletedEventArgs : CompletedEventArgs<System.DateTime> { internal GetNextPositionDateBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetNextPositionDateByDeviceName completion; DateTime Result unboxed from element 0.
    /// </summary>
    public delegate void GetNextPositionDateByDeviceNameCompletedEventHandler(object sender, GetNextPositionDateByDeviceNameCompletedEventArgs e);
    public class GetNextPositionDateByDeviceNameCompletedEventArgs : CompletedEventArgs<System.DateTime> { internal GetNextPositionDateByDeviceNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAlertsBySerial completion; DataTable Result.
    /// </summary>
    public delegate void GetAlertsBySerialCompletedEventHandler(object sender, GetAlertsBySerialCompletedEventArgs e);
    public class GetAlertsBySerialCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAlertsBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAlertsBySerial1 completion, a separate pair from GetAlertsBySerial with its own handler
    /// type but the same DataTable Result.
    /// </summary>
    public delegate void GetAlertsBySerial1CompletedEventHandler(object sender, GetAlertsBySerial1CompletedEventArgs e);
    public class GetAlertsBySerial1CompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAlertsBySerial1CompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAlertsByDeviceName completion; DataTable Result.
    /// </summary>
    public delegate void GetAlertsByDeviceNameCompletedEventHandler(object sender, GetAlertsByDeviceNameCompletedEventArgs e);
    public class GetAlertsByDeviceNameCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAlertsByDeviceNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAlertsByDeviceName1 completion, distinct from GetAlertsByDeviceName yet also typed
    /// DataTable.
    /// </summary>
    public delegate void GetAlertsByDeviceName1CompletedEventHandler(object sender, GetAlertsByDeviceName1CompletedEventArgs e);
    public class GetAlertsByDeviceName1CompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAlertsByDeviceName1CompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAlertsByListOfSerials completion; one DataTable Result for the whole call, not one per
    /// serial.
    /// </summary>
    public delegate void GetAlertsByListOfSerialsCompletedEventHandler(object sender, GetAlertsByListOfSerialsCompletedEventArgs e);
    public class GetAlertsByListOfSerialsCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAlertsByListOfSerialsCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAlertsByListOfSerials1 completion; DataTable Result, kept apart from the unsuffixed pair
    /// by its own handler type.
    /// </summary>
    public delegate void GetAlertsByListOfSerials1CompletedEventHandler(object sender, GetAlertsByListOfSerials1CompletedEventArgs e);
    public class GetAlertsByListOfSerials1CompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAlertsByListOfSerials1CompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAlertsByListOfDeviceNames completion; a single DataTable Result.
    /// </summary>
    public delegate void GetAlertsByListOfDeviceNamesCompletedEventHandler(object sender, GetAlertsByListOfDeviceNamesCompletedEventArgs e);
    public class GetAlertsByListOfDeviceNamesCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAlertsByListOfDeviceNamesCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAlertsByListOfDeviceNames1 completion; DataTable Result with the same cast and error
    /// rules.
    /// </summary>
    public delegate void GetAlertsByListOfDeviceNames1CompletedEventHandler(object sender, GetAlertsByListOfDeviceNames1CompletedEventArgs e);
    public class GetAlertsByListOfDeviceNames1CompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAlertsByListOfDeviceNames1CompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllAlertsByType completion; DataTable Result.
    /// </summary>
    public delegate void GetAllAlertsByTypeCompletedEventHandler(object sender, GetAllAlertsByTypeCompletedEventArgs e);
    public class GetAllAlertsByTypeCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAllAlertsByTypeCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllAlertsByType1 completion; DataTable Result under its own handler type.
    /// </summary>
    public delegate void GetAllAlertsByType1CompletedEventHandler(object sender, GetAllAlertsByType1CompletedEventArgs e);
    public class GetAllAlertsByType1CompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAllAlertsByType1CompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetEventsBySerial completion; DataTable Result.
    /// </summary>
    public delegate void GetEventsBySerialCompletedEventHandler(object sender, GetEventsBySerialCompletedEventArgs e);
    public class GetEventsBySerialCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetEventsBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetEventsByDeviceName completion; DataTable Result.
    /// </summary>
    public delegate void GetEventsByDeviceNameCompletedEventHandler(object sender, GetEventsByDeviceNameCompletedEventArgs e);
    public class GetEventsByDeviceNameCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetEventsByDeviceNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetCategoryEventsBySerial completion; DataTable Result.
    /// </summary>
    public delegate void GetCategoryEventsBySerialCompletedEventHandler(object sender, GetCategoryEventsBySerialCompletedEventArgs e);
    public class GetCategoryEventsBySerialCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetCategoryEventsBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetCategorytEventsByDeviceName completion; the name differs in spelling from its BySerial
    /// counterpart, so handlers must use this exact type name.
    /// </summary>
    public delegate void GetCategorytEventsByDeviceNameCompletedEventHandler(object sender, GetCategorytEventsByDeviceNameCompletedEventArgs e);
    public class GetCategorytEventsByDeviceNameCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetCategorytEventsByDeviceNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetEventsByListOfSerials completion; one DataTable Result for the whole call.
    /// </summary>
    public delegate void GetEventsByListOfSerialsCompletedEventHandler(object sender, GetEventsByListOfSerialsCompletedEventArgs e);
    public class GetEventsByListOfSerialsCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetEventsByListOfSerialsCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetEventsByListOfDeviceNames completion; one DataTable Result for the whole call.
    /// </summary>
    public delegate void GetEventsByListOfDeviceNamesCompletedEventHandler(object sender, GetEventsByListOfDeviceNamesCompletedEventArgs e);
    public class GetEventsByListOfDeviceNamesCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetEventsByListOfDeviceNamesCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetCategoryEventsByListOfSerials completion; DataTable Result.
    /// </summary>
    public delegate void GetCategoryEventsByListOfSerialsCompletedEventHandler(object sender, GetCategoryEventsByListOfSerialsCompletedEventArgs e);
    public class GetCategoryEventsByListOfSerialsCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetCategoryEventsByListOfSerialsCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetCategoryEventsByListOfDeviceNames completion; DataTable Result.
    /// </summary>
    public delegate void GetCategoryEventsByListOfDeviceNamesCompletedEventHandler(object sender, GetCategoryEventsByListOfDeviceNamesCompletedEventArgs e);
    public class GetCategoryEventsByListOfDeviceNamesCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetCategoryEventsByListOfDeviceNamesCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllEventsByType completion; DataTable Result.
    /// </summary>
    public delegate void GetAllEventsByTypeCompletedEventHandler(object sender, GetAllEventsByTypeCompletedEventArgs e);
    public class GetAllEventsByTypeCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAllEventsByTypeCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllEventsByCategory completion; DataTable Result.
    /// </summary>
    public delegate void GetAllEventsByCategoryCompletedEventHandler(object sender, GetAllEventsByCategoryCompletedEventArgs e);
    public class GetAllEventsByCategoryCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAllEventsByCategoryCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// SendMessageToDeviceByReference completion; Result is a bool, so a null element throws
    /// NullReferenceException rather than reading as false.
    /// </summary>
    public delegate void SendMessageToDeviceByReferenceCompletedEventHandler(object sender, SendMessageToDeviceByReferenceCompletedEventArgs e);
    public class SendMessageToDeviceByReferenceCompletedEventArgs : CompletedEventArgs<bool> { internal SendMessageToDeviceByReferenceCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// SendMessageToDeviceByName completion; bool Result with the same unboxing rule.
    /// </summary>
    public delegate void SendMessageToDeviceByNameCompletedEventHandler(object sender, SendMessageToDeviceByNameCompletedEventArgs e);
    public class SendMessageToDeviceByNameCompletedEventArgs : CompletedEventArgs<bool> { internal SendMessageToDeviceByNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// SendMessageToDeviceBySerial completion; bool Result, available only when neither Error nor
    /// Cancelled is set.
    /// </summary>
    public delegate void SendMessageToDeviceBySerialCompletedEventHandler(object sender, SendMessageToDeviceBySerialCompletedEventArgs e);
    public class SendMessageToDeviceBySerialCompletedEventArgs : CompletedEventArgs<bool> { internal SendMessageToDeviceBySerialCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetNextEventDateByDeviceNameAndEventCategoty completion; DateTime Result, with the type name
    /// spelled as it stands here.
    /// </summary>
    public delegate void GetNextEventDateByDeviceNameAndEventCategotyCompletedEventHandler(object sender, GetNextEventDateByDeviceNameAndEventCategotyCompletedEventArgs e);
    public class GetNextEventDateByDeviceNameAndEventCategotyCompletedEventArgs : CompletedEventArgs<System.DateTime> { internal GetNextEventDateByDeviceNameAndEventCategotyCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetNextEventDateBySerialAndEventCategory completion; DateTime Result.
    /// </summary>
    public delegate void GetNextEventDateBySerialAndEventCategoryCompletedEventHandler(object sender, GetNextEventDateBySerialAndEventCategoryCompletedEventArgs e);
    public class GetNextEventDateBySerialAndEventCategoryCompletedEventArgs : CompletedEventArgs<System.DateTime> { internal GetNextEventDateBySerialAndEventCategoryCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetNextEventDateByDeviceNameAndEventTypeCompleted completion; DateTime Result.
    /// </summary>
    public delegate void GetNextEventDateByDeviceNameAndEventTypeCompletedEventHandler(object sender, GetNextEventDateByDeviceNameAndEventTypeCompletedEventArgs e);
    public class GetNextEventDateByDeviceNameAndEventTypeCompletedEventArgs : CompletedEventArgs<System.DateTime> { internal GetNextEventDateByDeviceNameAndEventTypeCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetNextEventDateBySerialAndEventType completion; DateTime Result.
    /// </summary>
    public delegate void GetNextEventDateBySerialAndEventTypeCompletedEventHandler(object sender, GetNextEventDateBySerialAndEventTypeCompletedEventArgs e);
    public class GetNextEventDateBySerialAndEventTypeCompletedEventArgs : CompletedEventArgs<System.DateTime> { internal GetNextEventDateBySerialAndEventTypeCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllDBB completion; DataTable Result.
    /// </summary>
    public delegate void GetAllDBBCompletedEventHandler(object sender, GetAllDBBCompletedEventArgs e);
    public class GetAllDBBCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAllDBBCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllDBBDevices completion; Result is cast to a Device array, so an element of another
    /// array type throws InvalidCastException.
    /// </summary>
    public delegate void GetAllDBBDevicesCompletedEventHandler(object sender, GetAllDBBDevicesCompletedEventArgs e);
    public class GetAllDBBDevicesCompletedEventArgs : CompletedEventArgs<Device[]> { internal GetAllDBBDevicesCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllPDA completion; DataTable Result.
    /// </summary>
    public delegate void GetAllPDACompletedEventHandler(object sender, GetAllPDACompletedEventArgs e);
    public class GetAllPDACompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAllPDACompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllPDADevices completion; Device array Result, null when the first result is null.
    /// </summary>
    public delegate void GetAllPDADevicesCompletedEventHandler(object sender, GetAllPDADevicesCompletedEventArgs e);
    public class GetAllPDADevicesCompletedEventArgs : CompletedEventArgs<Device[]> { internal GetAllPDADevicesCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllDevices completion; DataTable Result.
    /// </summary>
    public delegate void GetAllDevicesCompletedEventHandler(object sender, GetAllDevicesCompletedEventArgs e);
    public class GetAllDevicesCompletedEventArgs : CompletedEventArgs<System.Data.DataTable> { internal GetAllDevicesCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// GetAllDevicesDevices completion; Device array Result, paired with GetAllDevices as
    /// GetAllPDADevices is with GetAllPDA.
    /// </summary>
    public delegate void GetAllDevicesDevicesCompletedEventHandler(object sender, GetAllDevicesDevicesCompletedEventArgs e);
    public class GetAllDevicesDevicesCompletedEventArgs : CompletedEventArgs<Device[]> { internal GetAllDevicesDevicesCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// Code39 completion; Result is a byte array cast from element 0.
    /// </summary>
    public delegate void Code39CompletedEventHandler(object sender, Code39CompletedEventArgs e);
    public class Code39CompletedEventArgs : CompletedEventArgs<byte[]> { internal Code39CompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// Code128 completion; byte array Result.
    /// </summary>
    public delegate void Code128CompletedEventHandler(object sender, Code128CompletedEventArgs e);
    public class Code128CompletedEventArgs : CompletedEventArgs<byte[]> { internal Code128CompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// Ean13 completion; byte array Result.
    /// </summary>
    public delegate void Ean13CompletedEventHandler(object sender, Ean13CompletedEventArgs e);
    public class Ean13CompletedEventArgs : CompletedEventArgs<byte[]> { internal Ean13CompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// IsAuthorized completion; bool Result, and reading it after a failed call throws rather than
    /// returning false.
    /// </summary>
    public delegate void IsAuthorizedCompletedEventHandler(object sender, IsAuthorizedCompletedEventArgs e);
    public class IsAuthorizedCompletedEventArgs : CompletedEventArgs<bool> { internal IsAuthorizedCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    /// <summary>
    /// IsAuthorizedV2 completion; Result is typed LicenseStatus and is cast from element 0 like
    /// every other pair.
    /// </summary>
    public delegate void IsAuthorizedV2CompletedEventHandler(object sender, IsAuthorizedV2CompletedEventArgs e);
    public class IsAuthorizedV2CompletedEventArgs : CompletedEventArgs<LicenseStatus> { internal IsAuthorizedV2CompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
}
