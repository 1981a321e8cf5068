/*
 * Describes one packaging requirement for XML serialization: a code, a balance, a unit price, and
 * barcode lists to load and to unload. The attributes fix the element names. ListSerializer
 * supplies one shared serializer for a List of requirements under a packaging_requirements root.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace CompactJobManager
{
    [XmlRoot("requirement")]
    [XmlType("requirement")]
    public class PackagingRequirement
    {
        private static object _serializerSyncRoot = new object();


        private static XmlSerializer _serializer;


        public static XmlSerializer ListSerializer
        {
            get
            {
                // Double-checked locking builds the serializer once, and the inner null check
                // stops two threads that both passed the outer check from each creating one. Reuse
                // matters because XmlSerializer instances built with an XmlRootAttribute are not
                // cached by the framework.
                if (_serializer == null)
                {
                    lock (_serializerSyncRoot)
                    {
                        if (_serializer == null)
                        {
                            _serializer = new XmlSerializer(typeof(List<PackagingRequirement>), new XmlRootAttribute("packaging_requirements"));
                        }
                    }
                }
                return _serializer;
            }
        }


        public PackagingRequirement()
        { }


        private string _code = string.Empty;
        [XmlElement("code")]
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }


        private int _balance;
        [XmlElement("balance")]
        public int Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }


        private double _unitPrice;
        [XmlElement("unit_price")]
        public double UnitPrice
        {
            get { return _unitPrice; }
            set { _unitPrice = value; }
        }

        
        /// <summary>
        /// Starts as an empty list, so reading BarcodesToLoad returns null only after it has been
        /// set to null; BarcodesToUnload below follows the same rule.
        /// </summary>
        private List<string> _barcodesToLoad = new List<string>();
        [XmlArray("to_load")]
        [XmlArrayItem("barcode")]
        public List<string> BarcodesToLoad
        {
            get { return _barcodesToLoad; }
            set { _barcodesToLoad = value; }
        }


        private List<string> _barcodesToUnload = new List<string>();
        [XmlArray("to_unload")]
        [XmlArrayItem("barcode")]
        public List<string> BarcodesToUnload
        {
            get { return _barcodesToUnload; }
            set { _barcodesToUnload = value; }
        }
    }
}
