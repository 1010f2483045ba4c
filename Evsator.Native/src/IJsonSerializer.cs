/*
 * Converts objects to JSON text, and JSON text back into a typed object.
 */
namespace Evsator.Native
{
    public interface IJsonSerializer
    {
        string Serialize(object data);
        T Deserialize<T>(string json);
    }
}
