namespace PaintDotNet.Effects
{
	using PaintDotNet;
	using PaintDotNet.Effects;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;

	/// <summary>
	/// Provides the Vibrato effect.
	/// </summary>
	public partial class UserScript : Effect
	{
		public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
		{
			// The amounts are copied into fields before any band is rendered, because the
			// per-rectangle Render reads them there.
			ThreeAmountsConfigToken token = (ThreeAmountsConfigToken)parameters;
			Amount1 = token.Amount1;
			Amount2 = token.Amount2;
			Amount3 = token.Amount3;
			for (int i = startIndex; i < (startIndex + length); i++)
			{
				this.Render(dstArgs.Surface, srcArgs.Surface, rois[i]);
			}
		}

		public override EffectConfigDialog CreateConfigDialog()
		{
			ThreeAmountsConfigDialog f = new ThreeAmountsConfigDialog();
			f.Text = "Vibrato";
			f.Amount1Label = "X axis factor";
       		f.Amount1Minimum = -300;
       		f.Amount1Maximum = 300;
       		f.Amount1Default = 0;
			f.Amount2Label = "Y axis factor";
       		f.Amount2Minimum = -300;
       		f.Amount2Maximum = 300;
       		f.Amount2Default = 0;
			f.Amount3Label = "Z result factor";
       		f.Amount3Minimum = 1;
       		// Amount3 is divided by 100, so 300 is a factor of 3.0.
       		f.Amount3Maximum = 300; // 3.0
       		f.Amount3Default = 50;
			return f;
		}

		/*
		 * Processes the selected region to obtain the Vibrato effect.
		 * The 'dst' is the image destiny. The 'src' is the image source. The 'rect' is the selection region.
		 */
		private void Render( Surface dst, Surface src, Rectangle rect )
		{
			// Define region
			PdnRegion selection = base.EnvironmentParameters.GetSelection(src.Bounds);				 				
			// Defines the token variables
			double aX = Amount1 / 10.0;
			double bY = Amount2 / 10.0;
			double cZ = Amount3 / 100.0;
			// Defines the parameters
			int radius = 1;	  // the radius of the neighbourhood
			Rectangle rectSelection = base.EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
			// Integer halving puts the centre on the left or top pixel when the span is odd.
			long centerX = ((rectSelection.Right - rectSelection.Left)/2)+rectSelection.Left;
			long centerY = ((rectSelection.Bottom - rectSelection.Top)/2)+rectSelection.Top;
			// Processing...
			for (int j = rect.Top; j < rect.Bottom; j++)
			{
				// Defines the neighbourhood range (rows)
				int jradius1 = j - radius;
				int jradius2 = j + radius;
				// Clamp to the image
				if (jradius1 < 0)
				{
				   jradius1 = 0;
				}
				if (jradius2 >= dst.Height)
				{
				   jradius2 = dst.Height - 1;
				}
				// Processing...
				for (int i = rect.Left; i < rect.Right; i++)
				{
					// Defines the neighbourhood range (columns)
					int iradius1 = i - radius;
					int iradius2 = i + radius;
					if (iradius1 < 0)
					{
					   iradius1 = 0;
					}
					if (iradius2 >= dst.Width)
					{
					   iradius2 = dst.Width - 1;
					}
					// Test in the selection region
					if (selection.IsVisible((float)i, (float)j))
					{
						double dMeanR = 0; 
						// Compute the sum over the neighbours
						for (int jj = jradius1; jj <= jradius2; jj++)
						{
							for (int ii = iradius1; ii <= iradius2; ii++)
							{
								// Positions are scaled by the half-width and half-height, so xx
								// and yy span about -1 to 1 across the selection wherever it lies;
								// a selection one pixel wide or high divides by zero.
								double xx = (ii - centerX) / (double)(centerX - rectSelection.Left);
								double yy = (jj - centerY) / (double)(centerY - rectSelection.Top);
								// compute fxy
								dMeanR = dMeanR + (0.5 + ((xx - yy) * (xx - aX) * (xx + aX) * (yy - bY) * (yy + bY)));
							}
						}						
						dMeanR = dMeanR / ((jradius2 - jradius1 + 1) * (iradius2 - iradius1 + 1));
						// The pixel is read by bilinear sample at whole-number coordinates, and
						// only pixels inside the selection are written; others in dst are left as
						// they are.
						ColorBgra dstPixel = src.GetBilinearSample((float)i, (float)j);
						// Each of up to nine neighbours adds 0.5 plus the polynomial, and dMeanR
						// is their mean. With xx = yy the polynomial is zero: the mean is 0.5,
						// and with the default Z of 0.5 that is 256 * 0.25 = 64.
						int iMeanR = (int)(256 * (dMeanR * cZ));
						// Define intensity factor in red, blue and green channels
						dstPixel.R = (byte)(dstPixel.R + (byte)iMeanR);
						dstPixel.G = (byte)(dstPixel.G + (byte)iMeanR);
						dstPixel.B = (byte)(dstPixel.B + (byte)iMeanR);
						// Write the output image
						dst[i,j] = dstPixel;
					}
				}
			}
		}
	}
}
