/*
 * A Paint.NET Distort effect that shears the image with wraparound. Each output pixel samples the
 * source at a point moved sideways in proportion to its row's distance from the image centre, and
 * moved up or down in proportion to its column's distance. OnCreatePropertyCollection and
 * OnCreateConfigUI define the offset, step factor and detail level controls. OnSetRenderInfo
 * copies the chosen values into fields, and OnRender reads them for each region it is handed.
 * OnRender builds one set of sub-pixel sample points per call, averages bilinear source samples
 * taken at those points and writes the result into the destination surface through a pointer.
 */
using System.Collections.Generic;


using System.Drawing;

using System.Drawing.Imaging;

using System.Drawing.Drawing2D;

using PaintDotNet;


using PaintDotNet.Effects;


using PaintDotNet.IndirectUI;


using PaintDotNet.PropertySystem;

namespace ObliqueEffect

{
    public class ObliqueFx : PropertyBasedEffect

    {

        /// <summary>
        /// Keys that tie each property to its UI control and to the token read in OnSetRenderInfo.
        /// </summary>
        public enum PropertyNames

        {

            Step,

            Offset,

            AALevel,

        }



        #region UI initialization

        public static System.Drawing.Bitmap StaticImage

        {

            get { return Oblique.Resource.Icon; }

        }

        public static string StaticName

        {

            get { return "Oblique"; }

        }

        public static string StaticSubMenuName

        {

            get { return SubmenuNames.Distort; }

        }



        public ObliqueFx()

            : base(

              ObliqueFx.StaticName,

              ObliqueFx.StaticImage,

              ObliqueFx.StaticSubMenuName,

              EffectFlags.Configurable)

        {

        }



        protected override PropertyCollection OnCreatePropertyCollection()

        {

            List<Property> props = new List<Property>();



            // Offset ranges over [-1,1] on each axis and defaults to no shear; OnRender multiplies
            // it by Step.
            props.Add(new DoubleVectorProperty(ObliqueFx.PropertyNames.Offset, Pair.Create(0.0, 0.0), Pair.Create(-1.0, -1.0), Pair.Create(1.0, 1.0)));

            props.Add(new DoubleProperty(ObliqueFx.PropertyNames.Step, 1, 0.01, 10));

            // Level 0 takes one sample per pixel; level 5 takes 5*5+1 = 26.
            props.Add(new Int32Property(ObliqueFx.PropertyNames.AALevel, 0, 0, 5));



            return new PropertyCollection(props);

        }



        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)

        {

            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(ObliqueFx.PropertyNames.Offset, ControlInfoPropertyNames.DisplayName, "X,Y Offset (direction)");
            
            // The current source image is drawn as the background of the offset control, so the
            // direction can be picked against the picture.
            Surface preview = this.EnvironmentParameters.SourceSurface;
            Bitmap bmp = preview.CreateAliasedBitmap();
            ImageResource ir = ImageResource.FromImage(bmp);
            configUI.SetPropertyControlValue(ObliqueFx.PropertyNames.Offset, "ImageUnderlay", ir);

            configUI.SetPropertyControlValue(ObliqueFx.PropertyNames.Step, ControlInfoPropertyNames.DisplayName, "Steps factor");

            configUI.SetPropertyControlValue(ObliqueFx.PropertyNames.AALevel, ControlInfoPropertyNames.DisplayName, "Detail level (anti-aliasing)");



            return configUI;

        }

        #endregion



        /// <summary>
        /// Set in OnSetRenderInfo and only read in OnRender, so the token must be applied before
        /// rendering.
        /// </summary>
        double step;

        int aalvl;

