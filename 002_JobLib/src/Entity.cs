/*
 * Holds the identity fields shared by trailer, driver and vehicle records: a local id, a server
 * id, name, reference, barcode, free info text and a category. It also converts the category to
 * and from its upper-case name. Every shorter constructor chains to the seven-argument one, and
 * those without a server id copy the id into it.
 */
using System;

namespace JobLib
{
    public class Entity
    {
        /// <summary>
        /// DEVICE has a value, but neither conversion method handles it, and NONE can be parsed
        /// from text but cannot be turned back into it.
        /// </summary>
        public enum EntityCategory : int { NONE = 0, TRAILER = 1, DRIVER = 2, VEHICLE = 3, DEVICE = 4 };
        private EntityCategory _category = EntityCategory.NONE;
        
		/// <summary>
		/// -1 marks an id that has not been set; the parameterless constructor leaves both ids at
		/// -1, every string empty and the category NONE.
		/// </summary>
		private int _id = -1;
        private int _serverId = -1;
        private string _name = string.Empty;
        private string _reference = string.Empty;
        private string _barcode = string.Empty;
		private string _info = string.Empty;


        public Entity()
        { }
		
		/// <summary>
		/// Uses id for both Id and ServerId and leaves Info empty; for example, new Entity(5, "n",
		/// "r", "b", DRIVER) gets Id 5 and ServerId 5.
		/// </summary>
		public Entity(int id, string name, string reference, string barcode, EntityCategory category) : this(id, id, name, reference, barcode, string.Empty, category) 
		{}
						
		/// <summary>
		/// Keeps a distinct server id, but Info stays empty.
		/// </summary>
		public Entity(int id, int serverId, string name, string reference, string barcode, EntityCategory category): this(id, serverId, name, reference, barcode, string.Empty, category)
		{}
		
		public Entity(int id, string name, string reference, string barcode, string info, EntityCategory category) : this(id, id, name, reference, barcode, info, category) 
		{}
						
		public Entity(int id, int serverId, string name, string reference, string barcode, string info, EntityCategory category)
		{
			_id = id;
			_serverId = serverId;
			_name = name;
			_reference = reference;
			_barcode = barcode;
			_info = info;
			_category = category;
		}
				
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public int ServerId
        {
            get
            {
                return _serverId;
            }
            set
            {
                _serverId = value;
            }
        }
        
		public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }


        public string Reference
        {
            get
            {
                return _reference;
            }
            set
            {
                _reference = value;
            }
        }


        public string Barcode
        {
            get
            {
                return _barcode;
            }
            set
            {
                _barcode = value;
            }
        }

		public string Info
		{
			get {
				return _info;
			}
			set {
				_info = value;
			}
		}
		
		
        public EntityCategory Category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = value;
            }
        }

        /// <summary>
        /// Only TRAILER, DRIVER and VEHICLE have names here. NONE and DEVICE throw
        /// ApplicationException, so a default-constructed Entity needs its Category set before it
        /// is passed in.
        /// </summary>
        public static string CategoryToString(EntityCategory category)
        {
            string toReturn = string.Empty;
            switch (category)
            {
                case EntityCategory.TRAILER:
                    toReturn = "TRAILER";
                    break;
                case EntityCategory.DRIVER:
                    toReturn = "DRIVER";
                    break;
                case EntityCategory.VEHICLE:
                    toReturn = "VEHICLE";
                    break;
                default:
                    throw new ApplicationException("Entity - The provided EntityCategory is not yet managed : " + category.ToString());
            }
            return toReturn;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. "NONE" is accepted even though CategoryToString
        /// never produces it, while "trailer", "DEVICE", an empty string or null all throw
        /// ApplicationException.
        /// </summary>
        public static EntityCategory StringToCategory(string categoryStr)
        {
            EntityCategory category = EntityCategory.NONE;
            switch (categoryStr)
            {
                case "TRAILER":
                    category = EntityCategory.TRAILER;
                    break;
                case "DRIVER":
                    category = EntityCategory.DRIVER;
                    break;
                case "VEHICLE":
                    category = EntityCategory.VEHICLE;
                    break;
                case "NONE":
                    category = EntityCategory.NONE;
                    break;
                default:
                    throw new ApplicationException("Entity - The provided EntityCategory is not yet managed : " + categoryStr);
            }
            return category;
        }

    }
}
