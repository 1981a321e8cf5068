#pragma warning disable 1591

namespace LicenseManager.TrackAndTraceDataWebService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3190.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TrackAndTraceDataSoap", Namespace="http://ws.tracking.example/ws/TrackAndTraceData")]
    public class TrackAndTraceData : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private UserCredentials userCredentialsValueField;
        
        private System.Threading.SendOrPostCallback GetFuelGaugeLevelBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFuelGaugeLevelByDeviceNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTemperatureBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTemperatureByDeviceNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetThermoDataBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetThermoDataByDeviceNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNextThermoDateByDeviceNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNextThermoDateBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastPositionDataSetBySNOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastPositionDataSetByIDOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPositionsByDateTimeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastPositionBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastPositionByDeviceNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPositionsBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPositionsByDeviceNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllPositionsBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllPositionsByDeviceNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNextPositionDateBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNextPositionDateByDeviceNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAlertsBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAlertsBySerial1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAlertsByDeviceNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAlertsByDeviceName1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAlertsByListOfSerialsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAlertsByListOfSerials1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAlertsByListOfDeviceNamesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAlertsByListOfDeviceNames1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllAlertsByTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllAlertsByType1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEventsBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEventsByDeviceNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCategoryEventsBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCategorytEventsByDeviceNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEventsByListOfSerialsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetEventsByListOfDeviceNamesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCategoryEventsByListOfSerialsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCategoryEventsByListOfDeviceNamesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllEventsByTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllEventsByCategoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendMessageToDeviceByReferenceOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendMessageToDeviceByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendMessageToDeviceBySerialOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNextEventDateByDeviceNameAndEventCategotyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNextEventDateBySerialAndEventCategoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNextEventDateByDeviceNameAndEventTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNextEventDateBySerialAndEventTypeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllDBBOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllDBBDevicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllPDAOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllPDADevicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllDevicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllDevicesDevicesOperationCompleted;
        
        private System.Threading.SendOrPostCallback Code39OperationCompleted;
        
        private System.Threading.SendOrPostCallback Code128OperationCompleted;
        
        private System.Threading.SendOrPostCallback Ean13OperationCompleted;
        
        private System.Threading.SendOrPostCallback IsAuthorizedOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsAuthorizedV2OperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public TrackAndTraceData() {
            this.Url = "http://203.0.113.27/ws/trackandtracedatadebug/TrackAndTraceData.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public UserCredentials UserCredentialsValue {
            get {
                return this.userCredentialsValueField;
            }
            set {
                this.userCredentialsValueField = value;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event GetFuelGaugeLevelBySerialCompletedEventHandler GetFuelGaugeLevelBySerialCompleted;
        
        public event GetFuelGaugeLevelByDeviceNameCompletedEventHandler GetFuelGaugeLevelByDeviceNameCompleted;
        
        public event GetTemperatureBySerialCompletedEventHandler GetTemperatureBySerialCompleted;
        
        public event GetTemperatureByDeviceNameCompletedEventHandler GetTemperatureByDeviceNameCompleted;
        
        public event GetThermoDataBySerialCompletedEventHandler GetThermoDataBySerialCompleted;
        
        public event GetThermoDataByDeviceNameCompletedEventHandler GetThermoDataByDeviceNameCompleted;
        
        public event GetNextThermoDateByDeviceNameCompletedEventHandler GetNextThermoDateByDeviceNameCompleted;
        
        public event GetNextThermoDateBySerialCompletedEventHandler GetNextThermoDateBySerialCompleted;
        
        public event GetLastPositionDataSetBySNCompletedEventHandler GetLastPositionDataSetBySNCompleted;
        
        public event GetLastPositionDataSetByIDCompletedEventHandler GetLastPositionDataSetByIDCompleted;
        
        public event GetPositionsByDateTimeCompletedEventHandler GetPositionsByDateTimeCompleted;
        
        public event GetLastPositionBySerialCompletedEventHandler GetLastPositionBySerialCompleted;
        
        public event GetLastPositionByDeviceNameCompletedEventHandler GetLastPositionByDeviceNameCompleted;
        
        public event GetPositionsBySerialCompletedEventHandler GetPositionsBySerialCompleted;
        
        public event GetPositionsByDeviceNameCompletedEventHandler GetPositionsByDeviceNameCompleted;
        
        public event GetAllPositionsBySerialCompletedEventHandler GetAllPositionsBySerialCompleted;
        
        public event GetAllPositionsByDeviceNameCompletedEventHandler GetAllPositionsByDeviceNameCompleted;
        
        public event GetNextPositionDateBySerialCompletedEventHandler GetNextPositionDateBySerialCompleted;
        
        public event GetNextPositionDateByDeviceNameCompletedEventHandler GetNextPositionDateByDeviceNameCompleted;
        
        public event GetAlertsBySerialCompletedEventHandler GetAlertsBySerialCompleted;
        
        public event GetAlertsBySerial1CompletedEventHandler GetAlertsBySerial1Completed;
        
        public event GetAlertsByDeviceNameCompletedEventHandler GetAlertsByDeviceNameCompleted;
        
        public event GetAlertsByDeviceName1CompletedEventHandler GetAlertsByDeviceName1Completed;
        
        public event GetAlertsByListOfSerialsCompletedEventHandler GetAlertsByListOfSerialsCompleted;
        
        public event GetAlertsByListOfSerials1CompletedEventHandler GetAlertsByListOfSerials1Completed;
        
        public event GetAlertsByListOfDeviceNamesCompletedEventHandler GetAlertsByListOfDeviceNamesCompleted;
        
        public event GetAlertsByListOfDeviceNames1CompletedEventHandler GetAlertsByListOfDeviceNames1Completed;
        
        public event GetAllAlertsByTypeCompletedEventHandler GetAllAlertsByTypeCompleted;
        
        public event GetAllAlertsByType1CompletedEventHandler GetAllAlertsByType1Completed;
        
        public event GetEventsBySerialCompletedEventHandler GetEventsBySerialCompleted;
        
        public event GetEventsByDeviceNameCompletedEventHandler GetEventsByDeviceNameCompleted;
        
        public event GetCategoryEventsBySerialCompletedEventHandler GetCategoryEventsBySerialCompleted;
        
        public event GetCategorytEventsByDeviceNameCompletedEventHandler GetCategorytEventsByDeviceNameCompleted;
        
        public event GetEventsByListOfSerialsCompletedEventHandler GetEventsByListOfSerialsCompleted;
        
        public event GetEventsByListOfDeviceNamesCompletedEventHandler GetEventsByListOfDeviceNamesCompleted;
        
        public event GetCategoryEventsByListOfSerialsCompletedEventHandler GetCategoryEventsByListOfSerialsCompleted;
        
        public event GetCategoryEventsByListOfDeviceNamesCompletedEventHandler GetCategoryEventsByListOfDeviceNamesCompleted;
        
        public event GetAllEventsByTypeCompletedEventHandler GetAllEventsByTypeCompleted;
        
        public event GetAllEventsByCategoryCompletedEventHandler GetAllEventsByCategoryCompleted;
        
        public event SendMessageToDeviceByReferenceCompletedEventHandler SendMessageToDeviceByReferenceCompleted;
        
        public event SendMessageToDeviceByNameCompletedEventHandler SendMessageToDeviceByNameCompleted;
        
        public event SendMessageToDeviceBySerialCompletedEventHandler SendMessageToDeviceBySerialCompleted;
        
        public event GetNextEventDateByDeviceNameAndEventCategotyCompletedEventHandler GetNextEventDateByDeviceNameAndEventCategotyCompleted;
        
        public event GetNextEventDateBySerialAndEventCategoryCompletedEventHandler GetNextEventDateBySerialAndEventCategoryCompleted;
        
        public event GetNextEventDateByDeviceNameAndEventTypeCompletedEventHandler GetNextEventDateByDeviceNameAndEventTypeCompleted;
        
        public event GetNextEventDateBySerialAndEventTypeCompletedEventHandler GetNextEventDateBySerialAndEventTypeCompleted;
        
        public event GetAllDBBCompletedEventHandler GetAllDBBCompleted;
        
        public event GetAllDBBDevicesCompletedEventHandler GetAllDBBDevicesCompleted;
        
        public event GetAllPDACompletedEventHandler GetAllPDACompleted;
        
        public event GetAllPDADevicesCompletedEventHandler GetAllPDADevicesCompleted;
        
        public event GetAllDevicesCompletedEventHandler GetAllDevicesCompleted;
        
        public event GetAllDevicesDevicesCompletedEventHandler GetAllDevicesDevicesCompleted;
        
        public event Code39CompletedEventHandler Code39Completed;
        
        public event Code128CompletedEventHandler Code128Completed;
        
        public event Ean13CompletedEventHandler Ean13Completed;
        
        public event IsAuthorizedCompletedEventHandler IsAuthorizedCompleted;
        
        public event IsAuthorizedV2CompletedEventHandler IsAuthorizedV2Completed;
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetFuelGaugeLevelBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetFuelGaugeLevelBySerial(string serial, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetFuelGaugeLevelBySerial", new object[] {
                        serial,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetFuelGaugeLevelBySerialAsync(string serial, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetFuelGaugeLevelBySerialAsync(serial, fromUTC, toUTC, null);
        }
        
        public void GetFuelGaugeLevelBySerialAsync(string serial, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetFuelGaugeLevelBySerialOperationCompleted == null)) {
                this.GetFuelGaugeLevelBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFuelGaugeLevelBySerialOperationCompleted);
            }
            this.InvokeAsync("GetFuelGaugeLevelBySerial", new object[] {
                        serial,
                        fromUTC,
                        toUTC}, this.GetFuelGaugeLevelBySerialOperationCompleted, userState);
        }
        
        private void OnGetFuelGaugeLevelBySerialOperationCompleted(object arg) {
            if ((this.GetFuelGaugeLevelBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFuelGaugeLevelBySerialCompleted(this, new GetFuelGaugeLevelBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetFuelGaugeLevelByDeviceName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetFuelGaugeLevelByDeviceName(string name, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetFuelGaugeLevelByDeviceName", new object[] {
                        name,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetFuelGaugeLevelByDeviceNameAsync(string name, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetFuelGaugeLevelByDeviceNameAsync(name, fromUTC, toUTC, null);
        }
        
        public void GetFuelGaugeLevelByDeviceNameAsync(string name, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetFuelGaugeLevelByDeviceNameOperationCompleted == null)) {
                this.GetFuelGaugeLevelByDeviceNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFuelGaugeLevelByDeviceNameOperationCompleted);
            }
            this.InvokeAsync("GetFuelGaugeLevelByDeviceName", new object[] {
                        name,
                        fromUTC,
                        toUTC}, this.GetFuelGaugeLevelByDeviceNameOperationCompleted, userState);
        }
        
        private void OnGetFuelGaugeLevelByDeviceNameOperationCompleted(object arg) {
            if ((this.GetFuelGaugeLevelByDeviceNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFuelGaugeLevelByDeviceNameCompleted(this, new GetFuelGaugeLevelByDeviceNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetTemperatureBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetTemperatureBySerial(string serial, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetTemperatureBySerial", new object[] {
                        serial,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetTemperatureBySerialAsync(string serial, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetTemperatureBySerialAsync(serial, fromUTC, toUTC, null);
        }
        
        public void GetTemperatureBySerialAsync(string serial, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetTemperatureBySerialOperationCompleted == null)) {
                this.GetTemperatureBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTemperatureBySerialOperationCompleted);
            }
            this.InvokeAsync("GetTemperatureBySerial", new object[] {
                        serial,
                        fromUTC,
                        toUTC}, this.GetTemperatureBySerialOperationCompleted, userState);
        }
        
        private void OnGetTemperatureBySerialOperationCompleted(object arg) {
            if ((this.GetTemperatureBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTemperatureBySerialCompleted(this, new GetTemperatureBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetTemperatureByDeviceName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetTemperatureByDeviceName(string name, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetTemperatureByDeviceName", new object[] {
                        name,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetTemperatureByDeviceNameAsync(string name, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetTemperatureByDeviceNameAsync(name, fromUTC, toUTC, null);
        }
        
        public void GetTemperatureByDeviceNameAsync(string name, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetTemperatureByDeviceNameOperationCompleted == null)) {
                this.GetTemperatureByDeviceNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTemperatureByDeviceNameOperationCompleted);
            }
            this.InvokeAsync("GetTemperatureByDeviceName", new object[] {
                        name,
                        fromUTC,
                        toUTC}, this.GetTemperatureByDeviceNameOperationCompleted, userState);
        }
        
        private void OnGetTemperatureByDeviceNameOperationCompleted(object arg) {
            if ((this.GetTemperatureByDeviceNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTemperatureByDeviceNameCompleted(this, new GetTemperatureByDeviceNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetThermoDataBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public DeviceTemperature GetThermoDataBySerial(string serial, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetThermoDataBySerial", new object[] {
                        serial,
                        fromUTC,
                        toUTC});
            return ((DeviceTemperature)(results[0]));
        }
        
        public void GetThermoDataBySerialAsync(string serial, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetThermoDataBySerialAsync(serial, fromUTC, toUTC, null);
        }
        
        public void GetThermoDataBySerialAsync(string serial, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetThermoDataBySerialOperationCompleted == null)) {
                this.GetThermoDataBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetThermoDataBySerialOperationCompleted);
            }
            this.InvokeAsync("GetThermoDataBySerial", new object[] {
                        serial,
                        fromUTC,
                        toUTC}, this.GetThermoDataBySerialOperationCompleted, userState);
        }
        
        private void OnGetThermoDataBySerialOperationCompleted(object arg) {
            if ((this.GetThermoDataBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetThermoDataBySerialCompleted(this, new GetThermoDataBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetThermoDataByDeviceName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DeviceTemperature GetThermoDataByDeviceName(string name, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetThermoDataByDeviceName", new object[] {
                        name,
                        fromUTC,
                        toUTC});
            return ((DeviceTemperature)(results[0]));
        }
        
        public void GetThermoDataByDeviceNameAsync(string name, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetThermoDataByDeviceNameAsync(name, fromUTC, toUTC, null);
        }
        
        public void GetThermoDataByDeviceNameAsync(string name, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetThermoDataByDeviceNameOperationCompleted == null)) {
                this.GetThermoDataByDeviceNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetThermoDataByDeviceNameOperationCompleted);
            }
            this.InvokeAsync("GetThermoDataByDeviceName", new object[] {
                        name,
                        fromUTC,
                        toUTC}, this.GetThermoDataByDeviceNameOperationCompleted, userState);
        }
        
        private void OnGetThermoDataByDeviceNameOperationCompleted(object arg) {
            if ((this.GetThermoDataByDeviceNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetThermoDataByDeviceNameCompleted(this, new GetThermoDataByDeviceNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetNextThermoDateByDeviceName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetNextThermoDateByDeviceName(string name, System.DateTime date) {
            object[] results = this.Invoke("GetNextThermoDateByDeviceName", new object[] {
                        name,
                        date});
            return ((System.DateTime)(results[0]));
        }
        
        public void GetNextThermoDateByDeviceNameAsync(string name, System.DateTime date) {
            this.GetNextThermoDateByDeviceNameAsync(name, date, null);
        }
        
        public void GetNextThermoDateByDeviceNameAsync(string name, System.DateTime date, object userState) {
            if ((this.GetNextThermoDateByDeviceNameOperationCompleted == null)) {
                this.GetNextThermoDateByDeviceNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNextThermoDateByDeviceNameOperationCompleted);
            }
            this.InvokeAsync("GetNextThermoDateByDeviceName", new object[] {
                        name,
                        date}, this.GetNextThermoDateByDeviceNameOperationCompleted, userState);
        }
        
        private void OnGetNextThermoDateByDeviceNameOperationCompleted(object arg) {
            if ((this.GetNextThermoDateByDeviceNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNextThermoDateByDeviceNameCompleted(this, new GetNextThermoDateByDeviceNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetNextThermoDateBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetNextThermoDateBySerial(string serial, System.DateTime date) {
            object[] results = this.Invoke("GetNextThermoDateBySerial", new object[] {
                        serial,
                        date});
            return ((System.DateTime)(results[0]));
        }
        
        public void GetNextThermoDateBySerialAsync(string serial, System.DateTime date) {
            this.GetNextThermoDateBySerialAsync(serial, date, null);
        }
        
        public void GetNextThermoDateBySerialAsync(string serial, System.DateTime date, object userState) {
            if ((this.GetNextThermoDateBySerialOperationCompleted == null)) {
                this.GetNextThermoDateBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNextThermoDateBySerialOperationCompleted);
            }
            this.InvokeAsync("GetNextThermoDateBySerial", new object[] {
                        serial,
                        date}, this.GetNextThermoDateBySerialOperationCompleted, userState);
        }
        
        private void OnGetNextThermoDateBySerialOperationCompleted(object arg) {
            if ((this.GetNextThermoDateBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNextThermoDateBySerialCompleted(this, new GetNextThermoDateBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetLastPositionDataSetBySN", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetLastPositionDataSetBySN(string serialNumber) {
            object[] results = this.Invoke("GetLastPositionDataSetBySN", new object[] {
                        serialNumber});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetLastPositionDataSetBySNAsync(string serialNumber) {
            this.GetLastPositionDataSetBySNAsync(serialNumber, null);
        }
        
        public void GetLastPositionDataSetBySNAsync(string serialNumber, object userState) {
            if ((this.GetLastPositionDataSetBySNOperationCompleted == null)) {
                this.GetLastPositionDataSetBySNOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastPositionDataSetBySNOperationCompleted);
            }
            this.InvokeAsync("GetLastPositionDataSetBySN", new object[] {
                        serialNumber}, this.GetLastPositionDataSetBySNOperationCompleted, userState);
        }
        
        private void OnGetLastPositionDataSetBySNOperationCompleted(object arg) {
            if ((this.GetLastPositionDataSetBySNCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastPositionDataSetBySNCompleted(this, new GetLastPositionDataSetBySNCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetLastPositionDataSetByID", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataSet GetLastPositionDataSetByID(int devId) {
            object[] results = this.Invoke("GetLastPositionDataSetByID", new object[] {
                        devId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetLastPositionDataSetByIDAsync(int devId) {
            this.GetLastPositionDataSetByIDAsync(devId, null);
        }
        
        public void GetLastPositionDataSetByIDAsync(int devId, object userState) {
            if ((this.GetLastPositionDataSetByIDOperationCompleted == null)) {
                this.GetLastPositionDataSetByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastPositionDataSetByIDOperationCompleted);
            }
            this.InvokeAsync("GetLastPositionDataSetByID", new object[] {
                        devId}, this.GetLastPositionDataSetByIDOperationCompleted, userState);
        }
        
        private void OnGetLastPositionDataSetByIDOperationCompleted(object arg) {
            if ((this.GetLastPositionDataSetByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastPositionDataSetByIDCompleted(this, new GetLastPositionDataSetByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetPositionsByDateTime", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetPositionsByDateTime(string serial, System.DateTime fromLocal, System.DateTime toLocal) {
            object[] results = this.Invoke("GetPositionsByDateTime", new object[] {
                        serial,
                        fromLocal,
                        toLocal});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetPositionsByDateTimeAsync(string serial, System.DateTime fromLocal, System.DateTime toLocal) {
            this.GetPositionsByDateTimeAsync(serial, fromLocal, toLocal, null);
        }
        
        public void GetPositionsByDateTimeAsync(string serial, System.DateTime fromLocal, System.DateTime toLocal, object userState) {
            if ((this.GetPositionsByDateTimeOperationCompleted == null)) {
                this.GetPositionsByDateTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPositionsByDateTimeOperationCompleted);
            }
            this.InvokeAsync("GetPositionsByDateTime", new object[] {
                        serial,
                        fromLocal,
                        toLocal}, this.GetPositionsByDateTimeOperationCompleted, userState);
        }
        
        private void OnGetPositionsByDateTimeOperationCompleted(object arg) {
            if ((this.GetPositionsByDateTimeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPositionsByDateTimeCompleted(this, new GetPositionsByDateTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetLastPositionBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetLastPositionBySerial(string serial) {
            object[] results = this.Invoke("GetLastPositionBySerial", new object[] {
                        serial});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetLastPositionBySerialAsync(string serial) {
            this.GetLastPositionBySerialAsync(serial, null);
        }
        
        public void GetLastPositionBySerialAsync(string serial, object userState) {
            if ((this.GetLastPositionBySerialOperationCompleted == null)) {
                this.GetLastPositionBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastPositionBySerialOperationCompleted);
            }
            this.InvokeAsync("GetLastPositionBySerial", new object[] {
                        serial}, this.GetLastPositionBySerialOperationCompleted, userState);
        }
        
        private void OnGetLastPositionBySerialOperationCompleted(object arg) {
            if ((this.GetLastPositionBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastPositionBySerialCompleted(this, new GetLastPositionBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetLastPositionByDeviceName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetLastPositionByDeviceName(string deviceName) {
            object[] results = this.Invoke("GetLastPositionByDeviceName", new object[] {
                        deviceName});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetLastPositionByDeviceNameAsync(string deviceName) {
            this.GetLastPositionByDeviceNameAsync(deviceName, null);
        }
        
        public void GetLastPositionByDeviceNameAsync(string deviceName, object userState) {
            if ((this.GetLastPositionByDeviceNameOperationCompleted == null)) {
                this.GetLastPositionByDeviceNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastPositionByDeviceNameOperationCompleted);
            }
            this.InvokeAsync("GetLastPositionByDeviceName", new object[] {
                        deviceName}, this.GetLastPositionByDeviceNameOperationCompleted, userState);
        }
        
        private void OnGetLastPositionByDeviceNameOperationCompleted(object arg) {
            if ((this.GetLastPositionByDeviceNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastPositionByDeviceNameCompleted(this, new GetLastPositionByDeviceNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetPositionsBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetPositionsBySerial(string serial, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetPositionsBySerial", new object[] {
                        serial,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetPositionsBySerialAsync(string serial, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetPositionsBySerialAsync(serial, fromUTC, toUTC, null);
        }
        
        public void GetPositionsBySerialAsync(string serial, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetPositionsBySerialOperationCompleted == null)) {
                this.GetPositionsBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPositionsBySerialOperationCompleted);
            }
            this.InvokeAsync("GetPositionsBySerial", new object[] {
                        serial,
                        fromUTC,
                        toUTC}, this.GetPositionsBySerialOperationCompleted, userState);
        }
        
        private void OnGetPositionsBySerialOperationCompleted(object arg) {
            if ((this.GetPositionsBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPositionsBySerialCompleted(this, new GetPositionsBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetPositionsByDeviceName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetPositionsByDeviceName(string deviceName, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetPositionsByDeviceName", new object[] {
                        deviceName,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetPositionsByDeviceNameAsync(string deviceName, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetPositionsByDeviceNameAsync(deviceName, fromUTC, toUTC, null);
        }
        
        public void GetPositionsByDeviceNameAsync(string deviceName, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetPositionsByDeviceNameOperationCompleted == null)) {
                this.GetPositionsByDeviceNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPositionsByDeviceNameOperationCompleted);
            }
            this.InvokeAsync("GetPositionsByDeviceName", new object[] {
                        deviceName,
                        fromUTC,
                        toUTC}, this.GetPositionsByDeviceNameOperationCompleted, userState);
        }
        
        private void OnGetPositionsByDeviceNameOperationCompleted(object arg) {
            if ((this.GetPositionsByDeviceNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPositionsByDeviceNameCompleted(this, new GetPositionsByDeviceNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllPositionsBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetAllPositionsBySerial(string serial, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetAllPositionsBySerial", new object[] {
                        serial,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAllPositionsBySerialAsync(string serial, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetAllPositionsBySerialAsync(serial, fromUTC, toUTC, null);
        }
        
        public void GetAllPositionsBySerialAsync(string serial, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetAllPositionsBySerialOperationCompleted == null)) {
                this.GetAllPositionsBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllPositionsBySerialOperationCompleted);
            }
            this.InvokeAsync("GetAllPositionsBySerial", new object[] {
                        serial,
                        fromUTC,
                        toUTC}, this.GetAllPositionsBySerialOperationCompleted, userState);
        }
        
        private void OnGetAllPositionsBySerialOperationCompleted(object arg) {
            if ((this.GetAllPositionsBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllPositionsBySerialCompleted(this, new GetAllPositionsBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllPositionsByDeviceName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetAllPositionsByDeviceName(string deviceName, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetAllPositionsByDeviceName", new object[] {
                        deviceName,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAllPositionsByDeviceNameAsync(string deviceName, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetAllPositionsByDeviceNameAsync(deviceName, fromUTC, toUTC, null);
        }
        
        public void GetAllPositionsByDeviceNameAsync(string deviceName, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetAllPositionsByDeviceNameOperationCompleted == null)) {
                this.GetAllPositionsByDeviceNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllPositionsByDeviceNameOperationCompleted);
            }
            this.InvokeAsync("GetAllPositionsByDeviceName", new object[] {
                        deviceName,
                        fromUTC,
                        toUTC}, this.GetAllPositionsByDeviceNameOperationCompleted, userState);
        }
        
        private void OnGetAllPositionsByDeviceNameOperationCompleted(object arg) {
            if ((this.GetAllPositionsByDeviceNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllPositionsByDeviceNameCompleted(this, new GetAllPositionsByDeviceNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetNextPositionDateBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetNextPositionDateBySerial(string serial, System.DateTime date) {
            object[] results = this.Invoke("GetNextPositionDateBySerial", new object[] {
                        serial,
                        date});
            return ((System.DateTime)(results[0]));
        }
        
        public void GetNextPositionDateBySerialAsync(string serial, System.DateTime date) {
            this.GetNextPositionDateBySerialAsync(serial, date, null);
        }
        
        public void GetNextPositionDateBySerialAsync(string serial, System.DateTime date, object userState) {
            if ((this.GetNextPositionDateBySerialOperationCompleted == null)) {
                this.GetNextPositionDateBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNextPositionDateBySerialOperationCompleted);
            }
            this.InvokeAsync("GetNextPositionDateBySerial", new object[] {
                        serial,
                        date}, this.GetNextPositionDateBySerialOperationCompleted, userState);
        }
        
        private void OnGetNextPositionDateBySerialOperationCompleted(object arg) {
            if ((this.GetNextPositionDateBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNextPositionDateBySerialCompleted(this, new GetNextPositionDateBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetNextPositionDateByDeviceName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetNextPositionDateByDeviceName(string deviceName, System.DateTime date) {
            object[] results = this.Invoke("GetNextPositionDateByDeviceName", new object[] {
                        deviceName,
                        date});
            return ((System.DateTime)(results[0]));
        }
        
        public void GetNextPositionDateByDeviceNameAsync(string deviceName, System.DateTime date) {
            this.GetNextPositionDateByDeviceNameAsync(deviceName, date, null);
        }
        
        public void GetNextPositionDateByDeviceNameAsync(string deviceName, System.DateTime date, object userState) {
            if ((this.GetNextPositionDateByDeviceNameOperationCompleted == null)) {
                this.GetNextPositionDateByDeviceNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNextPositionDateByDeviceNameOperationCompleted);
            }
            this.InvokeAsync("GetNextPositionDateByDeviceName", new object[] {
                        deviceName,
                        date}, this.GetNextPositionDateByDeviceNameOperationCompleted, userState);
        }
        
        private void OnGetNextPositionDateByDeviceNameOperationCompleted(object arg) {
            if ((this.GetNextPositionDateByDeviceNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNextPositionDateByDeviceNameCompleted(this, new GetNextPositionDateByDeviceNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAlertsBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetAlertsBySerial(string serial, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetAlertsBySerial", new object[] {
                        serial,
                        type,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAlertsBySerialAsync(string serial, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetAlertsBySerialAsync(serial, type, fromUTC, toUTC, null);
        }
        
        public void GetAlertsBySerialAsync(string serial, string type, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetAlertsBySerialOperationCompleted == null)) {
                this.GetAlertsBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAlertsBySerialOperationCompleted);
            }
            this.InvokeAsync("GetAlertsBySerial", new object[] {
                        serial,
                        type,
                        fromUTC,
                        toUTC}, this.GetAlertsBySerialOperationCompleted, userState);
        }
        
        private void OnGetAlertsBySerialOperationCompleted(object arg) {
            if ((this.GetAlertsBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAlertsBySerialCompleted(this, new GetAlertsBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAlertsBySerial with positions", RequestElementName="GetAlertsBySerial with positions", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseElementName="GetAlertsBySerial with positionsResponse", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="GetAlertsBySerial1")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [return: System.Xml.Serialization.XmlElementAttribute("GetAlertsBySerial with positionsResult")]
        public System.Data.DataTable GetAlertsBySerial(string serial, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition) {
            object[] results = this.Invoke("GetAlertsBySerial1", new object[] {
                        serial,
                        type,
                        fromUTC,
                        toUTC,
                        addPosition});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAlertsBySerial1Async(string serial, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition) {
            this.GetAlertsBySerial1Async(serial, type, fromUTC, toUTC, addPosition, null);
        }
        
        public void GetAlertsBySerial1Async(string serial, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition, object userState) {
            if ((this.GetAlertsBySerial1OperationCompleted == null)) {
                this.GetAlertsBySerial1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAlertsBySerial1OperationCompleted);
            }
            this.InvokeAsync("GetAlertsBySerial1", new object[] {
                        serial,
                        type,
                        fromUTC,
                        toUTC,
                        addPosition}, this.GetAlertsBySerial1OperationCompleted, userState);
        }
        
        private void OnGetAlertsBySerial1OperationCompleted(object arg) {
            if ((this.GetAlertsBySerial1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAlertsBySerial1Completed(this, new GetAlertsBySerial1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAlertsByDeviceName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetAlertsByDeviceName(string deviceName, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetAlertsByDeviceName", new object[] {
                        deviceName,
                        type,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAlertsByDeviceNameAsync(string deviceName, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetAlertsByDeviceNameAsync(deviceName, type, fromUTC, toUTC, null);
        }
        
        public void GetAlertsByDeviceNameAsync(string deviceName, string type, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetAlertsByDeviceNameOperationCompleted == null)) {
                this.GetAlertsByDeviceNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAlertsByDeviceNameOperationCompleted);
            }
            this.InvokeAsync("GetAlertsByDeviceName", new object[] {
                        deviceName,
                        type,
                        fromUTC,
                        toUTC}, this.GetAlertsByDeviceNameOperationCompleted, userState);
        }
        
        private void OnGetAlertsByDeviceNameOperationCompleted(object arg) {
            if ((this.GetAlertsByDeviceNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAlertsByDeviceNameCompleted(this, new GetAlertsByDeviceNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAlertsByDeviceName with positions", RequestElementName="GetAlertsByDeviceName with positions", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseElementName="GetAlertsByDeviceName with positionsResponse", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="GetAlertsByDeviceName1")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [return: System.Xml.Serialization.XmlElementAttribute("GetAlertsByDeviceName with positionsResult")]
        public System.Data.DataTable GetAlertsByDeviceName(string deviceName, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition) {
            object[] results = this.Invoke("GetAlertsByDeviceName1", new object[] {
                        deviceName,
                        type,
                        fromUTC,
                        toUTC,
                        addPosition});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAlertsByDeviceName1Async(string deviceName, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition) {
            this.GetAlertsByDeviceName1Async(deviceName, type, fromUTC, toUTC, addPosition, null);
        }
        
        public void GetAlertsByDeviceName1Async(string deviceName, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition, object userState) {
            if ((this.GetAlertsByDeviceName1OperationCompleted == null)) {
                this.GetAlertsByDeviceName1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAlertsByDeviceName1OperationCompleted);
            }
            this.InvokeAsync("GetAlertsByDeviceName1", new object[] {
                        deviceName,
                        type,
                        fromUTC,
                        toUTC,
                        addPosition}, this.GetAlertsByDeviceName1OperationCompleted, userState);
        }
        
        private void OnGetAlertsByDeviceName1OperationCompleted(object arg) {
            if ((this.GetAlertsByDeviceName1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAlertsByDeviceName1Completed(this, new GetAlertsByDeviceName1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAlertsByListOfSerials", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetAlertsByListOfSerials(string[] listOfSerials, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetAlertsByListOfSerials", new object[] {
                        listOfSerials,
                        type,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAlertsByListOfSerialsAsync(string[] listOfSerials, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetAlertsByListOfSerialsAsync(listOfSerials, type, fromUTC, toUTC, null);
        }
        
        public void GetAlertsByListOfSerialsAsync(string[] listOfSerials, string type, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetAlertsByListOfSerialsOperationCompleted == null)) {
                this.GetAlertsByListOfSerialsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAlertsByListOfSerialsOperationCompleted);
            }
            this.InvokeAsync("GetAlertsByListOfSerials", new object[] {
                        listOfSerials,
                        type,
                        fromUTC,
                        toUTC}, this.GetAlertsByListOfSerialsOperationCompleted, userState);
        }
        
        private void OnGetAlertsByListOfSerialsOperationCompleted(object arg) {
            if ((this.GetAlertsByListOfSerialsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAlertsByListOfSerialsCompleted(this, new GetAlertsByListOfSerialsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAlertsByListOfSerials with positions", RequestElementName="GetAlertsByListOfSerials with positions", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseElementName="GetAlertsByListOfSerials with positionsResponse", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="GetAlertsByListOfSerials1")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [return: System.Xml.Serialization.XmlElementAttribute("GetAlertsByListOfSerials with positionsResult")]
        public System.Data.DataTable GetAlertsByListOfSerials(string[] listOfSerials, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition) {
            object[] results = this.Invoke("GetAlertsByListOfSerials1", new object[] {
                        listOfSerials,
                        type,
                        fromUTC,
                        toUTC,
                        addPosition});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAlertsByListOfSerials1Async(string[] listOfSerials, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition) {
            this.GetAlertsByListOfSerials1Async(listOfSerials, type, fromUTC, toUTC, addPosition, null);
        }
        
        public void GetAlertsByListOfSerials1Async(string[] listOfSerials, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition, object userState) {
            if ((this.GetAlertsByListOfSerials1OperationCompleted == null)) {
                this.GetAlertsByListOfSerials1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAlertsByListOfSerials1OperationCompleted);
            }
            this.InvokeAsync("GetAlertsByListOfSerials1", new object[] {
                        listOfSerials,
                        type,
                        fromUTC,
                        toUTC,
                        addPosition}, this.GetAlertsByListOfSerials1OperationCompleted, userState);
        }
        
        private void OnGetAlertsByListOfSerials1OperationCompleted(object arg) {
            if ((this.GetAlertsByListOfSerials1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAlertsByListOfSerials1Completed(this, new GetAlertsByListOfSerials1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAlertsByListOfDeviceNames", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetAlertsByListOfDeviceNames(string[] listOfDeviceNames, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetAlertsByListOfDeviceNames", new object[] {
                        listOfDeviceNames,
                        type,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAlertsByListOfDeviceNamesAsync(string[] listOfDeviceNames, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetAlertsByListOfDeviceNamesAsync(listOfDeviceNames, type, fromUTC, toUTC, null);
        }
        
        public void GetAlertsByListOfDeviceNamesAsync(string[] listOfDeviceNames, string type, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetAlertsByListOfDeviceNamesOperationCompleted == null)) {
                this.GetAlertsByListOfDeviceNamesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAlertsByListOfDeviceNamesOperationCompleted);
            }
            this.InvokeAsync("GetAlertsByListOfDeviceNames", new object[] {
                        listOfDeviceNames,
                        type,
                        fromUTC,
                        toUTC}, this.GetAlertsByListOfDeviceNamesOperationCompleted, userState);
        }
        
        private void OnGetAlertsByListOfDeviceNamesOperationCompleted(object arg) {
            if ((this.GetAlertsByListOfDeviceNamesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAlertsByListOfDeviceNamesCompleted(this, new GetAlertsByListOfDeviceNamesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAlertsByListOfDeviceNames with positions", RequestElementName="GetAlertsByListOfDeviceNames with positions", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseElementName="GetAlertsByListOfDeviceNames with positionsResponse", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="GetAlertsByListOfDeviceNames1")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [return: System.Xml.Serialization.XmlElementAttribute("GetAlertsByListOfDeviceNames with positionsResult")]
        public System.Data.DataTable GetAlertsByListOfDeviceNames(string[] listOfDeviceNames, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition) {
            object[] results = this.Invoke("GetAlertsByListOfDeviceNames1", new object[] {
                        listOfDeviceNames,
                        type,
                        fromUTC,
                        toUTC,
                        addPosition});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAlertsByListOfDeviceNames1Async(string[] listOfDeviceNames, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition) {
            this.GetAlertsByListOfDeviceNames1Async(listOfDeviceNames, type, fromUTC, toUTC, addPosition, null);
        }
        
        public void GetAlertsByListOfDeviceNames1Async(string[] listOfDeviceNames, string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition, object userState) {
            if ((this.GetAlertsByListOfDeviceNames1OperationCompleted == null)) {
                this.GetAlertsByListOfDeviceNames1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAlertsByListOfDeviceNames1OperationCompleted);
            }
            this.InvokeAsync("GetAlertsByListOfDeviceNames1", new object[] {
                        listOfDeviceNames,
                        type,
                        fromUTC,
                        toUTC,
                        addPosition}, this.GetAlertsByListOfDeviceNames1OperationCompleted, userState);
        }
        
        private void OnGetAlertsByListOfDeviceNames1OperationCompleted(object arg) {
            if ((this.GetAlertsByListOfDeviceNames1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAlertsByListOfDeviceNames1Completed(this, new GetAlertsByListOfDeviceNames1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllAlertsByType", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetAllAlertsByType(string type, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetAllAlertsByType", new object[] {
                        type,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAllAlertsByTypeAsync(string type, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetAllAlertsByTypeAsync(type, fromUTC, toUTC, null);
        }
        
        public void GetAllAlertsByTypeAsync(string type, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetAllAlertsByTypeOperationCompleted == null)) {
                this.GetAllAlertsByTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllAlertsByTypeOperationCompleted);
            }
            this.InvokeAsync("GetAllAlertsByType", new object[] {
                        type,
                        fromUTC,
                        toUTC}, this.GetAllAlertsByTypeOperationCompleted, userState);
        }
        
        private void OnGetAllAlertsByTypeOperationCompleted(object arg) {
            if ((this.GetAllAlertsByTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllAlertsByTypeCompleted(this, new GetAllAlertsByTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllAlertsByType with positions", RequestElementName="GetAllAlertsByType with positions", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseElementName="GetAllAlertsByType with positionsResponse", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="GetAllAlertsByType1")]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [return: System.Xml.Serialization.XmlElementAttribute("GetAllAlertsByType with positionsResult")]
        public System.Data.DataTable GetAllAlertsByType(string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition) {
            object[] results = this.Invoke("GetAllAlertsByType1", new object[] {
                        type,
                        fromUTC,
                        toUTC,
                        addPosition});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAllAlertsByType1Async(string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition) {
            this.GetAllAlertsByType1Async(type, fromUTC, toUTC, addPosition, null);
        }
        
        public void GetAllAlertsByType1Async(string type, System.DateTime fromUTC, System.DateTime toUTC, bool addPosition, object userState) {
            if ((this.GetAllAlertsByType1OperationCompleted == null)) {
                this.GetAllAlertsByType1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllAlertsByType1OperationCompleted);
            }
            this.InvokeAsync("GetAllAlertsByType1", new object[] {
                        type,
                        fromUTC,
                        toUTC,
                        addPosition}, this.GetAllAlertsByType1OperationCompleted, userState);
        }
        
        private void OnGetAllAlertsByType1OperationCompleted(object arg) {
            if ((this.GetAllAlertsByType1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllAlertsByType1Completed(this, new GetAllAlertsByType1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetEventsBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetEventsBySerial(string serial, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetEventsBySerial", new object[] {
                        serial,
                        type,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetEventsBySerialAsync(string serial, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetEventsBySerialAsync(serial, type, fromUTC, toUTC, null);
        }
        
        public void GetEventsBySerialAsync(string serial, string type, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetEventsBySerialOperationCompleted == null)) {
                this.GetEventsBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEventsBySerialOperationCompleted);
            }
            this.InvokeAsync("GetEventsBySerial", new object[] {
                        serial,
                        type,
                        fromUTC,
                        toUTC}, this.GetEventsBySerialOperationCompleted, userState);
        }
        
        private void OnGetEventsBySerialOperationCompleted(object arg) {
            if ((this.GetEventsBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEventsBySerialCompleted(this, new GetEventsBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetEventsByDeviceName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetEventsByDeviceName(string deviceName, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetEventsByDeviceName", new object[] {
                        deviceName,
                        type,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetEventsByDeviceNameAsync(string deviceName, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetEventsByDeviceNameAsync(deviceName, type, fromUTC, toUTC, null);
        }
        
        public void GetEventsByDeviceNameAsync(string deviceName, string type, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetEventsByDeviceNameOperationCompleted == null)) {
                this.GetEventsByDeviceNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEventsByDeviceNameOperationCompleted);
            }
            this.InvokeAsync("GetEventsByDeviceName", new object[] {
                        deviceName,
                        type,
                        fromUTC,
                        toUTC}, this.GetEventsByDeviceNameOperationCompleted, userState);
        }
        
        private void OnGetEventsByDeviceNameOperationCompleted(object arg) {
            if ((this.GetEventsByDeviceNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEventsByDeviceNameCompleted(this, new GetEventsByDeviceNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetCategoryEventsBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetCategoryEventsBySerial(string serial, string category, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetCategoryEventsBySerial", new object[] {
                        serial,
                        category,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetCategoryEventsBySerialAsync(string serial, string category, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetCategoryEventsBySerialAsync(serial, category, fromUTC, toUTC, null);
        }
        
        public void GetCategoryEventsBySerialAsync(string serial, string category, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetCategoryEventsBySerialOperationCompleted == null)) {
                this.GetCategoryEventsBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCategoryEventsBySerialOperationCompleted);
            }
            this.InvokeAsync("GetCategoryEventsBySerial", new object[] {
                        serial,
                        category,
                        fromUTC,
                        toUTC}, this.GetCategoryEventsBySerialOperationCompleted, userState);
        }
        
        private void OnGetCategoryEventsBySerialOperationCompleted(object arg) {
            if ((this.GetCategoryEventsBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCategoryEventsBySerialCompleted(this, new GetCategoryEventsBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetCategorytEventsByDeviceName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetCategorytEventsByDeviceName(string deviceName, string category, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetCategorytEventsByDeviceName", new object[] {
                        deviceName,
                        category,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetCategorytEventsByDeviceNameAsync(string deviceName, string category, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetCategorytEventsByDeviceNameAsync(deviceName, category, fromUTC, toUTC, null);
        }
        
        public void GetCategorytEventsByDeviceNameAsync(string deviceName, string category, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetCategorytEventsByDeviceNameOperationCompleted == null)) {
                this.GetCategorytEventsByDeviceNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCategorytEventsByDeviceNameOperationCompleted);
            }
            this.InvokeAsync("GetCategorytEventsByDeviceName", new object[] {
                        deviceName,
                        category,
                        fromUTC,
                        toUTC}, this.GetCategorytEventsByDeviceNameOperationCompleted, userState);
        }
        
        private void OnGetCategorytEventsByDeviceNameOperationCompleted(object arg) {
            if ((this.GetCategorytEventsByDeviceNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCategorytEventsByDeviceNameCompleted(this, new GetCategorytEventsByDeviceNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetEventsByListOfSerials", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetEventsByListOfSerials(string[] listOfSerials, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetEventsByListOfSerials", new object[] {
                        listOfSerials,
                        type,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetEventsByListOfSerialsAsync(string[] listOfSerials, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetEventsByListOfSerialsAsync(listOfSerials, type, fromUTC, toUTC, null);
        }
        
        public void GetEventsByListOfSerialsAsync(string[] listOfSerials, string type, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetEventsByListOfSerialsOperationCompleted == null)) {
                this.GetEventsByListOfSerialsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEventsByListOfSerialsOperationCompleted);
            }
            this.InvokeAsync("GetEventsByListOfSerials", new object[] {
                        listOfSerials,
                        type,
                        fromUTC,
                        toUTC}, this.GetEventsByListOfSerialsOperationCompleted, userState);
        }
        
        private void OnGetEventsByListOfSerialsOperationCompleted(object arg) {
            if ((this.GetEventsByListOfSerialsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEventsByListOfSerialsCompleted(this, new GetEventsByListOfSerialsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetEventsByListOfDeviceNames", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetEventsByListOfDeviceNames(string[] listOfDeviceNames, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetEventsByListOfDeviceNames", new object[] {
                        listOfDeviceNames,
                        type,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetEventsByListOfDeviceNamesAsync(string[] listOfDeviceNames, string type, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetEventsByListOfDeviceNamesAsync(listOfDeviceNames, type, fromUTC, toUTC, null);
        }
        
        public void GetEventsByListOfDeviceNamesAsync(string[] listOfDeviceNames, string type, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetEventsByListOfDeviceNamesOperationCompleted == null)) {
                this.GetEventsByListOfDeviceNamesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetEventsByListOfDeviceNamesOperationCompleted);
            }
            this.InvokeAsync("GetEventsByListOfDeviceNames", new object[] {
                        listOfDeviceNames,
                        type,
                        fromUTC,
                        toUTC}, this.GetEventsByListOfDeviceNamesOperationCompleted, userState);
        }
        
        private void OnGetEventsByListOfDeviceNamesOperationCompleted(object arg) {
            if ((this.GetEventsByListOfDeviceNamesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetEventsByListOfDeviceNamesCompleted(this, new GetEventsByListOfDeviceNamesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetCategoryEventsByListOfSerials", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetCategoryEventsByListOfSerials(string[] listOfSerials, string category, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetCategoryEventsByListOfSerials", new object[] {
                        listOfSerials,
                        category,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetCategoryEventsByListOfSerialsAsync(string[] listOfSerials, string category, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetCategoryEventsByListOfSerialsAsync(listOfSerials, category, fromUTC, toUTC, null);
        }
        
        public void GetCategoryEventsByListOfSerialsAsync(string[] listOfSerials, string category, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetCategoryEventsByListOfSerialsOperationCompleted == null)) {
                this.GetCategoryEventsByListOfSerialsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCategoryEventsByListOfSerialsOperationCompleted);
            }
            this.InvokeAsync("GetCategoryEventsByListOfSerials", new object[] {
                        listOfSerials,
                        category,
                        fromUTC,
                        toUTC}, this.GetCategoryEventsByListOfSerialsOperationCompleted, userState);
        }
        
        private void OnGetCategoryEventsByListOfSerialsOperationCompleted(object arg) {
            if ((this.GetCategoryEventsByListOfSerialsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCategoryEventsByListOfSerialsCompleted(this, new GetCategoryEventsByListOfSerialsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetCategoryEventsByListOfDeviceNames", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetCategoryEventsByListOfDeviceNames(string[] listOfDeviceNames, string category, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetCategoryEventsByListOfDeviceNames", new object[] {
                        listOfDeviceNames,
                        category,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetCategoryEventsByListOfDeviceNamesAsync(string[] listOfDeviceNames, string category, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetCategoryEventsByListOfDeviceNamesAsync(listOfDeviceNames, category, fromUTC, toUTC, null);
        }
        
        public void GetCategoryEventsByListOfDeviceNamesAsync(string[] listOfDeviceNames, string category, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetCategoryEventsByListOfDeviceNamesOperationCompleted == null)) {
                this.GetCategoryEventsByListOfDeviceNamesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCategoryEventsByListOfDeviceNamesOperationCompleted);
            }
            this.InvokeAsync("GetCategoryEventsByListOfDeviceNames", new object[] {
                        listOfDeviceNames,
                        category,
                        fromUTC,
                        toUTC}, this.GetCategoryEventsByListOfDeviceNamesOperationCompleted, userState);
        }
        
        private void OnGetCategoryEventsByListOfDeviceNamesOperationCompleted(object arg) {
            if ((this.GetCategoryEventsByListOfDeviceNamesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCategoryEventsByListOfDeviceNamesCompleted(this, new GetCategoryEventsByListOfDeviceNamesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllEventsByType", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetAllEventsByType(string type, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetAllEventsByType", new object[] {
                        type,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAllEventsByTypeAsync(string type, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetAllEventsByTypeAsync(type, fromUTC, toUTC, null);
        }
        
        public void GetAllEventsByTypeAsync(string type, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetAllEventsByTypeOperationCompleted == null)) {
                this.GetAllEventsByTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllEventsByTypeOperationCompleted);
            }
            this.InvokeAsync("GetAllEventsByType", new object[] {
                        type,
                        fromUTC,
                        toUTC}, this.GetAllEventsByTypeOperationCompleted, userState);
        }
        
        private void OnGetAllEventsByTypeOperationCompleted(object arg) {
            if ((this.GetAllEventsByTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllEventsByTypeCompleted(this, new GetAllEventsByTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllEventsByCategory", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetAllEventsByCategory(string category, System.DateTime fromUTC, System.DateTime toUTC) {
            object[] results = this.Invoke("GetAllEventsByCategory", new object[] {
                        category,
                        fromUTC,
                        toUTC});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAllEventsByCategoryAsync(string category, System.DateTime fromUTC, System.DateTime toUTC) {
            this.GetAllEventsByCategoryAsync(category, fromUTC, toUTC, null);
        }
        
        public void GetAllEventsByCategoryAsync(string category, System.DateTime fromUTC, System.DateTime toUTC, object userState) {
            if ((this.GetAllEventsByCategoryOperationCompleted == null)) {
                this.GetAllEventsByCategoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllEventsByCategoryOperationCompleted);
            }
            this.InvokeAsync("GetAllEventsByCategory", new object[] {
                        category,
                        fromUTC,
                        toUTC}, this.GetAllEventsByCategoryOperationCompleted, userState);
        }
        
        private void OnGetAllEventsByCategoryOperationCompleted(object arg) {
            if ((this.GetAllEventsByCategoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllEventsByCategoryCompleted(this, new GetAllEventsByCategoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/SendMessageToDeviceByReference", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public bool SendMessageToDeviceByReference(string message, string deviceReference, string userName) {
            object[] results = this.Invoke("SendMessageToDeviceByReference", new object[] {
                        message,
                        deviceReference,
                        userName});
            return ((bool)(results[0]));
        }
        
        public void SendMessageToDeviceByReferenceAsync(string message, string deviceReference, string userName) {
            this.SendMessageToDeviceByReferenceAsync(message, deviceReference, userName, null);
        }
        
        public void SendMessageToDeviceByReferenceAsync(string message, string deviceReference, string userName, object userState) {
            if ((this.SendMessageToDeviceByReferenceOperationCompleted == null)) {
                this.SendMessageToDeviceByReferenceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendMessageToDeviceByReferenceOperationCompleted);
            }
            this.InvokeAsync("SendMessageToDeviceByReference", new object[] {
                        message,
                        deviceReference,
                        userName}, this.SendMessageToDeviceByReferenceOperationCompleted, userState);
        }
        
        private void OnSendMessageToDeviceByReferenceOperationCompleted(object arg) {
            if ((this.SendMessageToDeviceByReferenceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendMessageToDeviceByReferenceCompleted(this, new SendMessageToDeviceByReferenceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/SendMessageToDeviceByName", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public bool SendMessageToDeviceByName(string message, string deviceName, string userName) {
            object[] results = this.Invoke("SendMessageToDeviceByName", new object[] {
                        message,
                        deviceName,
                        userName});
            return ((bool)(results[0]));
        }
        
        public void SendMessageToDeviceByNameAsync(string message, string deviceName, string userName) {
            this.SendMessageToDeviceByNameAsync(message, deviceName, userName, null);
        }
        
        public void SendMessageToDeviceByNameAsync(string message, string deviceName, string userName, object userState) {
            if ((this.SendMessageToDeviceByNameOperationCompleted == null)) {
                this.SendMessageToDeviceByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendMessageToDeviceByNameOperationCompleted);
            }
            this.InvokeAsync("SendMessageToDeviceByName", new object[] {
                        message,
                        deviceName,
                        userName}, this.SendMessageToDeviceByNameOperationCompleted, userState);
        }
        
        private void OnSendMessageToDeviceByNameOperationCompleted(object arg) {
            if ((this.SendMessageToDeviceByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendMessageToDeviceByNameCompleted(this, new SendMessageToDeviceByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/SendMessageToDeviceBySerial", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public bool SendMessageToDeviceBySerial(string message, string deviceSerial, string userName) {
            object[] results = this.Invoke("SendMessageToDeviceBySerial", new object[] {
                        message,
                        deviceSerial,
                        userName});
            return ((bool)(results[0]));
        }
        
        public void SendMessageToDeviceBySerialAsync(string message, string deviceSerial, string userName) {
            this.SendMessageToDeviceBySerialAsync(message, deviceSerial, userName, null);
        }
        
        public void SendMessageToDeviceBySerialAsync(string message, string deviceSerial, string userName, object userState) {
            if ((this.SendMessageToDeviceBySerialOperationCompleted == null)) {
                this.SendMessageToDeviceBySerialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendMessageToDeviceBySerialOperationCompleted);
            }
            this.InvokeAsync("SendMessageToDeviceBySerial", new object[] {
                        message,
                        deviceSerial,
                        userName}, this.SendMessageToDeviceBySerialOperationCompleted, userState);
        }
        
        private void OnSendMessageToDeviceBySerialOperationCompleted(object arg) {
            if ((this.SendMessageToDeviceBySerialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendMessageToDeviceBySerialCompleted(this, new SendMessageToDeviceBySerialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetNextEventDateByDeviceNameAndEventCategoty", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetNextEventDateByDeviceNameAndEventCategoty(string name, string category, System.DateTime date) {
            object[] results = this.Invoke("GetNextEventDateByDeviceNameAndEventCategoty", new object[] {
                        name,
                        category,
                        date});
            return ((System.DateTime)(results[0]));
        }
        
        public void GetNextEventDateByDeviceNameAndEventCategotyAsync(string name, string category, System.DateTime date) {
            this.GetNextEventDateByDeviceNameAndEventCategotyAsync(name, category, date, null);
        }
        
        public void GetNextEventDateByDeviceNameAndEventCategotyAsync(string name, string category, System.DateTime date, object userState) {
            if ((this.GetNextEventDateByDeviceNameAndEventCategotyOperationCompleted == null)) {
                this.GetNextEventDateByDeviceNameAndEventCategotyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNextEventDateByDeviceNameAndEventCategotyOperationCompleted);
            }
            this.InvokeAsync("GetNextEventDateByDeviceNameAndEventCategoty", new object[] {
                        name,
                        category,
                        date}, this.GetNextEventDateByDeviceNameAndEventCategotyOperationCompleted, userState);
        }
        
        private void OnGetNextEventDateByDeviceNameAndEventCategotyOperationCompleted(object arg) {
            if ((this.GetNextEventDateByDeviceNameAndEventCategotyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNextEventDateByDeviceNameAndEventCategotyCompleted(this, new GetNextEventDateByDeviceNameAndEventCategotyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetNextEventDateBySerialAndEventCategory", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetNextEventDateBySerialAndEventCategory(string serial, string category, System.DateTime date) {
            object[] results = this.Invoke("GetNextEventDateBySerialAndEventCategory", new object[] {
                        serial,
                        category,
                        date});
            return ((System.DateTime)(results[0]));
        }
        
        public void GetNextEventDateBySerialAndEventCategoryAsync(string serial, string category, System.DateTime date) {
            this.GetNextEventDateBySerialAndEventCategoryAsync(serial, category, date, null);
        }
        
        public void GetNextEventDateBySerialAndEventCategoryAsync(string serial, string category, System.DateTime date, object userState) {
            if ((this.GetNextEventDateBySerialAndEventCategoryOperationCompleted == null)) {
                this.GetNextEventDateBySerialAndEventCategoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNextEventDateBySerialAndEventCategoryOperationCompleted);
            }
            this.InvokeAsync("GetNextEventDateBySerialAndEventCategory", new object[] {
                        serial,
                        category,
                        date}, this.GetNextEventDateBySerialAndEventCategoryOperationCompleted, userState);
        }
        
        private void OnGetNextEventDateBySerialAndEventCategoryOperationCompleted(object arg) {
            if ((this.GetNextEventDateBySerialAndEventCategoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNextEventDateBySerialAndEventCategoryCompleted(this, new GetNextEventDateBySerialAndEventCategoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetNextEventDateByDeviceNameAndEventType", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetNextEventDateByDeviceNameAndEventType(string name, string eventType, System.DateTime date) {
            object[] results = this.Invoke("GetNextEventDateByDeviceNameAndEventType", new object[] {
                        name,
                        eventType,
                        date});
            return ((System.DateTime)(results[0]));
        }
        
        public void GetNextEventDateByDeviceNameAndEventTypeAsync(string name, string eventType, System.DateTime date) {
            this.GetNextEventDateByDeviceNameAndEventTypeAsync(name, eventType, date, null);
        }
        
        public void GetNextEventDateByDeviceNameAndEventTypeAsync(string name, string eventType, System.DateTime date, object userState) {
            if ((this.GetNextEventDateByDeviceNameAndEventTypeOperationCompleted == null)) {
                this.GetNextEventDateByDeviceNameAndEventTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNextEventDateByDeviceNameAndEventTypeOperationCompleted);
            }
            this.InvokeAsync("GetNextEventDateByDeviceNameAndEventType", new object[] {
                        name,
                        eventType,
                        date}, this.GetNextEventDateByDeviceNameAndEventTypeOperationCompleted, userState);
        }
        
        private void OnGetNextEventDateByDeviceNameAndEventTypeOperationCompleted(object arg) {
            if ((this.GetNextEventDateByDeviceNameAndEventTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNextEventDateByDeviceNameAndEventTypeCompleted(this, new GetNextEventDateByDeviceNameAndEventTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetNextEventDateBySerialAndEventType", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetNextEventDateBySerialAndEventType(string serial, string eventType, System.DateTime date) {
            object[] results = this.Invoke("GetNextEventDateBySerialAndEventType", new object[] {
                        serial,
                        eventType,
                        date});
            return ((System.DateTime)(results[0]));
        }
        
        public void GetNextEventDateBySerialAndEventTypeAsync(string serial, string eventType, System.DateTime date) {
            this.GetNextEventDateBySerialAndEventTypeAsync(serial, eventType, date, null);
        }
        
        public void GetNextEventDateBySerialAndEventTypeAsync(string serial, string eventType, System.DateTime date, object userState) {
            if ((this.GetNextEventDateBySerialAndEventTypeOperationCompleted == null)) {
                this.GetNextEventDateBySerialAndEventTypeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNextEventDateBySerialAndEventTypeOperationCompleted);
            }
            this.InvokeAsync("GetNextEventDateBySerialAndEventType", new object[] {
                        serial,
                        eventType,
                        date}, this.GetNextEventDateBySerialAndEventTypeOperationCompleted, userState);
        }
        
        private void OnGetNextEventDateBySerialAndEventTypeOperationCompleted(object arg) {
            if ((this.GetNextEventDateBySerialAndEventTypeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNextEventDateBySerialAndEventTypeCompleted(this, new GetNextEventDateBySerialAndEventTypeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllDBB", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetAllDBB() {
            object[] results = this.Invoke("GetAllDBB", new object[0]);
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAllDBBAsync() {
            this.GetAllDBBAsync(null);
        }
        
        public void GetAllDBBAsync(object userState) {
            if ((this.GetAllDBBOperationCompleted == null)) {
                this.GetAllDBBOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllDBBOperationCompleted);
            }
            this.InvokeAsync("GetAllDBB", new object[0], this.GetAllDBBOperationCompleted, userState);
        }
        
        private void OnGetAllDBBOperationCompleted(object arg) {
            if ((this.GetAllDBBCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllDBBCompleted(this, new GetAllDBBCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllDBBDevices", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Device[] GetAllDBBDevices() {
            object[] results = this.Invoke("GetAllDBBDevices", new object[0]);
            return ((Device[])(results[0]));
        }
        
        public void GetAllDBBDevicesAsync() {
            this.GetAllDBBDevicesAsync(null);
        }
        
        public void GetAllDBBDevicesAsync(object userState) {
            if ((this.GetAllDBBDevicesOperationCompleted == null)) {
                this.GetAllDBBDevicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllDBBDevicesOperationCompleted);
            }
            this.InvokeAsync("GetAllDBBDevices", new object[0], this.GetAllDBBDevicesOperationCompleted, userState);
        }
        
        private void OnGetAllDBBDevicesOperationCompleted(object arg) {
            if ((this.GetAllDBBDevicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllDBBDevicesCompleted(this, new GetAllDBBDevicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllPDA", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public System.Data.DataTable GetAllPDA() {
            object[] results = this.Invoke("GetAllPDA", new object[0]);
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAllPDAAsync() {
            this.GetAllPDAAsync(null);
        }
        
        public void GetAllPDAAsync(object userState) {
            if ((this.GetAllPDAOperationCompleted == null)) {
                this.GetAllPDAOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllPDAOperationCompleted);
            }
            this.InvokeAsync("GetAllPDA", new object[0], this.GetAllPDAOperationCompleted, userState);
        }
        
        private void OnGetAllPDAOperationCompleted(object arg) {
            if ((this.GetAllPDACompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllPDACompleted(this, new GetAllPDACompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllPDADevices", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Device[] GetAllPDADevices() {
            object[] results = this.Invoke("GetAllPDADevices", new object[0]);
            return ((Device[])(results[0]));
        }
        
        public void GetAllPDADevicesAsync() {
            this.GetAllPDADevicesAsync(null);
        }
        
        public void GetAllPDADevicesAsync(object userState) {
            if ((this.GetAllPDADevicesOperationCompleted == null)) {
                this.GetAllPDADevicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllPDADevicesOperationCompleted);
            }
            this.InvokeAsync("GetAllPDADevices", new object[0], this.GetAllPDADevicesOperationCompleted, userState);
        }
        
        private void OnGetAllPDADevicesOperationCompleted(object arg) {
            if ((this.GetAllPDADevicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllPDADevicesCompleted(this, new GetAllPDADevicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllDevices", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetAllDevices() {
            object[] results = this.Invoke("GetAllDevices", new object[0]);
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void GetAllDevicesAsync() {
            this.GetAllDevicesAsync(null);
        }
        
        public void GetAllDevicesAsync(object userState) {
            if ((this.GetAllDevicesOperationCompleted == null)) {
                this.GetAllDevicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllDevicesOperationCompleted);
            }
            this.InvokeAsync("GetAllDevices", new object[0], this.GetAllDevicesOperationCompleted, userState);
        }
        
        private void OnGetAllDevicesOperationCompleted(object arg) {
            if ((this.GetAllDevicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllDevicesCompleted(this, new GetAllDevicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/GetAllDevicesDevices", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Device[] GetAllDevicesDevices() {
            object[] results = this.Invoke("GetAllDevicesDevices", new object[0]);
            return ((Device[])(results[0]));
        }
        
        public void GetAllDevicesDevicesAsync() {
            this.GetAllDevicesDevicesAsync(null);
        }
        
        public void GetAllDevicesDevicesAsync(object userState) {
            if ((this.GetAllDevicesDevicesOperationCompleted == null)) {
                this.GetAllDevicesDevicesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllDevicesDevicesOperationCompleted);
            }
            this.InvokeAsync("GetAllDevicesDevices", new object[0], this.GetAllDevicesDevicesOperationCompleted, userState);
        }
        
        private void OnGetAllDevicesDevicesOperationCompleted(object arg) {
            if ((this.GetAllDevicesDevicesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllDevicesDevicesCompleted(this, new GetAllDevicesDevicesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/Code39", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Code39(string code, int barSize, bool showCodeString, string title) {
            object[] results = this.Invoke("Code39", new object[] {
                        code,
                        barSize,
                        showCodeString,
                        title});
            return ((byte[])(results[0]));
        }
        
        public void Code39Async(string code, int barSize, bool showCodeString, string title) {
            this.Code39Async(code, barSize, showCodeString, title, null);
        }
        
        public void Code39Async(string code, int barSize, bool showCodeString, string title, object userState) {
            if ((this.Code39OperationCompleted == null)) {
                this.Code39OperationCompleted = new System.Threading.SendOrPostCallback(this.OnCode39OperationCompleted);
            }
            this.InvokeAsync("Code39", new object[] {
                        code,
                        barSize,
                        showCodeString,
                        title}, this.Code39OperationCompleted, userState);
        }
        
        private void OnCode39OperationCompleted(object arg) {
            if ((this.Code39Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Code39Completed(this, new Code39CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/Code128", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Code128(string code, int size) {
            object[] results = this.Invoke("Code128", new object[] {
                        code,
                        size});
            return ((byte[])(results[0]));
        }
        
        public void Code128Async(string code, int size) {
            this.Code128Async(code, size, null);
        }
        
        public void Code128Async(string code, int size, object userState) {
            if ((this.Code128OperationCompleted == null)) {
                this.Code128OperationCompleted = new System.Threading.SendOrPostCallback(this.OnCode128OperationCompleted);
            }
            this.InvokeAsync("Code128", new object[] {
                        code,
                        size}, this.Code128OperationCompleted, userState);
        }
        
        private void OnCode128OperationCompleted(object arg) {
            if ((this.Code128Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Code128Completed(this, new Code128CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/Ean13", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Ean13(string code, float scale) {
            object[] results = this.Invoke("Ean13", new object[] {
                        code,
                        scale});
            return ((byte[])(results[0]));
        }
        
        public void Ean13Async(string code, float scale) {
            this.Ean13Async(code, scale, null);
        }
        
        public void Ean13Async(string code, float scale, object userState) {
            if ((this.Ean13OperationCompleted == null)) {
                this.Ean13OperationCompleted = new System.Threading.SendOrPostCallback(this.OnEan13OperationCompleted);
            }
            this.InvokeAsync("Ean13", new object[] {
                        code,
                        scale}, this.Ean13OperationCompleted, userState);
        }
        
        private void OnEan13OperationCompleted(object arg) {
            if ((this.Ean13Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Ean13Completed(this, new Ean13CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/IsAuthorized", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsAuthorized(string devSerial, string licenseTypeStr) {
            object[] results = this.Invoke("IsAuthorized", new object[] {
                        devSerial,
                        licenseTypeStr});
            return ((bool)(results[0]));
        }
        
        public void IsAuthorizedAsync(string devSerial, string licenseTypeStr) {
            this.IsAuthorizedAsync(devSerial, licenseTypeStr, null);
        }
        
        public void IsAuthorizedAsync(string devSerial, string licenseTypeStr, object userState) {
            if ((this.IsAuthorizedOperationCompleted == null)) {
                this.IsAuthorizedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsAuthorizedOperationCompleted);
            }
            this.InvokeAsync("IsAuthorized", new object[] {
                        devSerial,
                        licenseTypeStr}, this.IsAuthorizedOperationCompleted, userState);
        }
        
        private void OnIsAuthorizedOperationCompleted(object arg) {
            if ((this.IsAuthorizedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsAuthorizedCompleted(this, new IsAuthorizedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.tracking.example/ws/TrackAndTraceData/IsAuthorizedV2", RequestNamespace="http://ws.tracking.example/ws/TrackAndTraceData", ResponseNamespace="http://ws.tracking.example/ws/TrackAndTraceData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserCredentialsValue")]
        public LicenseStatus IsAuthorizedV2(string devSerial, string licenseTypeStr) {
            object[] results = this.Invoke("IsAuthorizedV2", new object[] {
                        devSerial,
                        licenseTypeStr});
            return ((LicenseStatus)(results[0]));
        }
        
        public void IsAuthorizedV2Async(string devSerial, string licenseTypeStr) {
            this.IsAuthorizedV2Async(devSerial, licenseTypeStr, null);
        }
        
        public void IsAuthorizedV2Async(string devSerial, string licenseTypeStr, object userState) {
            if ((this.IsAuthorizedV2OperationCompleted == null)) {
                this.IsAuthorizedV2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsAuthorizedV2OperationCompleted);
            }
            this.InvokeAsync("IsAuthorizedV2", new object[] {
                        devSerial,
                        licenseTypeStr}, this.IsAuthorizedV2OperationCompleted, userState);
        }
        
        private void OnIsAuthorizedV2OperationCompleted(object arg) {
            if ((this.IsAuthorizedV2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsAuthorizedV2Completed(this, new IsAuthorizedV2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}

#pragma warning restore 1591
