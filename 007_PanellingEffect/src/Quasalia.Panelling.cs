/*
 * Shifts the pixels inside the selection's bounding rectangle by a user-chosen offset and wraps
 * them around its edges. The offset is each slider value multiplied by Steps.
 * OnCreatePropertyCollection declares three integer properties, and OnCreateConfigUI labels them
 * and sets their slider increments. OnSetRenderInfo reads the property values into the three
 * fields once per configuration. OnRender then reads those fields while it fills every destination
 * pixel from a wrapped source position.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System.Collections.Generic;
using System.Drawing;

namespace PanellingEffect
{
    public sealed class PanellingFx : PropertyBasedEffect
    {
        public static string StaticName { get { return "Panelling"; } }
        public static Bitmap StaticImage { get { return Panelling.Resource.Panelling; } }
        public static string StaticSubMenuName { get { return SubmenuNames.Distort; } }

        /// <summary>
        /// EffectFlags.Configurable makes the host show the dialog built by OnCreateConfigUI.
        /// </summary>
        public PanellingFx()
            : base(PanellingFx.StaticName, PanellingFx.StaticImage, PanellingFx.StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        /// <summary>
        /// These members are the keys shared by the property collection, the UI setup and the value
        /// lookups in OnSetRenderInfo.
        /// </summary>
        public enum PropertyNames
        {
            MoveVert,
            MoveHori,
            Steps,
        }

        /// <summary>
        /// Written in OnSetRenderInfo and read in OnRender. Each holds an offset already scaled by
        /// Steps, not the raw slider value.
        /// </summary>
        private int moveVert;
        private int moveHori;
        private int step;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();
            props.Add(new Int32Property(PropertyNames.MoveVert, 0, -500, 500));
            props.Add(new Int32Property(PropertyNames.MoveHori, 0, -500, 500));
            // Steps starts at 1 and has a lower bound of 1, so by default the offsets equal the
            // slider values.
            props.Add(new Int32Property(PropertyNames.Steps, 1, 1, 100));
            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.MoveVert, ControlInfoPropertyNames.DisplayName, "Move Vertical (-500,+500)");
            configUI.SetPropertyControlValue(PropertyNames.MoveVert, ControlInfoPropertyNames.SliderLargeChange, 10d);
            configUI.SetPropertyControlValue(PropertyNames.MoveVert, ControlInfoPropertyNames.SliderSmallChange, 1d);
            configUI.SetPropertyControlValue(PropertyNames.MoveVert, ControlInfoPropertyNames.UpDownIncrement, 1d);

            configUI.SetPropertyControlValue(PropertyNames.MoveHori, ControlInfoPropertyNames.DisplayName, "Move Horizontal (-500,+500)");
            configUI.SetPropertyControlValue(PropertyNames.MoveHori, ControlInfoPropertyNames.SliderLargeChange, 10d);
            configUI.SetPropertyControlValue(PropertyNames.MoveHori, ControlInfoPropertyNames.SliderSmallChange, 1d);
            configUI.SetPropertyControlValue(PropertyNames.MoveHori, ControlInfoPropertyNames.UpDownIncrement, 1d);

            configUI.SetPropertyControlValue(PropertyNames.Steps, ControlInfoPropertyNames.DisplayName, "Steps (1,100)");
            configUI.SetPropertyControlValue(PropertyNames.Steps, ControlInfoPropertyNames.SliderLargeChange, 5d);
            configUI.SetPropertyControlValue(PropertyNames.Steps, ControlInfoPropertyNames.SliderSmallChange, 1d);
            configUI.SetPropertyControlValue(PropertyNames.Steps, ControlInfoPropertyNames.UpDownIncrement, 1d);

            return configUI;
        }

        /// <summary>
        /// Worked example: Steps=3, MoveVert=10 and MoveHori=10 give moveVert=30 and moveHori=-30.
        /// The largest magnitude is 100*500=50000, which fits easily in an int.
        /// </summary>
        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            step = newToken.GetProperty<Int32Property>(PropertyNames.Steps).Value;
            moveVert = step * newToken.GetProperty<Int32Property>(PropertyNames.MoveVert).Value;
            // The sign flips only horizontally. A positive MoveHori makes each pixel read from
            // further left, so the content moves right. A positive MoveVert reads from further
            // down, so the content moves up.
            moveHori = -step * newToken.GetProperty<Int32Property>(PropertyNames.MoveHori).Value;

            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        /// <summary>
        /// Called for the slice rois[startIndex..startIndex+length). Each call writes only the
        /// destination pixels inside those rectangles.
        /// </summary>
        protected override unsafe void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            var dst = base.DstArgs.Surface;
            var src = base.SrcArgs.Surface;

            // The wrap region is the selection's bounding rectangle, not the area of interest
            // being rendered. Offsets therefore wrap across the whole selection, even when a
            // single call covers only part of it.
            Rectangle roi = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
            int right = roi.Right;
            int left = roi.Left;
            int bottom = roi.Bottom;
            int top = roi.Top;

            for (int i = startIndex; i < (startIndex + length); ++i)
            {
                Rectangle area = rois[i];
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    // The row pointer starts at the area's left edge and advances one pixel per
                    // column.
                    ColorBgra* dstPtr = dst.GetPointAddressUnchecked(area.Left, y);
                    for (int x = area.Left; x < area.Right; ++x)
                    {

                        // Counted from left and taken modulo the selection's width. C# % keeps the
                        // sign of the dividend, so a negative sum gives a negative remainder. The
                        // fix-up below folds it back into range, e.g. x=10, left=0,
                        // moveHori=-30, right=100 gives -20, then 80.
                        int xWithOffset = (x - left + moveHori) % (right - left);
                        // A % result is always smaller in magnitude than the divisor. One addition
                        // of the width is therefore enough to bring a negative remainder into
                        // range, even when the offset is many widths long.
                        if (xWithOffset < 0)
                        {
                            xWithOffset += right - left;
                        }

                        // Same wrap vertically. Rows are counted from top and taken modulo the
                        // selection's height.
                        int yWithOffset = (y - top + moveVert) % (bottom - top);
                        if (yWithOffset < 0)
                        {
                            yWithOffset += bottom - top;
                        }

                        // Added back to left and top, the result is always in range [left, right)
                        // and [top, bottom), so this indexed read stays inside the selection.
                        *dstPtr = src[left + xWithOffset, top + yWithOffset];
                        ++dstPtr;
                    }
                }
            }
        }
    }
}
