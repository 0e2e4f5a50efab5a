/*
 * Runs the GradientBlur plug-in on one-pixel black and white checkers and checks which pixels
 * still equal the source. Pixels near the centre, inside the unblurred radius, should stay sharp,
 * and pixels past the blurred radius should change. The tests then vary how the distance is
 * measured (shape, Distance Mode), swap or equalise the two radii, and turn on the guide lines.
 * Checker builds the pattern, Sharp compares listed points, and settings go to Render.Run as
 * Name=value strings.
 */
using PaintDotNet;
using Xunit;

namespace EffectTests
{
    /// <summary>
    /// On a one-pixel black and white checker, where any blur changes a pixel.
    /// </summary>
    public class GradientBlurTests
    {
        private static Surface Checker(int width, int height)
        {
            // (x + y) % 2 changes with each step in x or in y, so every pixel differs from all
            // four of its neighbours.
            return Render.Picture(width, height, (x, y) => (x + y) % 2 == 0 ? Render.White : Render.Black);
        }

        /// <summary>
        /// xy is a flat list of x,y pairs; a trailing odd value is ignored because xy.Length / 2
        /// rounds down, so Sharp(s, r, 65, 65, 50, 80) returns two results.
        /// </summary>
        private static bool[] Sharp(Surface source, Surface result, params int[] xy)
        {
            bool[] sharp = new bool[xy.Length / 2];
            for (int i = 0; i < sharp.Length; i++)
            {
                sharp[i] = result[xy[2 * i], xy[2 * i + 1]].Equals(source[xy[2 * i], xy[2 * i + 1]]);
            }
            return sharp;
        }

        [Fact]
        public void TheCentreStaysSharpAndTheOutsideIsBlurred()
        {
            Surface source = Checker(80, 60);
            Surface result = Render.Run("GradientBlur", source, "UnbRadius=10", "BluRadius=20", "BlurAmount=3");
            // The 80x60 picture's centre is (40,30), so (42,30) lies 2 pixels from it, inside the
            // unblurred radius of 10.
            Assert.Equal(source[42, 30], result[42, 30]);
            // (75,30) lies 35 from the centre, past the blurred radius of 20, so it gets the full
            // blur; averaging black and white puts red between 60 and 200 instead of at 0 or 255.
            Assert.InRange(result[75, 30].R, 60, 200);
        }

        /// <summary>
        /// About the centre (50,50), with a step from 20 to 21 pixels: (65,65) lies 15 from it
        /// along each axis, (50,80) 30 below, (80,50) 30 to the right.
        /// </summary>
        [Theory]
        [InlineData("circle", false, false, false)]
        [InlineData("square", true, false, false)]
        [InlineData("horiz", true, false, true)]
        [InlineData("vertic", true, true, false)]
        public void EachShapeMeasuresItsOwnDistance(string shape, bool diagonal, bool below, bool right)
        {
            Surface source = Checker(100, 100);
            // With the circle, (65,65) lies about 21.2 from the centre, just past 21, so it blurs;
            // the square takes the larger axis distance of 15 and keeps it sharp; by the data,
            // horiz counts only the vertical offset (so (80,50) stays sharp) and vertic only the
            // horizontal one.
            Surface result = Render.Run("GradientBlur", source, "BlurMode=" + shape, "UnbRadius=20", "BluRadius=21", "BlurAmount=2");
            Assert.Equal(new[] { diagonal, below, right }, Sharp(source, result, 65, 65, 50, 80, 80, 50));
        }

        /// <summary>
        /// On a picture twice as wide as high, Distance Mode halves the x distances.
        /// </summary>
        [Fact]
        public void DistanceModeGivesTheZonesTheSelectionsProportions()
        {
            Surface source = Checker(200, 100);
            // The 200x100 picture's centre is (100,50); (130,50) lies 30 to the right, which is
            // halved to 15, inside the unblurred radius of 20.
            Surface result = Render.Run("GradientBlur", source, "DistMode=true", "UnbRadius=20", "BluRadius=21", "BlurAmount=2");
            Assert.True(Sharp(source, result, 130, 50)[0]);
        }

        [Theory]
        [InlineData("UnbRadius=20", "BluRadius=10", false, true)]
        [InlineData("UnbRadius=15", "BluRadius=15", true, false)]
        public void TheRampRunsTheOtherWayOrStepsAtOnce(string unblurred, string blurred, bool centre, bool outside)
        {
            Surface source = Checker(100, 100);
            Surface result = Render.Run("GradientBlur", source, unblurred, blurred, "BlurAmount=2");
            // With 20 and 10, the point (51,50) one pixel from the centre blurs while (50,80), 30
            // away, stays sharp; with both radii at 15 there is no ramp, so the centre is sharp
            // and the outside blurred.
            Assert.Equal(new[] { centre, outside }, Sharp(source, result, 51, 50, 50, 80));
        }

        [Fact]
        public void GuideLinesOutlineBothZonesInThePrimaryColour()
        {
            Surface source = Render.Picture(100, 100, (x, y) => Render.White);
            // On a plain white picture blurring changes nothing, so only the lines show: (69,50)
            // is 19 right of the centre, (79,50) 29 right and (50,20) 30 above, while (50,50) and
            // (75,50), between the lines, stay white.
            Surface result = Render.Run("GradientBlur", source, "Borders=true", "UnbRadius=20", "BluRadius=30");
            Assert.Equal(Render.Black, result[69, 50]);
            Assert.Equal(Render.Black, result[50, 20]);
            Assert.Equal(Render.Black, result[79, 50]);
            Assert.Equal(Render.White, result[50, 50]);
            Assert.Equal(Render.White, result[75, 50]);
        }
    }
}
