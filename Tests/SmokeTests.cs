using MFireDLL;
using Xunit;

namespace MFire.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void NewEngineIsStopped()
        {
            Assert.Equal(EngineState.STOPPED, new MFireEngine().GetEngineState());
        }
    }
}
