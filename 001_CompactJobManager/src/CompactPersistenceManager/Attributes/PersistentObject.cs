#region

using System;

#endregion

namespace CompactPersistenceManager.Attributes {
    /// <summary>
    ///     Attribut obligatoire permettant de définir la méthode qui retournera sous forme de chaine de caractère
    ///     le type de l'objet persisté.
    ///     Cette méthode doit être publique et statique
    /// </summary>
    /// <code>
    /// public class MonObjet
    /// {
    ///     private const string _typeName = "CompactPersistenceManager.TestPersistenceEntity";
    ///     private string _matricule;
    ///     private string _role;
    /// 
    ///     [PersistentObject]
    ///     public static string GetTypeName() { return _typeName; }
    /// 
    ///     [PersistentField]
    ///     public string Matricule { get {return _matricule; }; set {_matricule = value;} }
    /// 
    ///     [PersistentField]
    ///     public string Role { get {return _role; }; set {_role = value;} }
    ///    
    /// }
    /// </code>
    public class PersistentObject : Attribute {
        /// <summary>
        /// Type name returned by GetTypeName when a plain object is stored.
        /// </summary>
        private const string _typeName = "Object";

        /// <summary>
        /// Static so the type name can be read without an instance, matching the public static
        /// method the attribute marks.
        /// </summary>
        public static string GetTypeName() {
            return _typeName;
        }
    }
}
