/*
 * Specializes Entity for trailers and builds one from a data row holding the four columns listed
 * in SelectFields.
 */
using System;
using System.Data;

namespace JobLib
{
    public class Trailer : Entity
    {
        public const string SelectFields = " trl_id, trl_name, trl_barcode, trl_reference ";
        public Trailer() { }
        /// <summary>
        /// Copies the base fields except Info and keeps the source's category rather than forcing
        /// TRAILER.
        /// </summary>
        public Trailer(Entity entity) : base(entity.Id, entity.ServerId, entity.Name, entity.Reference, entity.Barcode, entity.Category)
        { }
        public Trailer(int id, string name, string reference, string barcode)
            : base(id, name, reference, barcode, Entity.EntityCategory.TRAILER)
        { }

        public static Trailer FromDataRow(DataRow dr)
        {
            // A DBNull id throws here, while DBNull text columns become empty strings through
            // ToString.
            int id = Convert.ToInt32(dr["trl_id"]);
            string name = dr["trl_name"].ToString();           
            string barcode = dr["trl_barcode"].ToString();            
            string reference = dr["trl_reference"].ToString();
            return new Trailer(id, name, reference, barcode);
        }

    }
}
