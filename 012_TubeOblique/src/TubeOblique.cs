/*
 * Applies a tube-like distortion to the selection: each pixel moves by a horizontal offset that
 * depends on its row and a vertical offset that depends on its column. Render copies the three
 * dialog amounts into fields, then hands each region of interest to RenderRI, which reads those
 * fields, so they must be set before any region is drawn. RenderRI samples the source bilinearly
 * at the shifted point, wraps it around the selection bounds, and writes the result to the
 * destination. CreateConfigDialog sets the ranges of the three amounts.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.UserBlendOps;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace TubeOblique
{
    public class TubeOblique : Effect
    {
        GaussianBlurEffect blurEffect;
        BrightnessAndContrastAdjustment bcAdjustment;
        ScreenBlendOp screenBlendOp;

        /// <summary>
        /// Render writes these from the config token on each call, and RenderRI reads them.
        /// </summary>
        int Value1, Value2, Value3;
        
        public TubeOblique()
            : base(Strings.TubeOblique_Name, Properties.Resources.TubeOblique, StaticSubMenuName, EffectFlags.Configurable)
        {
            blurEffect = new GaussianBlurEffect();
            bcAdjustment = new BrightnessAndContrastAdjustment();
            screenBlendOp = new ScreenBlendOp();
        }

        public static string StaticSubMenuName
        {
            get
            {
                return SubmenuNames.Distort;
            }
        }
        
        
        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            ThreeAmountsConfigToken token = (ThreeAmountsConfigToken)parameters;
            Value1 = token.Amount1;
            Value2 = token.Amount2;
            Value3 = token.Amount3;

            for (var i = startIndex; i < startIndex + length; ++i)
            {
                Rectangle rect = rois[i];
                RenderRI(dstArgs.Surface, srcArgs.Surface, rect);
            }
        }

        /// <summary>
        /// The selection bounds and center are recomputed for each region, so all regions share the
        /// same geometry.
        /// </summary>
        void RenderRI(Surface dst, Surface src, Rectangle rect)
        {
            Rectangle selectionBounds = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();

            long w = selectionBounds.Right - selectionBounds.Left;
            long h = selectionBounds.Bottom - selectionBounds.Top;
            
            // The center is truncated toward zero: a selection starting at 10 with width 101 gives
            // 60.5, so cx = 60.
            long cx = (long)(w * 0.5f + selectionBounds.Left);
            long cy = (long)(h * 0.5f + selectionBounds.Top);
            
            ColorBgra color;

            // These are the horizontal and vertical shift scales, as a percentage of the center
            // coordinates. For example, Amount1 = 100 and cy = 50 give a = -50.
            float a = -(float)(Value1 * cy) / 100;
            float b = Value2 * cx / 100f;
            float k = 2;


            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                for (int x = rect.Left; x < rect.Right; x++)
                {
                    // For rows inside the selection the argument runs from about -1 to 1, so
                    // cos(a0) is 1 on the center row and 0 on the top and bottom rows. With a =
                    // -50 and Amount3 = 1, dx is 0 on the center row and 50 on the edge rows. With
                    // Amount3 = 0, the center row also shifts by -50.
                    float a0 = (float)Math.Asin(k * (y - cy) / h);
                    float dx = (float)(Math.Cos(a0) * a - Value3 * a);
                    // Counted from the selection's left edge, IEEERemainder returns a value within
                    // half a width of it. The checks below shift it by one width so it wraps
                    // around the selection's edges.
                    float sample_X = (float)Math.IEEERemainder(dx + x - selectionBounds.Left, w) + selectionBounds.Left;
                    if (sample_X < selectionBounds.Left)
                    {
                        sample_X = sample_X + w;
                    }
                    if (sample_X >= selectionBounds.Right)
                    {
                        sample_X = sample_X - w;
                    }

                    // The same curve is applied along columns: sin(b0) is 1 at the center column
                    // and 0 at the left and right edges, giving dy = b times (sin(b0) minus
                    // Amount3).
                    float b0 = (float)Math.Acos(k * (x - cx) / w);
                    float dy = (float)(Math.Sin(b0) * b - Value3 * b);
                    // Wraps vertically the same way sample_X wraps horizontally, using the
                    // selection's top edge and height.
                    float sample_Y = (float)Math.IEEERemainder(dy + y - selectionBounds.Top, h) + selectionBounds.Top;
                    if (sample_Y < selectionBounds.Top)
                    {
                        sample_Y = sample_Y + h;
                    }
                    if (sample_Y >= selectionBounds.Bottom)
                    {
                        sample_Y = sample_Y - h;
                    }

                    color = src.GetBilinearSample(sample_X, sample_Y);
                    dst[x, y] = color;
                }
            }
        }

        #region Dialog
        public override EffectConfigDialog CreateConfigDialog()
        {
            ThreeAmountsConfigDialog dialog = new ThreeAmountsConfigDialog();
            dialog.Amount1Default = 0;
            dialog.Amount1Label = Strings.TubeOblique_Amount1_Name;
            dialog.Amount1Minimum = -800;
            dialog.Amount1Maximum = 800;

            dialog.Amount2Default = 0;
            dialog.Amount2Label = Strings.TubeOblique_Amount2_Name;
            dialog.Amount2Minimum = -800;
            dialog.Amount2Maximum = 800;

            // Amount3 takes only 0 or 1. At 1 the center row and column stay in place; at 0 they
            // shift by the full offset.
            dialog.Amount3Default = 1;
            dialog.Amount3Label = Strings.TubeOblique_Amount3_Name;
            dialog.Amount3Minimum = 0;
            dialog.Amount3Maximum = 1;

            dialog.Text = Strings.TubeOblique_Name;

            return dialog;
        }
        #endregion
    }
}
