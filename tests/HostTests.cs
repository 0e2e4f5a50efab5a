using System.IO;
using EffectHost;
using Xunit;

namespace EffectTests
{
    public class HostTests
    {
        [Theory]
        [InlineData("Bars_H", "Bars_H")]
        [InlineData("BW_Moire", "BW_Moire")]
        [InlineData("Col_Rainbow", "Col_Rainbow")]
        [InlineData("GradientBlur", "Gradient Blur")]
        [InlineData("LensFlare", "Lens Flares")]
        [InlineData("Oblique", "Oblique")]
        [InlineData("Panelling", "Panelling")]
        [InlineData("Radialcolors", "Radial Colors")]
        [InlineData("RainbowTwist", "Rainbow Twist")]
        [InlineData("SeamlessTextureMaker", "Seamless Texture Maker")]
        [InlineData("SinWaves", "Sine Waves")]
        [InlineData("TubeOblique", "Tube Oblique")]
        [InlineData("Vibrato", "Vibrato")]
        [InlineData("WaterReflection", "Water Reflection")]
        [InlineData("XYCoords", "XYCoords")]
        public void EachPlugInLoadsWithItsEffect(string plugIn, string name)
        {
            Assert.Equal(name, Render.Load(plugIn).Name);
        }

        [Fact]
        public void TheListingGivesTheEffectAndEachSettingWithItsDefaultAndCaption()
        {
            string listing = Host.Describe(Render.Load("Panelling"));
            Assert.StartsWith("Panelling (submenu: Distort, configurable)", listing);
            Assert.Contains("MoveHori = 0 (-500 to 500)  \"Move Horizontal (-500,+500)\"", listing);
            Assert.Contains("Amount = 50", Host.Describe(Render.Load("Bars_H")));
        }

        /// <summary>
        /// A name no token has, a property's range, a value of the wrong kind, and ranges that
        /// only a classic effect's dialog knows (its own, or the stand-in's).
        /// </summary>
        [Theory]
        [InlineData("Panelling", "Nothing=1")]
        [InlineData("Panelling", "MoveHori=501")]
        [InlineData("Panelling", "Steps=x")]
        [InlineData("LensFlare", "amount2=0")]
        [InlineData("TubeOblique", "Amount3=2")]
        public void BadSettingsFailAndWriteNothing(string plugIn, string setting)
        {
            string input = Path.GetTempFileName();
            string output = input + ".png";
            using (var picture = Render.Picture(8, 8, (x, y) => Render.White))
            {
                Host.Save(picture, input);
            }
            Assert.Equal(1, Host.Main(new[] { Render.PlugIn(plugIn), input, output, setting }));
            Assert.False(File.Exists(output));
            File.Delete(input);
        }
    }
}
