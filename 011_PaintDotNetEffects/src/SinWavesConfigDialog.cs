/*
 * Configuration form for a sine-wave effect that keeps a SinWavesConfigToken in step with five
 * number-box and slider pairs and an anti-aliasing check box. InitialInitToken supplies the
 * starting token, InitDialogFromToken pushes a token into the number boxes, and
 * InitTokenFromDialog reads the boxes back into the token. The paired ValueChanged handlers mirror
 * each change to the other control. Every change, each reset button and the OK button end by
 * calling the inherited FinishTokenUpdate. Ranges come from the designer code: 0 to 100 for the
 * first three pairs, 0 to 360 for the phase and 1 to 5 for the level.
 */
using System;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Holds five settings, each shown as a NumericUpDown and a TrackBar that the ValueChanged
    /// handlers keep equal, and the anti-aliasing switch. The token fields amount1 to amount5
    /// follow the same numbering.
    /// </summary>
    public class SinWavesConfigDialog
        : EffectConfigDialog
    {
        #region Dialog members

        public SinWavesConfigDialog()
        {
            // Builds the controls and wires their handlers, so that later value changes already
            // reach the paired control.
            InitializeComponent();
        }

        protected override void InitialInitToken()
        {
            // Same values as the designer's initial control values and as the token's
            // parameterless constructor, so a first InitDialogFromToken moves no control.
            theEffectToken =
                 new SinWavesConfigToken(10, 2, 2, 0, 2, false);
        }

        /// <summary>
        /// Reads only the number boxes, because the handlers keep each slider equal to its box. The
        /// casts from decimal lose nothing, since the boxes keep the default of zero decimal
        /// places.
        /// </summary>
        protected override void InitTokenFromDialog()
        {
            ((SinWavesConfigToken)EffectToken).amount1 = (int)nAmount1.Value;
            ((SinWavesConfigToken)EffectToken).amount2 = (int)nAmount2.Value;
            ((SinWavesConfigToken)EffectToken).amount3 = (int)nAmount3.Value;
            ((SinWavesConfigToken)EffectToken).amount4 = (int)nAmount4.Value;
            ((SinWavesConfigToken)EffectToken).amount5 = (int)nAmount5.Value;
            ((SinWavesConfigToken)EffectToken).antia = checkBoxAntia.Checked;
        }

        /// <summary>
        /// Every token value must fit its controls' range, or the Value setter throws
        /// ArgumentOutOfRangeException. Each number box's handler sets its slider.
        /// </summary>
        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            // A token of any other type makes this cast throw InvalidCastException.
            SinWavesConfigToken token = (SinWavesConfigToken)effectToken;

            // The boxes are set in order 1 to 5. If amount4 is out of range, say 400 against the
            // phase maximum of 360, boxes 1 to 3 already hold the new values when the exception
            // leaves.
            nAmount1.Value = token.amount1;
            nAmount2.Value = token.amount2;
            nAmount3.Value = token.amount3;
            nAmount4.Value = token.amount4;
            nAmount5.Value = token.amount5;
            checkBoxAntia.Checked = token.antia;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Setting components to null makes a repeated Dispose skip this block; the base call
            // runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
                components = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Controls come in rows: a label, slider sAmountN, number box nAmountN and reset button
        /// rstN, for N from 1 to 5, with the check box and the three dialog buttons below.
        /// </summary>
        private Button buttonCancel;
        private Button buttonOk;
        private Button buttonReset;
        private CheckBox checkBoxAntia;
        private Label label1;
        private TrackBar sAmount1;
        private NumericUpDown nAmount1;
        private Button rst1;
        private Label label2;
        private TrackBar sAmount2;
        private NumericUpDown nAmount2;
        private Button rst2;
        private Label label3;
        private TrackBar sAmount3;
        private NumericUpDown nAmount3;
        private Button rst3;
        private Label label4;
        private TrackBar sAmount4;
        private NumericUpDown nAmount4;
        private Button rst4;
        private Label label5;
        private TrackBar sAmount5;
        private NumericUpDown nAmount5;
        private Button rst5;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.checkBoxAntia = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.sAmount1 = new System.Windows.Forms.TrackBar();
            this.nAmount1 = new System.Windows.Forms.NumericUpDown();
            this.rst1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.sAmount2 = new System.Windows.Forms.TrackBar();
            this.nAmount2 = new System.Windows.Forms.NumericUpDown();
            this.rst2 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.sAmount3 = new System.Windows.Forms.TrackBar();
            this.nAmount3 = new System.Windows.Forms.NumericUpDown();
            this.rst3 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.sAmount4 = new System.Windows.Forms.TrackBar();
            this.nAmount4 = new System.Windows.Forms.NumericUpDown();
            this.rst4 = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.sAmount5 = new System.Windows.Forms.TrackBar();
            this.nAmount5 = new System.Windows.Forms.NumericUpDown();
            this.rst5 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.sAmount1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sAmount2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sAmount3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sAmount4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sAmount5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount5)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Amplitude (pixels)";
            // 
            // sAmount1
            // 
            this.sAmount1.Location = new System.Drawing.Point(8, 24);
            this.sAmount1.Maximum = 100;
            this.sAmount1.Name = "sAmount1";
            this.sAmount1.Size = new System.Drawing.Size(250, 42);
            this.sAmount1.TabIndex = 1;
            this.sAmount1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sAmount1.Value = 10;
            this.sAmount1.ValueChanged += new System.EventHandler(this.sAmount1_ValueChanged);
            // 
            // nAmount1
            // 
            this.nAmount1.Location = new System.Drawing.Point(267, 26);
            this.nAmount1.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nAmount1.Name = "nAmount1";
            this.nAmount1.Size = new System.Drawing.Size(68, 20);
            this.nAmount1.TabIndex = 2;
            this.nAmount1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nAmount1.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nAmount1.ValueChanged += new System.EventHandler(this.nAmount1_ValueChanged);
            // 
            // rst1
            // 
            this.rst1.Location = new System.Drawing.Point(341, 26);
            this.rst1.Name = "rst1";
            this.rst1.Size = new System.Drawing.Size(45, 20);
            this.rst1.TabIndex = 3;
            this.rst1.Text = "Reset";
            this.rst1.UseVisualStyleBackColor = true;
            this.rst1.Click += new System.EventHandler(this.rst1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 68);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(240, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Waves down the height (horizontal shift)";
            // 
            // sAmount2
            // 
            this.sAmount2.Location = new System.Drawing.Point(8, 84);
            this.sAmount2.Maximum = 100;
            this.sAmount2.Name = "sAmount2";
            this.sAmount2.Size = new System.Drawing.Size(250, 42);
            this.sAmount2.TabIndex = 5;
            this.sAmount2.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sAmount2.Value = 2;
            this.sAmount2.ValueChanged += new System.EventHandler(this.sAmount2_ValueChanged);
            // 
            // nAmount2
            // 
            this.nAmount2.Location = new System.Drawing.Point(267, 86);
            this.nAmount2.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nAmount2.Name = "nAmount2";
            this.nAmount2.Size = new System.Drawing.Size(68, 20);
            this.nAmount2.TabIndex = 6;
            this.nAmount2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nAmount2.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nAmount2.ValueChanged += new System.EventHandler(this.nAmount2_ValueChanged);
            // 
            // rst2
            // 
            this.rst2.Location = new System.Drawing.Point(341, 86);
            this.rst2.Name = "rst2";
            this.rst2.Size = new System.Drawing.Size(45, 20);
            this.rst2.TabIndex = 7;
            this.rst2.Text = "Reset";
            this.rst2.UseVisualStyleBackColor = true;
            this.rst2.Click += new System.EventHandler(this.rst2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 128);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(234, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Waves across the width (vertical shift)";
            // 
            // sAmount3
            // 
            this.sAmount3.Location = new System.Drawing.Point(8, 144);
            this.sAmount3.Maximum = 100;
            this.sAmount3.Name = "sAmount3";
            this.sAmount3.Size = new System.Drawing.Size(250, 42);
            this.sAmount3.TabIndex = 9;
            this.sAmount3.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sAmount3.Value = 2;
            this.sAmount3.ValueChanged += new System.EventHandler(this.sAmount3_ValueChanged);
            // 
            // nAmount3
            // 
            this.nAmount3.Location = new System.Drawing.Point(267, 146);
            this.nAmount3.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nAmount3.Name = "nAmount3";
            this.nAmount3.Size = new System.Drawing.Size(68, 20);
            this.nAmount3.TabIndex = 10;
            this.nAmount3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nAmount3.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nAmount3.ValueChanged += new System.EventHandler(this.nAmount3_ValueChanged);
            // 
            // rst3
            // 
            this.rst3.Location = new System.Drawing.Point(341, 146);
            this.rst3.Name = "rst3";
            this.rst3.Size = new System.Drawing.Size(45, 20);
            this.rst3.TabIndex = 11;
            this.rst3.Text = "Reset";
            this.rst3.UseVisualStyleBackColor = true;
            this.rst3.Click += new System.EventHandler(this.rst3_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 188);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(90, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Phase (degrees)";
            // 
            // sAmount4
            // 
            this.sAmount4.Location = new System.Drawing.Point(8, 204);
            this.sAmount4.Maximum = 360;
            this.sAmount4.Name = "sAmount4";
            this.sAmount4.Size = new System.Drawing.Size(250, 42);
            this.sAmount4.TabIndex = 13;
            this.sAmount4.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sAmount4.Value = 0;
            this.sAmount4.ValueChanged += new System.EventHandler(this.sAmount4_ValueChanged);
            // 
            // nAmount4
            // 
            this.nAmount4.Location = new System.Drawing.Point(267, 206);
            this.nAmount4.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.nAmount4.Name = "nAmount4";
            this.nAmount4.Size = new System.Drawing.Size(68, 20);
            this.nAmount4.TabIndex = 14;
            this.nAmount4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nAmount4.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nAmount4.ValueChanged += new System.EventHandler(this.nAmount4_ValueChanged);
            // 
            // rst4
            // 
            this.rst4.Location = new System.Drawing.Point(341, 206);
            this.rst4.Name = "rst4";
            this.rst4.Size = new System.Drawing.Size(45, 20);
            this.rst4.TabIndex = 15;
            this.rst4.Text = "Reset";
            this.rst4.UseVisualStyleBackColor = true;
            this.rst4.Click += new System.EventHandler(this.rst4_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 248);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(114, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "Anti-aliasing level";
            // 
            // sAmount5
            // 
            this.sAmount5.Location = new System.Drawing.Point(8, 264);
            this.sAmount5.Maximum = 5;
            this.sAmount5.Minimum = 1;
            this.sAmount5.Name = "sAmount5";
            this.sAmount5.Size = new System.Drawing.Size(250, 42);
            this.sAmount5.TabIndex = 17;
            this.sAmount5.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sAmount5.Value = 2;
            this.sAmount5.ValueChanged += new System.EventHandler(this.sAmount5_ValueChanged);
            // 
            // nAmount5
            // 
            this.nAmount5.Location = new System.Drawing.Point(267, 266);
            this.nAmount5.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nAmount5.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nAmount5.Name = "nAmount5";
            this.nAmount5.Size = new System.Drawing.Size(68, 20);
            this.nAmount5.TabIndex = 18;
            this.nAmount5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nAmount5.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nAmount5.ValueChanged += new System.EventHandler(this.nAmount5_ValueChanged);
            // 
            // rst5
            // 
            this.rst5.Location = new System.Drawing.Point(341, 266);
            this.rst5.Name = "rst5";
            this.rst5.Size = new System.Drawing.Size(45, 20);
            this.rst5.TabIndex = 19;
            this.rst5.Text = "Reset";
            this.rst5.UseVisualStyleBackColor = true;
            this.rst5.Click += new System.EventHandler(this.rst5_Click);
            // 
            // checkBoxAntia
            // 
            this.checkBoxAntia.AutoSize = true;
            this.checkBoxAntia.Location = new System.Drawing.Point(8, 312);
            this.checkBoxAntia.Name = "checkBoxAntia";
            this.checkBoxAntia.Size = new System.Drawing.Size(84, 17);
            this.checkBoxAntia.TabIndex = 20;
            this.checkBoxAntia.Text = "Anti-aliasing";
            this.checkBoxAntia.UseVisualStyleBackColor = true;
            this.checkBoxAntia.CheckedChanged += new System.EventHandler(this.checkBoxAntia_CheckedChanged);
            // 
            // buttonReset
            // 
            this.buttonReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonReset.Location = new System.Drawing.Point(137, 345);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 21;
            this.buttonReset.Text = "Reset All";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.Location = new System.Drawing.Point(237, 345);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 22;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(318, 345);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 23;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // SinWavesConfigDialog
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(402, 376);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.sAmount1);
            this.Controls.Add(this.nAmount1);
            this.Controls.Add(this.rst1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.sAmount2);
            this.Controls.Add(this.nAmount2);
            this.Controls.Add(this.rst2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.sAmount3);
            this.Controls.Add(this.nAmount3);
            this.Controls.Add(this.rst3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.sAmount4);
            this.Controls.Add(this.nAmount4);
            this.Controls.Add(this.rst4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.sAmount5);
            this.Controls.Add(this.nAmount5);
            this.Controls.Add(this.rst5);
            this.Controls.Add(this.checkBoxAntia);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Name = "SinWavesConfigDialog";
            this.Text = "Sine Waves";
            ((System.ComponentModel.ISupportInitialize)(this.sAmount1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sAmount2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sAmount3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sAmount4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sAmount5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount5)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Each number box and its slider share one range, so each handler copies its value to
        /// the other; the copy raises no further event once both are equal.
        /// </summary>
        private void nAmount1_ValueChanged(object sender, EventArgs e)
        {
            sAmount1.Value = (int)nAmount1.Value;
            // One user change runs both handlers of a pair, so FinishTokenUpdate is called twice:
            // once in the slider's handler, then again here.
            FinishTokenUpdate();
        }

        private void sAmount1_ValueChanged(object sender, EventArgs e)
        {
            nAmount1.Value = sAmount1.Value;
            FinishTokenUpdate();
        }

        private void nAmount2_ValueChanged(object sender, EventArgs e)
        {
            sAmount2.Value = (int)nAmount2.Value;
            FinishTokenUpdate();
        }

        private void sAmount2_ValueChanged(object sender, EventArgs e)
        {
            nAmount2.Value = sAmount2.Value;
            FinishTokenUpdate();
        }

        private void nAmount3_ValueChanged(object sender, EventArgs e)
        {
            sAmount3.Value = (int)nAmount3.Value;
            FinishTokenUpdate();
        }

        private void sAmount3_ValueChanged(object sender, EventArgs e)
        {
            nAmount3.Value = sAmount3.Value;
            FinishTokenUpdate();
        }

        private void nAmount4_ValueChanged(object sender, EventArgs e)
        {
            sAmount4.Value = (int)nAmount4.Value;
            FinishTokenUpdate();
        }

        private void sAmount4_ValueChanged(object sender, EventArgs e)
        {
            nAmount4.Value = sAmount4.Value;
            FinishTokenUpdate();
        }

        private void nAmount5_ValueChanged(object sender, EventArgs e)
        {
            // Both controls of this pair start at 1, so the slider never receives a 0 it would
            // refuse.
            sAmount5.Value = (int)nAmount5.Value;
            FinishTokenUpdate();
        }

        private void sAmount5_ValueChanged(object sender, EventArgs e)
        {
            nAmount5.Value = sAmount5.Value;
            FinishTokenUpdate();
        }

        /// <summary>
        /// The check box has no paired control, so its handler only refreshes the token.
        /// </summary>
        private void checkBoxAntia_CheckedChanged(object sender, EventArgs e)
        {
            FinishTokenUpdate();
        }

        /// <summary>
        /// The token is refreshed before Close so it holds the final control values.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            FinishTokenUpdate();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Each assignment passes through its box's handler, which updates the slider and the
            // token. The final FinishTokenUpdate still refreshes the token when every value was
            // already at its default and no event fired.
            nAmount1.Value = 10;
            nAmount2.Value = 2;
            nAmount3.Value = 2;
            nAmount4.Value = 0;
            nAmount5.Value = 2;
            checkBoxAntia.Checked = false;
            FinishTokenUpdate();
        }

        /// <summary>
        /// Each rstN button restores only its own pair, to the same value that Reset All uses.
        /// </summary>
        private void rst1_Click(object sender, EventArgs e)
        {
            nAmount1.Value = 10;
            FinishTokenUpdate();
        }

        private void rst2_Click(object sender, EventArgs e)
        {
            nAmount2.Value = 2;
            FinishTokenUpdate();
        }

        private void rst3_Click(object sender, EventArgs e)
        {
            nAmount3.Value = 2;
            FinishTokenUpdate();
        }

        private void rst4_Click(object sender, EventArgs e)
        {
            nAmount4.Value = 0;
            FinishTokenUpdate();
        }

        private void rst5_Click(object sender, EventArgs e)
        {
            nAmount5.Value = 2;
            FinishTokenUpdate();
        }
    }
}
