#region

using System;

#endregion

namespace CompactPersistenceManager.Attributes {
    /// <summary>
    ///     A utiliser comme attribut dans les propriétés de l'objet dont le Type est <see cref="PersistentObject" />
    ///     ATTENTION, le nom de la propriété sera sauvegardé en base de données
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
    public class PersistentField : Attribute {
    }
}
