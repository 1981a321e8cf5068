/*
 * Computes the great-circle distance between two positions with the haversine formula. The first
 * overload takes signed decimal degrees; the second takes degrees, minutes and hemisphere letters,
 * converts them and passes the result to the first.
 */
using System;

namespace CompactGPSManager
{
    public class DistanceBetweenLocations
    {
        public static double Calc (double Lat1, double Long1, double Lat2, double Long2)
        {
            // Indiquer la longitude/latitude en DEGRES !
            double lat1 = Lat1 * Math.PI / 180;
            double long1 = Long1 * Math.PI / 180;
            double lat2 = Lat2 * Math.PI / 180;
            double long2 = Long2 * Math.PI / 180;

            double dlong = long2 - long1;
            // aa is the haversine of the central angle, cc = 2·atan2(√aa, √(1−aa)) is that angle
            // in radians, and the result scales it by the constant 6376.5.
            double aa = Math.Pow((Math.Sin((lat2 - lat1) / 2)), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dlong / 2), 2);
            double cc = 2 * Math.Atan2(Math.Sqrt(aa), Math.Sqrt(1 - aa));
            return (6376.5 * cc);
        }

        public static double Calc(string NS1, double Lat1, double Lat1Min, string EW1, double Long1, double Long1Min
            , string NS2, double Lat2, double Lat2Min, string EW2, double Long2, double Long2Min) {
                // Any letter other than N (or E for longitude), in either case, gives a negative
                // sign.
                double Lat1_Sign = (NS1.ToUpper() == "N") ? 1 : -1;
                double Long1_Sign = (EW1.ToUpper() == "E") ? 1 : -1;
                double Lat2_Sign = (NS2.ToUpper() == "N") ? 1 : -1;
                double Long2_Sign = (EW2.ToUpper() == "E") ? 1 : -1;

                // Minutes are divided by 60 and added before the sign is applied: N 45°30' becomes
                // 45.5 and S 45°30' becomes -45.5.
                return DistanceBetweenLocations.Calc(
                    (Lat1 + Lat1Min / 60) * Lat1_Sign,
                    (Long1 + Long1Min / 60) * Long1_Sign,
                    (Lat2 + Lat2Min / 60) * Lat2_Sign,
                    (Long2 + Long2Min / 60) * Long2_Sign);
        }
    }
}
