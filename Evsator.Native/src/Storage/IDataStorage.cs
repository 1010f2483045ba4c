/*
 * Persists typed items in named collections, either as whole collections or as single items keyed
 * by an integer id. It deletes a single item, one collection or all collections.
 */
using System.Collections.Generic;

namespace Evsator.Native.Storage
{
    public interface IDataStorage
    {
        IEnumerable<T> GetCollection<T>(string collectionName);
        T GetSingle<T>(string collectionName, int id);
        void StoreInCollection<T>(string collectionName, IEnumerable<T> itemsToStore);
        void StoreSingle<T>(string collectionName, int id, T itemToStore);
        void DeleteAllCollections();
        void DeleteCollection(string collectionName);
        void DeleteSingle(string collectionName, int id);
    }
}
