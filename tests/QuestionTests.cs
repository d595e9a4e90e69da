/*
 * Checks that a DNS question encodes its name as length-prefixed labels ending in a zero byte,
 * followed by a 2-byte type and a 2-byte class, and that decoding reads back the name and the
 * type.
 */
using SELRIZA.DnsService;
using SELRIZA.DnsService.DNSProtocol;
using Xunit;

namespace SELRIZA.Tests
{
    public class QuestionTests
    {
        [Fact]
        public void Encode_WritesLabelsTypeAndClass()
        {
            var question = new Question("a.bc", RecordType.A);

            var bytes = question.Encode();

            // "a.bc" becomes 1 'a' 2 'b' 'c' 0, then type A as 0 1 and class 0 1: ten bytes, which
            // GetSize must also report.
            Assert.Equal(new byte[] { 1, (byte)'a', 2, (byte)'b', (byte)'c', 0, 0, 1, 0, 1 }, bytes);
            Assert.Equal(bytes.Length, question.GetSize());
        }

        [Theory]
        [InlineData(RecordType.A, RecordType.A)]
        [InlineData(RecordType.AAAA, RecordType.AAAA)]
        [InlineData(RecordType.CNAME, RecordType.NOT_SUPPORTED)]
        public void Decode_ReadsBackNameAndKnownTypes(RecordType asked, RecordType read)
        {
            var question = new Question(new Question("www.example.com", asked).Encode());

            Assert.Equal("www.example.com", question.Name);
            Assert.Equal(read, question.Type);
        }
    }
}
