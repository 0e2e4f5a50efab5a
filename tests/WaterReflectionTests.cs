using PaintDotNet;
using Xunit;

namespace EffectTests
{
    public class WaterReflectionTests
    {
        /// <summary>
        /// With alpha as horizon each column reflects its own opaque part under its own edge:
        /// rows 0-9 are opaque on the left, rows 0-24 on the right, the rest transparent.
        /// </summary>
        [Fact]
        public void AlphaAsHorizonReflectsEachColumnUnderItsLastOpaquePixel()
        {
            ColorBgra red = ColorBgra.FromBgr(0, 0, 250);
            Surface source = Render.Picture(40, 40, (x, y) => y < (x < 20 ? 10 : 25) ? red : ColorBgra.FromBgra(0, 0, 0, 0));
            Surface result = Render.Run("WaterReflection", source, "Alpha=true");
            Assert.Equal(red, result[30, 13]);
            Assert.Equal(red, result[30, 24]);
            Assert.True(result[5, 13].A > 0 && result[5, 13].R > 0);
            Assert.True(result[30, 28].A > 0 && result[30, 28].R > 0);
            Assert.Equal(0, result[5, 30].A);
        }
    }
}
