using Xunit;

namespace MultiMonitorControler.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void CompareStringToUpper_IgnoresCase()
        {
            Assert.True(Misc.CompareStringToUpper("abc", "ABC"));
        }
    }
}
