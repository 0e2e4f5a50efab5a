/*
 * Paints a polar color pattern into the destination as a Paint.NET effect. Each pixel is scaled by
 * the X and Y factors, shifted to a movable center and turned into a radius and an angle, and each
 * color channel applies its own sine formula to them. OnCreatePropertyCollection and
 * OnCreateConfigUI build the dialog, and OnSetRenderInfo copies the chosen values into private
 * fields. OnRender then walks the requested rectangles through RenderRI, which calls Func for
 * every pixel. Those fields are the only state Func and RenderRI share, so OnSetRenderInfo must
 * run before OnRender.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace RadialcolorsEffect
{
    /// <summary>
    /// The effect has no dialog code of its own; the property list and its UI hints drive the
    /// configuration window.
    /// </summary>
    public sealed class RadialcolorsFx
        : PropertyBasedEffect
    {
        /// <summary>
        /// Icon taken from the project's resources and handed to the base constructor together with
        /// the name and submenu below.
        /// </summary>
        public static Bitmap StaticImage
        {
            get
            {
                return Radialcolors.Resource.Radialcolors;
            }
        }

        public static string StaticName
        {
            get
            {
                return @"Radial Colors";
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return SubmenuNames.Texture;
            }
        }

        /// <summary>
        /// EffectFlags.Configurable makes the host open the configuration dialog before rendering.
        /// </summary>
        public RadialcolorsFx()
            : base(StaticName, StaticImage, StaticSubMenuName,
            EffectFlags.Configurable)
        {
        }

 #region UI Initialization

        /// <summary>
        /// Per-channel formula: Rays varies with angle, Circles with radius, Checkers with their
        /// product, TwistL with radius plus angle and TwistR with radius minus angle.
        /// </summary>
        public enum ChoiceList
        {
            Rays,
            Circles,
            Checkers,
            TwistL,
            TwistR
        };


       /// <summary>
       /// Keys that link each property to its UI settings and to the reads in OnSetRenderInfo.
       /// </summary>
       public enum PropertyNames
        {
            XFact,
            YFact,
            NbRays,

            Angle,
            Offset,

            LevelR,
            LevelG,
            LevelB,
            ChoiceR,
            ChoiceG,
            ChoiceB,
            LinesLev,
            Lines,
            Ratio
        }


        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // Scale factors applied to pixel coordinates before the polar transform, so they also
            // move the point that becomes the center (see RenderRI).
            props.Add(new DoubleProperty(PropertyNames.XFact, 2.0, 0.01, 20.00));
            props.Add(new DoubleProperty(PropertyNames.YFact, 2.0, 0.01, 20.00));
            // Multiplies the angle, so it sets how many sine periods fit in one turn; 0 leaves the
            // angle term constant, and negative values mirror the pattern.
            props.Add(new Int32Property(PropertyNames.NbRays, 5, -100, 100));

            props.Add(new DoubleProperty(PropertyNames.Angle, 0.0, -180.0, 180.0));
            // Center offset, with each component in -2..2.
            props.Add(new DoubleVectorProperty(PropertyNames.Offset, new Pair<double, double>(0.0, 0.0),
                       new Pair<double, double>(-2.0, -2.0), new Pair<double, double>(2.0, 2.0)));

            props.Add(StaticListChoiceProperty.CreateForEnum<ChoiceList>(
                            PropertyNames.ChoiceR, ChoiceList.Rays, false));
            props.Add(StaticListChoiceProperty.CreateForEnum<ChoiceList>(
                            PropertyNames.ChoiceG, ChoiceList.Circles, false));
            props.Add(StaticListChoiceProperty.CreateForEnum<ChoiceList>(
                            PropertyNames.ChoiceB, ChoiceList.Checkers, false));

            // Per-channel base level; the formulas swing around it, so 128 spans roughly 1..255.
            props.Add(new Int32Property(PropertyNames.LevelR, 128, 1, 255));
            props.Add(new Int32Property(PropertyNames.LevelG, 128, 1, 255));
            props.Add(new Int32Property(PropertyNames.LevelB, 128, 1, 255));

            // Radius divisor; 0 is accepted and leaves the radius unscaled.
            props.Add(new DoubleProperty(PropertyNames.Ratio, 100.0, -500.0, 500.0));
            // 0..100 maps to a threshold m of 0.5..1.0 in Func; higher values widen the line
            // bands.
            props.Add(new DoubleProperty(PropertyNames.LinesLev, 0.0, 0.0, 100.0));
            props.Add(new BooleanProperty(PropertyNames.Lines, true));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

// ----- Image underlay for the offset control
            Surface imageUnderlaySurface = EnvironmentParameters.SourceSurface;
            // Aliases the source surface as a bitmap so the offset control can show the image
            // underneath its picker.
            Bitmap imageUnderlay          = imageUnderlaySurface.CreateAliasedBitmap();
            ImageResource imageUnderlayThumb = ImageResource.FromImage(imageUnderlay);
// ----- end

            configUI.SetPropertyControlValue(PropertyNames.XFact, ControlInfoPropertyNames.DisplayName, "X factor");
            configUI.SetPropertyControlValue(PropertyNames.YFact, ControlInfoPropertyNames.DisplayName, "Y factor");
            configUI.SetPropertyControlValue(PropertyNames.NbRays, ControlInfoPropertyNames.DisplayName, "Quantity of rays");
            configUI.SetPropertyControlValue(PropertyNames.Angle, ControlInfoPropertyNames.DisplayName, "Angle");
            configUI.SetPropertyControlType(PropertyNames.Angle, PropertyControlType.AngleChooser);

            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.DisplayName, "X,Y Offset of the center");
            configUI.SetPropertyControlValue(PropertyNames.Offset, "ImageUnderlay", imageUnderlayThumb);

            configUI.SetPropertyControlValue(PropertyNames.ChoiceR, ControlInfoPropertyNames.DisplayName, "Formula for RED");
            configUI.SetPropertyControlValue(PropertyNames.ChoiceG, ControlInfoPropertyNames.DisplayName, "Formula for GREEN");
            configUI.SetPropertyControlValue(PropertyNames.ChoiceB, ControlInfoPropertyNames.DisplayName, "Formula for BLUE");

            configUI.SetPropertyControlValue(PropertyNames.LevelR, ControlInfoPropertyNames.DisplayName, "Amount of RED");
            configUI.SetPropertyControlValue(PropertyNames.LevelG, ControlInfoPropertyNames.DisplayName, "Amount of GREEN");
            configUI.SetPropertyControlValue(PropertyNames.LevelB, ControlInfoPropertyNames.DisplayName, "Amount of BLUE");
            // The Lines checkbox gets an empty caption, so only its description text appears.
            configUI.SetPropertyControlValue(PropertyNames.Lines, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Lines, ControlInfoPropertyNames.Description, "Lines'background : ON:normal, OFF:transparent");

            configUI.SetPropertyControlValue(PropertyNames.Ratio, ControlInfoPropertyNames.DisplayName, "Ratio");
            configUI.SetPropertyControlValue(PropertyNames.LinesLev, ControlInfoPropertyNames.DisplayName, "Limite level for the lines");

            return configUI;
        }



        /// <summary>
        /// Copies every token value into fields once per configuration, so the per-pixel code reads
        /// plain fields instead of querying properties.
        /// </summary>
        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken,
                                                RenderArgs dstArgs,
                                                RenderArgs srcArgs)
        {
            vX = ((DoubleProperty)newToken.GetProperty(PropertyNames.XFact)).Value;
            vY = ((DoubleProperty)newToken.GetProperty(PropertyNames.YFact)).Value;

            vR = ((Int32Property)newToken.GetProperty(PropertyNames.LevelR)).Value;
            // Degrees become radians because the angle is added directly to the sine arguments in
            // Func.
            vA = ((DoubleProperty)newToken.GetProperty(PropertyNames.Angle)).Value * Math.PI / 180.0;
            vG = ((Int32Property)newToken.GetProperty(PropertyNames.LevelG)).Value;
            vB = ((Int32Property)newToken.GetProperty(PropertyNames.LevelB)).Value;

            vfR = (ChoiceList)((StaticListChoiceProperty)newToken.GetProperty(PropertyNames.ChoiceR)).Value;
            vfG = (ChoiceList)((StaticListChoiceProperty)newToken.GetProperty(PropertyNames.ChoiceG)).Value;
            vfB = (ChoiceList)((StaticListChoiceProperty)newToken.GetProperty(PropertyNames.ChoiceB)).Value;

            vQ = ((Int32Property)newToken.GetProperty(PropertyNames.NbRays)).Value;
            vK = ((DoubleProperty)newToken.GetProperty(PropertyNames.Ratio)).Value;
            vL = ((DoubleProperty)newToken.GetProperty(PropertyNames.LinesLev)).Value;
            lines = ((BooleanProperty)newToken.GetProperty(PropertyNames.Lines)).Value;

            offset = ((DoubleVectorProperty)newToken.GetProperty(PropertyNames.Offset)).Value;

            // Called after the fields are set so the base class keeps its own handling of the new
            // token.
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }
#endregion

        /// <summary>
        /// Renders only the slice rois[startIndex .. startIndex+length-1] of the rectangle array;
        /// each rectangle is filled independently.
        /// </summary>
        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            for (int i = startIndex; i < (startIndex + length); ++i)
            {
                Rectangle rect = rois[i];
                RenderRI(this.DstArgs.Surface, this.SrcArgs.Surface, rect);
            }
        }

        /// <summary>
        /// Render settings written by OnSetRenderInfo and read by Func and RenderRI.
        /// </summary>
        private double vX, vY, vK, vA, vL;
        private int vR, vG, vB, vQ;
        private ChoiceList vfR, vfG, vfB;
        private Pair<double, double> offset;
        private bool lines;

        /// <summary>
        /// Turns a radius r and an angle t in radians into a color. Each channel starts at its
        /// level, and the chosen formula then either replaces that level or, inside a line band
        /// with Lines off, lowers alpha instead.
        /// </summary>
        unsafe private ColorBgra Func(double r, double t)
        {
            int plotvalue;
            int cR, cG, cB, cA;

            // Divides by the Ratio only when it is nonzero, which avoids a division by zero.
            if (vK != 0)
                r = r / vK;

            // Atan2 yields -π..π, so multiplying by vQ gives vQ full sine periods around the
            // center.
            t *= vQ;

            cR = vR;
            cG = vG;
            cB = vB;
            cA = 255;

            // Since LinesLev is limited to 0..100, m lies in 0.5..1.0, so the m > 0.0 branch below
            // is taken for every allowed setting.
            double m = vL / 200.0 + 0.5;
            double st = Math.Sin(t + vA);
            double sr = Math.Sin(r + vA);
            double srt0 = Math.Sin(r + t + vA);
            double srt = Math.Sin(r - t + vA);

            bool linT = true;
            bool linR = true;
            bool linR0 = true;
            bool linR1 = true;

            if (m > 0.0)
            {
                linT = false;
                linR = false;
                linR0 = false;
                linR1 = false;

                // A flag stays false only while |s| is between 1-m and m. For m = 0.75 that band
                // is 0.25 ≤ |s| ≤ 0.75; at m = 0.5 it shrinks to |s| = 0.5, and at m = 1.0 it
                // covers every value.
                if (Math.Abs(sr) > m || 1.0 - Math.Abs(sr) > m)
                    linR = true;

                if (Math.Abs(st) > m || 1.0 - Math.Abs(st) > m)
                    linT = true;

                if (Math.Abs(srt0) > m || 1.0 - Math.Abs(srt0) > m)
                   linR0 = true;

                if (Math.Abs(srt) > m || 1.0 - Math.Abs(srt) > m)
                    linR1 = true;
            }

            // Red, green and blue each use their own formula choice, so the three channels can
            // follow different patterns.
            switch (vfR)
            {
                case ChoiceList.Rays:
                    // s in [-1,1] gives level + (level-1)·s in [1, 2·level-1]; with level 128, s =
                    // 0.5 gives 128 + 63.5, which clamps to 191.
                    plotvalue = Utility.ClampToByte(vR + (vR - 1) * st);
                    // Outside the line band the channel takes the formula value. Inside it, the
                    // channel keeps its base level, and with Lines off alpha drops by about a
                    // third of the formula value.
                    if (linT)
                        cR = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
                case ChoiceList.Circles:
                    plotvalue = Utility.ClampToByte(vR + (vR - 1) * sr);
                    if (linR)
                        cR = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
                case ChoiceList.Checkers:
                    // The product of two sines still lies in [-1,1]. The line band is where both
                    // the radius and angle flags are false, so cells keep their value up to the
                    // crossings.
                    plotvalue = Utility.ClampToByte(vR + (vR - 1) * sr * st);
                    if (linR || linT)
                        cR = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
                case ChoiceList.TwistL:
                     // Follows sin(r+t), so constant-phase curves spiral one way around the
                     // center; TwistR below uses r-t for the opposite turn.
                     plotvalue = Utility.ClampToByte(vR + (vR - 1) * srt0);
                     if (linR0)
                        cR = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);
                        
                    break;
                case ChoiceList.TwistR:
                    plotvalue = Utility.ClampToByte(vR + (vR - 1) * srt);
                    if (linR1)
                        cR = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
            }

            // Same formulas as the red block, driven by the green level and green choice.
            switch (vfG)
            {
                case ChoiceList.Rays:
                    plotvalue = Utility.ClampToByte(vG + (vG - 1) * st);
                    if (linT)
                        cG = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
                case ChoiceList.Circles:
                    plotvalue = Utility.ClampToByte(vG + (vG - 1) * sr);
                    if (linR)
                        cG = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
                case ChoiceList.Checkers:
                    plotvalue = Utility.ClampToByte(vG + (vG - 1) * sr * st);
                    if (linR || linT)
                        cG = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
                 case ChoiceList.TwistL:
                     plotvalue = Utility.ClampToByte(vG + (vG - 1) * srt0);
                     if (linR0)
                        cG = plotvalue;

                   else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);
                        
                    break;
                case ChoiceList.TwistR:
                    plotvalue = Utility.ClampToByte(vG + (vG - 1) * srt);
                    if (linR1)
                        cG = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
            }

            // Same formulas again for blue; a pixel inside a line band for all three channels can
            // lose up to 85 alpha per channel.
            switch (vfB)
            {
                case ChoiceList.Rays:
                    plotvalue = Utility.ClampToByte(vB + (vB - 1) * st);
                    if (linT)
                        cB = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
                case ChoiceList.Circles:
                    plotvalue = Utility.ClampToByte(vB + (vB - 1) * sr);
                    if (linR)
                        cB = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
                case ChoiceList.Checkers:
                    plotvalue = Utility.ClampToByte(vB + (vB - 1) * sr * st);
                    if (linR || linT)
                        cB = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
                 case ChoiceList.TwistL:
                     plotvalue = Utility.ClampToByte(vB + (vB - 1) * srt0);
                     if (linR0)
                        cB = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);
                        
                    break;
                case ChoiceList.TwistR:
                    plotvalue = Utility.ClampToByte(vB + (vB - 1) * srt);
                    if (linR1)
                        cB = plotvalue;

                    else if (!lines)
                        cA -= (int)(plotvalue / 3.0 + 0.5);

                    break;
            }

            // The three subtractions can total up to 255, but the clamp keeps alpha from going
            // negative.
            if (cA < 0)
                cA = 0;

            // Every channel value is already in 0..255 (a clamped formula value or a level of
            // 1..255), so the byte casts keep it unchanged.
            return ColorBgra.FromBgra((byte)cB, (byte)cG, (byte)cR, (byte)cA);
        }

        /// <summary>
        /// Maps each pixel (column j, row i) of rect to scaled Cartesian coordinates and passes
        /// their polar form to Func.
        /// </summary>
        unsafe void RenderRI(Surface dst, Surface src, Rectangle rect)
        {
            // Offset 0 gives oX = Width. With the default X factor of 2, x = 2j - Width is zero at
            // j = Width/2; for example, Width 800 puts the center at column 400. In general the
            // center column is oX / vX.
            double oX = (offset.First + 1.0) * dst.Width;
            double oY = (offset.Second + 1.0) * dst.Height;
            double x, y;

            for (int i = rect.Top; i < rect.Bottom; ++i)
            {
                for (int j = rect.Left; j < rect.Right; ++j)
                {
                    x = vX * j - oX;
                    y = vY * i - oY;
                    // The radius comes from the scaled x and y, so the X and Y factors also
                    // stretch the rings and rays anisotropically.
                    dst[j, i] = Func(Math.Sqrt(x * x + y * y), Math.Atan2(y, x));
                }
            }
        }
    }
}
