using System;
using System.Drawing;
using System.Linq;
using PaintDotNet;
using Xunit;

namespace EffectTests
{
    /// <summary>
    /// One test a job: each renders a picture made here through the example host's code.
    /// </summary>
    public class JobTests
    {
        private static readonly ColorBgra Grey = ColorBgra.FromBgr(90, 90, 90);

        private static int Wrap(int value, int size)
        {
            return (value % size + size) % size;
        }

        [Fact]
        public void BarsHStartEachRowWithTheSecondaryThenThePrimaryColour()
        {
            ColorBgra blue = ColorBgra.FromBgr(200, 100, 10);
            Surface result = Render.Run("Bars_H", Render.Picture(60, 20, (x, y) => blue));
            bool anyPrimary = false;
            for (int y = 0; y < 20; y++)
            {
                int x = 0;
                while (x < 60 && result[x, y].Equals(Render.White))
                {
                    x++;
                }
                Assert.True(x > 0);
                int bar = x;
                while (x < 60 && result[x, y].Equals(Render.Black))
                {
                    x++;
                }
                anyPrimary |= x > bar;
                // With the default 50 %, both bars end within the left half.
                Assert.True(x <= 30);
                for (; x < 60; x++)
                {
                    Assert.Equal(blue, result[x, y]);
                }
            }
            Assert.True(anyPrimary);
        }

        [Fact]
        public void BWMoireDrawsGreyRingsThatChangeWithZoom()
        {
            Surface source = Render.Gradient(60, 40);
            Surface rings = Render.Run("BW_Moire", source);
            Assert.All(Render.Pixels(rings), pixel => Assert.True(pixel.B == pixel.G && pixel.G == pixel.R));
            Assert.True(Render.Pixels(rings).Distinct().Count() > 10);
            Assert.NotEqual(Render.Pixels(rings), Render.Pixels(Render.Run("BW_Moire", source, "Amount1=20")));
        }

        [Fact]
        public void ColRainbowCoversTheCanvasWithColoursTurningAroundTheCentre()
        {
            Surface result = Render.Run("Col_Rainbow", Render.Picture(80, 80, (x, y) => Render.Black));
            ColorBgra[] around = { result[60, 40], result[40, 60], result[20, 40], result[40, 20] };
            Assert.Equal(4, around.Distinct().Count());
            Assert.DoesNotContain(Render.Black, Render.Pixels(result));
        }

        [Fact]
        public void LensFlaresDrawFlaresAlongTheLineFromTheBrightestPixelThroughTheCentre()
        {
            ColorBgra dark = ColorBgra.FromBgr(20, 20, 20);
            Surface source = Render.Picture(100, 80, (x, y) => x == 30 && y == 20 ? Render.White : dark);
            // Radius factor 1 makes the flares small; the centre is (50,40).
            Surface result = Render.Run("LensFlare", source, "amount2=1");
            Assert.True(result[32, 21].R > dark.R);
            Assert.True(result[70, 60].R > dark.R);
            Assert.Equal(dark, result[90, 10]);
            Assert.Equal(dark, result[10, 70]);
        }

        [Fact]
        public void ObliqueShearsTheRowsAndWrapsThem()
        {
            Surface source = Render.Gradient(40, 20);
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
        public void PanellingMovesThePictureWithWrapAround()
        {
            Surface source = Render.Gradient(30, 20);
            Surface result = Render.Run("Panelling", source, "MoveHori=5", "MoveVert=1", "Steps=2");
            for (int y = 0; y < 20; y++)
            {
                for (int x = 0; x < 30; x++)
                {
                    Assert.Equal(source[Wrap(x - 10, 30), Wrap(y + 2, 20)], result[x, y]);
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
            Surface result = Render.Run("RainbowTwist", Render.Picture(240, 360, (x, y) => Render.Black), reverse);
            Assert.InRange(result[220, 180].R - result[120, 180 + below].R, -2, 2);
            Assert.NotInRange(result[220, 180].R - result[120, 280].R, -20, 20);
        }

        [Fact]
        public void SeamlessTextureMakerMirrorsSoThatOppositeEdgesMeet()
        {
            Surface result = Render.Run("SeamlessTextureMaker", Render.Gradient(30, 20));
            for (int y = 0; y < 20; y++)
            {
                Assert.Equal(result[0, y], result[29, y]);
            }
            for (int x = 0; x < 30; x++)
            {
                Assert.Equal(result[x, 0], result[x, 19]);
            }
        }

        [Fact]
        public void SineWavesShiftThePixelsAndSmoothThemWithAntiAliasing()
        {
            Surface source = Render.Gradient(40, 40);
            Surface waves = Render.Run("SinWaves", source);
            Assert.NotEqual(Render.Pixels(source), Render.Pixels(waves));
            Assert.All(Render.Pixels(waves), pixel => Assert.Contains(pixel, Render.Pixels(source)));
            Assert.NotEqual(Render.Pixels(waves), Render.Pixels(Render.Run("SinWaves", source, "antia=true")));
        }

        [Fact]
        public void TubeObliqueShiftsTheRowsMoreTowardsTheTopAndBottom()
        {
            Surface source = Render.Gradient(40, 40);
            Surface result = Render.Run("TubeOblique", source, "Amount1=50");
            for (int x = 0; x < 40; x++)
            {
                Assert.Equal(source[x, 20], result[x, 20]);
                Assert.Equal(source[Wrap(x + 10, 40), 0], result[x, 0]);
            }
        }

        [Fact]
        public void VibratoChangesThePixelsInsideTheSelectionOnly()
        {
            Surface source = Render.Gradient(40, 30);
            Rectangle selection = new Rectangle(10, 5, 20, 15);
            Surface result = Render.Run("Vibrato", source, selection);
            int changed = 0;
            for (int y = 0; y < 30; y++)
            {
                for (int x = 0; x < 40; x++)
                {
                    if (selection.Contains(x, y))
                    {
                        changed += result[x, y].Equals(source[x, y]) ? 0 : 1;
                    }
                    else
                    {
                        Assert.Equal(source[x, y], result[x, y]);
                    }
                }
            }
            Assert.True(changed > 100);
        }

        [Fact]
        public void WaterReflectionMirrorsTheTopUnderTheHorizonAndFadesIt()
        {
            ColorBgra red = ColorBgra.FromBgr(0, 0, 250);
            ColorBgra blue = ColorBgra.FromBgr(250, 0, 0);
            Surface source = Render.Picture(40, 40, (x, y) => y < 20 ? red : blue);
            Surface result = Render.Run("WaterReflection", source);
            for (int x = 0; x < 40; x++)
            {
                for (int y = 0; y <= 20; y++)
                {
                    Assert.Equal(source[x, y], result[x, y]);
                }
                Assert.True(result[x, 24].R > result[x, 24].B);
                Assert.True(result[x, 24].A > result[x, 38].A);
            }
        }

        [Fact]
        public void XYCoordsWriteLabelsOnACopyOfThePicture()
        {
            Surface source = Render.Picture(150, 120, (x, y) => Grey);
            Surface result = Render.Run("XYCoords", source);
            // Labels at the cell corners (0,0), (100,0), (0,100) and (100,100); none between.
            Assert.Contains(Render.Pixels(result, 0, 0, 30, 25), pixel => pixel.R < 30);
            Assert.Contains(Render.Pixels(result, 100, 100, 30, 20), pixel => pixel.R < 30);
            Assert.All(Render.Pixels(result, 40, 30, 50, 60), pixel => Assert.Equal(Grey, pixel));
        }
    }
}
