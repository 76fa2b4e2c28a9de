using System.IO;
using Xunit;

namespace RALRAVIA.Tests
{
    public class HighValueTests
    {
        [Fact]
        public void Placeholder() { Assert.True(Directory.Exists(Path.GetTempPath())); }
    }
}
