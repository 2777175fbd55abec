using Reporting;
using Xunit;

// The engine, app and web tests run real probes and threads: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Seldevel.Tests
{
    public class ReportingTests
    {
        [Fact]
        public void Fnv1aHashMatchesTheStandardValuesAndNullHashesToZero()
        {
            Assert.Equal(2166136261u, Fnv1aHasher.ComputeHash(string.Empty));
            Assert.Equal(0xe40c292cu, Fnv1aHasher.ComputeHash("a"));
            Assert.Equal(0u, Fnv1aHasher.ComputeHash(null));
        }
    }
}
