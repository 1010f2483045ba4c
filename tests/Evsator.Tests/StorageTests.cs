/*
 * Tests offline storage in two ways: through the app's storage commands in AppRunner, and directly
 * against LiteDbStorage. Both check that items with an id replace their earlier version while
 * items without one are appended, that reads of missing items give null or an empty list, and that
 * missing parameters fail with a message naming the command.
 */
using System.IO;
using System.Linq;
using Evsator.Native.Storage;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evsator.Tests
{
    public class StorageTests
    {
        [Fact]
        public void StorageCommandsKeepCollectionsAndSingleItems()
        {
            var data = AppRunner.NewDataFolder();

            // Traced: s0000002 replaces item 7, so g0000001 gives c and then b. The user item
            // reads back, then null once deleted. The orders collection reads as [] once deleted.
            // StoreSingle without data and GetSingle without id fail. DeleteAllCollections answers
            // null.
            var output = AppRunner.Run(data,
                "navigate evsator:StoreCollection.s0000001?{\"collectionName\":\"orders\",\"data\":\"[{\\\"id\\\":7,\\\"name\\\":\\\"a\\\"},{\\\"name\\\":\\\"b\\\"}]\"}",
                "navigate evsator:StoreCollection.s0000002?{\"collectionName\":\"orders\",\"data\":\"[{\\\"id\\\":7,\\\"name\\\":\\\"c\\\"}]\"}",
                "navigate evsator:GetCollection.g0000001?{\"collectionName\":\"orders\"}",
                "navigate evsator:StoreSingle.s0000003?{\"collectionName\":\"user\",\"id\":\"3\",\"data\":\"{\\\"x\\\":1}\"}",
                "navigate evsator:GetSingle.g0000002?{\"collectionName\":\"user\",\"id\":\"3\"}",
                "navigate evsator:DeleteSingle.d0000001?{\"collectionName\":\"user\",\"id\":\"3\"}",
                "navigate evsator:GetSingle.g0000003?{\"collectionName\":\"user\",\"id\":\"3\"}",
                "navigate evsator:DeleteCollection.d0000002?{\"collectionName\":\"orders\"}",
                "navigate evsator:GetCollection.g0000004?{\"collectionName\":\"orders\"}",
                "navigate evsator:StoreSingle.s0000004?{\"collectionName\":\"user\",\"id\":\"3\"}",
                "navigate evsator:GetSingle.g0000005?{\"collectionName\":\"orders\"}",
                "navigate evsator:DeleteAllCollections.d0000003");

            Assert.Contains("js NativeBridge.onExecutionSuccess('g0000001', [{'id':7,'name':'c'},{'name':'b'}]);", output);
            Assert.Contains("js NativeBridge.onExecutionSuccess('g0000002', {'x':1});", output);
            Assert.Contains("js NativeBridge.onExecutionSuccess('g0000003', null);", output);
            Assert.Contains("js NativeBridge.onExecutionSuccess('g0000004', []);", output);
            Assert.Contains("js NativeBridge.onExecutionFailed('s0000004', 'StoreSingle requires the \\'data\\' parameter.')", output);
            Assert.Contains("js NativeBridge.onExecutionFailed('g0000005', 'GetSingle requires the \\'id\\' parameter.')", output);
            Assert.Contains("js NativeBridge.onExecutionSuccess('d0000003', null);", output);
            // The commands' database file lives at Documents/OfflineObjects.db under the data
            // folder.
            Assert.True(File.Exists(Path.Combine(data, "Documents", "OfflineObjects.db")));
        }

        [Fact]
        public void ItemsWithAnIdReplaceTheirEarlierVersionAndTheOthersAreAdded()
        {
            var storage = new LiteDbStorage(new AppFolder());

            storage.StoreInCollection("c", new object[] { JObject.Parse("{'id':1,'v':'a'}"), JObject.Parse("{'v':'b'}") });
            // "Id" with a capital letter matches id 1, so c replaces a. Each id-less b is added
            // again, which gives two.
            storage.StoreInCollection("c", new object[] { JObject.Parse("{'Id':1,'v':'c'}"), JObject.Parse("{'v':'b'}") });
            storage.StoreSingle("c", 2, JObject.Parse("{'v':'d'}"));

            // Expected order: the items with ids 1 and 2 come first, then the two id-less items.
            Assert.Equal(new[] { "c", "d", "b", "b" }, storage.GetCollection<JObject>("c").Select(o => (string)o["v"]));
            Assert.Equal("d", (string)storage.GetSingle<JObject>("c", 2)["v"]);
            Assert.Null(storage.GetSingle<JObject>("c", 3));
            storage.Dispose();
        }
    }
}
