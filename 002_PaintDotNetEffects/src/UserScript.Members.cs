/*
 * Part of the effect class: three integer fields and a constructor naming it BW_Moire.
 */
namespace PaintDotNet.Effects {
 
 public partial class UserScript : PaintDotNet.Effects.Effect {
   int Amount1;
   int Amount2;
   int Amount3;
   
   public UserScript()
     : base("BW_Moire", null, null, true) {
   }
 }
}
