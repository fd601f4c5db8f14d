using System.IO;
using System.Linq;
using System.Text;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Csv;
using Norlerex.Core.Base.Utilitites.Hashing;
using Norlerex.Core.Base.Utilitites.Security.Encryption;
using Xunit;

namespace Norlerex.Core.Base.Tests
{
    public class CoreBaseTests
    {
        [Fact]
        public void CsvWorkBook_ReadsRowsOfDifferentLengthAndQuotedFields()
        {
            var csv = "Key,DE,EN\nHello,\"Hallo, Welt\",Hello world\nShort,Kurz\n";
            using var workbook = new CsvWorkBook(new MemoryStream(Encoding.UTF8.GetBytes(csv)));

            var rows = workbook.Sheets.Single().Rows;

            Assert.Equal(3, rows.Count());
            Assert.Equal("Hallo, Welt", rows[1][1].StringValue);
            Assert.Equal(2, rows[2].Cells.Count());
        }

        [Fact]
        public void EventPublisher_DeliversToConsumerFoundInNorlerexAssemblies()
        {
            using var resolver = new UnityResolver();
            resolver.RegisterSingleton<CountingConsumer>();
            var publisher = new EventPublisher(new EventSubscriptions("Norlerex", resolver));

            publisher.Publish(new TestEvent { Value = 3 });
            publisher.Publish("no consumer for strings");

            Assert.Equal(3, resolver.Resolve<CountingConsumer>().Sum);
        }

        [Fact]
        public void Encryption_RoundTripsAndUsesFreshIv()
        {
            var provider = new DefaultEncryptionProvider();

            var first = provider.Encrypt("geheim ä");
            var second = provider.Encrypt("geheim ä");

            Assert.NotEqual(first, second);
            Assert.Equal("geheim ä", provider.Decrypt(first));
        }

        [Fact]
        public void HashHelper_HashesPasswordTextAsSha256Base64()
        {
            var hash = new HashHelper().ComputeHash("password");

            Assert.Equal("XohImNooBHFR0OVvjcYpJ3NgPQ1qq73WKhHvch0VQtg=", hash);
        }

        public class TestEvent
        {
            public int Value { get; set; }
        }

        public class CountingConsumer : IEventConsumer<TestEvent>
        {
            public int Sum { get; private set; }

            public void HandleEvent(TestEvent eventMessage) => Sum += eventMessage.Value;
        }
    }
}
