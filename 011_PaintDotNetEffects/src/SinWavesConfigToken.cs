/*
 * Holds the dialog's six settings in private fields, exposed through lower-case properties that
 * store whatever they are given. The parameterless constructor sets the defaults and the
 * six-argument one sets given values. Clone goes through the protected copy constructor and copies
 * every field.
 */
namespace PaintDotNet.Effects
{
    /// <summary>
    /// Settings carried from the dialog to Render: the amplitude in pixels, the number of waves
    /// down the selection's height and across its width, the phase in degrees, the anti-aliasing
    /// level and whether anti-aliasing is on.
    /// </summary>
    public class SinWavesConfigToken : EffectConfigToken
    {
        /// <summary>
        /// The setters do no range check. A level of 0 or a phase of 400 is stored here, even
        /// though the dialog's controls would refuse it.
        /// </summary>
        private int Amount1;
        private int Amount2;
        private int Amount3;
        private int Amount4;
        private int Amount5;
        private bool Antia;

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

        public bool antia
        {
            get
            {
                return Antia;
            }

            set
            {
                Antia = value;
            }
        }

        /// <summary>
        /// Defaults: amplitude 10, 2 waves down, 2 waves across, phase 0, level 2, anti-aliasing
        /// off.
        /// </summary>
        public SinWavesConfigToken()
        {
            Amount1 = 10;
            Amount2 = 2;
            Amount3 = 2;
            Amount4 = 0;
            Amount5 = 2;
            Antia = false;
        }

        /// <summary>
        /// Parameter names hide the fields, hence this. on the left. The order is amplitude, waves
        /// down, waves across, phase, level, then the switch.
        /// </summary>
        public SinWavesConfigToken(int Amount1, int Amount2, int Amount3, int Amount4, int Amount5, bool Antia)
        {
            this.Amount1 = Amount1;
            this.Amount2 = Amount2;
            this.Amount3 = Amount3;
            this.Amount4 = Amount4;
            this.Amount5 = Amount5;
            this.Antia = Antia;
        }

        /// <summary>
        /// copyMe is passed to the base constructor first. All six fields are value types, so the
        /// new token shares nothing with copyMe.
        /// </summary>
        protected SinWavesConfigToken(SinWavesConfigToken copyMe)
            : base(copyMe)
        {
            Amount1 = copyMe.Amount1;
            Amount2 = copyMe.Amount2;
            Amount3 = copyMe.Amount3;
            Amount4 = copyMe.Amount4;
            Amount5 = copyMe.Amount5;
            Antia = copyMe.Antia;
        }

        public override object Clone()
        {
            // Returns object, so callers cast back, as the host's Configure does when it casts to
            // EffectConfigToken before applying settings.
            return new SinWavesConfigToken(this);
        }
    }
}
