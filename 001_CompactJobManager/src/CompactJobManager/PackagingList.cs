/*
 * Manages a list of packaging lines and the conversions and totals built on it. Entries are
 * written to and read from a PACKAGING XML text, looked up by package code, grouped by code into
 * summed entries, and priced through a code-to-price dictionary. Delivered counts make a charge
 * and taken counts a discount. Entries with the not-applicable package code are skipped when
 * cumulating. The static members accept any sequence of Packaging, and the instance overloads pass
 * the list itself.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using CompactUtilities;
using System.Globalization;


namespace CompactJobManager
{
    public class PackagingList : List<Packaging>
    {
        /// <summary>
        /// GetIndexOf's peers GetXmlDescription and XmlToPackagingList both use these element
        /// names, so changing one breaks reading text written under the old name.
        /// </summary>
        private const string _PACKAGING = "PACKAGING";
        private const string _PACKAGE = "PACKAGE";
        private const string _CODE = "PACKAGE_CODE";
        private const string _PACK = "PACKAGE_PACK";
        private const string _DELIVERED = "PACKAGE_DELIVERED";
        private const string _TAKEN = "PACKAGE_TAKEN";
        private const string _SEEN = "PACKAGE_SEEN";
        private const string _DATE = "PACKAGE_DATE";
        private const string _UNIQUEID = "PACKAGE_UNIQUE_ID";


        public bool HasPackages
        {
            get
            {
                // An empty list gives false. Only the first entry with the not-applicable code is
                // checked. With no such entry the result is true, and when that entry has all
                // counts at zero the result is false whatever the other entries hold.
                bool value = false;

                if (Count > 0)
                {
                    Packaging packaging = GetPackaging(Packaging._notApplicablePackageCode); 
                    if (packaging == null || packaging.IsSet)
                    {
                        value = true;
                    }
                }

                return value;
            }
        }


        [Obsolete("public static PackagingList ObjectTableToPackagingList(object[] objectTable) is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
        public static PackagingList ObjectTableToPackagingList(object[] objectTable)
        {
            PackagingList packagingList = new PackagingList();
            for (int i = 0; i < objectTable.Length; i++)
            {
                packagingList.Add(Packaging.ObjectTableToPackaging((object[])objectTable[i]));
            }

            return packagingList;
        }


        [Obsolete("public object[] ToObjectTable() is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
        public object[] ToObjectTable()
        {
            object[] o = new object[Count];
            int i = 0;
            foreach (Packaging packaging in this)
            {
                o[i] = packaging.ToObjectTable();
                i += 1;
            }

            return o;
        }


        /// <summary>
        /// Returns the first entry whose code matches exactly, with case counted, or null when none
        /// does.
        /// </summary>
        public Packaging GetPackaging(string packageCode)
        {
            Packaging packaging = null;

            foreach (Packaging p in this)
            {
                if (p.PackageCode == packageCode)
                {
                    packaging = p;
                    break;
                }
            }

            return packaging;
        }


        [Obsolete("string ToFormattedString() is obsolete. It was not replaced by another method. Normally we do not need it anymore.", true)]
        public string ToFormattedString()
        {
            string s = string.Empty;

            foreach (Packaging packaging in this)
            {
                s += packaging.ToString() + "\r\n";
            }

            if (s != string.Empty)
            {
                s = s.Substring(0, s.Length - 6) + "\r\n\r\n";
            }

            return s;
        }


        /// <summary>
        /// Groups entries by code into new Packaging objects holding summed counts, leaving the
        /// inputs unchanged. Each group takes its text from the first entry with that code and the
        /// current time as its date. For example, two "A" entries delivering 2 and 3 give one "A"
        /// entry with Delivered 5. Unlike CumulatePackaging, entries with the not-applicable code
        /// are kept.
        /// </summary>
        public Hashtable CountPackagesByType()
        {
            Hashtable h = new Hashtable();

            foreach (Packaging p in this)
            {
                Packaging p2 = (Packaging)h[p.PackageCode];
                if (p2 == null)
                {
                    p2 = new Packaging(p.PackageCode, p.Package, 0, 0, 0, TimeZoneHelper.TimeZoneHelper.DateTimeNow());
                    h[p2.PackageCode] = p2;
                }
                p2.Delivered += p.Delivered;
                p2.Taken += p.Taken;
                p2.Seen += p.Seen;
            }

            return h;
        }


        public DateTime GetFirstDate()
        {
            return GetFirstDate(this);
        }


        /// <summary>
        /// Returns the earliest date that is not DateTime.MinValue and ignores unset dates. If the
        /// list is empty or every date is unset, the result is DateTime.MinValue.
        /// </summary>
        public static DateTime GetFirstDate(IEnumerable<Packaging> list)
        {
            DateTime result = DateTime.MinValue;
            
            foreach (Packaging packaging in list)
            {
                if (packaging.Date != DateTime.MinValue && (result == DateTime.MinValue || result > packaging.Date))
                {
                    result = packaging.Date;
                }
            }

            return result;
        }


        public string GetXmlDescription()
        {
            return GetXmlDescription(this);
        }


        /// <summary>
        /// Writes one PACKAGE element per entry under a single PACKAGING root, with the children in
        /// a fixed order. The date uses the invariant culture so that XmlToPackagingList parses it
        /// the same way on any machine.
        /// </summary>
        public static string GetXmlDescription(IEnumerable<Packaging> list)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement packaging = xmlDoc.CreateElement(_PACKAGING);
            xmlDoc.AppendChild(packaging);

            foreach (Packaging p in list)
            {
                XmlElement package = XmlHelper.AppendChild(packaging, _PACKAGE);
                XmlElement code = xmlDoc.CreateElement(_CODE);
                XmlElement pack = xmlDoc.CreateElement(_PACK);
                XmlElement delivered = xmlDoc.CreateElement(_DELIVERED);
                XmlElement taken = xmlDoc.CreateElement(_TAKEN);
                XmlElement seen = xmlDoc.CreateElement(_SEEN);
                XmlElement date = xmlDoc.CreateElement(_DATE);

                package.AppendChild(code);
                package.AppendChild(pack);
                package.AppendChild(delivered);
                package.AppendChild(taken);
                package.AppendChild(seen);
                package.AppendChild(date);

                code.InnerText = p.PackageCode;
                pack.InnerText = p.Package;
                delivered.InnerText = p.Delivered.ToString();
                taken.InnerText = p.Taken.ToString();
                seen.InnerText = p.Seen.ToString();
                date.InnerText = p.Date.ToString(CultureInfo.InvariantCulture);

                // The unique id element is written only when there is one, so readers see it
                // missing for entries without an id.
                if (!string.IsNullOrEmpty(p.UniqueId))
                {
                    XmlHelper.AppendChild(package, _UNIQUEID, p.UniqueId);
                }
            }

            return xmlDoc.InnerXml;
        }


        public static PackagingList XmlToPackagingList(string xmlContent)
        {
            PackagingList packList = new PackagingList();

            XmlDocument xmlDoc = XmlHelper.LoadXmlString(xmlContent);
            XmlNode packaging = XmlHelper.SelectSingleNode(xmlDoc, _PACKAGING);
            // Text without a PACKAGING root yields an empty list.
            if (packaging != null)
            {
                XmlNodeList packages = XmlHelper.SelectNodeList(packaging, _PACKAGE);
                foreach (XmlNode package in packages)
                {
                    string code = XmlHelper.SelectSingleNodeText(package, _CODE);
                    string pack = XmlHelper.SelectSingleNodeText(package, _PACK);
                    int delivered = Convert.ToInt32(XmlHelper.SelectSingleNodeText(package, _DELIVERED));
                    int taken = Convert.ToInt32(XmlHelper.SelectSingleNodeText(package, _TAKEN));
                    int seen = Convert.ToInt32(XmlHelper.SelectSingleNodeText(package, _SEEN));
                    // Uses the same invariant culture as GetXmlDescription; with another culture,
                    // day and month could be read the wrong way round.
                    DateTime date = Convert.ToDateTime(XmlHelper.SelectSingleNodeText(package, _DATE), CultureInfo.InvariantCulture);
                    string uniqueId = XmlHelper.SelectSingleNodeText(package, _UNIQUEID, false);

                    packList.Add(new Packaging(code, pack, delivered, taken, seen, date, uniqueId));
                }
            }

            return packList;
        }


        /// <summary>
        /// Sums counts per code into new entries, skipping the not-applicable code, and dates each
        /// entry from the first input with that code. The values come back in dictionary order,
        /// which is not guaranteed to follow the input.
        /// </summary>
        public static IEnumerable<Packaging> CumulatePackaging(IEnumerable<Packaging> packagingList)
        {
            Dictionary<string, Packaging> result = new Dictionary<string, Packaging>();

            foreach (Packaging p in packagingList)
            {
                if (p.PackageCode != Packaging._notApplicablePackageCode)
                {
                    Packaging pack;
                    if (!result.TryGetValue(p.PackageCode, out pack))
                    {
                        pack = new Packaging(p.PackageCode, p.Package, 0, 0, 0, p.Date);
                        result[p.PackageCode] = pack;
                    }

                    pack.Seen += p.Seen;
                    pack.Taken += p.Taken;
                    pack.Delivered += p.Delivered;
                }
            }

            return result.Values;
        }


        public static double GetPackagingCharge(IEnumerable<Packaging> packagingList, Dictionary<string, double> packagingPrices)
        {
            // The charge prices delivered counts, and GetPackagingDiscount prices taken counts
            // through the same loop.
            return GetPackagingAmount(packagingList, packagingPrices, GetNbUnloaded);
        }


        private static int GetNbUnloaded(Packaging packaging)
        {
            return packaging.Delivered;
        }


        private static int GetNbLoaded(Packaging packaging)
        {
            return packaging.Taken;
        }


        public static double GetPackagingDiscount(IEnumerable<Packaging> packagingList, Dictionary<string, double> packagingPrices)
        {
            return GetPackagingAmount(packagingList, packagingPrices, GetNbLoaded);
        }


        private static double GetPackagingAmount(IEnumerable<Packaging> packagingList, Dictionary<string, double> packagingPrices,
            Converter<Packaging, int> getQuantity)
        {
            // Adds quantity times price for each entry with a positive quantity and a price for
            // its code, and codes missing from the dictionary add nothing. For example, 3
            // delivered of code A at 2.5 plus 2 delivered of code B with no price gives 7.5.
            // Entries are not merged first, so repeated codes each add their own share.
            double result = 0;

            foreach (Packaging packaging in packagingList)
            {
                int quantity = getQuantity(packaging);
                double price;
                if (quantity > 0 && packagingPrices.TryGetValue(packaging.PackageCode, out price))
                {
                    result += quantity * price;
                }
            }

            return result;
        }
    }
}
