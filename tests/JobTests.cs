/*
 * Holds one test per plug-in job. Each builds a small picture with Render.Picture or
 * Render.Gradient, runs the plug-in through Render.Run with an optional selection and Name=value
 * settings, and checks output pixels at positions worked out from the picture's size and centre.
 * Wrap gives the non-negative remainder used wherever an effect moves pixels off one edge and back
 * in at the other. The Lens Flares test also renders through the band overload of Run, once in a
 * single call and once across threads, and compares the results with a whole render.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using PaintDotNet;
using Xunit;

namespace EffectTests
{
    /// <summary>
    /// One test a job: each renders a picture made here through the example host's code.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// A mid grey with red at 90, so label pixels can be told apart from the background by red
        /// below 30.
        /// </summary>
        private static readonly ColorBgra Grey = ColorBgra.FromBgr(90, 90, 90);

        /// <summary>
        /// C#'s % keeps the sign of the dividend, so the remainder is moved into range and reduced
        /// again: Wrap(-3, 20) = (-3 + 20) % 20 = 17.
        /// </summary>
        private static int Wrap(int value, int size)
        {
            return (value % size + size) % size;
        }

        [Fact]
        public void BarsHStartEachRowWithTheSecondaryThenThePrimaryColour()
        {
            // This colour is neither white nor black, so the bars can be told apart from the
            // untouched part of each row.
            ColorBgra blue = ColorBgra.FromBgr(200, 100, 10);
            Surface source = Render.Picture(80, 20, (x, y) => blue);
            // The selection runs from column 20 to the right edge, 60 columns wide.
            Rectangle selection = new Rectangle(20, 0, 60, 20);
            Surface result = Render.Run("Bars_H", source, selection);
            bool anyPrimary = false;
            for (int y = 0; y < 20; y++)
            {
                // By the test's expectations, each row starts at the selection's left edge with a
                // run of the secondary colour, white, at least one pixel long.
                int x = 20;
                while (x < 80 && result[x, y].Equals(Render.White))
                {
                    x++;
                }
                Assert.True(x > 20);
                int bar = x;
                // A run of the primary colour, black, may follow; at least one row must contain
                // one, which anyPrimary records.
                while (x < 80 && result[x, y].Equals(Render.Black))
                {
                    x++;
                }
                anyPrimary |= x > bar;
                // With the default 50 %, both bars end within the selection's left half.
                Assert.True(x <= 50);
                // Everything right of the bars must still be the source colour.
                for (; x < 80; x++)
                {
                    Assert.Equal(blue, result[x, y]);
                }
            }
            Assert.True(anyPrimary);
            // With 0 % each bar is the selection's first column alone.
            Surface none = Render.Run("Bars_H", source, selection, "Amount=0");
            for (int y = 0; y < 20; y++)
            {
                // Column 20 is the selection's first column, and column 21 must already be
                // untouched.
                Assert.Equal(Render.White, none[20, y]);
                Assert.Equal(blue, none[21, y]);
            }
        }

        [Fact]
        public void BWMoireDrawsGreyRingsThatChangeWithZoom()
        {
            Surface source = Render.Gradient(60, 40);
            Rectangle selection = new Rectangle(20, 10, 40, 30);
            // The selection (20,10,40,30) reaches the right and bottom edges of the 60x40 picture.
            Surface rings = Render.Run("BW_Moire", source, selection);
            // Each pixel must be grey (equal blue, green and red), and more than 10 distinct greys
            // show a pattern rather than a flat fill.
            Assert.All(Render.Pixels(rings, 20, 10, 40, 30), pixel => Assert.True(pixel.B == pixel.G && pixel.G == pixel.R));
            Assert.True(Render.Pixels(rings, 20, 10, 40, 30).Distinct().Count() > 10);
            // The rings centre on the selection's middle, (40,25).
            for (int d = 1; d < 15; d++)
            {
                // With d up to 14, both mirror points stay inside the selection: columns 26 to 54
                // and rows 11 to 39.
                Assert.Equal(rings[40 - d, 25], rings[40 + d, 25]);
                Assert.Equal(rings[40, 25 - d], rings[40, 25 + d]);
            }
            // A different Amount1 must give a different pattern inside the selection.
            Surface zoomed = Render.Run("BW_Moire", source, selection, "Amount1=20");
            Assert.NotEqual(Render.Pixels(rings, 20, 10, 40, 30), Render.Pixels(zoomed, 20, 10, 40, 30));
        }

        [Fact]
        public void ColRainbowCoversTheCanvasWithColoursTurningAroundTheCentre()
        {
            Surface result = Render.Run("Col_Rainbow", Render.Picture(80, 80, (x, y) => Render.Black));
            // These four points lie 20 pixels right of, below, left of and above the centre
            // (40,40), so four different colours show that the colour turns with the angle.
            ColorBgra[] around = { result[60, 40], result[40, 60], result[20, 40], result[40, 20] };
            Assert.Equal(4, around.Distinct().Count());
            // No pixel may stay black, so the effect must paint the whole canvas.
            Assert.DoesNotContain(Render.Black, Render.Pixels(result));
        }

        [Fact]
        public void LensFlaresDrawFlaresAlongTheLineFromTheBrightestPixelThroughTheCentre()
        {
            ColorBgra dark = ColorBgra.FromBgr(20, 20, 20);
            // The single white pixel at (30,20) is the brightest pixel of the picture.
            Surface source = Render.Picture(100, 80, (x, y) => x == 30 && y == 20 ? Render.White : dark);
            // Radius factor 1 makes the flares small; the centre is (50,40).
            Surface result = Render.Run("LensFlare", source, "amount2=1");
            // (70,60) mirrors (30,20) through the centre: 50 + (50 - 30) and 40 + (40 - 20), so
            // both ends of the line brighten, while (90,10) and (10,70), off the line, keep the
            // dark colour.
            Assert.True(result[32, 21].R > dark.R);
            Assert.True(result[70, 60].R > dark.R);
            Assert.Equal(dark, result[90, 10]);
            Assert.Equal(dark, result[10, 70]);
            // Each flare is drawn once, whether one Render call takes all four bands or four
            // threads render a band each at the same time; on a bigger picture the threads' scans
            // meet.
            Rectangle[] bands = Enumerable.Range(0, 4).Select(i => new Rectangle(0, 20 * i, 100, 20)).ToArray();
            // render(0, count) passes all four bands to one Render call.
            Surface atOnce = Render.Run("LensFlare", source, source.Bounds, bands, (render, count) => render(0, count), "amount2=1");
            Assert.Equal(Render.Pixels(result), Render.Pixels(atOnce));
            Surface big = Render.Picture(400, 320, (x, y) => x == 120 && y == 80 ? Render.White : dark);
            // On the 400x320 picture, each band is 80 rows high.
            bands = Enumerable.Range(0, 4).Select(i => new Rectangle(0, 80 * i, 400, 80)).ToArray();
            Surface together = Render.Run("LensFlare", big, big.Bounds, bands, (render, count) =>
            {
                // The barrier releases all the threads together, so their Render calls overlap;
                // each thread renders the band at its own index.
                Barrier start = new Barrier(count);
                Thread[] threads = Enumerable.Range(0, count).Select(i => new Thread(() => { start.SignalAndWait(); render(i, 1); })).ToArray();
                Array.ForEach(threads, thread => thread.Start());
                // Joining every thread makes sure all rendering has finished before Run disposes
                // the render arguments and returns the result.
                Array.ForEach(threads, thread => thread.Join());
            }, "amount2=1");
            Assert.Equal(Render.Pixels(Render.Run("LensFlare", big, "amount2=1")), Render.Pixels(together));
        }

        [Fact]
        public void ObliqueShearsTheRowsAndWrapsThem()
        {
            Surface source = Render.Gradient(40, 20);
            // By the expected values, row y reads from column x + y - 10, so row 10 is unchanged
            // and row 0 shifts by 10; for example, result (5,0) reads source (35,0).
            Surface result = Render.Run("Oblique", source, "Offset=1,0");
            for (int y = 0; y < 20; y++)
            {
                for (int x = 0; x < 40; x++)
                {
                    Assert.Equal(source[Wrap(x + y - 10, 40), y], result[x, y]);
                }
            }
        }

        [Fact]
        public void PanellingMovesTheSelectionWithWrapAround()
        {
            Surface source = Render.Gradient(40, 30);
            // Result (x,y) reads from 10 columns to the left and 2 rows below, wrapped inside the
            // 30x20 selection, which is two steps of 5 and 1; for example, (10,5) reads (30,7).
            Surface result = Render.Run("Panelling", source, new Rectangle(10, 5, 30, 20), "MoveHori=5", "MoveVert=1", "Steps=2");
            for (int y = 5; y < 25; y++)
            {
                for (int x = 10; x < 40; x++)
                {
                    Assert.Equal(source[10 + Wrap(x - 20, 30), 5 + Wrap(y - 3, 20)], result[x, y]);
                }
            }
        }

        [Fact]
        public void RadialColorsDrawRaysInRedAndCirclesInGreen()
        {
            Surface result = Render.Run("Radialcolors", Render.Picture(100, 100, (x, y) => Render.Black));
            // Along one ray from the centre (50,50) red stays and green changes.
            Assert.Equal(result[60, 50].R, result[90, 50].R);
            Assert.NotEqual(result[60, 50].G, result[90, 50].G);
            // At one distance green stays and red changes with the angle.
            Assert.Equal(result[80, 50].G, result[50, 80].G);
            Assert.NotEqual(result[80, 50].R, result[50, 80].R);
        }

        /// <summary>
        /// Red follows sin(r + t), or sin(r - t) when reversed, with r the distance / 50 and t the
        /// angle: a quarter turn below the centre (120,180) equals about 78.5 pixels of distance.
        /// </summary>
        [Theory]
        [InlineData("ChoiceR=false", 21)]
        [InlineData("ChoiceR=true", 179)]
        public void RainbowTwistTurnsASpiral(string reverse, int below)
        {
            // The 240x360 picture's centre is (120,180), and (220,180) lies 100 pixels away at
            // angle 0; a quarter turn below is worth about 78.5 pixels, so the same red comes back
            // about 100 - 78.5 = 21 pixels below, or 100 + 78.5 = 179 when reversed.
            Surface result = Render.Run("RainbowTwist", Render.Picture(240, 360, (x, y) => Render.Black), reverse);
            Assert.InRange(result[220, 180].R - result[120, 180 + below].R, -2, 2);
            // (120,280) lies at the same distance of 100 but a quarter turn away, so its red must
            // differ by more than 20.
            Assert.NotInRange(result[220, 180].R - result[120, 280].R, -20, 20);
        }

        [Fact]
        public void SeamlessTextureMakerMirrorsSoThatOppositeEdgesMeet()
        {
            // Each quarter of the selection (10,5,30,20) holds the whole selection, squeezed
            // and mirrored.
            Surface source = Render.Gradient(40, 30);
            Surface result = Render.Run("SeamlessTextureMaker", source, new Rectangle(10, 5, 30, 20));
            for (int y = 0; y < 10; y++)
            {
                for (int x = 0; x < 15; x++)
                {
                    // Each quarter is 15x10, and pixel (x,y) of the top-left quarter takes every
                    // other source pixel, at twice its offset within the selection.
                    ColorBgra squeezed = source[10 + 2 * x, 5 + 2 * y];
                    Assert.Equal(squeezed, result[10 + x, 5 + y]);
                    // The bottom-right quarter holds the same squeezed picture, mirrored both
                    // ways; for example, (10,5) and (39,24) both read source (10,5).
                    Assert.Equal(squeezed, result[39 - x, 24 - y]);
                }
            }
        }

        [Fact]
        public void SineWavesShiftThePixelsAndSmoothThemWithAntiAliasing()
        {
            Surface source = Render.Gradient(40, 40);
            Surface waves = Render.Run("SinWaves", source);
            // Without anti-aliasing each output pixel must be a copy of some source pixel, not a
            // mix; with antia the output must differ.
            Assert.NotEqual(Render.Pixels(source), Render.Pixels(waves));
            Assert.All(Render.Pixels(waves), pixel => Assert.Contains(pixel, Render.Pixels(source)));
            Assert.NotEqual(Render.Pixels(waves), Render.Pixels(Render.Run("SinWaves", source, "antia=true")));
        }

        [Fact]
        public void TubeObliqueShiftsTheRowsMoreTowardsTheTopAndBottom()
        {
            Surface source = Render.Gradient(40, 40);
            // With Amount1=50, the middle row 20 of the 40-row picture keeps its pixels, and the
            // top row reads from 10 columns further right, wrapped.
            Surface result = Render.Run("TubeOblique", source, "Amount1=50");
            for (int x = 0; x < 40; x++)
            {
                Assert.Equal(source[x, 20], result[x, 20]);
                Assert.Equal(source[Wrap(x + 10, 40), 0], result[x, 0]);
            }
            // Without strength a selection keeps its pixels.
            Surface still = Render.Run("TubeOblique", source, new Rectangle(15, 15, 20, 20));
            Assert.Equal(Render.Pixels(source, 15, 15, 20, 20), Render.Pixels(still, 15, 15, 20, 20));
        }

        [Fact]
        public void VibratoChangesThePixelsInsideTheSelection()
        {
            Surface source = Render.Gradient(40, 30);
            Rectangle selection = new Rectangle(10, 5, 20, 15);
            // The selection holds 20 * 15 = 300 pixels, and more than 100 of them must change.
            Surface result = Render.Run("Vibrato", source, selection);
            int changed = 0;
            for (int y = selection.Top; y < selection.Bottom; y++)
            {
                for (int x = selection.Left; x < selection.Right; x++)
                {
                    changed += result[x, y].Equals(source[x, y]) ? 0 : 1;
                }
            }
            Assert.True(changed > 100);
        }

        [Fact]
        public void WaterReflectionMirrorsTheTopUnderTheHorizonAndFadesIt()
        {
            ColorBgra red = ColorBgra.FromBgr(0, 0, 250);
            ColorBgra blue = ColorBgra.FromBgr(250, 0, 0);
            // Rows 0 to 19 are red and rows 20 to 39 blue.
            Surface source = Render.Picture(40, 40, (x, y) => y < 20 ? red : blue);
            Surface result = Render.Run("WaterReflection", source);
            for (int x = 0; x < 40; x++)
            {
                // Rows 0 to 20 must keep their source pixels, including row 20, the first blue
                // row.
                for (int y = 0; y <= 20; y++)
                {
                    Assert.Equal(source[x, y], result[x, y]);
                }
                // Row 24 shows the red top reflected over the blue, and alpha is higher at row 24
                // than at row 38, further below.
                Assert.True(result[x, 24].R > result[x, 24].B);
                Assert.True(result[x, 24].A > result[x, 38].A);
            }
            // Blurred, the alpha is averaged like the colours and fades the same way, also in the
            // rows whose blur window takes in the horizon row.
            Surface blurred = Render.Run("WaterReflection", source, "Blur=2");
            // Rows 21 to 39 are compared by alpha alone.
            Assert.Equal(Render.Pixels(result, 0, 21, 40, 19).Select(pixel => pixel.A), Render.Pixels(blurred, 0, 21, 40, 19).Select(pixel => pixel.A));
        }

        [Fact]
        public void XYCoordsWriteLabelsOnACopyOfThePicture()
        {
            // The 150x120 picture holds four 100-pixel cell corners.
            Surface source = Render.Picture(150, 120, (x, y) => Grey);
            Surface result = Render.Run("XYCoords", source);
            // Labels at the cell corners (0,0), (100,0), (0,100) and (100,100); none between.
            Assert.Contains(Render.Pixels(result, 0, 0, 30, 25), pixel => pixel.R < 30);
            Assert.Contains(Render.Pixels(result, 100, 100, 30, 20), pixel => pixel.R < 30);
            // The area from (40,30) to (90,90) lies between all the labels and must keep the grey.
            Assert.All(Render.Pixels(result, 40, 30, 50, 60), pixel => Assert.Equal(Grey, pixel));
        }
    }
}
