/*
 * Draws a grayscale moiré of concentric rings centred on the selection. The public Render copies
 * the three amounts from the config token into fields, then hands each rectangle in its slice of
 * rois to the private Render. The private Render sets each pixel's gray level from a sine of its
 * squared distance from the centre. CreateConfigDialog sets the slider labels and ranges that feed
 * those amounts.
 */
namespace PaintDotNet.Effects {
 using System;
 using System.Drawing;
 
 public partial class UserScript : PaintDotNet.Effects.Effect {
//override Render
   public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length) {
     PaintDotNet.Effects.ThreeAmountsConfigToken myToken = (PaintDotNet.Effects.ThreeAmountsConfigToken)parameters;
     this.Amount1 = myToken.Amount1;
     this.Amount2 = myToken.Amount2;
     this.Amount3 = myToken.Amount3;
     // Handles only rois[startIndex] through rois[startIndex + length - 1].
     for (int i = startIndex; i < (startIndex + length); i = (i + 1)) {
       this.Render(dstArgs.Surface, srcArgs.Surface, rois[i]);
     }
   }
   
//createconfigdialog
   public override PaintDotNet.Effects.EffectConfigDialog CreateConfigDialog() {
     PaintDotNet.Effects.ThreeAmountsConfigDialog result = new PaintDotNet.Effects.ThreeAmountsConfigDialog();
     result.Text = "BW_Moire";
     result.Amount1Label = "Zoom";
     result.Amount1Minimum = 1;
     result.Amount1Maximum = 40;
     result.Amount1Default = 12;
     result.Amount2Label = "Light";
     result.Amount2Minimum = 1;
     result.Amount2Maximum = 255;
     result.Amount2Default = 128;
     result.Amount3Label = "Fog";
     result.Amount3Minimum = 1;
     result.Amount3Maximum = 255;
     result.Amount3Default = 127;
     return result;
   }
   
//function Render
   private void Render(Surface dst, Surface src, Rectangle rect) {
     // Maps Zoom exponentially to a divisor, e.g. 12 gives 100^1.2 ≈ 251.
     int zoom = ((int)(Math.Pow(100, (Amount1 / 10f))));
     Rectangle selection = this.EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
     // Centre uses integer division, so a width of 9 from Left 0 gives cx 4.
     long cx = (((selection.Right - selection.Left) / 2) 
                 + selection.Left);
     long cy = (((selection.Bottom - selection.Top) / 2) 
                 + selection.Top);
     for (int y = rect.Top; (y < rect.Bottom); y = (y + 1)) {
       // Offsets are doubled, so the squared distance is four times the true one.
       int sqY = ((int)(((2 
                     * y) - (2 * cy))));
       for (int x = rect.Left; (x < rect.Right); x = (x + 1)) {
         int sqX = ((int)(((2 
                       * x) - (2 * cx))));
         // Light sets mid-gray and Fog the swing, so defaults give 128 ± 127, within 1 to 255.
         byte texel = Utility.ClampToByte((Amount2 + (Amount3
                   * Math.Sin(((float)(((sqX * sqX) 
                     + (sqY * sqY))) / zoom)))));
         dst[x, y] = ColorBgra.FromBgr(texel, texel, texel);
       }
     }
   }
 }
}
