/*
 * Opens the Lens Flares and Sine Waves configuration dialogs through EffectHost.Host on a 4x4
 * white picture, changes their number boxes, sliders, check box and reset buttons by control name,
 * and reads the results back from the dialog's token. Show creates and shows a dialog that each
 * test then disposes. Row reads a row's number box and asserts that its slider holds the same
 * value. Token reads the token's amountN properties by reflection and compares each with its row
 * through Row, so every Token call also checks that each box agrees with its slider.
 */
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;
using Xunit;

namespace EffectTests
{
    /// <summary>
    /// The dialogs of Lens Flares and Sine Waves, shown (a button clicks only on a shown form) as
    /// the host makes them.
    /// </summary>
    public class DialogTests
    {
        private static EffectConfigDialog Show(string plugIn)
        {
            // The white picture only gives the dialog a source and a selection; it is disposed
            // when Show returns, after CreateDialog has received it.
            using (Surface picture = Render.Picture(4, 4, (x, y) => Render.White))
            {
                EffectConfigDialog dialog = EffectHost.Host.CreateDialog(Render.Load(plugIn), picture, picture.Bounds);
                dialog.Show();
                return dialog;
            }
        }

        /// <summary>
        /// The button is found by its Name among the form's top-level controls; an unknown name
        /// gives null, and PerformClick then throws NullReferenceException.
        /// </summary>
        private static void Click(Form dialog, string button)
        {
            ((Button)dialog.Controls[button]).PerformClick();
        }

        /// <summary>
        /// A row's number, checked to equal its slider's.
        /// </summary>
        private static int Row(Form dialog, int row)
        {
            // Rows are numbered from 1 and named nAmountN for the box and sAmountN for the slider;
            // the box's decimal Value is truncated to int.
            int value = (int)((NumericUpDown)dialog.Controls["nAmount" + row]).Value;
            Assert.Equal(value, ((TrackBar)dialog.Controls["sAmount" + row]).Value);
            return value;
        }

        /// <summary>
        /// Only the box is set here; the tests expect the dialog to move the slider to match, which
        /// Row asserts later.
        /// </summary>
        private static void SetRow(Form dialog, int row, int value)
        {
            ((NumericUpDown)dialog.Controls["nAmount" + row]).Value = value;
        }

        private static int[] Token(EffectConfigDialog dialog, int rows)
        {
            object token = dialog.EffectToken;
            int[] values = new int[rows];
            for (int row = 1; row <= rows; row++)
            {
                // Rows are 1-based, so row N goes to index N-1; the token's property names are
                // lower-case amountN, and a missing name makes GetProperty return null and this
                // call throw.
                values[row - 1] = (int)token.GetType().GetProperty("amount" + row).GetValue(token);
                Assert.Equal(values[row - 1], Row(dialog, row));
            }
            return values;
        }

        [Fact]
        public void LensFlaresKeepEachNumberBoxAndItsSliderEqualInTheToken()
        {
            using (EffectConfigDialog dialog = Show("LensFlare"))
            {
                // Row 1 changes through its box and row 6 through its slider, so both directions
                // of syncing reach the token; the untouched rows keep their defaults of 10, 255,
                // 255 and 20.
                SetRow(dialog, 1, -40);
                ((TrackBar)dialog.Controls["sAmount6"]).Value = 7;
                Assert.Equal(new[] { -40, 10, 255, 255, 20, 7 }, Token(dialog, 6));
            }
        }

        [Fact]
        public void LensFlaresResetARowOrAll()
        {
            using (EffectConfigDialog dialog = Show("LensFlare"))
            {
                for (int row = 1; row <= 6; row++)
                {
                    SetRow(dialog, row, 100);
                }
                // rst2 puts row 2 back to its default of 10 and leaves the other rows at 100;
                // buttonReset then restores every row, so row 6 drops to 20.
                Click(dialog, "rst2");
                Assert.Equal(new[] { 100, 10, 100, 100, 100, 100 }, Token(dialog, 6));
                Click(dialog, "buttonReset");
                Assert.Equal(new[] { 10, 10, 255, 255, 20, 20 }, Token(dialog, 6));
            }
        }

        [Fact]
        public void SineWavesKeepTheirRowsInTheTokenAndResetThem()
        {
            using (EffectConfigDialog dialog = Show("SinWaves"))
            {
                // The token is read once, before any edits, and antia is asserted on this same
                // object later, so those assertions only pass if the object returned here reflects
                // the dialog's later changes.
                SinWavesConfigToken token = (SinWavesConfigToken)dialog.EffectToken;
                SetRow(dialog, 1, 30);
                SetRow(dialog, 4, 90);
                ((CheckBox)dialog.Controls["checkBoxAntia"]).Checked = true;
                Assert.Equal(new[] { 30, 2, 2, 90, 2 }, Token(dialog, 5));
                Assert.True(token.antia);

                // rst1 resets row 1 alone, so row 4 stays at 90 until buttonReset sets it back to
                // 0 and clears antia.
                Click(dialog, "rst1");
                Assert.Equal(new[] { 10, 2, 2, 90, 2 }, Token(dialog, 5));
                Click(dialog, "buttonReset");
                Assert.Equal(new[] { 10, 2, 2, 0, 2 }, Token(dialog, 5));
                Assert.False(token.antia);
            }
        }
    }
}
