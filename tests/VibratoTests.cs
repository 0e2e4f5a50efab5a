using System.Drawing;
using PaintDotNet;
using Xunit;

namespace EffectTests
{
    /// <summary>
    /// On flat black pictures, where each pixel shows the brightness alone.
    /// </summary>
    public class VibratoTests
    {
        [Fact]
        public void TheEdgesAreBrightenedAsTheRowsAndColumnsNextToThem()
        {
            Surface result = Render.Run("Vibrato", Render.Picture(200, 120, (x, y) => Render.Black));
            Assert.InRange(result[100, 0].R - result[100, 1].R, -3, 3);
            Assert.InRange(result[100, 119].R - result[100, 118].R, -3, 3);
            Assert.InRange(result[0, 60].R - result[1, 60].R, -3, 3);
            Assert.InRange(result[199, 60].R - result[198, 60].R, -3, 3);
        }

        /// <summary>
        /// A selection far from the corner gets the pattern a picture of its size gets.
        /// </summary>
        [Fact]
        public void ThePatternSpansTheSelectionWhereverItLies()
        {
            Surface alone = Render.Run("Vibrato", Render.Picture(40, 30, (x, y) => Render.Black), "Amount1=10", "Amount2=10");
            Surface within = Render.Run("Vibrato", Render.Picture(160, 100, (x, y) => Render.Black), new Rectangle(100, 60, 40, 30), "Amount1=10", "Amount2=10");
            Assert.Equal(Render.Pixels(alone, 1, 1, 38, 28), Render.Pixels(within, 101, 61, 38, 28));
        }
    }
}
