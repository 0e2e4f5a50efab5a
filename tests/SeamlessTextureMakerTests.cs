/*
 * Runs SeamlessTextureMaker and checks single pixels against values worked out here. The tests
 * cover each blend mode's effect on every channel, how Cut mode replaces a transparent pixel, and
 * whether transparent pixels take part in a Darken blend. Most tests use 20x10 pictures, where
 * pixel (2,3) takes its partner from (12,8). The last test renders a selection in three column
 * tiles and compares it with the same area cut out and rendered as its own picture.
 */
using System;
using System.Drawing;
using EffectHost;
using PaintDotNet;
using PaintDotNet.Effects;
using Xunit;

namespace EffectTests
{
    /// <summary>
    /// On a 20x10 picture the blend modes swap the quarters: pixel (2,3) is read from (12,8).
    /// </summary>
    public class SeamlessTextureMakerTests
    {
        [Theory]
        [InlineData("Lighten")]
        [InlineData("Average")]
        [InlineData("Darken")]
        [InlineData("Cut")]
        public void EachModeBlendsTheSwappedQuarterWithThePixel(string mode)
        {
            Surface source = Render.Gradient(20, 10);
            Surface result = Render.Run("SeamlessTextureMaker", source, "Choice=" + mode);
            ColorBgra moved = source[12, 8];
            ColorBgra pixel = source[2, 3];
            Func<byte, byte, byte> blend;
            // Cut keeps the moved pixel alone; Average adds 0.5 before halving and truncating, so
            // 3 and 4 give 3.75, cast to 3, and 3 and 5 give 4.25, cast to 4.
            switch (mode)
            {
                case "Lighten": blend = Math.Max; break;
                case "Darken": blend = Math.Min; break;
                case "Average": blend = (a, b) => (byte)((a + b + 0.5f) / 2); break;
                default: blend = (a, b) => a; break;
            }
            // The expected pixel is built channel by channel with FromBgr, in blue, green, red
            // order.
            Assert.Equal(ColorBgra.FromBgr(blend(moved.B, pixel.B), blend(moved.G, pixel.G), blend(moved.R, pixel.R)), result[2, 3]);
        }

        /// <summary>
        /// The left half is transparent, so in Cut mode pixel (12,8) reads a transparent pixel.
        /// Here the primary colour is dark blue and the secondary light green.
        /// </summary>
        [Theory]
        [InlineData("transp", 50, 60, 70, 0)]
        [InlineData("primcol", 90, 10, 20, 255)]
        [InlineData("secdcol", 120, 230, 140, 255)]
        [InlineData("black", 0, 0, 0, 255)]
        [InlineData("white", 255, 255, 255, 255)]
        [InlineData("original", 0, 0, 200, 255)]
        public void ATransparentPixelIsReplacedAsChosen(string choice, int b, int g, int r, int a)
        {
            Effect effect = Render.Load("SeamlessTextureMaker");
            Surface source = HalfTransparent();
            // The settings are applied through Host directly, in the same way Render.Run applies
            // them.
            EffectConfigToken token = Host.Configure(Host.CreateDialog(effect, source, source.Bounds), new[] { "Choice=Cut", "Transp=" + choice });
            // The environment is set on the effect just before Render, so the primary (90,10,20)
            // and secondary (120,230,140), given in BGR order like the InlineData, are the colours
            // the effect reads.
            effect.EnvironmentParameters = new EffectEnvironmentParameters(ColorBgra.FromBgr(90, 10, 20), ColorBgra.FromBgr(120, 230, 140), source.Bounds, source);
            Surface result = Host.Render(effect, token, source);
            // By the data, transp keeps the transparent source colour (50,60,70) at alpha 0, and
            // original gives the pixel's own opaque red of 200.
            Assert.Equal(ColorBgra.FromBgra((byte)b, (byte)g, (byte)r, (byte)a), result[12, 8]);
        }

        [Theory]
        [InlineData("Alpha=false", 255)]
        [InlineData("Alpha=true", 0)]
        public void TransparentPixelsTakePartInTheBlendOnlyWhenIncluded(string include, int alpha)
        {
            Surface result = Render.Run("SeamlessTextureMaker", HalfTransparent(), "Choice=Darken", include);
            // Darken takes the minimum of (0,0,200) and (50,60,70) in each channel, giving 0, 0
            // and 70; only the alpha depends on whether transparent pixels are included.
            Assert.Equal(ColorBgra.FromBgra(0, 0, 70, (byte)alpha), result[12, 8]);
        }

        /// <summary>
        /// The selection (10,5,30,20), rendered in three columns, turns out as the same picture
        /// cut out and rendered whole.
        /// </summary>
        [Theory]
        [InlineData("Diag1")]
        [InlineData("Diag2")]
        public void TheDiagonalAxesMapTheSelectionWhereverItLiesAndInAnyTiles(string axis)
        {
            Surface source = Render.Gradient(40, 30);
            // The selection's pixels are copied into their own 30x20 picture and rendered whole.
            Surface cut = Render.Run("SeamlessTextureMaker", Render.Picture(30, 20, (x, y) => source[10 + x, 5 + y]), "Axis=" + axis);
            // Three 10-column tiles cover the selection (10,5,30,20) exactly.
            Rectangle[] columns = { new Rectangle(10, 5, 10, 20), new Rectangle(20, 5, 10, 20), new Rectangle(30, 5, 10, 20) };
            Surface result = Render.Run("SeamlessTextureMaker", source, new Rectangle(10, 5, 30, 20), columns, (render, count) =>
            {
                for (int i = 0; i < count; i++)
                {
                    // Each tile gets its own Render call, one after another.
                    render(i, 1);
                }
            }, "Axis=" + axis);
            Assert.Equal(Render.Pixels(cut), Render.Pixels(result, 10, 5, 30, 20));
        }

        private static Surface HalfTransparent()
        {
            // Columns 0 to 9 are transparent but still hold the colour (50,60,70); columns 10 to
            // 19 are opaque red.
            return Render.Picture(20, 10, (x, y) => x < 10 ? ColorBgra.FromBgra(50, 60, 70, 0) : ColorBgra.FromBgr(0, 0, 200));
        }
    }
}
