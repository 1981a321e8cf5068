/*
 * Holds one payment (method, currency, amount, date) and a list of payments that converts to and
 * from a small XML document, so payments can be stored as text and read back. GetXmlDescription
 * writes every payment under a single PAYMENTS root, and XmlToPaymentList reads that same element
 * layout back. Both use the invariant culture for numbers and dates, so the two methods must
 * change together. The object-array conversions and the formatted string are marked obsolete as
 * errors, so any call to them fails to compile. GetFirstDate picks the earliest real payment date
 * in the list.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using CompactUtilities;

namespace CompactJobManager
{
    /// <summary>
    /// A single payment. The parameterless constructor leaves empty strings, a zero value and
    /// DateTime.MinValue, which GetFirstDate treats as "no date".
    /// </summary>
    public class Payment
    {
        string _method = string.Empty;
        string _currency = string.Empty;
        double _value = 0;
        DateTime _date = DateTime.MinValue;

        public Payment() { }

        public Payment(string method,  string currency, double value, DateTime date)
        {
            _method = method;
            _currency = currency;
            _value = value;
            _date = date;
        }
        public string Method { get { return _method; } set { _method = value; } }
        public string Currency { get { return _currency; } set { _currency = value; } }
        public double Value { get { return _value; } set { _value = value; } }
        /// <summary>
        /// Date has no setter, so only the four-argument constructor can give a payment a real
        /// date.
        /// </summary>
        public DateTime Date { get { return _date; } }

        /// <summary>
        /// The true flag makes any call to this method a compile error, not just a warning.
        /// </summary>
        [Obsolete("public object[] ToObjectTable() is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
        public object[] ToObjectTable()
        {
            return new object[] { _method, _currency, _value, _date };
        }

        [Obsolete("public static Anomaly ObjectTableToPayment(object[] o) is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
        public static Payment ObjectTableToPayment(object[] o)
        {
            if (o == null)
            {
                return null;
            }
            else
            {
                // An array with four or more entries carries a date in slot 3; a shorter array
                // must still hold at least method, currency and value in slots 0 to 2, or the
                // indexing throws.
                if (o.Length >= 4)
                {
                    return new Payment((string)o[0], (string)o[1], (double)o[2], (DateTime)o[3]);
                }
                else
                {
                    return new Payment((string)o[0], (string)o[1], (double)o[2], DateTime.MinValue);
                }
            }
        }

        /// <summary>
        /// Joins method, value and currency, for example "Card : 12.5 EUR". The value is formatted
        /// with the current culture, so the decimal separator can differ between machines.
        /// </summary>
        public string ToString()
        {
            return _method + " : " + _value + " " + _currency;
        }
    }

    /// <summary>
    /// Holds payments in insertion order and reads and writes them as XML.
    /// </summary>
    public class PaymentList : List<Payment>
    {
        /// <summary>
        /// Element names of the XML layout: PAYMENTS is the root, each PAYMENT element holds the
        /// four PAYMENT_* elements. XmlToPaymentList looks up exactly these names.
        /// </summary>
        const string _PAYMENTS = "PAYMENTS";
        const string _PAYMENT = "PAYMENT";
        const string _METHOD = "PAYMENT_METHOD";
        const string _CURRENCY = "PAYMENT_CURRENCY";
        const string _VALUE = "PAYMENT_VALUE";
        const string _DATE = "PAYMENT_DATE";

        [Obsolete("public static PaymentList ObjectTableToPaymentList(object[] objectTable) is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
        public static PaymentList ObjectTableToPaymentList(object[] objectTable)
        {
            PaymentList ret = new PaymentList();
            for (int i = 0; i < objectTable.Length; i++)
            {
                ret.Add(Payment.ObjectTableToPayment((object[])objectTable[i]));
            }

            return ret;
        }

        [Obsolete("public object[] ToObjectTable() is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
        public object[] ToObjectTable()
        {
            object[] objectTable = new object[this.Count];

            int i = 0;
            foreach (Payment item in this)
            {
                objectTable[i] = item.ToObjectTable();
                i++;
            }

            return objectTable;
        }

        [Obsolete("string ToFormattedString() is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
        public string ToFormattedString()
        {
            string s = string.Empty;
            foreach (Payment item in this)
            {
                s = s + item.ToString() + "\r\n";
            }

            if (s != string.Empty)
            {
                s = s.Substring(0, s.Length - 6) + "\r\n\r\n";
            }
            return s;
        }
        /// <summary>
        /// Returns the earliest date among the payments, skipping those still at DateTime.MinValue.
        /// An empty list, or one where no payment has a date, gives DateTime.MinValue.
        /// </summary>
        public DateTime GetFirstDate()
        {
            DateTime ret = DateTime.MinValue;
            foreach (Payment item in this)
            {
                // The first dated payment always sets ret, because ret is still MinValue. After
                // that, only an earlier date replaces it.
                if (item.Date != DateTime.MinValue && (ret == DateTime.MinValue || ret > item.Date))
                {
                    ret = item.Date;
                }
            }

            return ret;
        }

        public string GetXmlDescription()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement payments = doc.CreateElement(_PAYMENTS);
            doc.AppendChild(payments);

            foreach (Payment payment in this)
            {
                XmlElement paymentElt = XmlHelper.AppendChild(payments, _PAYMENT);
                XmlElement paymentMethodElt = doc.CreateElement(_METHOD);
                XmlElement paymentCurrencyElt = doc.CreateElement(_CURRENCY);
                XmlElement paymentValueElt = doc.CreateElement(_VALUE);
                XmlElement paymentDateElt = doc.CreateElement(_DATE);

                paymentElt.AppendChild(paymentMethodElt);
                paymentElt.AppendChild(paymentCurrencyElt);
                paymentElt.AppendChild(paymentValueElt);
                paymentElt.AppendChild(paymentDateElt);

                paymentMethodElt.InnerText = payment.Method;
                paymentCurrencyElt.InnerText = payment.Currency;
                paymentValueElt.InnerText = payment.Value.ToString(CultureInfo.InvariantCulture);
                paymentDateElt.InnerText = payment.Date.ToString(CultureInfo.InvariantCulture);
            }

            // InnerXml returns the whole document as one string with no XML declaration.
            return doc.InnerXml;
        }

        /// <summary>
        /// Rebuilds a list from text written by GetXmlDescription. If no PAYMENTS element is found,
        /// an empty list is returned.
        /// </summary>
        public static PaymentList XmlToPaymentList(string xmlContent)
        {
            PaymentList retPayments = new PaymentList();

            XmlNode paymentListNode = XmlHelper.SelectSingleNode(XmlHelper.LoadXmlString(xmlContent), _PAYMENTS);
            if (paymentListNode != null)
            {
                foreach (XmlNode paymentNode in XmlHelper.SelectNodeList(paymentListNode, _PAYMENT))
                {
                    string method = XmlHelper.SelectSingleNodeText(paymentNode, _METHOD);
                    string currency = XmlHelper.SelectSingleNodeText(paymentNode, _CURRENCY);
                    // Value and date are parsed with the invariant culture to match how they were
                    // written, so a value written with a comma separator would not parse to the
                    // same number.
                    double value = Convert.ToDouble(XmlHelper.SelectSingleNodeText(paymentNode, _VALUE), CultureInfo.InvariantCulture);
                    DateTime date = Convert.ToDateTime(XmlHelper.SelectSingleNodeText(paymentNode, _DATE), CultureInfo.InvariantCulture);

                    retPayments.Add(new Payment(method, currency, value, date));
                }
            }

            return retPayments;
        }
    }
}
