using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;
using Xunit;

namespace EffectTests
{
    /// <summary>
    /// The Lens Flares dialog, shown (a button clicks only on a shown form) as the host makes it.
    /// </summary>
    public class LensFlareDialogTests
    {
        private static EffectConfigDialog Show()
        {
            using (Surface picture = Render.Picture(4, 4, (x, y) => Render.White))
            {
                EffectConfigDialog dialog = EffectHost.Host.CreateDialog(Render.Load("LensFlare"), picture, picture.Bounds);
                dialog.Show();
                return dialog;
            }
        }

        private static int Box(Form dialog, int row)
        {
            int value = (int)((NumericUpDown)dialog.Controls["nAmount" + row]).Value;
            Assert.Equal(value, ((TrackBar)dialog.Controls["sAmount" + row]).Value);
            return value;
        }

        private static int[] Token(EffectConfigDialog dialog)
        {
            dynamic token = dialog.EffectToken;
            return new int[] { token.amount1, token.amount2, token.amount3, token.amount4, token.amount5, token.amount6 };
        }

        [Fact]
        public void EachNumberBoxAndItsSliderStayEqualAndFillTheToken()
        {
            using (EffectConfigDialog dialog = Show())
            {
                ((NumericUpDown)dialog.Controls["nAmount1"]).Value = -40;
                ((TrackBar)dialog.Controls["sAmount6"]).Value = 7;

                Assert.Equal(-40, Box(dialog, 1));
                Assert.Equal(7, Box(dialog, 6));
                Assert.Equal(new[] { -40, 10, 255, 255, 20, 7 }, Token(dialog));
            }
        }

        [Fact]
        public void ARowsResetAndResetAllRestoreTheDefaults()
        {
            using (EffectConfigDialog dialog = Show())
            {
                for (int row = 1; row <= 6; row++)
                {
                    ((NumericUpDown)dialog.Controls["nAmount" + row]).Value = 100;
                }

                ((Button)dialog.Controls["rst2"]).PerformClick();
                Assert.Equal(10, Box(dialog, 2));
                Assert.Equal(new[] { 100, 10, 100, 100, 100, 100 }, Token(dialog));

                ((Button)dialog.Controls["buttonReset"]).PerformClick();
                for (int row = 1; row <= 6; row++)
                {
                    Box(dialog, row);
                }
                Assert.Equal(new[] { 10, 10, 255, 255, 20, 20 }, Token(dialog));
            }
        }
    }
}
