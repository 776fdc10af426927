/*
 * Base type for stored and serialized domain objects. Its Id is a string in code but is stored in
 * MongoDB as an ObjectId. The KnownType list lets data contracts carry the derived types where a
 * Data is declared. GetName, GetLink and GetImage return placeholder text unless a subclass
 * overrides them.
 */
using System;
using System.Runtime.Serialization;
using MongoDB.Bson.Serialization.Attributes;

namespace Common.SharedObject
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(Film))]
    [KnownType(typeof(Cinema))]
    [KnownType(typeof(Series))]
    [KnownType(typeof(Person))]
    public class Data : ISearchedResult
    {
        [BsonId]
        [DataMember]
        [BsonRepresentation(MongoDB.Bson.BsonType.ObjectId)]
        public string Id { get; set; }

        /// <summary>
        /// Id must be set before calling, since ToString is called on it directly.
        /// </summary>
        public string GetIdStr()
        {
            return Id.ToString();
        }

        public virtual string GetName()
        {
            return "*****to definied on override GetName method";
        }

        public virtual string GetLink()
        {
            return "*****to definied on override GetLink method";
        }

        public virtual string GetImage()
        {
            return "*****to definied on override GetImage method";
        }
    }
}
