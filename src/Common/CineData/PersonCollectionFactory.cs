/*
 * Stores people. Link works as their identity when adding, and Id when replacing or deleting.
 * AddPerson does an upsert by copying the stored Id onto the incoming person before Update.
 * Lookups by name either query the collection or filter the in-memory list of PersonBase entries
 * from PersonBaseEntitiesCache. GetPersonsWithoutPhoto ranks people who have no photo by how many
 * filmography entries they have.
 */
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using Common.SharedObject.User;
using MongoDB.Driver;
using CineBot.Utilities;


namespace Common.CineData
{
    public class PersonCollectionFactory : CollectionFactory<Person>
    {
        public PersonCollectionFactory(MongoDatabaseBase db, string collectionName)
            : base(db, collectionName)
        {
        }

        public void AddPerson(Person person)
        {
            var existing = GetPersonByUrl(person.Link);
            if (existing != null)
            {
                person.Id = existing.Id;
                Update(person);
            }
            else Add(person);
        }

        public Person GetPersonByUrl(string link)
        {
            return GetCollectionQuery().SingleOrDefault(a => a.Link == link);
        }

        public Person GetPersonByName(string name)
        {
            // Both sides are lowered, but only the argument is trimmed; a stored name with stray
            // spaces will not match.
            return GetCollectionQuery().SingleOrDefault(a => a.FullName.ToLower() == name.ToLower().Trim());
        }

        public List<PersonBase> GetPersonsbyName(string name)
        {
            // Stored names are lowered but the argument is not, so callers must pass a lower-case
            // name; entries with empty names are skipped.
            return GetPersonBases().Where(a => !Utility.IsNullOrEmpty(a.FullName) && a.FullName.ToLower() == name).ToList();
                       
        }

        public List<Person> GetPersonsByNames(List<string> names)
        {
            // Exact, case-sensitive match against any of the given names.
            return GetItems().Where(a => names.Any(b => a.FullName == b)).ToList();
        }

        public List<Person> GetPersons(int start, int offset)
        {
            return GetCollectionQuery().Skip(start).Take(offset).ToList();
        }

        public List<Person> GetPersonsWithoutPhoto(int start, int offset)
        {
            // The missing-photo filter is part of the query. The Filmography check, the ordering
            // and the paging run in memory on the result, so start 0 and offset 5 give the five
            // people without a photo who have the most filmography entries.
            return GetCollectionQuery().Where(a => a.Photo == null).ToList().Where(a => a.Filmography != null).OrderByDescending(a => a.Filmography.Count).Skip(start).Take(offset).ToList();
        }

        public List<PersonBase> GetPersonBases()
        {
            return PersonBaseEntitiesCache.Instance.ToList();
        }

        public void Update(Person person)
        {
            var filter = Builders<Person>.Filter.Eq(s => s.Id, person.Id);

            var task = Db.GetCollection<Person>(CollectionName).ReplaceOneAsync(filter, person);
            task.Wait();
        }

        /// <summary>
        /// Deletes by Id and blocks until the delete has completed.
        /// </summary>
        public void Delete(Person person)
        {
            var task = Db.GetCollection<Person>(CollectionName).DeleteOneAsync(Builders<Person>.Filter.Eq(s => s.Id, person.Id));
            task.Wait();
        }
    }
}
