/*
 * Blurs an image with a radius that grows with each pixel's distance from a movable centre. Pixels
 * inside the unblurred distance stay sharp, pixels beyond the blurred distance get the full blur
 * amount, and pixels in between ramp linearly. OnCreatePropertyCollection declares the settings
 * and OnCreateConfigUI labels them. OnSetRenderInfo copies the chosen values into fields, and
 * OnRender reads those fields. At the start of each call, OnRender sets the centre and x factor
 * that Distance and IsOnOutline read. For each pixel it then either draws a guide line, copies the
 * source pixel, or averages its neighbourhood through Blur.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.IndirectUI;

namespace GradientBlurEffect
{
    public sealed class GradientBlurFx : PropertyBasedEffect
    {
        /// <summary>
        /// These names key the property collection, the dialog labels and the token reads, so all
        /// three methods must use the same member.
        /// </summary>
        public enum PropertyNames
        {
            BlurAmount,
            Offset,
            UnbRadius,
            BluRadius,
            BlurMode,
            DistMode,
            Borders
        }

        /// <summary>
        /// Distance switches on these values, and any value other than circle, square or horiz
        /// falls to its default x-only case.
        /// </summary>
        public enum ChoiceList
        {
            circle, square, horiz, vertic
        }

        /// <summary>
        /// Filled from the token in OnSetRenderInfo and only read afterwards, by OnRender and the
        /// helpers it calls.
        /// </summary>
        int blurAmount;
        int unbRadius;
        int bluRadius;
        ChoiceList blurMode;
        Pair<double, double> offset;
        bool DistM;
        bool Bord;

        public static Bitmap StaticImage
        {
            get
            {
                return GradientBlur.Resource.Icon;
            }
        }

        public static string StaticName
        {
            get
            {
                return "Gradient Blur";
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return SubmenuNames.Blurs;
            }
        }

        /// <summary>
        /// EffectFlags.Configurable makes the host show the dialog built by OnCreateConfigUI.
        /// </summary>
        public GradientBlurFx()
            : base(StaticName, StaticImage, StaticSubMenuName, EffectFlags.Configurable)
        {
        
            
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // The default (0, 0) puts the centre in the middle of the selection; -1 and +1 move it
            // to the edges.
            props.Add(new DoubleVectorProperty(PropertyNames.Offset, Pair.Create(0.0, 0.0), Pair.Create(-1.0, -1.0), Pair.Create(+1.0, +1.0)));

            // This is the largest blur radius. At 200 each blurred pixel averages up to a 401 by
            // 401 window.
            props.Add(new Int32Property(PropertyNames.BlurAmount, 10, 0, 200));

            // With the defaults, 150 below 200, the image is sharp near the centre and blurs
            // outward.
            props.Add(new Int32Property(PropertyNames.UnbRadius, 150, 0, 4000));
            props.Add(new Int32Property(PropertyNames.BluRadius, 200, 0, 4000));

            props.Add(StaticListChoiceProperty.CreateForEnum<ChoiceList>(PropertyNames.BlurMode, ChoiceList.circle, false));

            props.Add(new BooleanProperty(PropertyNames.DistMode, false));

            props.Add(new BooleanProperty(PropertyNames.Borders, false));

            return new PropertyCollection(props);
        }

       


        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            Surface s = this.EnvironmentParameters.SourceSurface;
            // The source image is shown under the offset picker so the centre can be placed on it.
            Bitmap bmp = s.CreateAliasedBitmap();
            ImageResource img = ImageResource.FromImage(bmp);

            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.ShowHeaderLabel, "X,Y Offset of the center");
            configUI.SetPropertyControlValue(PropertyNames.Offset, "ImageUnderlay", img);
           

            configUI.SetPropertyControlValue(PropertyNames.BlurAmount, ControlInfoPropertyNames.ShowHeaderLabel, "Blur amount");

            configUI.SetPropertyControlValue(PropertyNames.UnbRadius, ControlInfoPropertyNames.ShowHeaderLabel, "Unblurred distance");
            configUI.SetPropertyControlValue(PropertyNames.BluRadius, ControlInfoPropertyNames.ShowHeaderLabel, "Blurred distance");

            configUI.SetPropertyControlValue(PropertyNames.BlurMode, ControlInfoPropertyNames.ShowHeaderLabel, "Choose the shape of blur");
            PropertyControlInfo choiceUI = configUI.FindControlForPropertyName(PropertyNames.BlurMode);
            choiceUI.SetValueDisplayName(ChoiceList.circle, "Circle/Ellipse");
            choiceUI.SetValueDisplayName(ChoiceList.square, "Square/Rectangle");
            
            choiceUI.SetValueDisplayName(ChoiceList.horiz, "Horizontal");
            choiceUI.SetValueDisplayName(ChoiceList.vertic, "Vertical");

            configUI.SetPropertyControlValue(PropertyNames.DistMode, ControlInfoPropertyNames.ShowHeaderLabel, "Distance Mode");
            configUI.SetPropertyControlValue(PropertyNames.DistMode, ControlInfoPropertyNames.Description, "OFF=from the center(circle)\nON=from the edge(ellipse)");

    

            configUI.SetPropertyControlValue(PropertyNames.Borders, ControlInfoPropertyNames.ShowHeaderLabel, "Show guide lines");
            configUI.SetPropertyControlValue(PropertyNames.Borders, ControlInfoPropertyNames.Description, "OFF=no\nON=lines");
            

            return configUI;
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
          
            blurAmount = newToken.GetProperty<Int32Property>(PropertyNames.BlurAmount).Value;

            unbRadius = newToken.GetProperty<Int32Property>(PropertyNames.UnbRadius).Value;
            bluRadius = newToken.GetProperty<Int32Property>(PropertyNames.BluRadius).Value;

            // The choice property returns an object that holds the enum member, so a cast restores
            // the ChoiceList type.
            blurMode = (ChoiceList)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.BlurMode).Value;

            offset = newToken.GetProperty<DoubleVectorProperty>(PropertyNames.Offset).Value;

            DistM = newToken.GetProperty<BooleanProperty>(PropertyNames.DistMode).Value;
            Bord = newToken.GetProperty<BooleanProperty>(PropertyNames.Borders).Value;
           
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        // this row operates on a diameter basis instead of radius,
        // which is why we multiply amount * 2 for the row-length
        public static int[] CreateGaussianBlurRow(int amount)
        {
            // For example, amount 2 gives length 5 and weights 16, 32, 48, 32, 16: a linear tent
            // peaking at the middle index.
            int len = 1 + amount * 2;
            int[] row = new int[len];
            for (int i = 0; i <= amount; ++i)
            {
                row[i] = 16 * (i + 1);
                row[row.Length - i - 1] = row[i];
            }

            return row;
        }

        // The centre of the zones, and the factor on x distances; set by OnRender.
        double cx;
        double cy;
        double ratio;

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            Surface dst = DstArgs.Surface;
            Surface src = SrcArgs.Surface;
            Rectangle selection = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
            ColorBgra lineColor = EnvironmentParameters.PrimaryColor;

            // The offset moves the centre from the middle of the selection up to its edges.
            cx = selection.Left + selection.Width * (1 + offset.First) / 2;
            cy = selection.Top + selection.Height * (1 + offset.Second) / 2;

            // Distance Mode gives the zones the selection's proportions (ellipse, rectangle);
            // off, distances are in pixels and a circle stays a circle.
            ratio = DistM ? (double)selection.Height / selection.Width : 1.0;

            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Rectangle rect = rois[i];
                for (int y = rect.Top; y < rect.Bottom; y++)
                {
                    for (int x = rect.Left; x < rect.Right; x++)
                    {
                        double dist = Distance(x, y);
                        // Guide-line pixels take the primary colour and skip blurring entirely.
                        if (Bord && (IsOnOutline(x, y, dist, unbRadius) || IsOnOutline(x, y, dist, bluRadius)))
                        {
                            dst[x, y] = lineColor;
                            continue;
                        }

                        // The radius is 0 up to the unblurred distance, the blur amount from the
                        // blurred distance on, and linear between. When the unblurred distance is
                        // the larger the ramp runs the other way; equal distances give a step.
                        double t = bluRadius == unbRadius ? (dist < unbRadius ? 0 : 1) : (dist - unbRadius) / (bluRadius - unbRadius);
                        // The +0.5 rounds to the nearest integer because the product is never
                        // negative. Amount 10 and t 0.5 give (int)5.5, which is 5.
                        int radius = (int)(blurAmount * Math.Min(1.0, Math.Max(0.0, t)) + 0.5);

                        // A zero radius copies the pixel unchanged and avoids building a
                        // one-element window.
                        dst[x, y] = radius == 0 ? src[x, y] : Blur(src, x, y, radius);
                    }
                }
            }
        }

        // The distance from the centre as the shape measures it: circle, the straight line;
        // square, the larger of the two axes; horiz, y only; vertic, x only.
        double Distance(double x, double y)
        {
            // The ratio scales only x, so with Distance Mode on, the zones stretch to the
            // selection's width.
            double dx = Math.Abs(x - cx) * ratio;
            double dy = Math.Abs(y - cy);
            switch (blurMode)
            {
                case ChoiceList.circle:
                    return Math.Sqrt(dx * dx + dy * dy);
                case ChoiceList.square:
                    return Math.Max(dx, dy);
                case ChoiceList.horiz:
                    return dy;
                default:
                    return dx;
            }
        }

        // A pixel is on a zone's outline when its right or lower neighbour lies on the other side.
        bool IsOnOutline(int x, int y, double dist, int zone)
        {
            // Comparing only with the right and lower neighbours marks a single pixel on one side
            // of each crossing, so the line is one pixel thick.
            return (dist < zone) != (Distance(x + 1, y) < zone) || (dist < zone) != (Distance(x, y + 1) < zone);
        }

        // The weighted average of the source around (x, y), the row's weights taken along both
        // axes; the part of the window off the surface is left out.
        static ColorBgra Blur(Surface src, int x, int y, int radius)
        {
            // The weight row is rebuilt for every blurred pixel, since neighbouring pixels can
            // have different radii.
            int[] row = CreateGaussianBlurRow(radius);
            long b = 0, g = 0, r = 0, a = 0, total = 0;

            // The window is clipped to the surface, so edge pixels average fewer samples. The
            // centre sample always keeps a positive weight, so total is never zero.
            for (int j = Math.Max(0, y - radius); j <= Math.Min(src.Height - 1, y + radius); j++)
            {
                for (int k = Math.Max(0, x - radius); k <= Math.Min(src.Width - 1, x + radius); k++)
                {
                    // Subtracting y and adding radius maps j from y-radius..y+radius onto indexes
                    // 0..2*radius. With radius 1 the centre weight is 32*32 = 1024 and a corner
                    // weight is 16*16 = 256.
                    long w = row[j - y + radius] * row[k - x + radius];
                    ColorBgra c = src[k, j];
                    b += w * c.B;
                    g += w * c.G;
                    r += w * c.R;
                    a += w * c.A;
                    total += w;
                }
            }

            // Adding half the total before dividing rounds each channel to the nearest value. A
            // weighted average of bytes stays within 0..255, so the byte cast keeps it whole.
            return ColorBgra.FromBgra((byte)((b + total / 2) / total), (byte)((g + total / 2) / total), (byte)((r + total / 2) / total), (byte)((a + total / 2) / total));
        }

        
       
        
    }
}
