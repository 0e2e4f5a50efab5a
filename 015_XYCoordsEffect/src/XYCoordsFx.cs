/*
 * Renders a grid of coordinate labels over a copy of the source image. OnSetRenderInfo copies the
 * step, font size and offset settings into fields, and OnRender reads those fields, so it depends
 * on that call having run first. OnRender copies source pixels into each region of interest and
 * then walks the selection's bounding box in step-sized cells. Each cell gets an "x:" label with a
 * "y:" label below it, each drawn first in the secondary color one pixel up and left, then in the
 * primary color on top.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace XYCoordsEffect
{
    public sealed class XYCoordsFx : PropertyBasedEffect
    {
        public static Bitmap StaticImage
        {
            get { return XYCoords.Resource.Icon; }
        }

        public static string StaticName
        {
            get { return "XYCoords"; }
        }

        public static string StaticSubMenuName
        {
            get { return SubmenuNames.Render; }
        }

        public XYCoordsFx()
            : base(StaticName, StaticImage, StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        /// <summary>
        /// Set in OnSetRenderInfo and read in OnRender; they hold the values of the last token
        /// applied.
        /// </summary>
        int stepx;
        int stepy;
        int size;
        Pair<double, double> offset;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            props.Add(new Int32Property(PropertyNames.StepX, 100, 1, 500));
            props.Add(new Int32Property(PropertyNames.StepY, 100, 1, 500));
            props.Add(new Int32Property(PropertyNames.Size, 8, 8, 20));
            // Each offset component ranges from -1 to 1; the default (-1, -1) puts labels at the
            // top-left corner of each cell.
            props.Add(new DoubleVectorProperty(PropertyNames.Offset, Pair.Create(-1.0, -1.0), Pair.Create(-1.0, -1.0), Pair.Create(1.0, 1.0)));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.StepX, ControlInfoPropertyNames.DisplayName, "Step X");
            configUI.SetPropertyControlValue(PropertyNames.StepY, ControlInfoPropertyNames.DisplayName, "Step Y");
            configUI.SetPropertyControlValue(PropertyNames.Size, ControlInfoPropertyNames.DisplayName, "Font size");
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.DisplayName, "Text Offset");

            Surface src = EnvironmentParameters.SourceSurface;
            // Shows the current source image under the offset picker so the label position can be
            // chosen against it.
            Bitmap tmpimg = src.CreateAliasedBitmap();
            ImageResource imageResource = ImageResource.FromImage(tmpimg);
            configUI.SetPropertyControlValue(PropertyNames.Offset, "ImageUnderlay", imageResource);

            return configUI;
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            stepx = ((Int32Property)newToken.GetProperty(PropertyNames.StepX)).Value;
            stepy = ((Int32Property)newToken.GetProperty(PropertyNames.StepY)).Value;
            size = ((Int32Property)newToken.GetProperty(PropertyNames.Size)).Value;
            offset = ((DoubleVectorProperty)newToken.GetProperty(PropertyNames.Offset)).Value;

            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            Surface dest = DstArgs.Surface;
            Surface src = SrcArgs.Surface;
            Rectangle rect = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();

            // Define brushes
            ColorBgra pc = EnvironmentParameters.PrimaryColor;
            ColorBgra sc = EnvironmentParameters.SecondaryColor;
            SolidBrush brush1 = new SolidBrush(Color.FromArgb(pc.A, pc.R, pc.G, pc.B));
            SolidBrush brush2 = new SolidBrush(Color.FromArgb(sc.A, sc.R, sc.G, sc.B));

            Font font = new Font("Courier New", size);

            // Maps an offset component from -1..1 to 0..step pixels; for example with stepx 100,
            // an offset of 0 gives Dx 50, -1 gives 0 and 1 gives 100. The int cast truncates
            // toward zero.
            int Dx = (int)((0.5 + 0.5 * offset.First) * stepx);
            int Dy = (int)((0.5 + 0.5 * offset.Second) * stepy);

            for (int ri = startIndex; ri < startIndex + length; ++ri)
            {
                Rectangle roi = rois[ri];

                using (RenderArgs args = new RenderArgs(dest))
                {
                    Graphics gh = args.Graphics;
                    gh.SmoothingMode = SmoothingMode.AntiAlias;
                    // Clipping to this region keeps label strokes from being drawn into pixels
                    // that belong to other regions.
                    Region clip = new Region(roi);
                    gh.Clip = clip;
                    clip.Dispose();

                    // The source is copied before any text so the labels land on top of the image.
                    for (int y = roi.Top; y < roi.Bottom; y++)
                    {
                        for (int x = roi.Left; x < roi.Right; x++)
                        {
                            dest[x, y] = src[x, y];
                        }
                    }

                    // The grid loops run over the whole selection bounds, not just this region,
                    // because a label started outside the region can still overlap it; the clip
                    // discards the parts that fall outside.
                    for (int y = rect.Top; y < rect.Bottom; y += stepy)
                    {
                        for (int x = rect.Left; x < rect.Right; x += stepx)
                        {
                            Point p1 = new Point(x + Dx, y + Dy);
                            Point p2 = new Point(x + Dx - 1, y + Dy - 1);
                            // The y label sits size + 2 pixels below the x label.
                            Point p3 = new Point(x + Dx, y + Dy + size + 2);
                            Point p4 = new Point(x + Dx - 1, y + Dy + size + 1);
                            // Labels count cells from the selection's corner; for example x =
                            // rect.Left + 200 with stepx 100 gives "x:2".
                            String sx = "x:" + Convert.ToString((x - rect.Left) / stepx);
                            String sy = "y:" + Convert.ToString((y - rect.Top) / stepy);


                            // Drawing the secondary color first, offset by one pixel, leaves it
                            // showing as a shadow around the primary text.
                            gh.DrawString(sx, font, brush2, p2);
                            gh.DrawString(sx, font, brush1, p1);
                            gh.DrawString(sy, font, brush2, p4);
                            gh.DrawString(sy, font, brush1, p3);
                        }
                    }
                }
            }
            // Brushes and font are made once per call and freed only after every region is drawn.
            brush1.Dispose();
            brush2.Dispose();
            font.Dispose();
        }

        #region Enums
        /// <summary>
        /// Keys that tie each property to its UI control and to the values read in OnSetRenderInfo.
        /// </summary>
        public enum PropertyNames
        {
            StepX,
            StepY,
            Offset,
            Size
        }

        #endregion
    }
}
