// The data types of the TrackAndTraceData web service (as wsdl.exe generates them).
namespace LicenseManager.TrackAndTraceDataWebService {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Deriving from SoapHeader makes an instance attached to a service proxy travel in the SOAP
    /// envelope's header instead of the message body, with Username and Password serialized as its
    /// child elements.
    /// </summary>
    [XmlType(Namespace="http://ws.tracking.example/ws/TrackAndTraceData")]
    [XmlRoot(Namespace="http://ws.tracking.example/ws/TrackAndTraceData", IsNullable=false)]
    public class UserCredentials : System.Web.Services.Protocols.SoapHeader {
        
        public string Username { get; set; }
        
        public string Password { get; set; }
    }
    
    /// <summary>
    /// XmlSerializer reads and writes these members by their exact names, so a status text from the
    /// service that matches none of the three fails deserialization.
    /// </summary>
    [XmlType(Namespace="http://ws.tracking.example/ws/TrackAndTraceData")]
    public enum LicenseStatus {
        UNKNOWN,
        LICENSED,
        NOT_LICENSED,
    }
    
    /// <summary>
    /// With no members, an instance serializes as an empty element, and any child elements received
    /// for it are skipped.
    /// </summary>
    [XmlType(Namespace="http://ws.tracking.example/ws/TrackAndTraceData")]
    public class Device {
    }
    
    [XmlType(Namespace="http://ws.tracking.example/ws/TrackAndTraceData")]
    public class DeviceTemperature {
    }
}
