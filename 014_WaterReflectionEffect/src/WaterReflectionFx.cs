/*
 * Redraws the part of the image below a horizon row as a wavy, fading mirror of the part above it,
 * as a Paint.NET effect. The property collection defines seven settings and their ranges, and the
 * config UI relabels their controls. OnSetRenderInfo copies the chosen values into private fields
 * before any region is rendered. OnRender then hands each region to RenderRI, which reads those
 * fields and finds the horizon for each pixel. The horizon comes either from a fixed share of the
 * image height or from the nearest opaque pixel above. RenderRI then writes the source pixel, or a
 * blurred, wave-shifted and alpha-faded sample.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace WaterReflectionEffect
{
    public sealed class WaterReflectionFx : PropertyBasedEffect
    {
        /// <summary>
        /// Keys that tie each property to its control in the dialog and to its value in the config
        /// token.
        /// </summary>
        public enum PropertyNames
        {
            Distance,
            Scale,
            Duration,
            Offset,
            Blur,
            Angle,
            Alpha
        }

        /// <summary>
        /// Per-render copies of the token values, filled by OnSetRenderInfo and only read in
        /// RenderRI.
        /// </summary>
        private double iDistance;
        private double iScale;
        private double iDuration;
        /// <summary>
        /// Holds the X,Y variation, each part in -2..2; RenderRI adds 2 to each part to get the
        /// wave magnitudes.
        /// </summary>
        private Pair<double, double> iOffset;
        private int iBlur;
        private double iAngle;
        private bool iAlpha;

        public static System.Drawing.Bitmap StaticImage
        {
            get
            {
                return WaterReflection.Resource.WaterReflection;
            }
        }

        public static string StaticName
        {
            get
            {
                return "Water Reflection";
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
        /// Passing EffectFlags.Configurable makes the host show the dialog built by
        /// OnCreateConfigUI.
        /// </summary>
        public WaterReflectionFx()
            : base(WaterReflectionFx.StaticName, WaterReflectionFx.StaticImage, WaterReflectionFx.StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            props.Add(new DoubleProperty(PropertyNames.Distance, 50.0, 0, 100));
            // The lower bound of 0.01 keeps height / iScale in RenderRI finite.
            props.Add(new DoubleProperty(PropertyNames.Scale, 10.0, 0.01, 400));
            props.Add(new DoubleProperty(PropertyNames.Duration, 100.0, 0.01, 200));
            // Both components range over -2..2, so the magnitudes mag_x and mag_y derived from
            // them stay within 0..4.
            props.Add(new DoubleVectorProperty(PropertyNames.Offset, Pair.Create(0.0, 0.0), Pair.Create(-2.0, -2.0), Pair.Create(2.0, 2.0)));
            // Blur is a radius: a value of r averages a (2r+1) by (2r+1) window, clipped at the
            // image edges.
            props.Add(new Int32Property(PropertyNames.Blur, 0, 0, 10));
            props.Add(new DoubleProperty(PropertyNames.Angle, 0.0, -180, 180));
            props.Add(new BooleanProperty(PropertyNames.Alpha, false));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.DisplayName, "Distance (0-100%,dft:50%)");
            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.SliderLargeChange, 5.0);
            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.SliderSmallChange, 1.0);
            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.UpDownIncrement, 1.0);

            configUI.SetPropertyControlValue(PropertyNames.Scale, ControlInfoPropertyNames.DisplayName, "Waves period (0.01-400,dft:10)");
            configUI.SetPropertyControlValue(PropertyNames.Scale, ControlInfoPropertyNames.ShowResetButton, true);

            configUI.SetPropertyControlValue(PropertyNames.Duration, ControlInfoPropertyNames.DisplayName, "Duration (0.01-200%,dft:100%)");
            configUI.SetPropertyControlValue(PropertyNames.Duration, ControlInfoPropertyNames.SliderLargeChange, 5.0);
            configUI.SetPropertyControlValue(PropertyNames.Duration, ControlInfoPropertyNames.SliderSmallChange, 1.0);
            configUI.SetPropertyControlValue(PropertyNames.Duration, ControlInfoPropertyNames.UpDownIncrement, 1.0);

            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.DisplayName, "X,Y Variations");

            configUI.SetPropertyControlValue(PropertyNames.Blur, ControlInfoPropertyNames.DisplayName, "Blur level (0-10,dft:0)");
            configUI.SetPropertyControlValue(PropertyNames.Blur, ControlInfoPropertyNames.SliderLargeChange, 2.0);
            configUI.SetPropertyControlValue(PropertyNames.Blur, ControlInfoPropertyNames.SliderSmallChange, 1.0);
            configUI.SetPropertyControlValue(PropertyNames.Blur, ControlInfoPropertyNames.UpDownIncrement, 1.0);

            configUI.SetPropertyControlValue(PropertyNames.Angle, ControlInfoPropertyNames.DisplayName, "Start angle (-180-180,dft:0)");
            // Angle is entered in degrees on a dial; RenderRI converts it to radians and uses it
            // as the phase of both sine terms.
            configUI.SetPropertyControlType(PropertyNames.Angle, PropertyControlType.AngleChooser);

            configUI.SetPropertyControlValue(PropertyNames.Alpha, ControlInfoPropertyNames.DisplayName, "Use alpha as horizon");
            configUI.SetPropertyControlValue(PropertyNames.Alpha, ControlInfoPropertyNames.Description, "OFF:no ON:yes");
            return configUI;
        }

        /// <summary>
        /// Reading each value once here avoids a token lookup for every pixel.
        /// </summary>
        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            iDistance = newToken.GetProperty<DoubleProperty>(PropertyNames.Distance).Value;
            iScale = newToken.GetProperty<DoubleProperty>(PropertyNames.Scale).Value;
            iDuration = newToken.GetProperty<DoubleProperty>(PropertyNames.Duration).Value;
            iOffset = newToken.GetProperty<DoubleVectorProperty>(PropertyNames.Offset).Value;
            iBlur = newToken.GetProperty<Int32Property>(PropertyNames.Blur).Value;
            iAngle = newToken.GetProperty<DoubleProperty>(PropertyNames.Angle).Value;
            iAlpha = newToken.GetProperty<BooleanProperty>(PropertyNames.Alpha).Value;

            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            // Renders only rois[startIndex] through rois[startIndex + length - 1], the slice the
            // host assigns to this call.
            for (int i = startIndex; i < (startIndex + length); ++i)
            {
                Rectangle rect = rois[i];
                RenderRI(DstArgs.Surface, SrcArgs.Surface, rect);
            }
        }
        private void RenderRI(Surface dst, Surface src, Rectangle rect)
        {
            // The selection's bounding box, not the whole surface, sets the wrap limits for sy and
            // sx and the stop row of the alpha scan.
            Rectangle selection_bounds = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
            double angle = (Math.PI / 180) * iAngle;
            // With a zero offset both magnitudes are 2, so sy = 2*edge - iy mirrors row iy about
            // the horizon.
            double mag_x = 2 + iOffset.First;
            double mag_y = 2 + iOffset.Second;
            double mag_avg = (mag_x + mag_y) / 2;
            // Default settings give dura_avg = 2 * 100 / 100 = 2, the factor that shade uses to
            // place the row where the fade reaches zero.
            double dura_avg = (mag_avg * iDuration) / 100;
            // Fixed horizon row used when alpha mode is off: Distance 50 on a 400-row image puts
            // it at row 200.
            double static_edge = (dst.Height * iDistance) / 100;
            double edge = 0;
            // Wave length factor: a 400-row image with a period of 10 gives 40.
            double scale = (dst.Height / iScale);
            int height = dst.Height;
            int width = dst.Width;
            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                //blur cut
                int blur_top = y - iBlur;
                int blur_bottom = y + iBlur;
                // Clips the vertical blur window to the image rows; the window depends only on y,
                // so it is set once per row.
                if (blur_top < 0) blur_top = 0;
                if (blur_bottom >= height) blur_bottom = height - 1;

                for (int x = rect.Left; x < rect.Right; x++)
                {
                    //reset edge
                    if (iAlpha)
                    {
                        edge = 0;
                        // The scan starts at the current row itself, so an opaque pixel at y makes
                        // edge = y and the pixel is copied unchanged. A transparent pixel takes
                        // the nearest opaque pixel above as its horizon, or the selection top once
                        // the scan reaches it. If the scan passes row 1 without a hit, edge stays
                        // 0.
                        for (int wy = y; wy > 0; wy--)
                        {
                            if (wy > selection_bounds.Top)
                            {
                                if (src[x, wy].A != 0)
                                {
                                    edge = wy;
                                    break;
                                }
                            }
                            else
                            {
                                edge = wy;
                                break;
                            }
                        }
                    }
                    else edge = static_edge;

                    // Only rows strictly below the horizon are reflected; every other pixel keeps
                    // its source colour.
                    if (y > edge)
                    {
                        //blur cut
                        int blur_left = x - iBlur;
                        int blur_right = x + iBlur;
                        if (blur_left < 0) blur_left = 0;
                        if (blur_right >= width) blur_right = width - 1;

                        // Running channel sums and sample count for the box average; n1 ends at
                        // least 1 because the window always contains (x, y).
                        int b1, g1, r1, a1, n1;
                        b1 = g1 = r1 = a1 = n1 = 0;

                        for (int iy = blur_top; iy <= blur_bottom; iy++)
                        {
                            // The wave amplitude grows with distance below the horizon. With scale
                            // 40 and edge 200, row 250 gives 40*50/200 = 10, and it is 0 at the
                            // horizon itself and for a horizon at row 0, where no wave shifts the
                            // sample.
                            double iscale = edge > 0 ? scale * (iy - edge) / edge : 0;
                            for (int ix = blur_left; ix <= blur_right; ix++)
                            {
                                // calculate sample-position
                                float corr_x = iscale != 0 ? (float)(mag_x * Math.Sin(angle + ix / iscale)) : 0;
                                float total_x = iscale != 0 ? (float)(corr_x + iscale * Math.Sin(angle + iy / iscale)) : 0;
                                float sy = (float)(mag_y * edge - iy + total_x);
                                // Rows out of range wrap by the selection bottom: with a bottom of
                                // 400, sy = -10 becomes 390 and 405 becomes 5.
                                if (sy < 0)
                                    sy = selection_bounds.Bottom + sy;
                                if (sy >= selection_bounds.Bottom)
                                    sy = sy - selection_bounds.Bottom;
                                float sx = ix + corr_x;
                                // When the shifted column falls outside, the shift is applied in
                                // the opposite direction instead of wrapping.
                                if (sx < 0) sx = ix - corr_x;
                                if (sx >= selection_bounds.Right)
                                    sx = ix - corr_x;

                                // Interpolates between neighbouring pixels at the fractional
                                // position, and wraps coordinates that are still outside the
                                // surface.
                                ColorBgra pixel_color = src.GetBilinearSampleWrapped(sx, sy);

                                b1 += pixel_color.B;
                                g1 += pixel_color.G;
                                r1 += pixel_color.R;
                                a1 += pixel_color.A;
                                n1++;

                            }
                        }
                        // shade falls linearly below the horizon. With dura_avg 2 and edge 200,
                        // row 250 gives (400 - 250) * 256 / 200 = 192, so alpha becomes three
                        // quarters of the average. shade reaches 0 at row 400.
                        double shade = ((dura_avg * edge - y) * 256) / edge;
                        // All four channels are the box average of the blur window; alpha is then
                        // scaled by shade and clamped so it stays in byte range when shade goes
                        // negative.
                        dst[x, y] = ColorBgra.FromBgra(Utility.ClampToByte((b1 / n1) + 0.5), Utility.ClampToByte((g1 / n1) + 0.5), Utility.ClampToByte((r1 / n1) + 0.5), Utility.ClampToByte((a1 / n1) * shade / 256));

                    }
                    else dst[x, y] = src[x, y];
                }
            }
        }

    }
}
