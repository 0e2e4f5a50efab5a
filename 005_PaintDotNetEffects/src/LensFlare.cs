/*
 * Renders a lens flare effect. The settings token carries six integers. Render copies the
 * selection from source to destination while finding the brightest pixel, then draws a row of
 * translucent circle stacks along the line from the selection's center through that pixel and
 * beyond it on the other side. Render tracks its progress in ProcessStep: 0 copies and scans, 1
 * draws, and 2 does nothing, and any changed setting sends it back to 0. DrawFlare places and
 * sizes each flare from the settings and fills shrinking circles whose colors AdjustColor blends
 * with the sampled source. Accum only supplies channel values for the brightness test.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Effects;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Holds the six settings Render reads. amount1 scales how far flares sit from the center and
    /// amount2 scales their radius. amount3 is the flare-versus-source blend weight, and amount4
    /// over 255 sets a second radius that changes how circle weight is measured. amount5 is the
    /// alpha of every circle, and amount6 is how many pixels each circle shrinks by.
    /// </summary>
    public class LensFlareConfigToken : EffectConfigToken
    {      
        private int Amount1;
        private int Amount2;
        private int Amount3;
        private int Amount4;
        private int Amount5;
        private int Amount6;
        public int amount1
        {
            get
            {
                return Amount1;
            }

            set
            {
                Amount1 = value;
            }
        }

        public int amount2
        {
            get
            {
                return Amount2;
            }

            set
            {
                Amount2 = value;
            }
        }

        public int amount3
        {
            get
            {
                return Amount3;
            }

            set
            {
                Amount3 = value;
            }
        }
        public int amount4
        {
            get
            {
                return Amount4;
            }

            set
            {
                Amount4 = value;
            }
        }
        public int amount5
        {
            get
            {
                return Amount5;
            }

            set
            {
                Amount5 = value;
            }
        }
        public int amount6
        {
            get
            {
                return Amount6;
            }

            set
            {
                Amount6 = value;
            }
        }

        /// <summary>
        /// Defaults: 10 and 10 leave distance and radius unscaled, since each is divided by 10. 255
        /// and 255 give full flare color and a weighting radius equal to the flare radius. 20 and
        /// 20 set both circle alpha and circle step.
        /// </summary>
        public LensFlareConfigToken()
        {
            Amount1 = 10;
            Amount2 = 10;
            Amount3 = 255;
            Amount4 = 255;
            Amount5 = 20;
            Amount6 = 20;

        }

        public LensFlareConfigToken(int Amount1, int Amount2, int Amount3, int Amount4, int Amount5, int Amount6)
        {
            this.Amount1 = Amount1;
            this.Amount2 = Amount2;
            this.Amount3 = Amount3;
            this.Amount4 = Amount4;
            this.Amount5 = Amount5;
            this.Amount6 = Amount6;
        }

        /// <summary>
        /// Used by Clone; copies all six values after the base class copies its own state.
        /// </summary>
        protected LensFlareConfigToken(LensFlareConfigToken copyMe)
            : base(copyMe)
        {
            Amount1 = copyMe.Amount1;
            Amount2 = copyMe.Amount2;
            Amount3 = copyMe.Amount3;
            Amount4 = copyMe.Amount4;
            Amount5 = copyMe.Amount5;
            Amount6 = copyMe.Amount6;
        }

        public override object Clone()
        {
            return new LensFlareConfigToken(this);
        }
    }
}

namespace LensFlare
{
    public class LensFlare : Effect
    {
        /// <summary>
        /// Name, icon and submenu are static so the constructor can pass them to the base Effect
        /// constructor, where no instance members can be used.
        /// </summary>
        public static string StaticName
        {
            get
            {
                return "Lens Flares"; 
            }
        }

        public static Bitmap StaticIcon
        {
            get
            {
               return LensFlareResource.icon;
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return "Render";
            } 
        }

        /// <summary>
        /// Fourteen flares in a and b pairs numbered 1 to 7. F draws the flare when it is 1, D is
        /// its position in hundredths of the center-to-light vector, E is its radius before amount2
        /// scaling, and C is its packed color for ColorBgra.FromUInt32. Each b distance is the
        /// negative of its a distance, so each pair sits mirrored about the selection center.
        /// </summary>
        private int Fa1 = 1;
        private int Da1 = 130; 
        private int Ea1 = 120;
        private uint Ca1 = 0xEEEEEE77;

        private int Fb1 = 1;
        private int Db1 = -130;
        private int Eb1 = 80;
        private uint Cb1 = 0xDDDDDD77;

        private int Fa2 = 1;
        private int Da2 = 100;
        private int Ea2 = 40;
        private uint Ca2 = 0xffffffff;

        private int Fb2 = 1;
        private int Db2 = -100;
        private int Eb2 = 40;
        private uint Cb2 = 0xEEEEEECC;

        private int Fa3 = 1;
        private int Da3 = 75;
        private int Ea3 = 20;
        private uint Ca3 = 0x00EEEEEE;

        private int Fb3 = 1;
        private int Db3 = -75;
        private int Eb3 = 20;
        private uint Cb3 = 0xEEEEEECC;

        private int Fa4 = 1;
        private int Da4 = 50;
        private int Ea4 = 40;
        private uint Ca4 = 0xDDDDDDCC;

        private int Fb4 = 1;
        private int Db4 = -50;
        private int Eb4 = 20;
        private uint Cb4 = 0xEEEEEECC;

        private int Fa5 = 1;
        private int Da5 = 45;
        private int Ea5 = 30;
        private uint Ca5 = 0xDDDDDDCC;

        private int Fb5 = 1;
        private int Db5 = -45;
        private int Eb5 = 40;
        private uint Cb5 = 0xEEEEEECC;

        private int Fa6 = 1;
        private int Da6 = 40;
        private int Ea6 = 20;
        private uint Ca6 = 0xDDDDDDCC;

        private int Fb6 = 1;
        private int Db6 = -40;
        private int Eb6 = 30;
        private uint Cb6 = 0xEEEEEECC;

        private int Fa7 = 1;
        private int Da7 = 15;
        private int Ea7 = 16;
        private uint Ca7 = 0xEEEEEECC;

        private int Fb7 = 1;
        private int Db7 = -15;
        private int Eb7 = 24;
        private uint Cb7 = 0xEEEEEECC;

        /// <summary>
        /// Last settings seen by Render, compared on each call to detect a change. They start at -1
        /// and ProcessStep starts at 0, so the first call scans whatever the settings are.
        /// </summary>
        private int Value1 = -1;
        private int Value2 = -1;
        private int Value3 = -1;
        private int Value4 = -1;
        private int Value5 = -1;
        private int Value6 = -1;

        public static Random rand;
        /// <summary>
        /// 0 means copy and scan are pending, 1 means flares are pending, and 2 means the
        /// destination is finished for the current settings.
        /// </summary>
        private int ProcessStep;

        /// <summary>
        /// Channel sum of the brightest pixel found so far. It starts at 0, so a selection where
        /// every pixel sums to 0 leaves lightx and lighty at their starting 100, 100.
        /// </summary>
        private int lightw;

        private int lightx = 100;
        private int lighty = 100;

        /// <summary>
        /// vx, vy is the vector from the selection center (cx, cy) to the light; DrawFlare reads
        /// all four, so Render sets them before any flare is drawn.
        /// </summary>
        private float vx;
        private float vy;
        private float cx;
        private float cy;

        public LensFlare()
            : base(LensFlare.StaticName, LensFlare.StaticIcon, StaticSubMenuName, EffectDirectives.None, true)
        {
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            return new LensFlareConfigDialog();
        }

        /// <summary>
        /// Render keeps state in fields, so the scan and the drawing happen only once per settings
        /// change, not once per rois chunk. Calls are serialised, so render threads running at once
        /// still see one scan and one drawing.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            LensFlareConfigToken token = ((LensFlareConfigToken)parameters);
            int int1 = token.amount1;
            int int2 = token.amount2;
            int int3 = token.amount3;
            int int4 = token.amount4;
            int int5 = token.amount5;
            int int6 = token.amount6;
  
            if (int1 != this.Value1)
            {
                this.Value1 = int1;
                this.ProcessStep = 0;
            }
            if (int2 != this.Value2)
            {
                this.Value2 = int2;
                this.ProcessStep = 0;
            }
            if (int3 != this.Value3)
            {
                this.Value3 = int3;
                this.ProcessStep = 0;
            }
            if (int4 != this.Value4)
            {
                this.Value4 = int4;
                this.ProcessStep = 0;
            }
            if (int5 != this.Value5)
            {
                this.Value5 = int5;
                this.ProcessStep = 0;
            }
            if (int6 != this.Value6)
            {
                this.Value6 = int6;
                this.ProcessStep = 0;
            }

            // selectedRegion is handed to each DrawFlare call, while the rectangle below is the
            // bounding box of the same selection.
            PdnRegion selectedRegion = EnvironmentParameters.GetSelection(srcArgs.Bounds);

            Rectangle selection = this.EnvironmentParameters.GetSelection(srcArgs.Bounds).GetBoundsInt();

            // Center of the selection's bounds, computed in integers before conversion: Left 10
            // and Right 211 give 201 / 2 = 100, plus 10, so cx is 110.
            this.cx = ((selection.Right - selection.Left) / 2) + selection.Left;
            this.cy = ((selection.Bottom - selection.Top) / 2) + selection.Top;
            
            if (this.ProcessStep == 0)
            {
                // Copies every pixel of the bounding box to the destination, so the flares are
                // drawn over the unchanged image, and in the same pass picks the light position.
                for (int y = selection.Top; y < selection.Bottom; y++)
                {
                    for (int x = selection.Left; x < selection.Right; x++)
                    {
                        dstArgs.Surface[x,y] = srcArgs.Surface[x,y];

                        // Accum adds into zeroed sums, so t is just this pixel's B + G + R + A, at
                        // most 1020.
                        int b = 0; int g = 0; int r = 0; int a = 0;
                       
                        this.Accum(ref b, ref  g, ref r,ref a, srcArgs.Surface[x,y]);
                        
                        int t = r+g+b+a;
                        
                        // The comparison is strict, so among equally bright pixels the first in
                        // top-to-bottom, left-to-right order keeps the light.
                        if (t > this.lightw)
                        {                       
                            this.lightx = x;
                            this.lighty = y;
                            this.lightw = t;       
                        }
                    }
                }
                
                this.ProcessStep=1;
            }


            if (this.ProcessStep == 1)
            {
                lock (dstArgs.Graphics)
                {
                    // The flares cover the whole selection, so they are drawn once, not once per
                    // rectangle of rois.
                    {
                        // With a flare distance of 100 and amount1 of 10, DrawFlare's center is cx
                        // + vx = lightx, so that flare sits on the light; a distance of -100 sits
                        // the same length past the center on the other side.
                        vx = lightx - cx;
                        vy = lighty - cy;
                        
                        // Each flare is filled over the ones drawn before it, so this order
                        // decides which flare shows on top where they overlap.
                        if (Fa1 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Da1,Ea1,Ca1);}
                        if (Fb1 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Db1,Eb1,Cb1);}
                        if (Fa2 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Da2,Ea2,Ca2);}
                        if (Fb2 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Db2,Eb2,Cb2);}
                        if (Fa3 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Da3,Ea3,Ca3);}
                        if (Fb3 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Db3,Eb3,Cb3);}
                        if (Fa4 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Da4,Ea4,Ca4);}
                        if (Fb4 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Db4,Eb4,Cb4);}
                        if (Fa5 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Da5,Ea5,Ca5);}
                        if (Fb5 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Db5,Eb5,Cb5);}
                        if (Fa6 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Da6,Ea6,Ca6);}
                        if (Fb6 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Db6,Eb6,Cb6);}
                        if (Fa7 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Da7,Ea7,Ca7);}
                        if (Fb7 == 1) {DrawFlare(dstArgs.Surface, srcArgs.Surface, selectedRegion ,Db7,Eb7,Cb7);}
                    }
                }
                // Step 2 makes later calls with unchanged settings draw nothing, since the
                // destination already holds the full result.
                this.ProcessStep=2;
            }  
        }

        /// <summary>
        /// Draws one flare as concentric filled circles around a point on the center-to-light line,
        /// from the largest radius inward. Each circle's color is blended from the flare color and
        /// the source pixel sampled at the circle's bounding corner.
        /// </summary>
        private void DrawFlare(Surface dst, Surface src, PdnRegion selectionRegion , int distance, int radiusExt, uint ColorVal)
        {
            ColorBgra color = ColorBgra.FromUInt32(ColorVal);
            ColorBgra color2 = ColorBgra.FromUInt32(ColorVal);
            // L is the flare share in AdjustColor's blend: 255 shows only the weighted flare color
            // and 0 only the sampled source.
            byte L = (byte)Value3;
            int _x;
            int _y;
            // Position scales the vector by distance / 100 and by amount1 / 10: distance -45 with
            // amount1 20 puts the flare 0.9 of the vector past the center, on the side away from
            // the light.
            float xC = this.cx + distance/100f * vx * (Value1 / 10f);
            float yC = this.cy + distance/100f * vy * (Value1 / 10f);
            // Example: radiusExt 40 with amount2 15 gives 60. A result of 0 or less becomes 1, so
            // at least one circle is drawn.
            int _radius = (int)(radiusExt*(float)Value2/10f);
            if (_radius <= 0) _radius = 1;
            // With amount4 at 255, _radiusMax equals _radius, so r never exceeds it and weight
            // stays _radius - r.
            int _radiusMax = (int)(_radius * Value4 / 255f);

            // The circles are drawn through a Graphics from a new RenderArgs over dst, disposed
            // when the flare is done; anti-aliasing smooths the circle edges.
            RenderArgs args = new RenderArgs(dst);
            Graphics gfx = args.Graphics;
            gfx.SmoothingMode = SmoothingMode.AntiAlias;
            float weight = 0;
            
            // r drops by amount6 each pass: a radius of 40 with step 20 draws circles of 40 and
            // 20, larger first, with smaller ones painted on top.
            for (int r = _radius ; r > 0; )
            {
                _x = (int)(xC - r);
                _y = (int)(yC - r);

                 weight = Math.Abs(_radius - r);

                if (r > _radiusMax)
                {
                    weight = Math.Abs(r - _radiusMax);
                    
                }

                // Every circle's alpha comes from amount5, replacing the alpha held in ColorVal.
                color.A = Utility.ClampToByte(Value5);
                                
                // Cubic falloff of weight: 0 gives 1.0013, and 20 gives 0.016 - 0.08 - 0.026 +
                // 1.0013 = 0.9113, so a larger weight dims the flare color.
                float W = (float)(0.000002 * weight * weight * weight - 0.0002 * weight * weight - 0.0013 * weight + 1.0013); 
                // The source is sampled at the circle's top-left bounding corner, not at its
                // center.
                color2 = AdjustColor(color,src.GetBilinearSample(_x, _y),W,L);
                
                SolidBrush b = new SolidBrush(Color.FromArgb(color2.A,color2.R,color2.G,color2.B));                
                gfx.FillEllipse(b, _x, _y, 2 * r, 2 * r);
                b.Dispose();
                r = r - Value6;
            }
            args.Dispose();
        }

        /// <summary>
        /// Mixes each channel, alpha included, as flare * wR * L / 255 + source * (255 - L) / 255,
        /// then clamps into a byte. With L 255, wR 0.9113 and a flare channel of 200, the source
        /// drops out and the result is about 182.
        /// </summary>
        private ColorBgra AdjustColor(ColorBgra ColA , ColorBgra col, float wR, byte L)
        {

            float b = (ColA.B * wR * L) / 255f + col.B * (255f - L) / 255f;
            float g = (ColA.G * wR * L) / 255f + col.G * (255f - L) / 255f;
            float r = (ColA.R * wR * L) / 255f + col.R * (255f - L) / 255f;
            float a = (ColA.A * wR * L) / 255f + col.A * (255f - L) / 255f;
              
              return ColorBgra.FromBgra(Utility.ClampToByte(b), 
                                        Utility.ClampToByte(g), 
                                        Utility.ClampToByte(r), 
                                        Utility.ClampToByte(a));

        }

        /// <summary>
        /// Adds each channel of col into the four running sums; Render starts them at 0, so they
        /// end as the pixel's own channel values.
        /// </summary>
        private void Accum(ref int b ,  ref int g ,  ref int r ,  ref int a , ColorBgra col)
        {
            b += col.B;
            g += col.G;
            r += col.R;
            a += col.A;
        }

    }
}
