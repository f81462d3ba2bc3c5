/*
 * Checks how Arguments turns a command-line array into named values read through its indexer. The
 * tests cover the accepted prefixes and separators, quote stripping, bare names, duplicate names,
 * letter case and absent names.
 */
using CommandLine.Utility;
using Xunit;

namespace bulkRename.Tests
{
    public class ArgumentsTests
    {
        [Fact]
        public void PrefixesAndSeparators()
        {
            // Each token uses a different prefix, and '-a' takes its value from the token that
            // follows it.
            Arguments arguments = new Arguments(new[] { "-a", "1", "--b=2", "/c:3" });

            Assert.Equal("1", arguments["a"]);
            Assert.Equal("2", arguments["b"]);
            Assert.Equal("3", arguments["c"]);
        }

        [Fact]
        public void QuotesAreStrippedAndOnlyTheFirstSeparatorCounts()
        {
            // The value after the first colon keeps its later ':' and '-' characters, and the
            // single-quoted token after '-q' becomes the value of q.
            Arguments arguments = new Arguments(new[] { "/param3:\"Test-:-work\"", "-q", "'x'" });

            Assert.Equal("Test-:-work", arguments["param3"]);
            Assert.Equal("x", arguments["q"]);
        }

        [Fact]
        public void NameWithNoValueReadsTrue()
        {
            Arguments arguments = new Arguments(new[] { "-u", "-t", "-c=x", "-last" });

            Assert.Equal("true", arguments["u"]);
            Assert.Equal("true", arguments["t"]);
            Assert.Equal("true", arguments["last"]);
        }

        [Fact]
        public void FirstValueWinsLookupIgnoresCaseAbsentIsNull()
        {
            Arguments arguments = new Arguments(new[] { "-n=first", "-N=second" });

            Assert.Equal("first", arguments["n"]);
            Assert.Equal("first", arguments["N"]);
            Assert.Null(arguments["absent"]);
        }
    }
}
