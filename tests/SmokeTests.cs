using SignalIslandUi.Interfaces;
using SignalIslandUi.Models;
using Xunit;

namespace SignalIslandTests
{
    public class SmokeTests
    {
        [Fact]
        public void Works()
        {
            Assert.Equal(ProcessorType.i5Processor, ModelHelper.GetProcessorTypeGivenBrandString("Core i5"));
        }
    }
}
