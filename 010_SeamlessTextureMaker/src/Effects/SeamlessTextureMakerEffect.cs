using System;
using System.Collections.Generic;
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace SeamlessTextureMaker.Effects
{
    public sealed class SeamlessTextureMakerEffect : PropertyBasedEffect
    {
        public static string StaticName { get { return "Seamless Texture Maker"; } }
        public static Bitmap StaticImage { get { return Resource.Icon; } }        


		// Enum items
		private enum PropertyNames
        {
            Choice,
            Axis,
            Alpha,
            Transp,
        }
        
        // choices of operation  
        private enum ChoiceList
        {
            Mirror = 0,     
			Lighten = 2,
            Average = 3, 
            Darken = 4,                         
			Cut = 5,          
        }

        // choices of axis
        private enum AxisList
        {
            Both,
            Horiz,
            Verti,
            Diag1,
			Diag2,
        }

        // choices for transp
        private enum TranspList
        {
            /// <summary>
            /// With transp, a fully transparent pixel is left as it is.
            /// </summary>
            transp,
            primcol,
			secdcol,
			black,
            white,          
			original,
        }
                          
        //Internal variables
        private ChoiceList vChoice;
        private AxisList vAxis;
        private bool vAlpha;
        private TranspList vTransp;
        
        public SeamlessTextureMakerEffect() : base(StaticName, StaticImage, SubmenuNames.Distort, EffectFlags.Configurable)        
		{
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            props.Add(StaticListChoiceProperty.CreateForEnum<ChoiceList>(PropertyNames.Choice, ChoiceList.Mirror, false));
			props.Add(StaticListChoiceProperty.CreateForEnum<AxisList>(PropertyNames.Axis, AxisList.Both, false));
			props.Add(StaticListChoiceProperty.CreateForEnum<TranspList>(PropertyNames.Transp, TranspList.transp, false));
			props.Add(new BooleanProperty(PropertyNames.Alpha, false));
            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUi = CreateDefaultConfigUI(props);

            // title
            configUi.SetPropertyControlValue(PropertyNames.Choice, ControlInfoPropertyNames.DisplayName, "Choose the mode");
			PropertyControlInfo ChoiceControl = configUi.FindControlForPropertyName(PropertyNames.Choice);
            ChoiceControl.SetValueDisplayName(ChoiceList.Mirror, "Mirror on the axis (reduce)");
            ChoiceControl.SetValueDisplayName(ChoiceList.Lighten, "Normal+Cut blend Lighten");
            ChoiceControl.SetValueDisplayName(ChoiceList.Average, "Normal+Cut blend Average");
			ChoiceControl.SetValueDisplayName(ChoiceList.Darken, "Normal+Cut blend Darken");
			ChoiceControl.SetValueDisplayName(ChoiceList.Cut, "Only cut (aka seamless texture helper)");

            // title
			configUi.SetPropertyControlValue(PropertyNames.Axis, ControlInfoPropertyNames.DisplayName, "Choose the axis of symetry");
			PropertyControlInfo AxisControl = configUi.FindControlForPropertyName(PropertyNames.Axis);
            AxisControl.SetValueDisplayName(AxisList.Both, "Both horizontal and vertical");
            AxisControl.SetValueDisplayName(AxisList.Horiz, "Horizontal");
            AxisControl.SetValueDisplayName(AxisList.Verti, "Vertical");
			AxisControl.SetValueDisplayName(AxisList.Diag1, "Diagonal (from top left)");
			AxisControl.SetValueDisplayName(AxisList.Diag2, "Diagonal (from top right)");
			
			// title
			configUi.SetPropertyControlValue(PropertyNames.Transp, ControlInfoPropertyNames.DisplayName, "Transparent pixel is...");
			PropertyControlInfo TranspControl = configUi.FindControlForPropertyName(PropertyNames.Transp);
            TranspControl.SetValueDisplayName(TranspList.transp, "transparent");
			TranspControl.SetValueDisplayName(TranspList.primcol, "replaced by primary color");
            TranspControl.SetValueDisplayName(TranspList.secdcol, "replaced by secondary color");
            TranspControl.SetValueDisplayName(TranspList.black, "replaced by black");
            TranspControl.SetValueDisplayName(TranspList.white, "replaced by white");
            TranspControl.SetValueDisplayName(TranspList.original, "as original image");
            
            // title
            configUi.SetPropertyControlValue(PropertyNames.Alpha, ControlInfoPropertyNames.DisplayName, "Include transparent pixels");
			configUi.SetPropertyControlValue(PropertyNames.Alpha, ControlInfoPropertyNames.Description, "ON:yes, OFF:no");
            
            return configUi;
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            vChoice = (ChoiceList)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Choice).Value;
			vAxis = (AxisList)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Axis).Value;
            vAlpha = newToken.GetProperty<BooleanProperty>(PropertyNames.Alpha).Value;
			vTransp = (TranspList)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Transp).Value;
			base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Rectangle rect = rois[i];
                RenderRI(DstArgs.Surface, SrcArgs.Surface, rect);
            }
        }

        private void RenderRI(Surface dst, Surface src, Rectangle rect)
        {//First we need to have a region to operate with
            // The selection is used later to check whether a remapped source point lies inside it.
            // If it does not, the pixel falls back to itself.
            PdnRegion selection = EnvironmentParameters.GetSelection(src.Bounds);
			
			//Get back the bounds of all the selected area
            Rectangle selectionRectangle = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
            
            // Get back the center. Very useful for the modes
			int half_wd = (selectionRectangle.Right - selectionRectangle.Left) / 2;
			int half_hg = (selectionRectangle.Bottom - selectionRectangle.Top) / 2;        
            
            // coefficient for proportions trick
			float ratiowd = (float)half_wd / (float)half_hg;
			float ratiohg = (float)half_hg / (float)half_wd;
            
            //handling colors
            ColorBgra colGForeground = EnvironmentParameters.PrimaryColor; 
			ColorBgra colGBackground = EnvironmentParameters.SecondaryColor;
			ColorBgra colBlack = ColorBgra.FromBgra(0, 0, 0, 255);
			ColorBgra colWhite = ColorBgra.FromBgra(255, 255, 255, 255);
			
			//Some necessary memory
			ColorBgra cSrcC;
			ColorBgra cSrcD;
			ColorBgra cDest;
			int pxM = 0;
			int pyM = 0;
			int pxA = 0;
			int pyA = 0;
			
			//doing loops around pixels
			for (int i = rect.Top; i < rect.Bottom; ++i)
            {
                for (int j = rect.Left; j < rect.Right; ++j)
                {
                	pxA = j; pyA = i;
                	
                	//Diagonal mode first
                	if (vAxis == AxisList.Diag1) //diag1 (from top left)
                    {
						//scaling up the pixel position for the selection, counted from its left and top...
						pxA = (int)((i - selectionRectangle.Top) * ratiowd + 0.5f) + selectionRectangle.Left; //new x value using ratios
						pyA = (int)((j - selectionRectangle.Left) * ratiohg + 0.5f) + selectionRectangle.Top; //new y value using ratios                    
             		}
					if (vAxis == AxisList.Diag2) //diag2 (from top right)
                    {
						pxA = (int)((i - selectionRectangle.Top) * ratiowd + 0.5f) + selectionRectangle.Left;
						// The column is reversed within the selection first, so the diagonal runs from
						// the top right.
						pyA = (int)((selectionRectangle.Right - j - 1) * ratiohg + 0.5f) + selectionRectangle.Top;
					}
					pxM = pxA;
					pyM = pyA;
					
					// smart helper : center aware mirroring and containing
					if (vChoice == ChoiceList.Mirror) //mirror on the axis
					{
						// Each half reads from twice its distance to the nearer edge, counted from the
						// selection's left or top, so the whole selection is squeezed and mirrored
						// into every half. For example, with Left 0 and Right 100, x 70 reads
						// (99 - 70) * 2 = 58, and x 20 reads 40.
						if (pxA < half_wd+selectionRectangle.Left) //we are on the left/top side
						{
							pxM = (pxA - selectionRectangle.Left) * 2 + selectionRectangle.Left; //first helping mirroring
						}
						else 
						{
							pxM = (selectionRectangle.Right - 1 - pxA) * 2 + selectionRectangle.Left;
						}
						if (pyA < half_hg+selectionRectangle.Top)
						{
							pyM = (pyA - selectionRectangle.Top) * 2 + selectionRectangle.Top; 
						}
						else
						{
							pyM = (selectionRectangle.Bottom - 1 - pyA) * 2 + selectionRectangle.Top;
						}
					}
					
					else if ((int)vChoice == 1)//mirror
					{
						pxM = selectionRectangle.Right - 1 - (pxA * 2);
						pyM = selectionRectangle.Bottom - 1 - (pyA * 2);
					}					
					
					//helper : center aware moving, to be used by other modes
					else //other modes
					{
						// Quarters swap across the centre. With half_wd 50 and Left 0, x 20 reads
						// 70 and x 70 reads 20, so the old outer edges meet in the middle and the
						// new outer edges wrap seamlessly.
						if (pxA < half_wd+selectionRectangle.Left) //we are on the left/top side
						{
							pxM += half_wd; //first helping position
						}
						else 
						{
							pxM -= half_wd;
						}
						if (pyA < half_hg+selectionRectangle.Top)
						{
							pyM += half_hg; //first helping position
						}
						else
						{
							pyM -= half_hg;
						}
					}         
                    
                    //Final Green axis choice                    
                    if (vAxis == AxisList.Horiz) //horiz
                    {
                    	pxM = j;
                    }
                    if (vAxis == AxisList.Verti) //verti
                    {
                    	pyM = i;
                    }
					
					// This part was for the use of transparency: we check if the pixel is inside the selection or not
					if (selection.IsVisible(pxM, pyM))
					{
						cSrcC = src[pxM, pyM];
					}
					else
					{
						cSrcC = src[j, i];
					}
					
					// checking if the source is transparent :we need the color!
					if (cSrcC.A == 0)
					{
						if (vTransp == TranspList.primcol) {cSrcC = colGForeground;}
						else if (vTransp == TranspList.secdcol) {cSrcC = colGBackground;}
						else if (vTransp == TranspList.black) {cSrcC = colBlack;}
						else if (vTransp == TranspList.white) {cSrcC = colWhite;}
						else if (vTransp == TranspList.original) {cSrcC = src[j, i];}
					}
					
					// cSrcD is the unmoved pixel, blended against the remapped cSrcC.
					cSrcD = src[j, i];
					// checking if the source is transparent :we need the color!
					if (cSrcD.A == 0)
					{
						if (vTransp == TranspList.primcol) {cSrcD = colGForeground;}
						else if (vTransp == TranspList.secdcol) {cSrcD = colGBackground;}
						else if (vTransp == TranspList.black) {cSrcD = colBlack;}
						else if (vTransp == TranspList.white) {cSrcD = colWhite;}
						else if (vTransp == TranspList.original) {cSrcD = src[j, i];}
					}

                    // cDest starts from the unmoved pixel so that, in the blend modes, its alpha
                    // is kept whenever vAlpha is off.
                    cDest = src[j, i];
					// checking if the source is transparent :we need the color!
					if (cDest.A == 0)
					{
						if (vTransp == TranspList.primcol) {cDest = colGForeground;}
						else if (vTransp == TranspList.secdcol) {cDest = colGBackground;}
						else if (vTransp == TranspList.black) {cDest = colBlack;}
						else if (vTransp == TranspList.white) {cDest = colWhite;}
						else if (vTransp == TranspList.original) {cDest = src[j, i];}
					}					
               
					// For normal mode
					if (vChoice == ChoiceList.Mirror || vChoice == ChoiceList.Cut)
					{
						cDest = cSrcC;
					}
					else if (vChoice == ChoiceList.Lighten)
					{
						cDest.R = Math.Max(cSrcC.R, cSrcD.R);
						cDest.G = Math.Max(cSrcC.G, cSrcD.G);
						cDest.B = Math.Max(cSrcC.B, cSrcD.B);
						// Alpha takes part in the blend only when "Include transparent pixels" is
						// on.
						if (vAlpha) {cDest.A = Math.Max(cSrcC.A, cSrcD.A);}
					}
					else if (vChoice == ChoiceList.Average)
					{
						// The cast truncates. For example, 10 and 15 give (25 + 0.5) / 2 = 12.75,
						// which becomes 12.
						cDest.R = (byte)(((float)cSrcC.R + (float)cSrcD.R + 0.5f) / 2);
						cDest.G = (byte)(((float)cSrcC.G + (float)cSrcD.G + 0.5f) / 2);
						cDest.B = (byte)(((float)cSrcC.B + (float)cSrcD.B + 0.5f) / 2);
						if (vAlpha) {cDest.A = (byte)(((float)cSrcC.A + (float)cSrcD.A + 0.5f) / 2);}
					}
					else if (vChoice == ChoiceList.Darken)
					{
						cDest.R = Math.Min(cSrcC.R, cSrcD.R);
						cDest.G = Math.Min(cSrcC.G, cSrcD.G);
						cDest.B = Math.Min(cSrcC.B, cSrcD.B);
						if (vAlpha) {cDest.A = Math.Min(cSrcC.A, cSrcD.A);}
					}
					
					// Reads come from src and writes go only to dst within rect, so rectangles
					// rendered in parallel never see each other's output.
					dst[j, i] = cDest;
                }
                
            }
        }
    }
}
