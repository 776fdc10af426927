/*
 * Groups technical crew under one person subtype and derives seven roles from it. None of these
 * roles adds members of its own, so they differ only by type.
 */
using System;
using System.Runtime.Serialization;

namespace Common.SharedObject.User
{
    /// <summary>
    /// Adds nothing to PersonBase, so it and every subtype below carry only the name, photo and
    /// link fields. They compare equal by FullName alone, even across subtypes.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TechnicianMember : PersonBase
    {
    }

    [Serializable]
    [DataContract]
    public class ArtisticDirector : TechnicianMember
    {
        
    }

    [Serializable]
    [DataContract]
    public class ArtisticSupervisor : TechnicianMember
    {
        
    }

    [Serializable]
    [DataContract]
    public class CastingDirector : TechnicianMember
    {
        
    }

    [Serializable]
    [DataContract]
    public class ChiefEditor : TechnicianMember
    {
        
    }

    [Serializable]
    [DataContract]
    public class PhotographicDirector : TechnicianMember
    {
        
    }

    [Serializable]
    [DataContract]
    public class ProductionDesigner : TechnicianMember
    {
        
    }

    [Serializable]
    [DataContract]
    public class Wardrobe : TechnicianMember
    {
        
    }
}
