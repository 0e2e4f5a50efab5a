/*
 * Displaces pixels with sine waves: each pixel's source row is shifted by a sine of its column,
 * and its source column by a sine of its row. Both waves share one amplitude and one phase, and
 * the coordinates wrap around the source surface. The static name, icon and submenu feed the base
 * constructor, and the dialog that CreateConfigDialog returns supplies the token that Render casts
 * and reads. Render can average several subpixel samples per pixel to antialias the result.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using PaintDotNet;
using PaintDotNet.Effects;

namespace PaintDotNet.Effects
{
    public class SinWaves : Effect
    {
        public static string StaticName
        {
            get
            {
                return "Sine Waves";
            }
        }

        public static Bitmap StaticIcon
        {
            get
            {
                return SinWavesResource.icon;
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return SubmenuNames.Distort;
            }
        }

        /// <summary>
        /// Passes the static name, icon and submenu to the base Effect and marks it Configurable,
        /// which pairs with CreateConfigDialog below.
        /// </summary>
        public SinWaves()
        : base(
            SinWaves.StaticName, SinWaves.StaticIcon, SinWaves.StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            return new SinWavesConfigDialog();
        }

        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            // The cast throws InvalidCastException for any other token type, so the parameters
            // must be a SinWavesConfigToken, such as the one the dialog above produces.
            SinWavesConfigToken myconfig = (SinWavesConfigToken)parameters;

            double amp1 = myconfig.amount1;
            double per1 = myconfig.amount3;
            double per2 = myconfig.amount2;
            // Phase is entered in degrees; for example, 90 becomes π/2, so both waves start at
            // their peak.
            double phase = myconfig.amount4 * Math.PI / 180.0;
            bool   antia = myconfig.antia;

            // Wave periods are fitted to the selection's bounding box, while the wrapping below
            // uses the full source size.
            Rectangle selectionBounds = EnvironmentParameters.GetSelection(srcArgs.Bounds).GetBoundsInt();
            int w = selectionBounds.Width;
            int h = selectionBounds.Height;

            // amount5 is used only when antialiasing is on; otherwise high is forced to 0 so the
            // direct path is taken.
            int high = myconfig.amount5;
            int high2 = 0;
            PointF[] offset;
            if (antia)
            {
                // This builds high*high+1 offsets inside the unit pixel square: oy steps evenly
                // and ox is the fractional part of i*high/high2. For example, high=2 gives high2=5
                // and the offsets (0,0), (0.4,0.2), (0.8,0.4), (0.2,0.6), (0.6,0.8).
                high2 = high * high + 1;
                offset = new PointF[high2];
                for (int i = 0; i < high2; i++)
                {
                    double ox = (double)(i * high) / high2;
                    double oy = (double)i / high2;
                    ox -= (int)ox;
                    offset[i] = new PointF((float)ox, (float)oy);
                }
            }
            else
            {
                high = 0;
                offset = new PointF[0];
            }
            double stepx = 0.0, stepy = 0.0;
            // stepx is the radians per column that fit per1 whole waves across the width; with
            // w=200 and per1=4, stepx is 2π/50, one cycle every 50 pixels. It stays 0 when the
            // amplitude or period is zero, and the loops then skip that shift.
            if (amp1 != 0.0 && per1 != 0.0)
            {
                stepx = 2 * Math.PI / (w / per1);
            }
            // The horizontal shift depends on y; stepy fits per2 waves down the selection height.
            if (amp1 != 0.0 && per2 != 0.0)
            {
                stepy = 2 * Math.PI / (h / per2);
            }
            // The lock is held for the whole pass, so Render calls that lock the same Graphics
            // object run one at a time.
            lock (dstArgs.Graphics)
            {
                // This call draws only the rectangles startIndex through startIndex+length-1 of
                // rois.
                for (int ri = startIndex; ri < startIndex + length; ++ri)
                {
                    Rectangle rect = rois[ri];
                    for (int j = rect.Top; j < rect.Bottom; ++j)
                    {
                        for (int i = rect.Left; i < rect.Right; ++i)
                        {
                            // The direct path takes one sample per pixel; it is used when
                            // antialiasing is off or amount5 is 0 or negative.
                            if (high <= 0)
                            {
                                double y = j;
                                if (amp1 != 0.0 && per1 != 0.0)
                                {
                                    // % binds tighter than +, so only the sine offset is reduced
                                    // modulo the selection height before it is added to the row.
                                    y += amp1 * Math.Sin(i * stepx + phase) % h;
                                }
                                // Adding 0.5 and then truncating rounds to the nearest row when y
                                // is non-negative; for negative values the cast truncates toward
                                // zero.
                                int yi = (int)(0.5 + y);
                                // A single wrap in either direction moves a row just off one edge
                                // to the opposite edge; for example, -3 on a 100-row source
                                // becomes 97.
                                if (yi < 0)
                                {
                                    yi += srcArgs.Height;
                                }
                                if (yi >= srcArgs.Height)
                                {
                                    yi -= srcArgs.Height;
                                }
                                double x = i;
                                if (amp1 != 0.0 && per2 != 0.0)
                                {
                                    x += amp1 * Math.Sin(j * stepy + phase) % w;
                                }
                                int xi = (int)(0.5 + x);
                                if (xi < 0)
                                {
                                    xi += srcArgs.Width;
                                }
                                if (xi >= srcArgs.Width)
                                {
                                    xi -= srcArgs.Width;
                                }
                                // The coordinates are whole numbers, so the bilinear sample lands
                                // on a single source pixel.
                                dstArgs.Surface[i, j] = srcArgs.Surface.GetBilinearSample((float)xi, (float)yi);
                            }
                            else
                            {
                                // The channel sums are ints, so adding high2 byte values stays in
                                // range while high2 is below about 8.4 million.
                                int pb = 0, pg = 0, pr = 0, pa = 0;
                                foreach (PointF pxy in offset)
                                {
                                    // Each offset moves the sample point inside the pixel, and
                                    // then the same wave displacement and wrapping as in the
                                    // direct path are applied.
                                    double y = pxy.Y + j;
                                    if (amp1 != 0.0 && per1 != 0.0)
                                    {
                                        y += amp1 * Math.Sin(i * stepx + phase) % h;
                                    }
                                    int yi = (int)(0.5 + y);
                                    if (yi < 0)
                                    {
                                        yi += srcArgs.Height;
                                    }
                                    if (yi >= srcArgs.Height)
                                    {
                                        yi -= srcArgs.Height;
                                    }
                                    double x = pxy.X + i;
                                    if (amp1 != 0.0 && per2 != 0.0)
                                    {
                                        x += amp1 * Math.Sin(j * stepy + phase) % w;
                                    }
                                    int xi = (int)(0.5 + x);
                                    if (xi < 0)
                                    {
                                        xi += srcArgs.Width;
                                    }
                                    if (xi >= srcArgs.Width)
                                    {
                                        xi -= srcArgs.Width;
                                    }
                                    ColorBgra p = srcArgs.Surface.GetBilinearSample((float)xi, (float)yi);
                                    pb += p.B;
                                    pg += p.G;
                                    pr += p.R;
                                    pa += p.A;
                                }
                                // Integer division averages the high2 samples per channel and
                                // truncates; for example, a sum of 510 over 5 samples gives 102.
                                dstArgs.Surface[i, j] = ColorBgra.FromBgra((byte)(pb / high2), (byte)(pg / high2), (byte)(pr / high2), (byte)(pa / high2));
                            }
                        }
                    }
                }
            }
        }
    }
}
