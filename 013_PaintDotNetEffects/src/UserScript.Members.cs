/*
 * Part of the effect class: three integer fields and a constructor naming it Vibrato.
 */
namespace PaintDotNet.Effects
{
	public partial class UserScript : Effect
	{
		int Amount1;
		int Amount2;
		int Amount3;

		public UserScript()
			: base("Vibrato", null, null, true)
		{
		}
	}
}
