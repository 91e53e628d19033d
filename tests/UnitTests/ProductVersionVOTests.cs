/*
 * Checks that ProductVersionVO keeps its version text and its major and minor numbers in step,
 * whichever side is set.
 */
using SelviFen;
using Xunit;

namespace UnitTests
{
    public class ProductVersionVOTests
    {
        [Fact]
        public void VerStr_KeepsTextAndNumbersInStep()
        {
            ProductVersionVO l_Version = new ProductVersionVO();
            l_Version.VerStr = "2.10";
            Assert.Equal(2, l_Version.VerMajor);
            Assert.Equal(10, l_Version.VerMinor);

            // Changing only the major number must rebuild the text while keeping minor 10.
            l_Version.VerMajor = 3;
            Assert.Equal("3.10", l_Version.VerStr);

            // Only "major.minor" is accepted; anything else falls back to "0.0".
            l_Version.VerStr = "1.2.3";
            Assert.Equal("0.0", l_Version.VerStr);
            // The fallback resets the numbers too, not just the text.
            Assert.Equal(0, l_Version.VerMajor);
        }
    }
}
