/*
 * Stores app objects offline in a single LiteDB file in the app's data directory. Each object is
 * kept as a JSON string inside an IdentifiedEntity whose ObjectId is built from an integer id, so
 * callers address items by int while LiteDB keys them by ObjectId. Writes upsert, and reads
 * deserialize the JSON back to the requested type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Evsator.Native.Storage
{
    [Component(typeof(IDataStorage), Lifetime = ComponentLifetime.SingleInstance)]
    public class LiteDbStorage : IDataStorage
    {
        private const string OfflineObjectsFileName = "OfflineObjects.db";

        private readonly LiteDatabase _underlyingDatabase;


        public LiteDbStorage(IAppInfo nativeAppInfo) : this(CreateDatabase(nativeAppInfo))
        {
        }

        internal LiteDbStorage(LiteDatabase underlyingDatabase)
        {
            _underlyingDatabase = underlyingDatabase;
        }


        private static LiteDatabase CreateDatabase(IAppInfo nativeAppInfo)
        {
            var fileName = System.IO.Path.Combine (nativeAppInfo.DataDirectory, OfflineObjectsFileName);
            return new LiteDatabase (fileName);
        }


        public IEnumerable<T> GetCollection<T>(string collectionName)
        {
            var collection = _underlyingDatabase.GetCollection<IdentifiedEntity>(collectionName);
            // Select is deferred, so documents are deserialized only as the caller enumerates the
            // result.
            return collection.FindAll().Select(o => JsonConvert.DeserializeObject<T>(o.Data));
        }

        public T GetSingle<T>(string collectionName, int id)
        {
            var liteCollection = _underlyingDatabase.GetCollection<IdentifiedEntity>(collectionName);
            var identifiedEntity = liteCollection.FindById(new BsonValue(ObjectIdFromInt(id)));

            if (identifiedEntity == null)
            {
                // A missing id gives default(T): null for reference types, 0 for int.
                return default(T);
            }
            
            return JsonConvert.DeserializeObject<T>(identifiedEntity.Data);
        }

        public void StoreInCollection<T>(string collectionName, IEnumerable<T> itemsToStore)
        {
            // The first public property named id, in any letter case, supplies the key;
            // Convert.ToInt32 turns a null value into 0.
            var idProperty = typeof(T).GetProperties().FirstOrDefault(p => p.Name.ToLowerInvariant() == "id");
            var collection = _underlyingDatabase.GetCollection<IdentifiedEntity>(collectionName);

            ObjectId AsObjectId(T item)
            {
                if (idProperty != null)
                {
                    return ObjectIdFromInt(Convert.ToInt32(idProperty.GetValue(item)));
                }

                // When T has no such property, as with object items, a JObject supplies its id or
                // Id token; anything else gets a parameterless ObjectId.
                if (item is JObject jObject)
                {
                    return GetIdFromJObject(jObject);
                }

                return new ObjectId();
            }
            
            IdentifiedEntity AsIdentifiedEntity(T arg)
            {
                return new IdentifiedEntity
                {
                    Id = AsObjectId(arg),
                    Data = JsonConvert.SerializeObject(arg)
                };
            }

            // Upsert replaces entries whose key already exists and inserts the rest.
            collection.Upsert(itemsToStore.Select(AsIdentifiedEntity));
        }

        public void StoreSingle<T>(string collectionName, int id, T itemToStore)
        {
            var collection = _underlyingDatabase.GetCollection<IdentifiedEntity> (collectionName);
            collection.Upsert (new IdentifiedEntity {
                Id = ObjectIdFromInt (id),
                Data = JsonConvert.SerializeObject (itemToStore)
            });
        }

        private static ObjectId GetIdFromJObject(JObject objectFromJson)
        {
            // Lowercase id is checked before Id, and the token must convert to int.
            var idVal = objectFromJson["id"] ?? objectFromJson["Id"];
            return idVal != null ? ObjectIdFromInt(idVal.Value<int>()) : new ObjectId();
        }

        private static ObjectId ObjectIdFromInt(int id)
        {
            // X24 writes the int as 24 uppercase hex digits padded on the left with zeros, the
            // length an ObjectId string needs; 255 becomes twenty-two zeros followed by FF.
            return new ObjectId(id.ToString("X24"));
        }

        public void DeleteAllCollections()
        {
            // The names are copied to an array first, so the loop does not enumerate the name list
            // while collections are being dropped.
            foreach (var collectionName in _underlyingDatabase.GetCollectionNames().ToArray())
            {
                _underlyingDatabase.DropCollection(collectionName);
            }
        }

        public void DeleteCollection(string collectionName)
        {
            _underlyingDatabase.DropCollection(collectionName);
        }

        public void DeleteSingle(string collectionName, int id)
        {
            var objectId = ObjectIdFromInt(id);
            var collection = _underlyingDatabase.GetCollection<IdentifiedEntity>(collectionName);
            collection.Delete(objectId);
        }

        public void Dispose()
        {
            _underlyingDatabase?.Dispose();
        }
    }
}