        Pair<double,double> offset;



        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)

        {

            this.step = newToken.GetProperty<DoubleProperty>(PropertyNames.Step).Value;

            this.aalvl = newToken.GetProperty<Int32Property>(PropertyNames.AALevel).Value;

            this.offset = newToken.GetProperty<DoubleVectorProperty>(PropertyNames.Offset).Value;



            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);

        }



        protected unsafe override void OnRender(Rectangle[] rois, int startIndex, int length)

        {

            // d(j,i) = (step*in.off.x, step*-in.off.y);			// distance the texel moves with each best "row/col" coord

            double ox = this.step * this.offset.First;

            // The vertical component is negated before use; ox and oy are the shift per pixel of
            // distance from the centre.
            double oy = this.step * -this.offset.Second;



            // create anti-alias steps

            int nAAsteps = this.aalvl;

            // Level 2 gives 5 samples, not a 2x2 grid.
            int nAAsamples = nAAsteps * nAAsteps + 1;

            PointF[] aasamples = new PointF[nAAsamples];

            

            for( int k=0 ; k<nAAsamples ; k++ )

            {

                // For 5 samples, k=0..4 gives the points
                // (0,0),(0.4,0.2),(0.8,0.4),(0.2,0.6),(0.6,0.8), spread across the unit square. At
                // level 0 the single point is (0,0).
                double e = (double)(k * nAAsteps) / nAAsamples;  // vertices partition (column level)

                double n = (double)k / nAAsamples;  // vertices partition (row level)



                // we need decimal part only as the aa sample position relative to the centre of the "cube"

                e -= (int)e;

                

                aasamples[k] = new PointF((float)e,(float)n);

            }



            for (int c = startIndex; c < startIndex + length; ++c)

            {

                Rectangle rect = rois[c];



                Surface dst = DstArgs.Surface;

                Surface src = SrcArgs.Surface;



                // store some temp values

                double sW = dst.Width;		// source texture width

                // Wrapping below uses the destination size, and the centre is taken from it too.
                double sH = dst.Height;	// source texture height

                double stX = dst.Width / 2.0;	// texture center x

                double stY = dst.Height / 2.0;	// texture center y



                // loop through all points of the region of the texture

                for (int i = rect.Top; i < rect.Bottom; ++i)

                {

                    ColorBgra* pixel_dst = dst.GetPointAddressUnchecked(rect.Left, i);



                    for (int j = rect.Left; j < rect.Right; ++j)

                    {

                        // loop through all points of the sample of the mini-fragment

                        int sr = 0;

                        int sg = 0;

                        int sb = 0;

                        int sa = 0;



                        foreach( PointF ec in aasamples )

                        {

                            // With width 200, height 100, step 1 and offset (0.5,0), pixel j=10,
                            // i=80 gets newx = 10 + (30*0.5)%200 = 25 and newy = 80. Rows below
                            // the centre sample further right, and rows above it sample further
                            // left.
                            double newy = ec.Y + ( i - stY + (j-stX)*oy%sH) + stY;



                            // Apply the "wrap" coordinate mode for the Y coordinate NOW. 

                            if( newy < 0 )
                            { 
                                // After % the shift is smaller than the height, so newy lies in
                                // (-H,2H) and one correction in either direction brings it into
                                // [0,H).
                                newy += dst.Height;
                            }

                            if( newy >= dst.Height )
                            {
                                newy -= dst.Height;
                            }

                            

                            double newx = ec.X + (j - stX + (i-stY)*ox%sW) + stX;



                            // Apply the "wrap" coordinate mode for the X coordinate NOW. 

                            if( newx < 0 )
                            { 
                                newx += dst.Width;
                            }
                            
                            if( newx >= dst.Width )
                            {
                                newx -= dst.Width;
                            }

                            

                            // Fractional coordinates are blended from neighbouring source pixels,
                            // and the wrapped sampler also wraps at the edges.
                            ColorBgra bpixel = src.GetBilinearSampleWrapped( (float)newx,(float)newy );



                            sb += bpixel.B;

                            sg += bpixel.G;

                            sr += bpixel.R;

                            sa += bpixel.A;

                        }



                        // Integer division truncates, so the average rounds down; each sum stays
                        // at most 255*26, well within int.
                        sb /= nAAsamples;

                        sg /= nAAsamples;

                        sr /= nAAsamples;

                        sa /= nAAsamples;



                        *pixel_dst = ColorBgra.FromBgra((byte)sb, (byte)sg, (byte)sr, (byte)sa);



                        // The pointer walks along row i from rect.Left, one pixel per column.
                        ++pixel_dst;



                    } // rect

                } // rect



            } // rois

        }

    }

}
