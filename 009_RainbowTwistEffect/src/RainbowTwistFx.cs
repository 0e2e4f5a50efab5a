/*
 * Paints every pixel of the selection with a colour computed from the pixel's position alone, as
 * three phase-shifted sine spirals around a movable centre. OnCreatePropertyCollection declares
 * the settings and OnCreateConfigUI labels them. OnSetRenderInfo copies the chosen values into
 * fields, turning angles into radians and the reverse checkboxes into 0/1 flags. OnRender then
 * passes each rectangle to RenderRI, which turns pixel coordinates into a distance and an angle,
 * and Func turns that pair into a colour. The fields must be set by OnSetRenderInfo before any
 * render call reads them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace RainbowTwistEffect
{
    /// <summary>
    /// Paint.NET effect whose name, icon and submenu come from the static properties below and go
    /// to the base constructor; Configurable makes the host show the dialog built in
    /// OnCreateConfigUI.
    /// </summary>
    public sealed class RainbowTwistFx : PropertyBasedEffect
    {
        public static string StaticName
        {
            get
            {
                return "Rainbow Twist";
            }
        }

        public static Bitmap StaticImage
        {
            get
            {
                return RainbowTwist.Resource.RainbowTwist;
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return "Texture";
            }
        }
		/// <summary>
		/// Keys that tie each property to its control and to the value read back in
		/// OnSetRenderInfo; lookups go by key, so the order of adding in OnCreatePropertyCollection
		/// need not follow these numbers.
		/// </summary>
		public enum PropertyNames
        {
            XFact = 0,
            YFact = 1,
			AngleR = 2,
			AngleG = 3,
			AngleB = 4,
            Offset = 5,
			LevelR = 6,
			LevelG = 7,
			LevelB = 8,
			ChoiceR = 9,
			ChoiceG = 10,
			ChoiceB = 11,
			LinesLev = 12, 
            Lines = 13,
			Ratio = 14
        }

        public RainbowTwistFx()
            : base(StaticName, StaticImage, StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // Each property gives default, minimum and maximum; for example LinesLev from 0 to 100
            // keeps the line threshold in Func between 0.5 and 1.0.
            props.Add(new DoubleProperty(PropertyNames.XFact, 2.0, 0.01, 20));
            props.Add(new DoubleProperty(PropertyNames.YFact, 2.0, 0.01, 20));
            props.Add(new DoubleProperty(PropertyNames.AngleR, 0.0, -180, 180));
            props.Add(new DoubleProperty(PropertyNames.AngleG, 90.0, -180, 180));
            props.Add(new DoubleProperty(PropertyNames.AngleB, 180.0, -180, 180));

            // The offset is in units of image size: with X factor 2, an offset of 0 puts the
            // centre mid-image, and -1 or 1 moves it to the left or right edge (see RenderRI).
            props.Add(new DoubleVectorProperty(PropertyNames.Offset, Pair.Create(0.0, 0.0), Pair.Create(-2.0, -2.0), Pair.Create(2.0, 2.0)));
            
			props.Add(new BooleanProperty(PropertyNames.ChoiceR, false));
			props.Add(new BooleanProperty(PropertyNames.ChoiceG, false));
			props.Add(new BooleanProperty(PropertyNames.ChoiceB, false));

			props.Add(new Int32Property(PropertyNames.LevelR, 128, 1, 255));
			props.Add(new Int32Property(PropertyNames.LevelG, 128, 1, 255));
			props.Add(new Int32Property(PropertyNames.LevelB, 128, 1, 255));

			// Ratio divides the radius in Func; 0 is allowed and leaves the radius undivided, and
			// a negative ratio reverses the radial phase.
			props.Add(new DoubleProperty(PropertyNames.Ratio, 100.0, -500.0, 500.0));

			props.Add(new DoubleProperty(PropertyNames.LinesLev, 0.0, 0.0, 100));
			props.Add(new BooleanProperty(PropertyNames.Lines, true));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
			ControlInfo configUI = CreateDefaultConfigUI(props);

			// The source image is wrapped as a bitmap and shown under the offset control, so the
			// centre can be picked on the picture itself.
			Surface sourceSurface = this.EnvironmentParameters.SourceSurface;
            Bitmap img = sourceSurface.CreateAliasedBitmap();
			ImageResource pic_offset = ImageResource.FromImage(img);
			
			configUI.SetPropertyControlValue(PropertyNames.XFact, ControlInfoPropertyNames.DisplayName, "X factor");
            configUI.SetPropertyControlValue(PropertyNames.YFact, ControlInfoPropertyNames.DisplayName, "Y factor");

			configUI.SetPropertyControlValue(PropertyNames.AngleR, ControlInfoPropertyNames.DisplayName, "Angles");
			configUI.SetPropertyControlValue(PropertyNames.AngleR, ControlInfoPropertyNames.Description, "Red");
            configUI.SetPropertyControlType (PropertyNames.AngleR, PropertyControlType.Slider);

			// An empty display name places the Green and Blue sliders under the single "Angles"
			// heading, told apart only by their descriptions; the reverse checkboxes and the Lines
			// checkbox use the same grouping.
			configUI.SetPropertyControlValue(PropertyNames.AngleG, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.AngleG, ControlInfoPropertyNames.Description, "Green");
            configUI.SetPropertyControlType (PropertyNames.AngleG, PropertyControlType.Slider);

			configUI.SetPropertyControlValue(PropertyNames.AngleB, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.AngleB, ControlInfoPropertyNames.Description, "Blue");
            configUI.SetPropertyControlType (PropertyNames.AngleB, PropertyControlType.Slider);

			configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.DisplayName, "X,Y Offset of the center");
			configUI.SetPropertyControlValue(PropertyNames.Offset, "ImageUnderlay", pic_offset);
			
			configUI.SetPropertyControlValue(PropertyNames.ChoiceR, ControlInfoPropertyNames.DisplayName, "Reverse the rotation for...");
			configUI.SetPropertyControlValue(PropertyNames.ChoiceR, ControlInfoPropertyNames.Description, "ON:yes, OFF:no (RED)");
			configUI.SetPropertyControlValue(PropertyNames.ChoiceG, ControlInfoPropertyNames.DisplayName, string.Empty);
			configUI.SetPropertyControlValue(PropertyNames.ChoiceG, ControlInfoPropertyNames.Description, "ON:yes, OFF:no (GREEN)");
			configUI.SetPropertyControlValue(PropertyNames.ChoiceB, ControlInfoPropertyNames.DisplayName, string.Empty);
			configUI.SetPropertyControlValue(PropertyNames.ChoiceB, ControlInfoPropertyNames.Description, "ON:yes, OFF:no (BLUE)");

			configUI.SetPropertyControlValue(PropertyNames.LevelR, ControlInfoPropertyNames.DisplayName, "Amount of RED");
			configUI.SetPropertyControlValue(PropertyNames.LevelG, ControlInfoPropertyNames.DisplayName, "Amount of GREEN");
			configUI.SetPropertyControlValue(PropertyNames.LevelB, ControlInfoPropertyNames.DisplayName, "Amount of BLUE");

			configUI.SetPropertyControlValue(PropertyNames.Lines, ControlInfoPropertyNames.DisplayName, string.Empty);
			configUI.SetPropertyControlValue(PropertyNames.Lines, ControlInfoPropertyNames.Description, "Lines'background : ON:normal, OFF:transparent");
			configUI.SetPropertyControlValue(PropertyNames.Ratio, ControlInfoPropertyNames.DisplayName, "Ratio");
			configUI.SetPropertyControlValue(PropertyNames.LinesLev, ControlInfoPropertyNames.DisplayName, "Limite level for the lines");
            return configUI;
        }

		/// <summary>
		/// Render settings set in OnSetRenderInfo and read during rendering: vX and vY scale
		/// coordinates, vAR, vAG and vAB are phase angles in radians, vK is the ratio, vL the line
		/// level, vR, vG and vB the channel levels, vfR, vfG and vfB reverse flags.
		/// </summary>
		private double vX, vY, vK, vAR, vAG, vAB, vL;
		private int vR, vG, vB, vfR, vfG, vfB;
        private Pair<double,double> offset;
		private bool lines;
        
		protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, 
                                                RenderArgs dstArgs, RenderArgs srcArgs)
		{
            vX  = ((DoubleProperty) newToken.GetProperty(PropertyNames.XFact ) ).Value;
            vY  = ((DoubleProperty) newToken.GetProperty(PropertyNames.YFact )).Value;
            // Degrees become radians because Func adds them straight into Math.Sin; 90 becomes
            // about 1.571.
            vAR = ((DoubleProperty) newToken.GetProperty(PropertyNames.AngleR)).Value * Math.PI / 180;
            vAG = ((DoubleProperty) newToken.GetProperty(PropertyNames.AngleG)).Value * Math.PI / 180;
            vAB = ((DoubleProperty) newToken.GetProperty(PropertyNames.AngleB)).Value * Math.PI / 180;
			
            vR = ((Int32Property) newToken.GetProperty(PropertyNames.LevelR)).Value;
			vG = ((Int32Property) newToken.GetProperty(PropertyNames.LevelG)).Value;
			vB = ((Int32Property) newToken.GetProperty(PropertyNames.LevelB)).Value;
			
			// A flag of 1 makes Func subtract the polar angle instead of adding it, so that
			// channel's spiral winds the other way.
			vfR = 0; if (((BooleanProperty) newToken.GetProperty(PropertyNames.ChoiceR)).Value) vfR = 1;
			vfG = 0; if (((BooleanProperty) newToken.GetProperty(PropertyNames.ChoiceG)).Value) vfG = 1;
			vfB = 0; if (((BooleanProperty) newToken.GetProperty(PropertyNames.ChoiceB)).Value) vfB = 1;

			vK = ((DoubleProperty) newToken.GetProperty(PropertyNames.Ratio)).Value;
			vL = ((DoubleProperty) newToken.GetProperty(PropertyNames.LinesLev)).Value;
			
			lines = ((BooleanProperty) newToken.GetProperty(PropertyNames.Lines)).Value;

			offset = ((DoubleVectorProperty) newToken.GetProperty(PropertyNames.Offset)).Value;
			base.OnSetRenderInfo (newToken, dstArgs, srcArgs);
		}

		protected override void OnRender(Rectangle[] rois, int startIndex, int length)
		{
			// Only the slice from startIndex to startIndex+length-1 of the rectangle list is drawn
			// in this call.
			for (int ri = startIndex; ri < startIndex + length; ++ri)
			{
				Rectangle rect = rois[ri];

				RenderRI (this.DstArgs.Surface, this.SrcArgs.Surface, rect);
			}
		}

		/// <summary>
		/// Gives the colour for distance r and polar angle t in radians; each channel follows sin(r
		/// ± t + its angle), so equal values lie on spirals, and the three angles shift the
		/// colours' bands against each other.
		/// </summary>
		ColorBgra Func( double r, double t) 
		{
			// With ratio 100, a full sine cycle spans about 628 units of scaled radius; with ratio
			// 0 it spans about 6.28.
			if (vK != 0) r /= vK;
			
			// l, v and b hold red, green and blue; they start at the level settings, which a
			// channel keeps when its pixel falls on a line.
			int ir, l = vR, v = vG ,b = vB, a = 255;
			bool ok;
			// x is the line threshold, running from 0.5 at LinesLev 0 to 1.0 at LinesLev 100.
			double m,x = vL/200+0.5;
			m=0;
			if ( vfR == 0 ) m         =Math.Sin(r+t+vAR);
			else            m         =Math.Sin(r-t+vAR);
			ok = true; 
			// A channel lies on a line when |m| is between 1-x and x: LinesLev 50 gives x=0.75, so
			// |m| from 0.25 to 0.75 is a line; at x=0.5 only |m|=0.5 is, and at x=1.0 every value
			// is.
			if (x>0) {ok=false; if (Math.Abs(m)> x || 1-Math.Abs(m)>x) ok=true;}
			// The level sets both midpoint and swing: level 128 spans 1 at m=-1 to 255 at m=1,
			// level 255 clamps to 255 for any m of 0 or more, and level 1 stays at 1.
			ir        =Utility.ClampToByte(vR+(vR-1)*m);
			if (ok) l = ir;
			else if (!lines) a-=(int)(ir/3.0 +0.5);
		
			m=0;
			if ( vfG == 0 ) m         =Math.Sin(r+t+vAG);
			else            m         =Math.Sin(r-t+vAG);
			ok = true; 
			if (x>0) {ok=false; if (Math.Abs(m)> x || 1-Math.Abs(m)>x) ok=true;}
			ir        =Utility.ClampToByte(vG+(vG-1)*m);
            if (ok) v = ir;
			else if (!lines) a-=(int)(ir/3.0 +0.5);

			m=0;
			if ( vfB == 0 ) m         =Math.Sin(r+t+vAB);
			else            m         =Math.Sin(r-t+vAB);
			ok = true; 
			if (x>0) {ok=false; if (Math.Abs(m)> x || 1-Math.Abs(m)>x) ok=true;}
			ir        =Utility.ClampToByte(vB+(vB-1)*m);
            if (ok) b = ir;
			else if (!lines) a-=(int)(ir/3.0 +0.5);
			
			if (a<0) a=0;
			
			// FromBgra takes blue, green, red, alpha in that order, so the arguments run b, v, l,
			// a.
			return ColorBgra.FromBgra
				((byte)b,
				 (byte)v,
				 (byte)l,
				 (byte)a);
		}

		/// <summary>
		/// Maps each pixel of rect to scaled coordinates around the centre and stores Func's colour
		/// in dst.
		/// </summary>
		private void RenderRI(Surface dst, Surface src, Rectangle rect)
		{
			// The centre is in scaled units: with width 400 and offset 0, cx is 400, so X factor 2
			// puts it at pixel 200 and factor 4 at pixel 100; the factor moves the centre as well
			// as the wave density.
			double cx = ( 1+offset.First)*dst.Width;
			double cy = ( 1+offset.Second)*dst.Height;
			
            for (int y = rect.Top; y < rect.Bottom; ++y)
			{
				for (int x = rect.Left; x < rect.Right; ++x)
				{
					double xx = vX * x - cx;
					double yy = vY * y - cy;
					// Atan2 jumps by 2π across the negative x axis, but t enters the sine with a
					// coefficient of ±1, so the colour stays continuous there.
					dst[x, y] = Func( Math.Sqrt(xx * xx + yy * yy), Math.Atan2(yy, xx) );
				}
			}
		}
     
	}
}
