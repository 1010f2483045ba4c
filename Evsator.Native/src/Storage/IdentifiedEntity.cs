/*
 * Storage record that pairs a LiteDB ObjectId key with a data string.
 */
using LiteDB;

namespace Evsator.Native.Storage
{
    internal class IdentifiedEntity
    {
        public ObjectId Id { get; set; }
        public string Data { get; set; }
    }
}
