/*
 * Fills each pixel in the requested rectangles with a rainbow color that cycles with both angle
 * and distance from the image center, a spiral pattern. Render walks the given slice of
 * rectangles, converts each pixel to centered polar coordinates, and Func maps those to a color;
 * pixels are independent.
 */
using System;
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;

using System.Reflection;

namespace PaintDotNet.Effects
{
    public class UserScript
      : Effect
    {
        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            for (int i=startIndex; i<startIndex+length; i++) 
                Render(dstArgs.Surface,srcArgs.Surface,rois[i]);
        }
        public UserScript()
          : base("Col_Rainbow",
            new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("rainbowradial.png")),
            "Texture",
            false)
        {
        }

        void Render(Surface dst, Surface src, Rectangle rect){
            int width = dst.Width; 
            int height = dst.Height;
            for (int y=rect.Top; y<rect.Bottom; y++) 
                for (int x=rect.Left; x<rect.Right; x++){
                    // Doubling centers the origin without fractions: with width 200, x=0 gives
                    // -200 and x=100 gives 0, so the radius is twice the pixel distance.
                    int ax = 2*x - width;
                    int ay = 2*y - height;
                    
                    dst[x,y]=Func(
                        Math.Sqrt(ax*ax+ay*ay),
                        Math.Atan2(ay,ax)
                    );
                }
        }
        
        ColorBgra Func(double r, double t){
            // Scaling by 100 makes one color cycle span about 628 doubled units of radius. The
            // channels are offset by a quarter and half period, each staying within 1..255.
            r/=100;
            return ColorBgra.FromBgr(
                                     Utility.ClampToByte(128.0+127.0*Math.Sin(r+t)),
                                     Utility.ClampToByte(128.0+127.0*Math.Sin(Math.PI/2+r+t)),
                                     Utility.ClampToByte(128.0+127.0*Math.Sin(Math.PI+r+t))
                                    );
        }
    }
}
