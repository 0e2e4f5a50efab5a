// Stand-in for the PaintDotNet host API: not the host's own code, only what the plug-ins call,
// written from those calls. The config dialogs and the classic tokens they fill.
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// A dialog that keeps an effect's token up to date with its controls.
    /// </summary>
    public class EffectConfigDialog : Form
    {
        protected EffectConfigToken theEffectToken;

        /// <summary>
        /// The token is made here, before a derived dialog builds its controls, because their
        /// ValueChanged handlers already update it.
        /// </summary>
        public EffectConfigDialog()
        {
            InitialInitToken();
        }

        /// <summary>
        /// Setting a token shows its values in the controls; a value that a control can't hold
        /// throws there. The controls are set from a copy, since each change they report is
        /// written back to the token.
        /// </summary>
        public EffectConfigToken EffectToken
        {
            get { return theEffectToken; }
            set
            {
                theEffectToken = value;
                InitDialogFromToken((EffectConfigToken)value.Clone());
            }
        }

        protected virtual void InitialInitToken()
        {
        }

        protected virtual void InitTokenFromDialog()
        {
        }

        protected virtual void InitDialogFromToken(EffectConfigToken effectToken)
        {
        }

        /// <summary>
        /// Only copies the controls into the token; Paint.NET's FinishTokenUpdate also raises the
        /// dialog's token-changed event after doing so, and nothing here raises one.
        /// </summary>
        protected void FinishTokenUpdate()
        {
            InitTokenFromDialog();
        }
    }

    /// <summary>
    /// The plain layout of the stand-in's own dialogs: a caption and a control to a row, then OK
    /// and Cancel.
    /// </summary>
    public class StandInDialog : EffectConfigDialog
    {
        private readonly TableLayoutPanel rows = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };

        public StandInDialog()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom, Padding = new Padding(8) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(rows);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        /// <summary>
        /// Adds a row and returns its caption.
        /// </summary>
        protected Label AddRow(string caption, Control control)
        {
            Label label = new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left };
            rows.Controls.Add(label);
            rows.Controls.Add(control);
            return label;
        }

        /// <summary>
        /// Adds a row with a number box whose changes go to the token.
        /// </summary>
        protected NumericUpDown AddAmount(out Label label)
        {
            NumericUpDown box = new NumericUpDown { Width = 100 };
            label = AddRow(string.Empty, box);
            box.ValueChanged += delegate { FinishTokenUpdate(); };
            return box;
        }
    }

    public class AmountEffectConfigToken : EffectConfigToken
    {
        public AmountEffectConfigToken(int amount)
        {
            Amount = amount;
        }

        public int Amount { get; set; }

        public override object Clone()
        {
            return new AmountEffectConfigToken(Amount);
        }
    }

    public class AmountEffectConfigDialog : StandInDialog
    {
        private readonly NumericUpDown amount;
        private readonly Label label;

        public AmountEffectConfigDialog()
        {
            amount = AddAmount(out label);
        }

        public string SliderLabel { get { return label.Text; } set { label.Text = value; } }

        public int SliderMinimum { get { return (int)amount.Minimum; } set { amount.Minimum = value; } }

        public int SliderMaximum { get { return (int)amount.Maximum; } set { amount.Maximum = value; } }

        public int SliderInitialValue { get { return (int)amount.Value; } set { amount.Value = value; } }

        protected override void InitialInitToken()
        {
            theEffectToken = new AmountEffectConfigToken(0);
        }

        protected override void InitTokenFromDialog()
        {
            ((AmountEffectConfigToken)theEffectToken).Amount = (int)amount.Value;
        }

        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            amount.Value = ((AmountEffectConfigToken)effectToken).Amount;
        }
    }

    public class TwoAmountsConfigToken : EffectConfigToken
    {
        public TwoAmountsConfigToken(int amount1, int amount2)
        {
            Amount1 = amount1;
            Amount2 = amount2;
        }

        public int Amount1 { get; set; }

        public int Amount2 { get; set; }

        public override object Clone()
        {
            return new TwoAmountsConfigToken(Amount1, Amount2);
        }
    }

    public class ThreeAmountsConfigToken : TwoAmountsConfigToken
    {
        public ThreeAmountsConfigToken(int amount1, int amount2, int amount3)
            : base(amount1, amount2)
        {
            Amount3 = amount3;
        }

        public int Amount3 { get; set; }

        public override object Clone()
        {
            return new ThreeAmountsConfigToken(Amount1, Amount2, Amount3);
        }
    }

    public class TwoAmountsConfigDialogBase : StandInDialog
    {
        private readonly NumericUpDown amount1;
        private readonly NumericUpDown amount2;
        private readonly Label label1;
        private readonly Label label2;

        public TwoAmountsConfigDialogBase()
        {
            amount1 = AddAmount(out label1);
            amount2 = AddAmount(out label2);
        }

        public string Amount1Label { get { return label1.Text; } set { label1.Text = value; } }

        public int Amount1Minimum { get { return (int)amount1.Minimum; } set { amount1.Minimum = value; } }

        public int Amount1Maximum { get { return (int)amount1.Maximum; } set { amount1.Maximum = value; } }

        public int Amount1Default { get { return (int)amount1.Value; } set { amount1.Value = value; } }

        public string Amount2Label { get { return label2.Text; } set { label2.Text = value; } }

        public int Amount2Minimum { get { return (int)amount2.Minimum; } set { amount2.Minimum = value; } }

        public int Amount2Maximum { get { return (int)amount2.Maximum; } set { amount2.Maximum = value; } }

        public int Amount2Default { get { return (int)amount2.Value; } set { amount2.Value = value; } }

        protected override void InitialInitToken()
        {
            theEffectToken = new TwoAmountsConfigToken(0, 0);
        }

        protected override void InitTokenFromDialog()
        {
            TwoAmountsConfigToken token = (TwoAmountsConfigToken)theEffectToken;
            token.Amount1 = (int)amount1.Value;
            token.Amount2 = (int)amount2.Value;
        }

        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            TwoAmountsConfigToken token = (TwoAmountsConfigToken)effectToken;
            amount1.Value = token.Amount1;
            amount2.Value = token.Amount2;
        }
    }

    public class ThreeAmountsConfigDialog : TwoAmountsConfigDialogBase
    {
        private readonly NumericUpDown amount3;
        private readonly Label label3;

        public ThreeAmountsConfigDialog()
        {
            amount3 = AddAmount(out label3);
        }

        public string Amount3Label { get { return label3.Text; } set { label3.Text = value; } }

        public int Amount3Minimum { get { return (int)amount3.Minimum; } set { amount3.Minimum = value; } }

        public int Amount3Maximum { get { return (int)amount3.Maximum; } set { amount3.Maximum = value; } }

        public int Amount3Default { get { return (int)amount3.Value; } set { amount3.Value = value; } }

        protected override void InitialInitToken()
        {
            theEffectToken = new ThreeAmountsConfigToken(0, 0, 0);
        }

        protected override void InitTokenFromDialog()
        {
            base.InitTokenFromDialog();
            ((ThreeAmountsConfigToken)theEffectToken).Amount3 = (int)amount3.Value;
        }

        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            base.InitDialogFromToken(effectToken);
            amount3.Value = ((ThreeAmountsConfigToken)effectToken).Amount3;
        }
    }
}
