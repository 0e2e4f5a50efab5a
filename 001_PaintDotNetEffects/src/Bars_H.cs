/*
 * Draws random horizontal bars over a selection as a Paint.NET effect. The public Render stores
 * the slider percentage from the config token in Amount1, then hands each rectangle in its slice
 * to the private Render. That method copies the source pixels, then starts every row at the left
 * edge with a secondary-color run followed by a primary-color run. The percentage limits how far
 * across the row the bars can reach.
 */
using System;
using System.Drawing;
using PaintDotNet;
using System.Threading;
using System.Reflection;

namespace PaintDotNet.Effects
{
    [EffectCategory(EffectCategory.Effect)]
    public class UserScript
        : Effect
    {
        /// <summary>
        /// A thread-static initializer runs only once, on the thread that first touches the class,
        /// so other threads start with null, which Render checks for.
        /// </summary>
        [ThreadStatic]
        static Random threadRand = new Random();

        /// <summary>
        /// Slider value from 0 to 100, which Render turns into a fraction of the rectangle width.
        /// </summary>
        int Amount1 = 50;

        public UserScript()
            : base(
            "Bars_H",
            new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().
                      GetManifestResourceStream("Bars_H.png")),
            "Render",
            true)
        {

        }

        public override EffectConfigDialog CreateConfigDialog () {
            AmountEffectConfigDialog dialog = new AmountEffectConfigDialog();
            dialog.Text = "Bars_H";
            dialog.SliderMinimum = 0;
            dialog.SliderMaximum = 100;
            dialog.SliderInitialValue = 50;
            dialog.SliderLabel = "% Length Ratio";
            return dialog;
        }

        private void Render(Surface dst, Surface src, Rectangle rect)
        {
            int x1 = 0;
            int x2 = 0;
            float percent = (float)Amount1 / 100;

            ColorBgra FgColor = EnvironmentParameters.PrimaryColor;
            ColorBgra BgColor = EnvironmentParameters.SecondaryColor;

            if (threadRand == null)
            {
                // Mixing the thread's hash with clock ticks keeps threads seeded at the same
                // moment from drawing identical bars.
                threadRand = new Random(Thread.CurrentThread.GetHashCode() ^ (int)DateTime.Now.Ticks);
            }

            Random rand = threadRand;

            // Copy the source pixels to the destination surface
            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                for (int x = rect.Left; x < rect.Right; x++)
                {
                    dst[x, y] = src[x, y];
                }
            }

            // Apply the effect
            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                // Example: Left=100, width 200 and Amount 50 give Next(200) of 0–199, so x1 falls
                // in 100–199; Amount 0 always gives Left.
                x1 = (int)(percent * rand.Next(rect.Right - rect.Left)) + rect.Left;
                // Next(n) returns 0 to n-1, and Next(0) returns 0.
                x2 = (rand.Next(Math.Abs(x1 - rect.Left))) + rect.Left;

                for (int x = rect.Left; x < rect.Right; x++)
                {
                    // With Left=100, x1=150 and x2=120, pixels 100–120 get BgColor, 121–150 get
                    // FgColor, and 151 onward keep the copied source.
                    if (x <= x2)
                    {
                        dst[x, y] = BgColor;
                    }
                    if ((x > x2) && (x <= x1))
                    {
                        dst[x, y] = FgColor;
                    }
                }
            }
        }

        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            AmountEffectConfigToken token = (AmountEffectConfigToken)parameters;
            Amount1 = token.Amount;

            // Each call covers only rois[startIndex] through rois[startIndex+length-1].
            for (int i = startIndex; i < startIndex+length; i++)
                {
                    Render(dstArgs.Surface, srcArgs.Surface, 
                            rois[i]);
                }
        }
    }
}
