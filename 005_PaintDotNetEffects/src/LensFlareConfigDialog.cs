/*
 * Provides the settings dialog for a lens flare effect, with six whole-number settings. Each
 * setting is a row with a numeric box and a slider that mirror each other, plus its own Reset
 * button. The overrides below fill the effect token with defaults, load the controls from a token,
 * and copy the control values back into it. Every value change ends in a call to
 * FinishTokenUpdate. The defaults 10, 10, 255, 255, 20, 20 are repeated in the designer values and
 * in the reset handlers, so all of these must change together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Effects
{
	public class LensFlareConfigDialog
		: EffectConfigDialog
	{
		#region Dialog members

		public LensFlareConfigDialog()
		{
			InitializeComponent();
		}

		protected override void InitialInitToken()
		{
			// These six arguments are the same numbers, in the same order, that the reset handlers
			// use for amount1 through amount6.
			theEffectToken =
				 new LensFlareConfigToken(10, 10, 255, 255, 20, 20);
		}

		/// <summary>
		/// The (int) casts drop any fraction, but the numeric boxes keep the default of zero
		/// decimal places, so their values are already whole.
		/// </summary>
		protected override void InitTokenFromDialog()
		{
			((LensFlareConfigToken)EffectToken).amount1 = (int)nAmount1.Value;
			((LensFlareConfigToken)EffectToken).amount2 = (int)nAmount2.Value;
			((LensFlareConfigToken)EffectToken).amount3 = (int)nAmount3.Value;
            ((LensFlareConfigToken)EffectToken).amount4 = (int)nAmount4.Value;
            ((LensFlareConfigToken)EffectToken).amount5 = (int)nAmount5.Value;
            ((LensFlareConfigToken)EffectToken).amount6 = (int)nAmount6.Value;
		}

		protected override void InitDialogFromToken(EffectConfigToken effectToken)
		{
			// A token of any other type makes this cast throw InvalidCastException.
			LensFlareConfigToken token = (LensFlareConfigToken)effectToken;

			// Assigning a NumericUpDown value outside its range throws, so token values must fit
			// the ranges: amount1 from -255 to 255, amount2 and amount6 from 1 to 255, the rest
			// from 0 to 255. Each assignment also fires the box's ValueChanged handler, which
			// already moves the matching slider.
			nAmount1.Value = token.amount1;
			nAmount2.Value = token.amount2;
			nAmount3.Value = token.amount3;
            nAmount4.Value = token.amount4;
            nAmount5.Value = token.amount5;
            nAmount6.Value = token.amount6;

			// These assignments usually find the slider already in step and so raise no further
			// events.
			sAmount1.Value = token.amount1;
			sAmount2.Value = token.amount2;
			sAmount3.Value = token.amount3;
            sAmount4.Value = token.amount4;
            sAmount5.Value = token.amount5;
            sAmount6.Value = token.amount6;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so this branch only runs if something
			// else adds to it; the child controls are disposed by base.Dispose.
			if (disposing && (components != null))
			{
				components.Dispose();
				components = null;
			}
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Row N uses nAmountN, sAmountN and rstN, but the label numbers don't follow the rows:
		/// label4 sits on row 3 and label3 on row 4.
		/// </summary>
		private Button buttonCancel;
		private Button buttonOk;
		private Button buttonReset;
		private Button rst1;
		private Button rst2;
		private Button rst3;
		private Label label1;
		private Label label2;
		private NumericUpDown nAmount1;
		private NumericUpDown nAmount2;
		private NumericUpDown nAmount3;
		private TrackBar sAmount1;
		private TrackBar sAmount2;
		private Button rst4;
		private NumericUpDown nAmount4;
		private Label label3;
		private TrackBar sAmount4;
		private Label label4;
		private Button rst5;
		private NumericUpDown nAmount5;
		private Label label5;
		private TrackBar sAmount5;
        private Button rst6;
        private NumericUpDown nAmount6;
        private Label label6;
        private TrackBar sAmount6;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private TrackBar sAmount3;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonReset = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.nAmount1 = new System.Windows.Forms.NumericUpDown();
			this.nAmount2 = new System.Windows.Forms.NumericUpDown();
			this.nAmount3 = new System.Windows.Forms.NumericUpDown();
			this.rst1 = new System.Windows.Forms.Button();
			this.rst2 = new System.Windows.Forms.Button();
			this.rst3 = new System.Windows.Forms.Button();
			this.sAmount1 = new System.Windows.Forms.TrackBar();
			this.sAmount2 = new System.Windows.Forms.TrackBar();
			this.sAmount3 = new System.Windows.Forms.TrackBar();
			this.rst4 = new System.Windows.Forms.Button();
			this.nAmount4 = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.sAmount4 = new System.Windows.Forms.TrackBar();
			this.label4 = new System.Windows.Forms.Label();
			this.rst5 = new System.Windows.Forms.Button();
			this.nAmount5 = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.sAmount5 = new System.Windows.Forms.TrackBar();
            this.rst6 = new System.Windows.Forms.Button();
            this.nAmount6 = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.sAmount6 = new System.Windows.Forms.TrackBar();
			((System.ComponentModel.ISupportInitialize)(this.nAmount1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nAmount2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nAmount3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sAmount1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sAmount2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sAmount3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nAmount4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sAmount4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nAmount5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sAmount5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sAmount6)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(318, 310);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 27;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOk.Location = new System.Drawing.Point(237, 310);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 26;
			this.buttonOk.Text = "OK";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonReset
			// 
			this.buttonReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonReset.Location = new System.Drawing.Point(137, 310);
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Size = new System.Drawing.Size(75, 23);
			this.buttonReset.TabIndex = 25;
			this.buttonReset.Text = "Reset All";
			this.buttonReset.UseVisualStyleBackColor = true;
			this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(1, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 13);
			this.label1.TabIndex = 19;
			this.label1.Text = "Distance factor";
			// 
			// label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(1, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Radius factor";
            // 
			// nAmount1
			// 
            this.nAmount1.Location = new System.Drawing.Point(267, 12);
            this.nAmount1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nAmount1.Minimum = new decimal(new int[] {
            255,
            0,
            0,
            -2147483648});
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
            // nAmount2
            // 
            this.nAmount2.Location = new System.Drawing.Point(267, 62);
            this.nAmount2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nAmount2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nAmount2.Name = "nAmount2";
            this.nAmount2.Size = new System.Drawing.Size(68, 20);
            this.nAmount2.TabIndex = 5;
            this.nAmount2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nAmount2.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nAmount2.ValueChanged += new System.EventHandler(this.nAmount2_ValueChanged);
			// 
			// nAmount3
			// 
            this.nAmount3.Location = new System.Drawing.Point(267, 112);
            this.nAmount3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nAmount3.Name = "nAmount3";
            this.nAmount3.Size = new System.Drawing.Size(68, 20);
            this.nAmount3.TabIndex = 15;
            this.nAmount3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nAmount3.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nAmount3.ValueChanged += new System.EventHandler(this.nAmount3_ValueChanged);
			// 
			// rst1
			// 
            this.rst1.Location = new System.Drawing.Point(341, 12);
            this.rst1.Name = "rst1";
            this.rst1.Size = new System.Drawing.Size(45, 20);
            this.rst1.TabIndex = 3;
            this.rst1.Text = "Reset";
            this.rst1.UseVisualStyleBackColor = true;
            this.rst1.Click += new System.EventHandler(this.rst1_Click);
			// 
			// rst2
			// 
            this.rst2.Location = new System.Drawing.Point(341, 62);
            this.rst2.Name = "rst2";
            this.rst2.Size = new System.Drawing.Size(45, 20);
            this.rst2.TabIndex = 6;
            this.rst2.Text = "Reset";
            this.rst2.UseVisualStyleBackColor = true;
            this.rst2.Click += new System.EventHandler(this.rst2_Click);
			// 
			// rst3
			// 
            this.rst3.Location = new System.Drawing.Point(341, 112);
            this.rst3.Name = "rst3";
            this.rst3.Size = new System.Drawing.Size(45, 20);
            this.rst3.TabIndex = 16;
            this.rst3.Text = "Reset";
            this.rst3.UseVisualStyleBackColor = true;
            this.rst3.Click += new System.EventHandler(this.rst3_Click);
			// 
			// sAmount1
			// 
            this.sAmount1.LargeChange = 10;
            this.sAmount1.Location = new System.Drawing.Point(89, 10);
            this.sAmount1.Maximum = 255;
            this.sAmount1.Minimum = -255;
            this.sAmount1.Name = "sAmount1";
            this.sAmount1.Size = new System.Drawing.Size(168, 42);
            this.sAmount1.SmallChange = 2;
            this.sAmount1.TabIndex = 1;
            this.sAmount1.TickFrequency = 10;
            this.sAmount1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sAmount1.Value = 10;
            this.sAmount1.ValueChanged += new System.EventHandler(this.sAmount1_ValueChanged);
            this.sAmount1.Scroll += new System.EventHandler(this.sAmount1_ValueChanged);
			// 
			// sAmount2
			// 
            this.sAmount2.LargeChange = 10;
            this.sAmount2.Location = new System.Drawing.Point(89, 60);
            this.sAmount2.Maximum = 255;
            this.sAmount2.Minimum = 1;
            this.sAmount2.Name = "sAmount2";
            this.sAmount2.Size = new System.Drawing.Size(168, 42);
            this.sAmount2.SmallChange = 2;
            this.sAmount2.TabIndex = 4;
            this.sAmount2.TickFrequency = 100;
            this.sAmount2.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sAmount2.Value = 10;
            this.sAmount2.ValueChanged += new System.EventHandler(this.sAmount2_ValueChanged);
            this.sAmount2.Scroll += new System.EventHandler(this.sAmount2_ValueChanged);
			// 
			// sAmount3
			// 
			this.sAmount3.Location = new System.Drawing.Point(89, 110);
			this.sAmount3.Maximum = 255;
			this.sAmount3.Name = "sAmount3";
			this.sAmount3.Size = new System.Drawing.Size(168, 42);
			this.sAmount3.TabIndex = 14;
			this.sAmount3.TickFrequency = 1000;
			this.sAmount3.TickStyle = System.Windows.Forms.TickStyle.None;
			this.sAmount3.Value = 255;
			this.sAmount3.ValueChanged += new System.EventHandler(this.sAmount3_ValueChanged);
			this.sAmount3.Scroll += new System.EventHandler(this.sAmount3_ValueChanged);
			// 
			// rst4
			// 
			this.rst4.Location = new System.Drawing.Point(341, 162);
			this.rst4.Name = "rst4";
			this.rst4.Size = new System.Drawing.Size(45, 20);
			this.rst4.TabIndex = 12;
			this.rst4.Text = "Reset";
			this.rst4.UseVisualStyleBackColor = true;
			this.rst4.Click += new System.EventHandler(this.rst4_Click);
			// 
			// nAmount4
			// 
			this.nAmount4.Location = new System.Drawing.Point(267, 162);
			this.nAmount4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nAmount4.Name = "nAmount4";
			this.nAmount4.Size = new System.Drawing.Size(68, 20);
			this.nAmount4.TabIndex = 11;
			this.nAmount4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nAmount4.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nAmount4.ValueChanged += new System.EventHandler(this.nAmount4_ValueChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(1, 160);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(77, 13);
			this.label3.TabIndex = 63;
			this.label3.Text = "Flare FX radius";
			// 
			// sAmount4
			// 
			this.sAmount4.Location = new System.Drawing.Point(89, 160);
			this.sAmount4.Maximum = 255;
			this.sAmount4.Name = "sAmount4";
			this.sAmount4.Size = new System.Drawing.Size(168, 42);
			this.sAmount4.TabIndex = 10;
			this.sAmount4.TickFrequency = 100;
			this.sAmount4.TickStyle = System.Windows.Forms.TickStyle.None;
			this.sAmount4.Value = 255;
			this.sAmount4.ValueChanged += new System.EventHandler(this.sAmount4_ValueChanged);
			this.sAmount4.Scroll += new System.EventHandler(this.sAmount4_ValueChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(1, 110);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(76, 13);
			this.label4.TabIndex = 67;
			this.label4.Text = "Intensity factor";
			// 
			// rst5
			// 
			this.rst5.Location = new System.Drawing.Point(341, 212);
			this.rst5.Name = "rst5";
			this.rst5.Size = new System.Drawing.Size(45, 20);
			this.rst5.TabIndex = 70;
			this.rst5.Text = "Reset";
			this.rst5.UseVisualStyleBackColor = true;
			this.rst5.Click += new System.EventHandler(this.rst5_Click);
			// 
			// nAmount5
			// 
			this.nAmount5.Location = new System.Drawing.Point(267, 212);
			this.nAmount5.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nAmount5.Name = "nAmount5";
			this.nAmount5.Size = new System.Drawing.Size(68, 20);
			this.nAmount5.TabIndex = 69;
			this.nAmount5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nAmount5.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.nAmount5.ValueChanged += new System.EventHandler(this.nAmount5_ValueChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(1, 210);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 13);
			this.label5.TabIndex = 71;
			this.label5.Text = "Alpha adjustment";
			// 
            // sAmount5
            // 
            this.sAmount5.Location = new System.Drawing.Point(89, 210);
            this.sAmount5.Maximum = 255;
            this.sAmount5.Name = "sAmount5";
            this.sAmount5.Size = new System.Drawing.Size(168, 42);
            this.sAmount5.TabIndex = 68;
            this.sAmount5.TickFrequency = 100;
            this.sAmount5.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sAmount5.Value = 20;
            this.sAmount5.ValueChanged += new System.EventHandler(this.sAmount5_ValueChanged);
            this.sAmount5.Scroll += new System.EventHandler(this.sAmount5_ValueChanged);
            // 
            // rst6
            // 
            this.rst6.Location = new System.Drawing.Point(341, 262);
            this.rst6.Name = "rst6";
            this.rst6.Size = new System.Drawing.Size(45, 20);
            this.rst6.TabIndex = 74;
            this.rst6.Text = "Reset";
            this.rst6.UseVisualStyleBackColor = true;
            this.rst6.Click += new System.EventHandler(this.rst6_Click);
            // 
            // nAmount6
            // 
            this.nAmount6.Location = new System.Drawing.Point(267, 262);
            this.nAmount6.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nAmount6.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nAmount6.Name = "nAmount6";
            this.nAmount6.Size = new System.Drawing.Size(68, 20);
            this.nAmount6.TabIndex = 73;
            this.nAmount6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nAmount6.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nAmount6.ValueChanged += new System.EventHandler(this.nAmount6_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(1, 260);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(82, 13);
            this.label6.TabIndex = 75;
            this.label6.Text = "Inner circle step";
            // 
            // sAmount6
            // 
            this.sAmount6.Location = new System.Drawing.Point(89, 260);
            this.sAmount6.Maximum = 255;
            this.sAmount6.Minimum = 1;
            this.sAmount6.Name = "sAmount6";
            this.sAmount6.Size = new System.Drawing.Size(168, 42);
            this.sAmount6.TabIndex = 72;
            this.sAmount6.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sAmount6.Value = 20;
            this.sAmount6.ValueChanged += new System.EventHandler(this.sAmount6_ValueChanged);
            this.sAmount6.Scroll += new System.EventHandler(this.sAmount6_ValueChanged);
            // 
            // LensFlareConfigDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(402, 340);
            this.Controls.Add(this.rst6);
            this.Controls.Add(this.nAmount6);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.sAmount6);
            this.Controls.Add(this.rst5);
            this.Controls.Add(this.nAmount5);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.sAmount5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.rst4);
            this.Controls.Add(this.nAmount4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.sAmount4);
            this.Controls.Add(this.sAmount3);
            this.Controls.Add(this.rst3);
            this.Controls.Add(this.rst2);
            this.Controls.Add(this.rst1);
            this.Controls.Add(this.nAmount3);
            this.Controls.Add(this.nAmount2);
            this.Controls.Add(this.nAmount1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.sAmount1);
            this.Controls.Add(this.sAmount2);
            this.Name = "LensFlareConfigDialog";
            this.Text = "Lens Flares...";
            this.Controls.SetChildIndex(this.sAmount2, 0);
            this.Controls.SetChildIndex(this.sAmount1, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.buttonReset, 0);
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.nAmount1, 0);
            this.Controls.SetChildIndex(this.nAmount2, 0);
            this.Controls.SetChildIndex(this.nAmount3, 0);
            this.Controls.SetChildIndex(this.rst1, 0);
            this.Controls.SetChildIndex(this.rst2, 0);
            this.Controls.SetChildIndex(this.rst3, 0);
            this.Controls.SetChildIndex(this.sAmount3, 0);
            this.Controls.SetChildIndex(this.sAmount4, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.nAmount4, 0);
            this.Controls.SetChildIndex(this.rst4, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.sAmount5, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.nAmount5, 0);
            this.Controls.SetChildIndex(this.rst5, 0);
            this.Controls.SetChildIndex(this.sAmount6, 0);
            this.Controls.SetChildIndex(this.label6, 0);
            this.Controls.SetChildIndex(this.nAmount6, 0);
            this.Controls.SetChildIndex(this.rst6, 0);
			((System.ComponentModel.ISupportInitialize)(this.nAmount1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nAmount2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nAmount3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sAmount1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sAmount2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sAmount3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nAmount4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sAmount4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nAmount5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sAmount5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nAmount6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sAmount6)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		/// <summary>
		/// Copies the box value to the slider. That assignment fires sAmount1_ValueChanged, which
		/// writes the same value back; an unchanged value raises no event, so the echo stops after
		/// one round. As a result, FinishTokenUpdate runs twice per edit.
		/// </summary>
		private void nAmount1_ValueChanged(object sender, EventArgs e)
		{
			if (nAmount1.Value < nAmount1.Minimum)
			{
				nAmount1.Value = (int)nAmount1.Minimum;
			}
			if (nAmount1.Value > nAmount1.Maximum)
			{
				nAmount1.Value = (int)nAmount1.Maximum;
			}
			sAmount1.Value = (int)nAmount1.Value;

			FinishTokenUpdate();
		}

		/// <summary>
		/// The slider is wired to both ValueChanged and Scroll, so a drag can run this twice; the
		/// second pass finds both controls in step. The slider range (-255 to 255) must match
		/// nAmount1's, or the assignment below throws.
		/// </summary>
		private void sAmount1_ValueChanged(object sender, EventArgs e)
		{
			if (sAmount1.Value < sAmount1.Minimum)
			{
				sAmount1.Value = sAmount1.Minimum;
			}
			if (sAmount1.Value > sAmount1.Maximum)
			{
				sAmount1.Value = sAmount1.Maximum;
			}
			nAmount1.Value = sAmount1.Value;

			FinishTokenUpdate();
		}

		/// <summary>
		/// Works like row 1. For example, typing 40 moves the slider to 40; its handler writes 40
		/// back without a new event, then both handlers call FinishTokenUpdate.
		/// </summary>
		private void nAmount2_ValueChanged(object sender, EventArgs e)
		{
			if (nAmount2.Value < nAmount2.Minimum)
			{
				nAmount2.Value = (int)nAmount2.Minimum;
			}
			if (nAmount2.Value > nAmount2.Maximum)
			{
				nAmount2.Value = (int)nAmount2.Maximum;
			}
			sAmount2.Value = (int)nAmount2.Value;

			FinishTokenUpdate();
		}

		/// <summary>
		/// The slider minimum of 1 matches nAmount2, so zero can't be chosen here.
		/// </summary>
		private void sAmount2_ValueChanged(object sender, EventArgs e)
		{
			if (sAmount2.Value < sAmount2.Minimum)
			{
				sAmount2.Value = sAmount2.Minimum;
			}
			if (sAmount2.Value > sAmount2.Maximum)
			{
				sAmount2.Value = sAmount2.Maximum;
			}
			nAmount2.Value = sAmount2.Value;

			FinishTokenUpdate();
		}

		/// <summary>
		/// Works like row 1 with the range 0 to 255.
		/// </summary>
		private void nAmount3_ValueChanged(object sender, EventArgs e)
		{
			if (nAmount3.Value < nAmount3.Minimum)
			{
				nAmount3.Value = (int)nAmount3.Minimum;
			}
			if (nAmount3.Value > nAmount3.Maximum)
			{
				nAmount3.Value = (int)nAmount3.Maximum;
			}
			sAmount3.Value = (int)nAmount3.Value;

			FinishTokenUpdate();
		}

		private void sAmount3_ValueChanged(object sender, EventArgs e)
		{
			if (sAmount3.Value < sAmount3.Minimum)
			{
				sAmount3.Value = sAmount3.Minimum;
			}
			if (sAmount3.Value > sAmount3.Maximum)
			{
				sAmount3.Value = sAmount3.Maximum;
			}
			nAmount3.Value = sAmount3.Value;

			FinishTokenUpdate();
		}

		/// <summary>
		/// Works like row 1 with the range 0 to 255.
		/// </summary>
		private void nAmount4_ValueChanged(object sender, EventArgs e)
		{
			if (nAmount4.Value < nAmount4.Minimum)
			{
				nAmount4.Value = (int)nAmount4.Minimum;
			}
			if (nAmount4.Value > nAmount4.Maximum)
			{
				nAmount4.Value = (int)nAmount4.Maximum;
			}
			sAmount4.Value = (int)nAmount4.Value;

			FinishTokenUpdate();
		}

		private void sAmount4_ValueChanged(object sender, EventArgs e)
		{
			if (sAmount4.Value < sAmount4.Minimum)
			{
				sAmount4.Value = sAmount4.Minimum;
			}
			if (sAmount4.Value > sAmount4.Maximum)
			{
				sAmount4.Value = sAmount4.Maximum;
			}
			nAmount4.Value = sAmount4.Value;

			FinishTokenUpdate();
		}

		/// <summary>
		/// Works like row 1 with the range 0 to 255.
		/// </summary>
		private void nAmount5_ValueChanged(object sender, EventArgs e)
		{
			if (nAmount5.Value < nAmount5.Minimum)
			{
				nAmount5.Value = (int)nAmount5.Minimum;
			}
			if (nAmount5.Value > nAmount5.Maximum)
			{
				nAmount5.Value = (int)nAmount5.Maximum;
			}
			sAmount5.Value = (int)nAmount5.Value;

			FinishTokenUpdate();
		}

		private void sAmount5_ValueChanged(object sender, EventArgs e)
		{
			if (sAmount5.Value < sAmount5.Minimum)
			{
				sAmount5.Value = sAmount5.Minimum;
			}
			if (sAmount5.Value > sAmount5.Maximum)
			{
				sAmount5.Value = sAmount5.Maximum;
			}
			nAmount5.Value = sAmount5.Value;

			FinishTokenUpdate();
		}

        /// <summary>
        /// Works like row 1. The range 1 to 255 matches sAmount6.
        /// </summary>
        private void nAmount6_ValueChanged(object sender, EventArgs e)
        {
            if (nAmount6.Value < nAmount6.Minimum)
            {
                nAmount6.Value = (int)nAmount6.Minimum;
            }
            if (nAmount6.Value > nAmount6.Maximum)
            {
                nAmount6.Value = (int)nAmount6.Maximum;
            }
            sAmount6.Value = (int)nAmount6.Value;

            FinishTokenUpdate();
        }

        private void sAmount6_ValueChanged(object sender, EventArgs e)
        {
            if (sAmount6.Value < sAmount6.Minimum)
            {
                sAmount6.Value = sAmount6.Minimum;
            }
            if (sAmount6.Value > sAmount6.Maximum)
            {
                sAmount6.Value = sAmount6.Maximum;
            }
            nAmount6.Value = sAmount6.Value;

            FinishTokenUpdate();
        }

		/// <summary>
		/// The final FinishTokenUpdate runs before the result is set and the form closes.
		/// </summary>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			FinishTokenUpdate();
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// buttonCancel has DialogResult.Cancel set in the designer and is the form's CancelButton,
		/// so the dialog closes with Cancel.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Each box assignment already fires its handler, which moves the slider and calls
		/// FinishTokenUpdate. The slider assignments and direct token writes that follow also cover
		/// rows whose value was already at its default and so raised no event.
		/// </summary>
		private void buttonReset_Click(object sender, EventArgs e)
		{
			nAmount1.Value = 10;
			nAmount2.Value = 10;
			nAmount3.Value = 255;
            nAmount4.Value = 255;
            nAmount5.Value = 20;
            nAmount6.Value = 20;

			sAmount1.Value = 10;
			sAmount2.Value = 10;
			sAmount3.Value = 255;
            sAmount4.Value = 255;
            sAmount5.Value = 20;
            sAmount6.Value = 20;

			((LensFlareConfigToken)EffectToken).amount1 = (int)nAmount1.Value;
			((LensFlareConfigToken)EffectToken).amount2 = (int)nAmount2.Value;
			((LensFlareConfigToken)EffectToken).amount3 = (int)nAmount3.Value;
            ((LensFlareConfigToken)EffectToken).amount4 = (int)nAmount4.Value;
            ((LensFlareConfigToken)EffectToken).amount5 = (int)nAmount5.Value;
            ((LensFlareConfigToken)EffectToken).amount6 = (int)nAmount6.Value;

			FinishTokenUpdate();
		}

		/// <summary>
		/// If the value is already 10, no ValueChanged fires. The direct token write and the call
		/// below still run in that case.
		/// </summary>
		private void rst1_Click(object sender, EventArgs e)
		{
			nAmount1.Value = 10;
			sAmount1.Value = 10;
			((LensFlareConfigToken)EffectToken).amount1 = (int)nAmount1.Value;
			FinishTokenUpdate();
		}

		private void rst2_Click(object sender, EventArgs e)
		{
			nAmount2.Value = 10;
			sAmount2.Value = 10;
			((LensFlareConfigToken)EffectToken).amount2 = (int)nAmount2.Value;
			FinishTokenUpdate();
		}

		private void rst3_Click(object sender, EventArgs e)
		{
			// Resets row 3 to 255, the same default used by InitialInitToken.
			nAmount3.Value = 255;
			sAmount3.Value = 255;
			((LensFlareConfigToken)EffectToken).amount3 = (int)nAmount3.Value;
			FinishTokenUpdate();
		}

		private void rst4_Click(object sender, EventArgs e)
		{
			nAmount4.Value = 255;
			sAmount4.Value = 255;
			((LensFlareConfigToken)EffectToken).amount4 = (int)nAmount4.Value;
			FinishTokenUpdate();
		}

		private void rst5_Click(object sender, EventArgs e)
		{
			nAmount5.Value = 20;
			sAmount5.Value = 20;
			((LensFlareConfigToken)EffectToken).amount5 = (int)nAmount5.Value;
			FinishTokenUpdate();
		}

        /// <summary>
        /// Resets row 6 to 20, which lies inside its range of 1 to 255.
        /// </summary>
        private void rst6_Click(object sender, EventArgs e)
        {
            nAmount6.Value = 20;
            sAmount6.Value = 20;
            ((LensFlareConfigToken)EffectToken).amount6 = (int)nAmount6.Value;
            FinishTokenUpdate();
        }
	}
}
