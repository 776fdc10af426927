/*
 * Stores projection rooms, using Name as their identity. A room is added only if its name is new,
 * it is replaced by matching on name, and it is read back either in pages or by a list of names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject;
using MongoDB.Driver;
using CineBot.Utilities;


namespace Common.CineData
{
    public class ProjectingRoomCollection : CollectionFactory<ProjectingRoom>
    {
        public ProjectingRoomCollection(MongoDatabaseBase db, string collectionName) : base(db, collectionName)
        {
        }

        public void AddProjectionRoom(ProjectingRoom room)
        {
            // The whole collection is loaded and names are compared case-sensitively, so "Room A"
            // and "room a" can both be stored.
            if (GetCollectionQuery().ToList().All(a => a.Name != room.Name))
                Add(room);
        }

        public void UpdateProjectionRoom(ProjectingRoom room)
        {
            // The stored room with the same name is replaced whole, and the call blocks until the
            // write completes.
            var filter = Builders<ProjectingRoom>.Filter.Eq(s => s.Name, room.Name);
            
            var task = Db.GetCollection<ProjectingRoom>(CollectionName).ReplaceOneAsync(filter, room);
            task.Wait();
        }

        public List<ProjectingRoom> GetRooms(int start, int offset)
        {
            var r = GetCollectionQuery();
            // An offset of -1 returns every room and ignores start.
            return offset == -1 ? r.ToList() : r.Skip(start).Take(offset).ToList();
        }

        public List<ProjectingRoom> GetRooms(List<string> names)
        {
            // Only exact name matches are returned, and names with no room are left out.
            return GetCollectionQuery().Where(a => names.Contains(a.Name)).ToList();
        }
    }
}
