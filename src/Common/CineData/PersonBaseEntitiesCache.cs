/*
 * Holds a process-wide in-memory set of lightweight person records, loaded from the person
 * collection on first use of Instance. Update() clears the set and reloads it the same way.
 */
namespace Common.CineData
{ 
    using System.Collections.Generic;
    using System.Linq;
    using SharedObject.User;

    public sealed class PersonBaseEntitiesCache : HashSet<PersonBase>
    {
        public static PersonBaseEntitiesCache Instance => Lazy.Value;
        private static readonly System.Lazy<PersonBaseEntitiesCache> Lazy =
            new System.Lazy<PersonBaseEntitiesCache>(() => new PersonBaseEntitiesCache());

        public PersonBaseEntitiesCache()
        {
            if (this.Count == 0)
                this.UnionWith(MongoContext.Instance.PersonFactory.GetItems().Select(
                    a => new PersonBase
                    {
                        Id = a.Id,
                        FullName = a.FullName,
                        Link = a.Link,
                        Photo = a.Photo
                    }));
        }

        public void Update()
        {
            Clear();
            UnionWith(MongoContext.Instance.PersonFactory.GetItems().Select(
                    a => new PersonBase
                    {
                        Id = a.Id,
                        FullName = a.FullName,
                        Link = a.Link,
                        Photo = a.Photo
                    }));
        }
    }
}
