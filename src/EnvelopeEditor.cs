using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Audio
{
	/// <summary>
	/// Control for editing a layer of a sample document.
	/// </summary>

	public class EnvelopeEditor : UserControl
	{
		// Internal types

		private enum EditTarget
		{
			// Nothing is recomputed.

			None,

			// The layer is rendered again.

			Structure,

			// The output curve is read again.

			Values,

			// The layer is rendered and the output curve is read again.

			All,
		}

		private enum PreviewKind
		{
			// No preview curve is shown.

			Off,

			// The amplitude envelope is shown.

			Primary,

			// The ramp is shown.

			Secondary,
		}

		// Private state

		private CurveData curveSource;
		private CaseMode mode;
		private SampleDocument patch;
		private Layer layer;
		private bool updating;
		private float[] output;
		private float[] envelopeCurve;
		private float[] rampCurve;
		private PreviewKind previewKind;

		// Components

		private System.ComponentModel.IContainer components;
		private GroupBox mainGroup;
		private Button refreshButton;
		private CheckBox showWaveformCheckBox;
		private CheckBox activeCheckBox;
		private ComboBox priorityComboBox;
		private Label sourceLabel;
		private ComboBox sourceComboBox;
		private NumericUpDown loopValueUpDown;
		private NumericUpDown loopTypeUpDown;
		private NumericUpDown cuePointUpDown;
		private Label sampleCountLabel;
		private Label sampleCountCaptionLabel;
		private Label loopValueLabel;
		private Label loopTypeLabel;
		private Label cuePointLabel;
		private CheckBox soloCheckBox;
		private GroupBox depthGroup;
		private Slider depthSlider;
		private Slider bitsSlider;
		private GroupBox qualityGroup;
		private ComboBox qualityComboBox;
		private Slider loopStartSlider;
		private Slider loopEndSlider;
		private CheckBox loopingCheckBox;
		private TrackBar orderTrackBar;
		private Label orderLabel;
		private Slider envelopeThirdSlider;
		private Slider envelopeFourthSlider;
		private Slider envelopeFirstSlider;
		private Slider envelopeSecondSlider;
		private GroupBox keyGroup;
		private Slider gainSlider;
		private Slider endSlider;
		private Slider startSlider;
		private Slider tuningSlider;
		private Slider rootKeySlider;
		private Slider lowKeySlider;
		private Slider highKeySlider;
		private WaveView waveView;

		/// <summary>
		/// Initializes a new instance of the <see cref="EnvelopeEditor"/> class.
		/// </summary>

		public EnvelopeEditor()
		{
			InitializeComponent();

			Update();
		}

		/// <summary>
		/// Gets or sets the mode of the control.
		/// </summary>

		public CaseMode Mode
		{
			get
			{
				return mode;
			}

			set
			{
				mode = value;
				
				SetMode();
			}
		}

		/// <summary>
		/// Gets or sets the document which the control displays.
		/// </summary>

		public SampleDocument Patch
		{
			get
			{
				return patch;
			}

			set
			{
				patch = value;
				
				Update();
			}
		}

		/// <summary>
		/// Gets or sets the source of the documents and layers shown by this control.
		/// </summary>

		public CurveData CurveSource
		{
			get
			{
				return curveSource;
			}

			set
			{
				curveSource = value;
			}
		}

		/// <summary>
		/// Reloads all controls from the displayed document.
		/// </summary>

		public void RefreshLayout()
		{
			Update();
		}

		/// <summary>
		/// Renders the layer again and reads its output without redrawing the plot.
		/// </summary>

		public void ApplyPatch()
		{
			SetGraphic(EditTarget.All, false);
		}

		/// <summary>
		/// Reads the layer's output again and redraws the plot.
		/// </summary>

		public void ApplyValues()
		{
			SetGraphic(EditTarget.Values, true);
		}

		/// <summary>
		/// Gets the contents of the plot.
		/// </summary>

		public float[] Output
		{
			get
			{
				return output;
			}
		}

		/// <summary>
		/// Occurs when a value of the layer changes.
		/// </summary>

		public event EventHandler Changed;

		/// <summary>
		/// Occurs when the structure of the document changes.
		/// </summary>

		public event EventHandler Edited;

		/// <summary>
		/// Occurs when a refresh is requested with the button.
		/// </summary>

		public event EventHandler Refreshed;

		private void SetMode()
		{
			if (mode == CaseMode.UpperCase)
			{
				mainGroup.Text = Resources.ChunkNames.Bu();
				refreshButton.Text = Resources.ChunkNames.BV();
				showWaveformCheckBox.Visible = true;
				qualityGroup.Text = Resources.ChunkNames.Bv();
				loopStartSlider.C(450);
				loopStartSlider.A(50);
				loopStartSlider.a(1000);
				depthGroup.Text = Resources.ChunkNames.BW();
				depthSlider.A(50);
				depthSlider.C(250);
				depthSlider.a(1000);
			}
			
			else
			{
				mainGroup.Text = Resources.ChunkNames.Bw();
				refreshButton.Text = Resources.ChunkNames.BX();
				showWaveformCheckBox.Visible = false;
				qualityGroup.Text = Resources.ChunkNames.Bx();
				loopStartSlider.C(450);
				loopStartSlider.A(10);
				loopStartSlider.a(1000);
				depthGroup.Text = Resources.ChunkNames.BY();
				depthSlider.a(10000);
				depthSlider.C(4000);
				depthSlider.A(1000);
			}

			Update();
		}

		private void Update()
		{
			updating = true;

			if (patch != null)
			{
				layer = (mode == CaseMode.UpperCase) ? patch.Secondary : patch.Primary;

				activeCheckBox.Checked = layer.IsActive;
				showWaveformCheckBox.Checked = patch.ShowWaveform;

				priorityComboBox.SelectedIndex = layer.Priority;

				sourceComboBox.Items.Clear();
				sourceComboBox.Items.Add(String.Empty);

				foreach (SampleDocument document in CurveSource.c())
				{
					if (document != patch)
						sourceComboBox.Items.Add(document.Name);
				}

				int selected = layer.Slot + 1;
				int own = CurveSource.c().IndexOf(patch);

				if (own != -1 && own <= layer.Slot)
					selected--;

				sourceComboBox.SelectedIndex = selected;

				cuePointUpDown.Value = layer.Loop.Mode;
				loopTypeUpDown.Value = layer.Loop.Start;
				loopValueUpDown.Value = layer.Loop.End;

				sampleCountLabel.Text = ((layer.Samples == null) ? null : layer.Samples.Length.ToString()) ?? Resources.ChunkNames.aN();

				soloCheckBox.Checked = layer.IsSolo;

				qualityComboBox.SelectedIndex = layer.Quality + 1;

				loopStartSlider.C(layer.LoopStart);
				loopEndSlider.C(layer.LoopEnd);

				depthSlider.C(layer.Depth);
				bitsSlider.C(layer.Bits);

				loopingCheckBox.Checked = layer.IsLooping;
				envelopeFirstSlider.C(layer.Envelope.Attack);
				envelopeSecondSlider.C(layer.Envelope.Decay);
				envelopeThirdSlider.C(layer.Envelope.Sustain);
				envelopeFourthSlider.C(layer.Envelope.Release);

				orderTrackBar.Value = layer.Order;

				highKeySlider.C(layer.HighKey);
				lowKeySlider.C(layer.LowKey);
				tuningSlider.C(layer.Tuning);
				rootKeySlider.C(layer.RootKey);

				endSlider.C(layer.End);
				startSlider.C(layer.Start);
				gainSlider.C((int)(layer.Gain * 100f));
			}

			else
			{
				layer = null;

				activeCheckBox.Checked = false;
				showWaveformCheckBox.Checked = false;
				priorityComboBox.SelectedIndex = -1;
				sourceComboBox.Items.Clear();
				sourceComboBox.Items.Add(String.Empty);
				sourceComboBox.SelectedIndex = -1;
				cuePointUpDown.Value = Decimal.Zero;
				loopTypeUpDown.Value = Decimal.Zero;
				loopValueUpDown.Value = Decimal.Zero;
				sampleCountLabel.Text = Resources.ChunkNames.aN();
				soloCheckBox.Checked = false;
				qualityComboBox.SelectedIndex = 4;
				loopStartSlider.C(450);
				loopEndSlider.C(0);
				depthSlider.C((mode == CaseMode.UpperCase) ? 250 : 4000);
				bitsSlider.C(0);
				loopingCheckBox.Checked = false;
				envelopeFirstSlider.C(0);
				envelopeSecondSlider.C(30);
				envelopeThirdSlider.C(127);
				envelopeFourthSlider.C(0);
				orderTrackBar.Value = 16;
				highKeySlider.C(100);
				lowKeySlider.C(0);
				tuningSlider.C(100);
				rootKeySlider.C(0);
				endSlider.C(10);
				startSlider.C(0);
				gainSlider.C(98);
			}

			UpdateButtons();

			SetGraphic(EditTarget.All, true);

			updating = false;
		}

		private void UpdateButtons()
		{
			bool canEdit = false;
			bool canChange = false;
			bool canShape = false;
			bool canLoop = false;
			bool canScale = false;
			bool canEnvelope = false;

			if (layer != null)
			{
				canChange = (canEdit = !CurveSource.B()) && (patch.ShowWaveform || mode == CaseMode.LowerCase);
				bool unlinked = layer.Slot == -1;
				canShape = (!layer.IsSolo && canChange) && unlinked;
				canLoop = canChange && unlinked;
				canScale = canShape && !(layer.Quality < 0);
				canEnvelope = canShape && layer.IsLooping;
			}

			refreshButton.Enabled = canEdit;
			activeCheckBox.Enabled = canChange;
			showWaveformCheckBox.Enabled = canEdit;
			priorityComboBox.Enabled = canChange;
			sourceComboBox.Enabled = canChange;
			cuePointUpDown.Enabled = canLoop;
			loopTypeUpDown.Enabled = canLoop;
			loopValueUpDown.Enabled = canLoop;
			soloCheckBox.Enabled = canLoop;
			qualityComboBox.Enabled = canShape;
			loopStartSlider.Enabled = canScale;
			loopEndSlider.Enabled = canScale;
			depthSlider.Enabled = canShape;
			bitsSlider.Enabled = canShape;
			loopingCheckBox.Enabled = canShape;
			envelopeFirstSlider.Enabled = canEnvelope;
			envelopeSecondSlider.Enabled = canEnvelope;
			envelopeThirdSlider.Enabled = canEnvelope;
			envelopeFourthSlider.Enabled = canEnvelope;
			orderTrackBar.Enabled = canShape;
			highKeySlider.Enabled = canChange;
			lowKeySlider.Enabled = canChange;
			tuningSlider.Enabled = canChange;
			rootKeySlider.Enabled = canChange;
			endSlider.Enabled = canChange;
			startSlider.Enabled = canChange;
			gainSlider.Enabled = canShape;
		}

		private void SetGraphic(EditTarget target, bool redraw)
		{
			if (patch == null || patch.TargetRate == 0 || !patch.ShowWaveform && mode == CaseMode.UpperCase)
			{
				waveView.c();
				waveView.C();

				if (output != null)
					Array.Clear(output, 0, output.Length);

				return;
			}

			int rate = SampleEncoder.A(patch.TargetRate);

			if (target == EditTarget.Structure || target == EditTarget.All)
			{
				Layer source = CurveSource.A(layer);

				layer.Render(rate, source);
			}

			if (target == EditTarget.Values || target == EditTarget.All)
			{
				layer.FillOutput(rate, ref output);

				if (patch.Layout == Direction.Backward)
					Array.Reverse(output);
			}

			gainSlider.a(layer.IsOverdriven && layer.IsClipping && !CurveSource.B());

			if (redraw)
			{
				waveView.A(output);

				if (layer.IsLooping)
				{
					int length = output.Length;
					int envelopeLength;
					CurveResult envelope = layer.CreateAmpEnvelope(rate, length, out envelopeLength);

					envelopeCurve = envelope.A(length, envelopeLength);
				}

				rampCurve = layer.BuildRamp(rate);

				if (previewKind == PreviewKind.Primary)
					waveView.a(envelopeCurve);
				
				else if (previewKind == PreviewKind.Secondary)
					waveView.a(rampCurve);
				
				else
					waveView.c();
			}
		}

		private void OnRefreshClick(object sender, EventArgs e)
		{
			if (layer == null)
				return;

			Refreshed?.Invoke(this, EventArgs.Empty);
		}

		private void OnComboBoxChanged(object sender, EventArgs e)
		{
			if (layer == null || updating)
				return;

			if (!(sender is ComboBox comboBox))
				return;

			if (comboBox == priorityComboBox)
			{
				layer.Priority = Convert.ToInt32(comboBox.SelectedItem);

				Edited?.Invoke(this, EventArgs.Empty);
			}

			else if (comboBox == sourceComboBox)
			{
				int slot = Math.Max(comboBox.SelectedIndex - 1, -1);
				int own = CurveSource.c().IndexOf(patch);

				if (own != -1 && own <= slot)
					++slot;

				if (patch.TargetRate == 0 && slot >= 0)
					patch.TargetRate = CurveSource.c()[slot].TargetRate;

				patch.EnsureBuffers();

				layer.Slot = slot;

				UpdateButtons();

				SetGraphic(EditTarget.All, true);

				Edited?.Invoke(this, EventArgs.Empty);
			}

			else if (comboBox == qualityComboBox)
			{
				layer.Quality = comboBox.SelectedIndex - 1;

				UpdateButtons();

				SetGraphic(EditTarget.All, true);
			}

			Changed?.Invoke(this, EventArgs.Empty);
		}

		private void OnCheckBoxChanged(object sender, EventArgs e)
		{
			if (layer == null || updating)
				return;

			if (!(sender is CheckBox checkBox))
				return;

			EditTarget target = EditTarget.None;

			if (checkBox == activeCheckBox)
				layer.IsActive = checkBox.Checked;
			
			else if (checkBox == showWaveformCheckBox)
			{
				patch.ShowWaveform = checkBox.Checked;

				Edited?.Invoke(this, EventArgs.Empty);

				target = EditTarget.All;
			}
			
			else if (checkBox == soloCheckBox)
			{
				layer.IsSolo = checkBox.Checked;

				Edited?.Invoke(this, EventArgs.Empty);

				target = EditTarget.All;
			}
			
			else if (checkBox == loopingCheckBox)
			{
				layer.IsLooping = checkBox.Checked;

				if (checkBox.Checked)
					OnPrimaryPreviewEnter(sender, e);
				
				else
					OnPreviewLeave(sender, e);

				target = EditTarget.All;
			}

			if (target != EditTarget.None)
			{
				UpdateButtons();

				SetGraphic(target, true);
			}

			Changed?.Invoke(this, EventArgs.Empty);
		}

		private void OnNumericChanged(object sender, EventArgs e)
		{
			if (layer == null || updating)
				return;

			if (!(sender is NumericUpDown upDown))
				return;

			if (upDown == cuePointUpDown)
				layer.Loop.Mode = (int)cuePointUpDown.Value;
			
			else if (upDown == loopTypeUpDown)
				layer.Loop.Start = (int)loopTypeUpDown.Value;
			
			else if (upDown == loopValueUpDown)
				layer.Loop.End = (int)loopValueUpDown.Value;

			Changed?.Invoke(this, EventArgs.Empty);
		}

		private void OnSliderChanged(object sender, EventArgs e)
		{
			if (layer == null || updating)
				return;

			if (!(sender is Slider slider))
				return;

			EditTarget target = EditTarget.None;

			if (slider == loopStartSlider)
			{
				layer.LoopStart = slider.F();

				target = EditTarget.All;
			}
			
			else if (slider == loopEndSlider)
			{
				layer.LoopEnd = slider.F();

				target = EditTarget.All;
			}
			
			else if (slider == depthSlider)
			{
				layer.Depth = slider.F();

				target = EditTarget.All;
			}
			
			else if (slider == bitsSlider)
			{
				layer.Bits = slider.F();

				target = EditTarget.All;
			}
			
			else if (slider == envelopeFirstSlider)
			{
				layer.Envelope.Attack = slider.F();

				target = EditTarget.All;
			}
			
			else if (slider == envelopeSecondSlider)
			{
				layer.Envelope.Decay = slider.F();

				target = EditTarget.All;
			}
			
			else if (slider == envelopeThirdSlider)
			{
				layer.Envelope.Sustain = slider.F();

				target = EditTarget.All;
			}
			
			else if (slider == envelopeFourthSlider)
			{
				layer.Envelope.Release = slider.F();

				target = EditTarget.All;
			}
			
			else if (slider == highKeySlider)
			{
				layer.HighKey = slider.F();

				lowKeySlider.C(Math.Min(127 - slider.F(), lowKeySlider.F()));

				target = EditTarget.Values;
			}
			
			else if (slider == lowKeySlider)
			{
				layer.LowKey = slider.F();

				highKeySlider.C(Math.Min(127 - slider.F(), highKeySlider.F()));

				target = EditTarget.Values;
			}
			
			else if (slider == tuningSlider)
			{
				layer.Tuning = slider.F();

				rootKeySlider.C(Math.Min(127 - slider.F(), rootKeySlider.F()));

				target = EditTarget.Values;
			}
			
			else if (slider == rootKeySlider)
			{
				layer.RootKey = slider.F();

				tuningSlider.C(Math.Min(127 - slider.F(), tuningSlider.F()));

				target = EditTarget.Values;
			}
			
			else if (slider == endSlider)
			{
				layer.End = slider.F();

				startSlider.C(Math.Min(127 - slider.F(), startSlider.F()));

				target = EditTarget.Values;
			}
			
			else if (slider == startSlider)
			{
				layer.Start = slider.F();

				endSlider.C(Math.Min(127 - slider.F(), endSlider.F()));

				target = EditTarget.Values;
			}

			else if (slider == gainSlider)
			{
				layer.Gain = slider.F() / 100f;

				target = EditTarget.All;
			}

			if (target != EditTarget.None)
				SetGraphic(target, true);

			Changed?.Invoke(this, EventArgs.Empty);
		}

		private void OnFormatMidiValue(object sender, Slider.SliderEventArgs e)
		{
			e.A(string.Format(Resources.ChunkNames.By(), MidiScaler.a(e.A() * 0.007874016f)));
		}

		private void OnFormatPercent(object sender, Slider.SliderEventArgs e)
		{
			e.A(string.Format(Resources.ChunkNames.BZ(), PercentFormatter.a(e.A())));
		}

		private void OnPrimaryPreviewEnter(object sender, EventArgs e)
		{
			if (layer.IsLooping)
			{
				if (previewKind != PreviewKind.Primary)
				{
					waveView.a(envelopeCurve);

					previewKind = PreviewKind.Primary;
				}

				waveView.A(true);
			}
		}

		private void OnSecondaryPreviewEnter(object sender, EventArgs e)
		{
			if (previewKind != PreviewKind.Secondary)
			{
				waveView.a(rampCurve);

				previewKind = PreviewKind.Secondary;
			}

			waveView.A(true);
		}

		private void OnPreviewLeave(object sender, EventArgs e)
		{
			waveView.A(false);
		}

		private void OnTrackBarScroll(object sender, EventArgs e)
		{
			if (layer == null || updating)
				return;

			if (!(sender is TrackBar trackBar))
				return;

			if (trackBar == orderTrackBar)
			{
				layer.Order = trackBar.Value;

				SetGraphic(EditTarget.All, true);
			}

			Changed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="UserControl"/> and optionally
		/// releases the managed resources.
		/// </summary>

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			mainGroup = new GroupBox();
			keyGroup = new GroupBox();

			loopingCheckBox = new CheckBox();
			orderTrackBar = new TrackBar();
			orderLabel = new Label();

			depthGroup = new GroupBox();
			qualityGroup = new GroupBox();
			qualityComboBox = new ComboBox();

			soloCheckBox = new CheckBox();

			loopValueUpDown = new NumericUpDown();
			loopTypeUpDown = new NumericUpDown();
			cuePointUpDown = new NumericUpDown();
			sampleCountLabel = new Label();
			sampleCountCaptionLabel = new Label();
			loopValueLabel = new Label();
			loopTypeLabel = new Label();
			cuePointLabel = new Label();

			sourceComboBox = new ComboBox();
			sourceLabel = new Label();
			priorityComboBox = new ComboBox();
			showWaveformCheckBox = new CheckBox();
			activeCheckBox = new CheckBox();
			refreshButton = new Button();
			waveView = new WaveView();
			gainSlider = new Slider();
			endSlider = new Slider();
			startSlider = new Slider();
			tuningSlider = new Slider();
			rootKeySlider = new Slider();
			lowKeySlider = new Slider();
			highKeySlider = new Slider();
			envelopeThirdSlider = new Slider();
			envelopeFourthSlider = new Slider();
			envelopeFirstSlider = new Slider();
			envelopeSecondSlider = new Slider();
			depthSlider = new Slider();
			bitsSlider = new Slider();
			loopStartSlider = new Slider();
			loopEndSlider = new Slider();

			mainGroup.SuspendLayout();
			keyGroup.SuspendLayout();

			((ISupportInitialize)orderTrackBar).BeginInit();

			depthGroup.SuspendLayout();
			qualityGroup.SuspendLayout();

			((ISupportInitialize)loopValueUpDown).BeginInit();
			((ISupportInitialize)loopTypeUpDown).BeginInit();
			((ISupportInitialize)cuePointUpDown).BeginInit();

			SuspendLayout();

			mainGroup.Controls.Add(waveView);
			mainGroup.Controls.Add(keyGroup);
			mainGroup.Controls.Add(loopingCheckBox);
			mainGroup.Controls.Add(envelopeThirdSlider);
			mainGroup.Controls.Add(envelopeFourthSlider);
			mainGroup.Controls.Add(envelopeFirstSlider);
			mainGroup.Controls.Add(envelopeSecondSlider);
			mainGroup.Controls.Add(orderTrackBar);
			mainGroup.Controls.Add(orderLabel);
			mainGroup.Controls.Add(depthGroup);
			mainGroup.Controls.Add(qualityGroup);
			mainGroup.Controls.Add(soloCheckBox);
			mainGroup.Controls.Add(loopValueUpDown);
			mainGroup.Controls.Add(loopTypeUpDown);
			mainGroup.Controls.Add(cuePointUpDown);
			mainGroup.Controls.Add(sampleCountLabel);
			mainGroup.Controls.Add(sampleCountCaptionLabel);
			mainGroup.Controls.Add(loopValueLabel);
			mainGroup.Controls.Add(loopTypeLabel);
			mainGroup.Controls.Add(cuePointLabel);
			mainGroup.Controls.Add(sourceComboBox);
			mainGroup.Controls.Add(sourceLabel);
			mainGroup.Controls.Add(priorityComboBox);
			mainGroup.Controls.Add(showWaveformCheckBox);
			mainGroup.Controls.Add(activeCheckBox);
			mainGroup.Controls.Add(refreshButton);
			mainGroup.Location = new Point(0, 0);
			mainGroup.Name = Resources.ChunkNames.Bz();
			mainGroup.Size = new Size(412, 643);
			mainGroup.TabIndex = 0;
			mainGroup.TabStop = false;
			mainGroup.Text = Resources.ChunkNames.Bu();

			keyGroup.Controls.Add(gainSlider);
			keyGroup.Controls.Add(endSlider);
			keyGroup.Controls.Add(startSlider);
			keyGroup.Controls.Add(tuningSlider);
			keyGroup.Controls.Add(rootKeySlider);
			keyGroup.Controls.Add(lowKeySlider);
			keyGroup.Controls.Add(highKeySlider);
			keyGroup.Location = new Point(6, 525);
			keyGroup.Name = Resources.ChunkNames.bA();
			keyGroup.Size = new Size(400, 112);
			keyGroup.TabIndex = 30;
			keyGroup.TabStop = false;
			keyGroup.Text = Resources.ChunkNames.ba();

			loopingCheckBox.AutoSize = true;
			loopingCheckBox.Location = new Point(12, 407);
			loopingCheckBox.Name = Resources.ChunkNames.bB();
			loopingCheckBox.Size = new Size(90, 17);
			loopingCheckBox.TabIndex = 23;
			loopingCheckBox.Text = Resources.ChunkNames.bb();
			loopingCheckBox.CheckedChanged += OnCheckBoxChanged;
			loopingCheckBox.MouseEnter += OnPrimaryPreviewEnter;
			loopingCheckBox.MouseLeave += OnPreviewLeave;

			orderTrackBar.Location = new Point(252, 424);
			orderTrackBar.Maximum = 16;
			orderTrackBar.Minimum = 1;
			orderTrackBar.Name = Resources.ChunkNames.bC();
			orderTrackBar.Orientation = Orientation.Vertical;
			orderTrackBar.Size = new Size(45, 93);
			orderTrackBar.TabIndex = 29;
			orderTrackBar.Value = 16;
			orderTrackBar.Scroll += OnTrackBarScroll;

			orderLabel.AutoSize = true;
			orderLabel.Location = new Point(242, 408);
			orderLabel.Name = Resources.ChunkNames.bc();
			orderLabel.Size = new Size(55, 13);
			orderLabel.TabIndex = 28;
			orderLabel.Text = Resources.ChunkNames.bD();

			depthGroup.Controls.Add(depthSlider);
			depthGroup.Controls.Add(bitsSlider);
			depthGroup.Location = new Point(223, 289);
			depthGroup.Name = Resources.ChunkNames.bd();
			depthGroup.Size = new Size(118, 112);
			depthGroup.TabIndex = 20;
			depthGroup.TabStop = false;
			depthGroup.Text = Resources.ChunkNames.BW();

			qualityGroup.Controls.Add(qualityComboBox);
			qualityGroup.Controls.Add(loopStartSlider);
			qualityGroup.Controls.Add(loopEndSlider);
			qualityGroup.Location = new Point(6, 289);
			qualityGroup.Name = Resources.ChunkNames.bE();
			qualityGroup.Size = new Size(211, 112);
			qualityGroup.TabIndex = 16;
			qualityGroup.TabStop = false;
			qualityGroup.Text = Resources.ChunkNames.Bv();

			qualityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			qualityComboBox.Items.AddRange(new object[]{Resources.ChunkNames.be(), Resources.ChunkNames.bF(), Resources.ChunkNames.bf(), Resources.ChunkNames.bG(), Resources.ChunkNames.bg(), Resources.ChunkNames.bH(), Resources.ChunkNames.bh(), Resources.ChunkNames.bI(), Resources.ChunkNames.bi()});
			qualityComboBox.Location = new Point(6, 28);
			qualityComboBox.Name = Resources.ChunkNames.bJ();
			qualityComboBox.Size = new Size(76, 21);
			qualityComboBox.TabIndex = 17;
			qualityComboBox.SelectedIndexChanged += OnComboBoxChanged;

			soloCheckBox.AutoSize = true;
			soloCheckBox.Location = new Point(6, 268);
			soloCheckBox.Name = Resources.ChunkNames.bj();
			soloCheckBox.Size = new Size(151, 17);
			soloCheckBox.TabIndex = 15;
			soloCheckBox.Text = Resources.ChunkNames.bK();
			soloCheckBox.UseVisualStyleBackColor = true;
			soloCheckBox.CheckedChanged += OnCheckBoxChanged;

			loopValueUpDown.Location = new Point(240, 243);
			loopValueUpDown.Maximum = new Decimal(new int[] {524288, 0, 0, 0});
			loopValueUpDown.Name = Resources.ChunkNames.bk();
			loopValueUpDown.Size = new Size(60, 20);
			loopValueUpDown.TabIndex = 12;
			loopValueUpDown.Visible = false;
			loopValueUpDown.ValueChanged += OnNumericChanged;

			loopTypeUpDown.Location = new Point(145, 243);
			loopTypeUpDown.Maximum = new Decimal(new int[] {524288, 0, 0, 0});
			loopTypeUpDown.Name = Resources.ChunkNames.bL();
			loopTypeUpDown.Size = new Size(60, 20);
			loopTypeUpDown.TabIndex = 10;
			loopTypeUpDown.Visible = false;
			loopTypeUpDown.ValueChanged += OnNumericChanged;

			cuePointUpDown.Location = new Point(45, 243);
			cuePointUpDown.Maximum = new Decimal(new int[] {524288, 0, 0, 0});
			cuePointUpDown.Name = Resources.ChunkNames.bl();
			cuePointUpDown.Size = new Size(60, 20);
			cuePointUpDown.TabIndex = 8;
			cuePointUpDown.Visible = false;
			cuePointUpDown.ValueChanged += OnNumericChanged;

			sampleCountLabel.AutoSize = true;
			sampleCountLabel.Location = new Point(358, 245);
			sampleCountLabel.Name = Resources.ChunkNames.bM();
			sampleCountLabel.Size = new Size(13, 13);
			sampleCountLabel.TabIndex = 14;
			sampleCountLabel.Text = Resources.ChunkNames.aN();

			sampleCountCaptionLabel.AutoSize = true;
			sampleCountCaptionLabel.Location = new Point(312, 245);
			sampleCountCaptionLabel.Name = Resources.ChunkNames.bm();
			sampleCountCaptionLabel.Size = new Size(40, 13);
			sampleCountCaptionLabel.TabIndex = 13;
			sampleCountCaptionLabel.Text = Resources.ChunkNames.bN();

			loopValueLabel.AutoSize = true;
			loopValueLabel.Location = new Point(211, 245);
			loopValueLabel.Name = Resources.ChunkNames.bn();
			loopValueLabel.Size = new Size(26, 13);
			loopValueLabel.TabIndex = 11;
			loopValueLabel.Text = Resources.ChunkNames.bO();
			loopValueLabel.Visible = false;

			loopTypeLabel.AutoSize = true;
			loopTypeLabel.Location = new Point(111, 245);
			loopTypeLabel.Name = Resources.ChunkNames.bo();
			loopTypeLabel.Size = new Size(31, 13);
			loopTypeLabel.TabIndex = 9;
			loopTypeLabel.Text = Resources.ChunkNames.bP();
			loopTypeLabel.Visible = false;

			cuePointLabel.AutoSize = true;
			cuePointLabel.Location = new Point(13, 245);
			cuePointLabel.Name = Resources.ChunkNames.bp();
			cuePointLabel.Size = new Size(29, 13);
			cuePointLabel.TabIndex = 7;
			cuePointLabel.Text = Resources.ChunkNames.bQ();
			cuePointLabel.Visible = false;

			sourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			sourceComboBox.Items.AddRange(new object[]{Resources.ChunkNames.Bt()});
			sourceComboBox.Location = new Point(257, 45);
			sourceComboBox.MaxDropDownItems = 27;
			sourceComboBox.Name = Resources.ChunkNames.bq();
			sourceComboBox.Size = new Size(149, 21);
			sourceComboBox.TabIndex = 5;
			sourceComboBox.SelectedIndexChanged += OnComboBoxChanged;

			sourceLabel.AutoSize = true;
			sourceLabel.Location = new Point(256, 21);
			sourceLabel.Name = Resources.ChunkNames.bR();
			sourceLabel.Size = new Size(81, 13);
			sourceLabel.TabIndex = 3;
			sourceLabel.Text = Resources.ChunkNames.br();

			priorityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			priorityComboBox.Items.AddRange(new object[]{Resources.ChunkNames.aN(), Resources.ChunkNames.an(), Resources.ChunkNames.aO(), Resources.ChunkNames.ao()});
			priorityComboBox.Location = new Point(340, 18);
			priorityComboBox.Name = Resources.ChunkNames.bS();
			priorityComboBox.Size = new Size(66, 21);
			priorityComboBox.TabIndex = 4;
			priorityComboBox.SelectedIndexChanged += OnComboBoxChanged;

			showWaveformCheckBox.AutoSize = true;
			showWaveformCheckBox.Location = new Point(129, 43);
			showWaveformCheckBox.Name = Resources.ChunkNames.bs();
			showWaveformCheckBox.Size = new Size(106, 17);
			showWaveformCheckBox.TabIndex = 2;
			showWaveformCheckBox.Text = Resources.ChunkNames.bT();
			showWaveformCheckBox.UseVisualStyleBackColor = true;
			showWaveformCheckBox.CheckedChanged += OnCheckBoxChanged;

			activeCheckBox.AutoSize = true;
			activeCheckBox.Location = new Point(129, 20);
			activeCheckBox.Name = Resources.ChunkNames.bt();
			activeCheckBox.Size = new Size(122, 17);
			activeCheckBox.TabIndex = 1;
			activeCheckBox.Text = Resources.ChunkNames.bU();
			activeCheckBox.UseVisualStyleBackColor = true;
			activeCheckBox.CheckedChanged += OnCheckBoxChanged;

			refreshButton.Location = new Point(6, 19);
			refreshButton.Name = Resources.ChunkNames.bu();
			refreshButton.Size = new Size(116, 32);
			refreshButton.TabIndex = 0;
			refreshButton.Text = Resources.ChunkNames.BV();
			refreshButton.UseVisualStyleBackColor = true;
			refreshButton.Click += OnRefreshClick;

			waveView.B(Color.DimGray);
			waveView.a(Color.FromArgb(160, 70, 130, 180));
			waveView.Location = new Point(6, 73);
			waveView.Name = Resources.ChunkNames.bV();
			waveView.A(false);
			waveView.Size = new Size(400, 169);
			waveView.TabIndex = 31;
			waveView.A(Color.FromArgb(180, 25, 130));

			gainSlider.A(Resources.ChunkNames.BN());
			gainSlider.ImeMode = ImeMode.On;
			gainSlider.B(10);
			gainSlider.Location = new Point(342, 16);
			gainSlider.a(100);
			gainSlider.A(0);
			gainSlider.Name = Resources.ChunkNames.bv();
			gainSlider.b(false);
			gainSlider.a(false);
			gainSlider.B(false);
			gainSlider.Size = new Size(50, 90);
			gainSlider.b(1);
			gainSlider.TabIndex = 37;
			gainSlider.a(Resources.ChunkNames.bW());
			gainSlider.C(98);
			gainSlider.A(new EventHandler(OnSliderChanged));

			endSlider.A(Resources.ChunkNames.bw());
			endSlider.ImeMode = ImeMode.On;
			endSlider.B(10);
			endSlider.Location = new Point(230, 16);
			endSlider.a(127);
			endSlider.A(0);
			endSlider.Name = Resources.ChunkNames.bX();
			endSlider.b(false);
			endSlider.a(false);
			endSlider.B(false);
			endSlider.Size = new Size(50, 90);
			endSlider.b(1);
			endSlider.TabIndex = 35;
			endSlider.a(null);
			endSlider.C(10);
			endSlider.A(new EventHandler(OnSliderChanged));
			endSlider.A(new Slider.SliderValueHandler(OnFormatPercent));
			endSlider.MouseEnter += OnSecondaryPreviewEnter;
			endSlider.MouseLeave += OnPreviewLeave;

			startSlider.A(Resources.ChunkNames.bx());
			startSlider.ImeMode = ImeMode.On;
			startSlider.B(10);
			startSlider.Location = new Point(286, 16);
			startSlider.a(127);
			startSlider.A(0);
			startSlider.Name = Resources.ChunkNames.bY();
			startSlider.b(false);
			startSlider.a(false);
			startSlider.B(false);
			startSlider.Size = new Size(50, 90);
			startSlider.b(1);
			startSlider.TabIndex = 36;
			startSlider.a(null);
			startSlider.C(0);
			startSlider.A(new EventHandler(OnSliderChanged));
			startSlider.A(new Slider.SliderValueHandler(OnFormatPercent));
			startSlider.MouseEnter += OnSecondaryPreviewEnter;
			startSlider.MouseLeave += OnPreviewLeave;

			tuningSlider.A(Resources.ChunkNames.by());
			tuningSlider.ImeMode = ImeMode.On;
			tuningSlider.B(10);
			tuningSlider.Location = new Point(118, 16);
			tuningSlider.a(127);
			tuningSlider.A(3);
			tuningSlider.Name = Resources.ChunkNames.bZ();
			tuningSlider.b(false);
			tuningSlider.a(false);
			tuningSlider.B(false);
			tuningSlider.Size = new Size(50, 90);
			tuningSlider.b(1);
			tuningSlider.TabIndex = 33;
			tuningSlider.a(null);
			tuningSlider.C(100);
			tuningSlider.A(new EventHandler(OnSliderChanged));
			tuningSlider.A(new Slider.SliderValueHandler(OnFormatMidiValue));
			tuningSlider.MouseEnter += OnSecondaryPreviewEnter;
			tuningSlider.MouseLeave += OnPreviewLeave;

			rootKeySlider.A(Resources.ChunkNames.bz());
			rootKeySlider.ImeMode = ImeMode.On;
			rootKeySlider.B(10);
			rootKeySlider.Location = new Point(174, 16);
			rootKeySlider.a(127);
			rootKeySlider.A(0);
			rootKeySlider.Name = Resources.ChunkNames.CA();
			rootKeySlider.b(false);
			rootKeySlider.a(false);
			rootKeySlider.B(false);
			rootKeySlider.Size = new Size(50, 90);
			rootKeySlider.b(1);
			rootKeySlider.TabIndex = 34;
			rootKeySlider.a(null);
			rootKeySlider.C(0);
			rootKeySlider.A(new EventHandler(OnSliderChanged));
			rootKeySlider.A(new Slider.SliderValueHandler(OnFormatMidiValue));
			rootKeySlider.MouseEnter += OnSecondaryPreviewEnter;
			rootKeySlider.MouseLeave += OnPreviewLeave;

			lowKeySlider.A(Resources.ChunkNames.Ca());
			lowKeySlider.ImeMode = ImeMode.On;
			lowKeySlider.B(10);
			lowKeySlider.Location = new Point(62, 16);
			lowKeySlider.a(124);
			lowKeySlider.A(0);
			lowKeySlider.Name = Resources.ChunkNames.CB();
			lowKeySlider.b(false);
			lowKeySlider.a(false);
			lowKeySlider.B(false);
			lowKeySlider.Size = new Size(50, 90);
			lowKeySlider.b(1);
			lowKeySlider.TabIndex = 32;
			lowKeySlider.a(null);
			lowKeySlider.C(0);
			lowKeySlider.A(new EventHandler(OnSliderChanged));
			lowKeySlider.A(new Slider.SliderValueHandler(OnFormatMidiValue));
			lowKeySlider.MouseEnter += OnSecondaryPreviewEnter;
			lowKeySlider.MouseLeave += OnPreviewLeave;

			highKeySlider.A(Resources.ChunkNames.Cb());
			highKeySlider.ImeMode = ImeMode.On;
			highKeySlider.B(10);
			highKeySlider.Location = new Point(6, 16);
			highKeySlider.a(127);
			highKeySlider.A(3);
			highKeySlider.Name = Resources.ChunkNames.CC();
			highKeySlider.b(false);
			highKeySlider.a(false);
			highKeySlider.B(false);
			highKeySlider.Size = new Size(50, 90);
			highKeySlider.b(1);
			highKeySlider.TabIndex = 31;
			highKeySlider.a(null);
			highKeySlider.C(100);
			highKeySlider.A(new EventHandler(OnSliderChanged));
			highKeySlider.A(new Slider.SliderValueHandler(OnFormatMidiValue));
			highKeySlider.MouseEnter += OnSecondaryPreviewEnter;
			highKeySlider.MouseLeave += OnPreviewLeave;

			envelopeThirdSlider.A(Resources.ChunkNames.by());
			envelopeThirdSlider.ImeMode = ImeMode.On;
			envelopeThirdSlider.B(10);
			envelopeThirdSlider.Location = new Point(124, 423);
			envelopeThirdSlider.a(127);
			envelopeThirdSlider.A(1);
			envelopeThirdSlider.Name = Resources.ChunkNames.Cc();
			envelopeThirdSlider.b(false);
			envelopeThirdSlider.a(false);
			envelopeThirdSlider.B(false);
			envelopeThirdSlider.Size = new Size(50, 90);
			envelopeThirdSlider.b(1);
			envelopeThirdSlider.TabIndex = 26;
			envelopeThirdSlider.a(null);
			envelopeThirdSlider.C(127);
			envelopeThirdSlider.A(new EventHandler(OnSliderChanged));
			envelopeThirdSlider.MouseEnter += OnPrimaryPreviewEnter;
			envelopeThirdSlider.MouseLeave += OnPreviewLeave;

			envelopeFourthSlider.A(Resources.ChunkNames.CD());
			envelopeFourthSlider.ImeMode = ImeMode.On;
			envelopeFourthSlider.B(10);
			envelopeFourthSlider.Location = new Point(180, 423);
			envelopeFourthSlider.a(127);
			envelopeFourthSlider.A(0);
			envelopeFourthSlider.Name = Resources.ChunkNames.Cd();
			envelopeFourthSlider.b(false);
			envelopeFourthSlider.a(false);
			envelopeFourthSlider.B(false);
			envelopeFourthSlider.Size = new Size(50, 90);
			envelopeFourthSlider.b(1);
			envelopeFourthSlider.TabIndex = 27;
			envelopeFourthSlider.a(null);
			envelopeFourthSlider.C(0);
			envelopeFourthSlider.A(new EventHandler(OnSliderChanged));
			envelopeFourthSlider.MouseEnter += OnPrimaryPreviewEnter;
			envelopeFourthSlider.MouseLeave += OnPreviewLeave;

			envelopeFirstSlider.A(Resources.ChunkNames.Cb());
			envelopeFirstSlider.ImeMode = ImeMode.On;
			envelopeFirstSlider.B(10);
			envelopeFirstSlider.Location = new Point(12, 423);
			envelopeFirstSlider.a(127);
			envelopeFirstSlider.A(0);
			envelopeFirstSlider.Name = Resources.ChunkNames.CE();
			envelopeFirstSlider.b(false);
			envelopeFirstSlider.a(false);
			envelopeFirstSlider.B(false);
			envelopeFirstSlider.Size = new Size(50, 90);
			envelopeFirstSlider.b(1);
			envelopeFirstSlider.TabIndex = 24;
			envelopeFirstSlider.a(null);
			envelopeFirstSlider.C(0);
			envelopeFirstSlider.A(new EventHandler(OnSliderChanged));
			envelopeFirstSlider.MouseEnter += OnPrimaryPreviewEnter;
			envelopeFirstSlider.MouseLeave += OnPreviewLeave;

			envelopeSecondSlider.A(Resources.ChunkNames.bw());
			envelopeSecondSlider.ImeMode = ImeMode.On;
			envelopeSecondSlider.B(10);
			envelopeSecondSlider.Location = new Point(68, 423);
			envelopeSecondSlider.a(127);
			envelopeSecondSlider.A(1);
			envelopeSecondSlider.Name = Resources.ChunkNames.Ce();
			envelopeSecondSlider.b(false);
			envelopeSecondSlider.a(false);
			envelopeSecondSlider.B(false);
			envelopeSecondSlider.Size = new Size(50, 90);
			envelopeSecondSlider.b(1);
			envelopeSecondSlider.TabIndex = 25;
			envelopeSecondSlider.a(null);
			envelopeSecondSlider.C(30);
			envelopeSecondSlider.A(new EventHandler(OnSliderChanged));
			envelopeSecondSlider.MouseEnter += OnPrimaryPreviewEnter;
			envelopeSecondSlider.MouseLeave += OnPreviewLeave;

			depthSlider.Cursor = Cursors.Default;
			depthSlider.A(Resources.ChunkNames.CF());
			depthSlider.ImeMode = ImeMode.On;
			depthSlider.B(50);
			depthSlider.Location = new Point(6, 16);
			depthSlider.a(1000);
			depthSlider.A(50);
			depthSlider.Name = Resources.ChunkNames.Cf();
			depthSlider.b(false);
			depthSlider.a(false);
			depthSlider.B(false);
			depthSlider.Size = new Size(50, 90);
			depthSlider.b(1);
			depthSlider.TabIndex = 21;
			depthSlider.a(Resources.ChunkNames.CG());
			depthSlider.C(250);
			depthSlider.A(new EventHandler(OnSliderChanged));

			bitsSlider.A(Resources.ChunkNames.Cg());
			bitsSlider.ImeMode = ImeMode.On;
			bitsSlider.B(5);
			bitsSlider.Location = new Point(62, 16);
			bitsSlider.a(30);
			bitsSlider.A(0);
			bitsSlider.Name = Resources.ChunkNames.CH();
			bitsSlider.b(false);
			bitsSlider.a(false);
			bitsSlider.B(false);
			bitsSlider.Size = new Size(50, 90);
			bitsSlider.b(1);
			bitsSlider.TabIndex = 22;
			bitsSlider.a(null);
			bitsSlider.C(0);
			bitsSlider.A(new EventHandler(OnSliderChanged));

			loopStartSlider.A(Resources.ChunkNames.CF());
			loopStartSlider.ImeMode = ImeMode.On;
			loopStartSlider.B(50);
			loopStartSlider.Location = new Point(99, 15);
			loopStartSlider.a(1000);
			loopStartSlider.A(50);
			loopStartSlider.Name = Resources.ChunkNames.Ch();
			loopStartSlider.b(false);
			loopStartSlider.a(false);
			loopStartSlider.B(false);
			loopStartSlider.Size = new Size(50, 90);
			loopStartSlider.b(1);
			loopStartSlider.TabIndex = 18;
			loopStartSlider.a(Resources.ChunkNames.CG());
			loopStartSlider.C(450);
			loopStartSlider.A(new EventHandler(OnSliderChanged));

			loopEndSlider.A(Resources.ChunkNames.CI());
			loopEndSlider.ImeMode = ImeMode.On;
			loopEndSlider.B(3);
			loopEndSlider.Location = new Point(155, 15);
			loopEndSlider.a(14);
			loopEndSlider.A(0);
			loopEndSlider.Name = Resources.ChunkNames.Ci();
			loopEndSlider.b(false);
			loopEndSlider.a(false);
			loopEndSlider.B(false);
			loopEndSlider.Size = new Size(50, 90);
			loopEndSlider.b(1);
			loopEndSlider.TabIndex = 19;
			loopEndSlider.a(null);
			loopEndSlider.C(0);
			loopEndSlider.A(new EventHandler(OnSliderChanged));

			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(mainGroup);
			Name = Resources.ChunkNames.CJ();
			Size = new Size(412, 643);

			mainGroup.ResumeLayout(false);
			mainGroup.PerformLayout();
			keyGroup.ResumeLayout(false);

			((ISupportInitialize)orderTrackBar).EndInit();

			depthGroup.ResumeLayout(false);
			qualityGroup.ResumeLayout(false);

			((ISupportInitialize)loopValueUpDown).EndInit();
			((ISupportInitialize)loopTypeUpDown).EndInit();
			((ISupportInitialize)cuePointUpDown).EndInit();

			ResumeLayout(false);
		}
	}
}
