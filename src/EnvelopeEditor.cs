/*
 * Edits one layer of a sample document through check boxes, combo boxes, up-downs, sliders and a
 * track bar, and plots the layer's rendered output. Update copies the layer into the controls
 * while the updating flag is set, so the change handlers ignore those loads. UpdateButtons then
 * enables controls from the link, solo, quality and looping state. Each handler writes one value
 * into the layer, calls SetGraphic to re-render the layer, re-read its output, or both, and raises
 * Changed, plus Edited for changes to the document's structure. CurveSource must be set before a
 * non-null Patch, because loading and rendering query it.
 */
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

		/// <summary>
		/// Records which preview curve SetGraphic passes to the wave view; it is kept after the
		/// mouse leaves, so later redraws keep that curve current while it is hidden.
		/// </summary>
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
		/// <summary>
		/// Chooses the edited layer: UpperCase edits patch.Secondary and any other mode edits
		/// patch.Primary; SetMode also uses it to pick slider ranges and captions.
		/// </summary>
		private CaseMode mode;
		private SampleDocument patch;
		/// <summary>
		/// Assigned only in Update; it is null exactly when patch was null at the last Update, and
		/// every handler returns early while it is null.
		/// </summary>
		private Layer layer;
		/// <summary>
		/// True for the whole of Update, so change events raised while control values load are
		/// ignored instead of being written back into the layer.
		/// </summary>
		private bool updating;
		/// <summary>
		/// Passed by ref to FillOutput, which may replace it; when the view is cleared it is zeroed
		/// in place rather than dropped, so Output keeps its length.
		/// </summary>
		private float[] output;
		/// <summary>
		/// Rebuilt only while the layer loops, so after looping is turned off it keeps the last
		/// curve.
		/// </summary>
		private float[] envelopeCurve;
		private float[] rampCurve;
		private PreviewKind previewKind;

		// Components

		private IContainer components;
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
			// Must run before Update, which reads and writes these controls.
			InitializeComponent();

			// With no document this loads the default values and disables every input.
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
				
				// Changing the mode changes which layer is edited, so SetMode relabels the
				// controls, resets the ranges and reloads everything.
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
				
				// With a non-null document the reload calls CurveSource.GetPatches, so CurveSource
				// must already be set.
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
				// Nothing reloads here; call RefreshLayout afterwards so the source list and link
				// selection are rebuilt.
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
			// Redraw is false, so Output gets the new data while the wave view keeps its previous
			// plot and curves.
			SetGraphic(EditTarget.All, false);
		}

		/// <summary>
		/// Reads the layer's output again and redraws the plot.
		/// </summary>

		public void ApplyValues()
		{
			// Skips Render and only re-reads the output, the same target the key-group sliders
			// use.
			SetGraphic(EditTarget.Values, true);
		}

		/// <summary>
		/// Gets the contents of the plot.
		/// </summary>

		public float[] Output
		{
			get
			{
				// Returns the field itself; it stays null until FillOutput first runs, and holds
				// reversed data when the layout is Backward.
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

		/// <summary>
		/// Sets captions and slider ranges for the mode and hides the waveform check box outside
		/// UpperCase; the closing Update then overwrites the slider values from the layer when a
		/// document is loaded.
		/// </summary>
		private void SetMode()
		{
			if (mode == CaseMode.UpperCase)
			{
				mainGroup.Text = Resources.ChunkNames.LowLayerGroupText();
				refreshButton.Text = Resources.ChunkNames.LoadLowButtonText();
				showWaveformCheckBox.Visible = true;
				qualityGroup.Text = Resources.ChunkNames.LowPassGroupText();
				loopStartSlider.SetValue(450);
				loopStartSlider.SetMinimum(50);
				loopStartSlider.SetMaximum(1000);
				depthGroup.Text = Resources.ChunkNames.LowShelfGroupText();
				// Minimum, then value, then maximum: coming from the 1000–10000 range, lowering
				// the minimum to 50 first lets 250 be set before the maximum drops to 1000.
				depthSlider.SetMinimum(50);
				depthSlider.SetValue(250);
				depthSlider.SetMaximum(1000);
			}
			
			else
			{
				mainGroup.Text = Resources.ChunkNames.HighLayerGroupText();
				refreshButton.Text = Resources.ChunkNames.LoadHighButtonText();
				showWaveformCheckBox.Visible = false;
				qualityGroup.Text = Resources.ChunkNames.HighPassGroupText();
				loopStartSlider.SetValue(450);
				loopStartSlider.SetMinimum(10);
				loopStartSlider.SetMaximum(1000);
				depthGroup.Text = Resources.ChunkNames.HighShelfGroupText();
				// Maximum, then value, then minimum: from the 50–1000 range, raising the maximum
				// lets 4000 be set, and the minimum can then rise to 1000 without passing the
				// value.
				depthSlider.SetMaximum(10000);
				depthSlider.SetValue(4000);
				depthSlider.SetMinimum(1000);
			}

			Update();
		}

		/// <summary>
		/// Copies the layer into every control, or resets all of them to defaults when there is no
		/// document, then refreshes enabled states and re-renders and redraws everything.
		/// </summary>
		private void Update()
		{
			updating = true;

			if (patch != null)
			{
				layer = (mode == CaseMode.UpperCase) ? patch.Secondary : patch.Primary;

				activeCheckBox.Checked = layer.IsActive;
				showWaveformCheckBox.Checked = patch.ShowWaveform;

				priorityComboBox.SelectedIndex = layer.Priority;

				// Rebuilt on each load: item 0 is the blank no-link entry, followed by every other
				// document in CurveSource order, with the edited document left out.
				sourceComboBox.Items.Clear();
				sourceComboBox.Items.Add(String.Empty);

				foreach (SampleDocument document in CurveSource.GetPatches())
				{
					if (document != patch)
						sourceComboBox.Items.Add(document.Name);
				}

				// Maps the layer's slot (an index into GetPatches, -1 for none) to a list index:
				// add 1 for the blank item, then subtract 1 if the edited document, which is
				// missing from the list, sits at or before the slot. Example: documents A, B, C,
				// editing B (own 1) linked to C (slot 2) gives 3, then 2, which is C in the list
				// blank, A, C.
				int selected = layer.Slot + 1;
				int own = CurveSource.GetPatches().IndexOf(patch);

				if (own != -1 && own <= layer.Slot)
					selected--;

				sourceComboBox.SelectedIndex = selected;

				cuePointUpDown.Value = layer.Loop.Mode;
				loopTypeUpDown.Value = layer.Loop.Start;
				loopValueUpDown.Value = layer.Loop.End;

				// Shows the sample count, or the Item0 resource text when the layer has no
				// samples.
				sampleCountLabel.Text = ((layer.Samples == null) ? null : layer.Samples.Length.ToString()) ?? Resources.ChunkNames.Item0();

				soloCheckBox.Checked = layer.IsSolo;

				// The list index is quality plus one, so quality -1 selects the first item.
				qualityComboBox.SelectedIndex = layer.Quality + 1;

				loopStartSlider.SetValue(layer.FilterFrequency);
				loopEndSlider.SetValue(layer.Resonance);

				depthSlider.SetValue(layer.ShelfFrequency);
				bitsSlider.SetValue(layer.ShelfGain);

				loopingCheckBox.Checked = layer.IsLooping;
				envelopeFirstSlider.SetValue(layer.Envelope.Attack);
				envelopeSecondSlider.SetValue(layer.Envelope.Decay);
				envelopeThirdSlider.SetValue(layer.Envelope.Sustain);
				envelopeFourthSlider.SetValue(layer.Envelope.Release);

				orderTrackBar.Value = layer.WordLength;

				highKeySlider.SetValue(layer.HighKey);
				lowKeySlider.SetValue(layer.LowKey);
				tuningSlider.SetValue(layer.Tuning);
				rootKeySlider.SetValue(layer.RootKey);

				endSlider.SetValue(layer.End);
				startSlider.SetValue(layer.Start);
				// Gain is a 0–1 fraction shown as a whole percentage; the int cast truncates, so
				// 0.987 shows as 98.
				gainSlider.SetValue((int)(layer.Gain * 100f));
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
				sampleCountLabel.Text = Resources.ChunkNames.Item0();
				soloCheckBox.Checked = false;
				// These values match the ones InitializeComponent gives the controls; the depth
				// value follows the range of the current mode.
				qualityComboBox.SelectedIndex = 4;
				loopStartSlider.SetValue(450);
				loopEndSlider.SetValue(0);
				depthSlider.SetValue((mode == CaseMode.UpperCase) ? 250 : 4000);
				bitsSlider.SetValue(0);
				loopingCheckBox.Checked = false;
				envelopeFirstSlider.SetValue(0);
				envelopeSecondSlider.SetValue(30);
				envelopeThirdSlider.SetValue(127);
				envelopeFourthSlider.SetValue(0);
				orderTrackBar.Value = 16;
				highKeySlider.SetValue(100);
				lowKeySlider.SetValue(0);
				tuningSlider.SetValue(100);
				rootKeySlider.SetValue(0);
				endSlider.SetValue(10);
				startSlider.SetValue(0);
				gainSlider.SetValue(98);
			}

			// UpdateButtons reads layer, so it must follow the assignment above.
			UpdateButtons();

			SetGraphic(EditTarget.All, true);

			updating = false;
		}

		/// <summary>
		/// Each enable flag adds a condition to an earlier one. canEdit needs the source open.
		/// canChange also needs the waveform shown or LowerCase mode. canLoop also needs the layer
		/// unlinked (slot -1). canShape also needs solo off. canScale adds a quality other than -1,
		/// and canEnvelope adds looping. With no layer every control is disabled.
		/// </summary>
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
				canChange = (canEdit = !CurveSource.IsClosed()) && (patch.ShowWaveform || mode == CaseMode.LowerCase);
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
			// Solo is gated by canLoop, not canShape, so it stays enabled while solo is on and can
			// be switched off again even though canShape is then false.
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

		/// <summary>
		/// Structure re-renders the layer against its linked source and Values re-reads the output;
		/// All does both, Render first, so FillOutput reads the new rendering. When redraw is true,
		/// the wave and preview curves are sent to the view.
		/// </summary>
		private void SetGraphic(EditTarget target, bool redraw)
		{
			// Nothing is drawn without a document, with a rate index of 0, or in UpperCase while
			// the waveform is hidden; the buffer is then set to all zeros.
			if (patch == null || patch.TargetRate == 0 || !patch.ShowWaveform && mode == CaseMode.UpperCase)
			{
				waveView.ClearCurve();
				waveView.ClearWave();

				if (output != null)
					Array.Clear(output, 0, output.Length);

				return;
			}

			// TargetRate is an index that SampleEncoder turns into a rate; 0 is handled above as
			// unset.
			int rate = SampleEncoder.IndexToRate(patch.TargetRate);

			if (target == EditTarget.Structure || target == EditTarget.All)
			{
				Layer source = CurveSource.GetLinkedLayer(layer);

				layer.Render(rate, source);
			}

			if (target == EditTarget.Values || target == EditTarget.All)
			{
				layer.FillOutput(rate, ref output);

				// Each fill is reversed in place for a backward layout.
				if (patch.Layout == Direction.Backward)
					Array.Reverse(output);
			}

			// The warning needs the layer to be both overdriven and clipping while the source is
			// open.
			gainSlider.SetWarning(layer.IsOverdriven && layer.IsClipping && !CurveSource.IsClosed());

			if (redraw)
			{
				waveView.SetWave(output);

				// The envelope curve is recomputed only while looping; otherwise the previous one
				// is kept.
				if (layer.IsLooping)
				{
					int length = output.Length;
					int envelopeLength;
					CurveResult envelope = layer.CreateAmpEnvelope(rate, length, out envelopeLength);

					envelopeCurve = envelope.GetCurve(length, envelopeLength);
				}

				rampCurve = layer.BuildRamp(rate);

				// The view gets whichever curve was last selected by hovering, so a hidden preview
				// is current when it is next shown.
				if (previewKind == PreviewKind.Primary)
					waveView.SetCurve(envelopeCurve);
				
				else if (previewKind == PreviewKind.Secondary)
					waveView.SetCurve(rampCurve);
				
				else
					waveView.ClearCurve();
			}
		}

		/// <summary>
		/// Only raises Refreshed; the control itself changes nothing.
		/// </summary>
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
				// Reads the chosen item's text as an integer, while Update selects by index from
				// Priority; the two agree when item i reads as i.
				layer.Priority = Convert.ToInt32(comboBox.SelectedItem);

				Edited?.Invoke(this, EventArgs.Empty);
			}

			else if (comboBox == sourceComboBox)
			{
				// Reverses Update's mapping: subtract 1 from the list index (no selection, -1,
				// also gives -1), then add 1 when the edited document sits at or before that slot.
				// Example: with A, B, C, editing B, picking C (index 2) gives 1, then 2.
				int slot = Math.Max(comboBox.SelectedIndex - 1, -1);
				int own = CurveSource.GetPatches().IndexOf(patch);

				if (own != -1 && own <= slot)
					++slot;

				// A document without a rate takes the rate of the document it now links to, so the
				// render below has a rate.
				if (patch.TargetRate == 0 && slot >= 0)
					patch.TargetRate = CurveSource.GetPatches()[slot].TargetRate;

				patch.EnsureBuffers();

				layer.Slot = slot;

				// Linking or unlinking changes which shaping controls are enabled, so states are
				// refreshed before rendering.
				UpdateButtons();

				SetGraphic(EditTarget.All, true);

				Edited?.Invoke(this, EventArgs.Empty);
			}

			else if (comboBox == qualityComboBox)
			{
				// Item 0 becomes -1, which disables the filter frequency and resonance sliders
				// through canScale.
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

			// The active flag keeps None, so it changes the layer without re-rendering or raising
			// Edited.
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

				// IsLooping is set first because OnPrimaryPreviewEnter shows a curve only while
				// looping; it shows the old curve, which SetGraphic below replaces.
				if (checkBox.Checked)
					OnPrimaryPreviewEnter(sender, e);
				
				else
					OnPreviewLeave(sender, e);

				target = EditTarget.All;
			}

			if (target != EditTarget.None)
			{
				// Solo, waveform and looping all affect enabled states, so these are refreshed
				// before rendering.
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

			// Loop values go straight into the layer with no re-render; only Changed is raised.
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

			// Filter, shelf, envelope and gain changes re-render (All); the key-group sliders only
			// re-read the output (Values).
			if (slider == loopStartSlider)
			{
				layer.FilterFrequency = slider.GetValue();

				target = EditTarget.All;
			}
			
			else if (slider == loopEndSlider)
			{
				layer.Resonance = slider.GetValue();

				target = EditTarget.All;
			}
			
			else if (slider == depthSlider)
			{
				layer.ShelfFrequency = slider.GetValue();

				target = EditTarget.All;
			}
			
			else if (slider == bitsSlider)
			{
				layer.ShelfGain = slider.GetValue();

				target = EditTarget.All;
			}
			
			else if (slider == envelopeFirstSlider)
			{
				layer.Envelope.Attack = slider.GetValue();

				target = EditTarget.All;
			}
			
			else if (slider == envelopeSecondSlider)
			{
				layer.Envelope.Decay = slider.GetValue();

				target = EditTarget.All;
			}
			
			else if (slider == envelopeThirdSlider)
			{
				layer.Envelope.Sustain = slider.GetValue();

				target = EditTarget.All;
			}
			
			else if (slider == envelopeFourthSlider)
			{
				layer.Envelope.Release = slider.GetValue();

				target = EditTarget.All;
			}
			
			else if (slider == highKeySlider)
			{
				layer.HighKey = slider.GetValue();

				// Keeps this slider plus its partner at no more than 127 by lowering the partner:
				// high key 100 with low key 40 lowers the low key to 27. Tuning and root key, and
				// end and start, are paired the same way.
				lowKeySlider.SetValue(Math.Min(127 - slider.GetValue(), lowKeySlider.GetValue()));

				target = EditTarget.Values;
			}
			
			else if (slider == lowKeySlider)
			{
				layer.LowKey = slider.GetValue();

				highKeySlider.SetValue(Math.Min(127 - slider.GetValue(), highKeySlider.GetValue()));

				target = EditTarget.Values;
			}
			
			else if (slider == tuningSlider)
			{
				layer.Tuning = slider.GetValue();

				rootKeySlider.SetValue(Math.Min(127 - slider.GetValue(), rootKeySlider.GetValue()));

				target = EditTarget.Values;
			}
			
			else if (slider == rootKeySlider)
			{
				layer.RootKey = slider.GetValue();

				tuningSlider.SetValue(Math.Min(127 - slider.GetValue(), tuningSlider.GetValue()));

				target = EditTarget.Values;
			}
			
			else if (slider == endSlider)
			{
				layer.End = slider.GetValue();

				startSlider.SetValue(Math.Min(127 - slider.GetValue(), startSlider.GetValue()));

				target = EditTarget.Values;
			}
			
			else if (slider == startSlider)
			{
				layer.Start = slider.GetValue();

				endSlider.SetValue(Math.Min(127 - slider.GetValue(), endSlider.GetValue()));

				target = EditTarget.Values;
			}

			else if (slider == gainSlider)
			{
				// The 0–100 slider maps to a 0–1 gain, so 98 gives 0.98.
				layer.Gain = slider.GetValue() / 100f;

				target = EditTarget.All;
			}

			if (target != EditTarget.None)
				SetGraphic(target, true);

			Changed?.Invoke(this, EventArgs.Empty);
		}

		private void OnFormatMidiValue(object sender, Slider.SliderEventArgs e)
		{
			// 0.007874016 is 1/127, so slider values 0–127 become 0–1 before conversion to
			// decibels; 127 gives 1.0.
			e.SetText(string.Format(Resources.ChunkNames.DecibelFormat(), MidiScaler.ToDecibels(e.GetValue() * 0.007874016f)));
		}

		private void OnFormatPercent(object sender, Slider.SliderEventArgs e)
		{
			e.SetText(string.Format(Resources.ChunkNames.PercentFormat(), PercentFormatter.ToPercent(e.GetValue())));
		}

		/// <summary>
		/// Shown only while the layer loops. The curve is sent only when the preview kind changes,
		/// and the kind is kept after leaving so SetGraphic keeps the curve updated.
		/// </summary>
		private void OnPrimaryPreviewEnter(object sender, EventArgs e)
		{
			if (layer.IsLooping)
			{
				if (previewKind != PreviewKind.Primary)
				{
					waveView.SetCurve(envelopeCurve);

					previewKind = PreviewKind.Primary;
				}

				waveView.SetShowCurve(true);
			}
		}

		/// <summary>
		/// Used by the key-group sliders; unlike the envelope preview, it is shown whether or not
		/// the layer loops.
		/// </summary>
		private void OnSecondaryPreviewEnter(object sender, EventArgs e)
		{
			if (previewKind != PreviewKind.Secondary)
			{
				waveView.SetCurve(rampCurve);

				previewKind = PreviewKind.Secondary;
			}

			waveView.SetShowCurve(true);
		}

		private void OnPreviewLeave(object sender, EventArgs e)
		{
			// Only hides the curve; previewKind is kept.
			waveView.SetShowCurve(false);
		}

		private void OnTrackBarScroll(object sender, EventArgs e)
		{
			if (layer == null || updating)
				return;

			if (!(sender is TrackBar trackBar))
				return;

			if (trackBar == orderTrackBar)
			{
				// The track bar runs from 1 to 16, and each change re-renders.
				layer.WordLength = trackBar.Value;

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

		/// <summary>
		/// Builds the control tree and wires every handler. Layout is suspended, and the track bar
		/// and up-downs are held in BeginInit until all properties are set, then resumed at the
		/// end. Hovering a key-group slider shows the ramp preview, and hovering an envelope slider
		/// shows the envelope preview.
		/// </summary>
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
			mainGroup.Name = Resources.ChunkNames.MainGroupName();
			mainGroup.Size = new Size(412, 643);
			mainGroup.TabIndex = 0;
			mainGroup.TabStop = false;
			mainGroup.Text = Resources.ChunkNames.LowLayerGroupText();

			keyGroup.Controls.Add(gainSlider);
			keyGroup.Controls.Add(endSlider);
			keyGroup.Controls.Add(startSlider);
			keyGroup.Controls.Add(tuningSlider);
			keyGroup.Controls.Add(rootKeySlider);
			keyGroup.Controls.Add(lowKeySlider);
			keyGroup.Controls.Add(highKeySlider);
			keyGroup.Location = new Point(6, 525);
			keyGroup.Name = Resources.ChunkNames.KeyGroupName();
			keyGroup.Size = new Size(400, 112);
			keyGroup.TabIndex = 30;
			keyGroup.TabStop = false;
			keyGroup.Text = Resources.ChunkNames.KeyGroupText();

			loopingCheckBox.AutoSize = true;
			loopingCheckBox.Location = new Point(12, 407);
			loopingCheckBox.Name = Resources.ChunkNames.LoopingCheckBoxName();
			loopingCheckBox.Size = new Size(90, 17);
			loopingCheckBox.TabIndex = 23;
			loopingCheckBox.Text = Resources.ChunkNames.LoopingCheckBoxText();
			loopingCheckBox.CheckedChanged += OnCheckBoxChanged;
			loopingCheckBox.MouseEnter += OnPrimaryPreviewEnter;
			loopingCheckBox.MouseLeave += OnPreviewLeave;

			orderTrackBar.Location = new Point(252, 424);
			orderTrackBar.Maximum = 16;
			orderTrackBar.Minimum = 1;
			orderTrackBar.Name = Resources.ChunkNames.OrderTrackBarName();
			orderTrackBar.Orientation = Orientation.Vertical;
			orderTrackBar.Size = new Size(45, 93);
			orderTrackBar.TabIndex = 29;
			orderTrackBar.Value = 16;
			orderTrackBar.Scroll += OnTrackBarScroll;

			orderLabel.AutoSize = true;
			orderLabel.Location = new Point(242, 408);
			orderLabel.Name = Resources.ChunkNames.OrderLabelName();
			orderLabel.Size = new Size(55, 13);
			orderLabel.TabIndex = 28;
			orderLabel.Text = Resources.ChunkNames.OrderLabelText();

			depthGroup.Controls.Add(depthSlider);
			depthGroup.Controls.Add(bitsSlider);
			depthGroup.Location = new Point(223, 289);
			depthGroup.Name = Resources.ChunkNames.DepthGroupName();
			depthGroup.Size = new Size(118, 112);
			depthGroup.TabIndex = 20;
			depthGroup.TabStop = false;
			depthGroup.Text = Resources.ChunkNames.LowShelfGroupText();

			qualityGroup.Controls.Add(qualityComboBox);
			qualityGroup.Controls.Add(loopStartSlider);
			qualityGroup.Controls.Add(loopEndSlider);
			qualityGroup.Location = new Point(6, 289);
			qualityGroup.Name = Resources.ChunkNames.QualityGroupName();
			qualityGroup.Size = new Size(211, 112);
			qualityGroup.TabIndex = 16;
			qualityGroup.TabStop = false;
			qualityGroup.Text = Resources.ChunkNames.LowPassGroupText();

			qualityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			qualityComboBox.Items.AddRange(new object[]{Resources.ChunkNames.QualityOffItem(), Resources.ChunkNames.Quality12DbItem(), Resources.ChunkNames.Quality24DbItem(), Resources.ChunkNames.Quality36DbItem(), Resources.ChunkNames.Quality48DbItem(), Resources.ChunkNames.Quality60DbItem(), Resources.ChunkNames.Quality72DbItem(), Resources.ChunkNames.Quality96DbItem(), Resources.ChunkNames.Quality192DbItem()});
			qualityComboBox.Location = new Point(6, 28);
			qualityComboBox.Name = Resources.ChunkNames.QualityComboBoxName();
			qualityComboBox.Size = new Size(76, 21);
			qualityComboBox.TabIndex = 17;
			qualityComboBox.SelectedIndexChanged += OnComboBoxChanged;

			soloCheckBox.AutoSize = true;
			soloCheckBox.Location = new Point(6, 268);
			soloCheckBox.Name = Resources.ChunkNames.SoloCheckBoxName();
			soloCheckBox.Size = new Size(151, 17);
			soloCheckBox.TabIndex = 15;
			soloCheckBox.Text = Resources.ChunkNames.SoloCheckBoxText();
			soloCheckBox.UseVisualStyleBackColor = true;
			soloCheckBox.CheckedChanged += OnCheckBoxChanged;

			loopValueUpDown.Location = new Point(240, 243);
			loopValueUpDown.Maximum = new Decimal(new int[] {524288, 0, 0, 0});
			loopValueUpDown.Name = Resources.ChunkNames.LoopValueUpDownName();
			loopValueUpDown.Size = new Size(60, 20);
			loopValueUpDown.TabIndex = 12;
			loopValueUpDown.Visible = false;
			loopValueUpDown.ValueChanged += OnNumericChanged;

			loopTypeUpDown.Location = new Point(145, 243);
			loopTypeUpDown.Maximum = new Decimal(new int[] {524288, 0, 0, 0});
			loopTypeUpDown.Name = Resources.ChunkNames.LoopTypeUpDownName();
			loopTypeUpDown.Size = new Size(60, 20);
			loopTypeUpDown.TabIndex = 10;
			loopTypeUpDown.Visible = false;
			loopTypeUpDown.ValueChanged += OnNumericChanged;

			cuePointUpDown.Location = new Point(45, 243);
			cuePointUpDown.Maximum = new Decimal(new int[] {524288, 0, 0, 0});
			cuePointUpDown.Name = Resources.ChunkNames.CuePointUpDownName();
			cuePointUpDown.Size = new Size(60, 20);
			cuePointUpDown.TabIndex = 8;
			cuePointUpDown.Visible = false;
			cuePointUpDown.ValueChanged += OnNumericChanged;

			sampleCountLabel.AutoSize = true;
			sampleCountLabel.Location = new Point(358, 245);
			sampleCountLabel.Name = Resources.ChunkNames.SampleCountLabelName();
			sampleCountLabel.Size = new Size(13, 13);
			sampleCountLabel.TabIndex = 14;
			sampleCountLabel.Text = Resources.ChunkNames.Item0();

			sampleCountCaptionLabel.AutoSize = true;
			sampleCountCaptionLabel.Location = new Point(312, 245);
			sampleCountCaptionLabel.Name = Resources.ChunkNames.SampleCountCaptionLabelName();
			sampleCountCaptionLabel.Size = new Size(40, 13);
			sampleCountCaptionLabel.TabIndex = 13;
			sampleCountCaptionLabel.Text = Resources.ChunkNames.SampleCountCaptionLabelText();

			loopValueLabel.AutoSize = true;
			loopValueLabel.Location = new Point(211, 245);
			loopValueLabel.Name = Resources.ChunkNames.LoopValueLabelName();
			loopValueLabel.Size = new Size(26, 13);
			loopValueLabel.TabIndex = 11;
			loopValueLabel.Text = Resources.ChunkNames.LoopValueLabelText();
			loopValueLabel.Visible = false;

			loopTypeLabel.AutoSize = true;
			loopTypeLabel.Location = new Point(111, 245);
			loopTypeLabel.Name = Resources.ChunkNames.LoopTypeLabelName();
			loopTypeLabel.Size = new Size(31, 13);
			loopTypeLabel.TabIndex = 9;
			loopTypeLabel.Text = Resources.ChunkNames.LoopTypeLabelText();
			loopTypeLabel.Visible = false;

			cuePointLabel.AutoSize = true;
			cuePointLabel.Location = new Point(13, 245);
			cuePointLabel.Name = Resources.ChunkNames.CuePointLabelName();
			cuePointLabel.Size = new Size(29, 13);
			cuePointLabel.TabIndex = 7;
			cuePointLabel.Text = Resources.ChunkNames.CuePointLabelText();
			cuePointLabel.Visible = false;

			sourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			sourceComboBox.Items.AddRange(new object[]{Resources.ChunkNames.EmptyString()});
			sourceComboBox.Location = new Point(257, 45);
			sourceComboBox.MaxDropDownItems = 27;
			sourceComboBox.Name = Resources.ChunkNames.SourceComboBoxName();
			sourceComboBox.Size = new Size(149, 21);
			sourceComboBox.TabIndex = 5;
			sourceComboBox.SelectedIndexChanged += OnComboBoxChanged;

			sourceLabel.AutoSize = true;
			sourceLabel.Location = new Point(256, 21);
			sourceLabel.Name = Resources.ChunkNames.SourceLabelName();
			sourceLabel.Size = new Size(81, 13);
			sourceLabel.TabIndex = 3;
			sourceLabel.Text = Resources.ChunkNames.SourceLabelText();

			priorityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			priorityComboBox.Items.AddRange(new object[]{Resources.ChunkNames.Item0(), Resources.ChunkNames.Item1(), Resources.ChunkNames.Item2(), Resources.ChunkNames.Item3()});
			priorityComboBox.Location = new Point(340, 18);
			priorityComboBox.Name = Resources.ChunkNames.PriorityComboBoxName();
			priorityComboBox.Size = new Size(66, 21);
			priorityComboBox.TabIndex = 4;
			priorityComboBox.SelectedIndexChanged += OnComboBoxChanged;

			showWaveformCheckBox.AutoSize = true;
			showWaveformCheckBox.Location = new Point(129, 43);
			showWaveformCheckBox.Name = Resources.ChunkNames.ShowWaveformCheckBoxName();
			showWaveformCheckBox.Size = new Size(106, 17);
			showWaveformCheckBox.TabIndex = 2;
			showWaveformCheckBox.Text = Resources.ChunkNames.ShowWaveformCheckBoxText();
			showWaveformCheckBox.UseVisualStyleBackColor = true;
			showWaveformCheckBox.CheckedChanged += OnCheckBoxChanged;

			activeCheckBox.AutoSize = true;
			activeCheckBox.Location = new Point(129, 20);
			activeCheckBox.Name = Resources.ChunkNames.ActiveCheckBoxName();
			activeCheckBox.Size = new Size(122, 17);
			activeCheckBox.TabIndex = 1;
			activeCheckBox.Text = Resources.ChunkNames.ActiveCheckBoxText();
			activeCheckBox.UseVisualStyleBackColor = true;
			activeCheckBox.CheckedChanged += OnCheckBoxChanged;

			refreshButton.Location = new Point(6, 19);
			refreshButton.Name = Resources.ChunkNames.RefreshButtonName();
			refreshButton.Size = new Size(116, 32);
			refreshButton.TabIndex = 0;
			refreshButton.Text = Resources.ChunkNames.LoadLowButtonText();
			refreshButton.UseVisualStyleBackColor = true;
			refreshButton.Click += OnRefreshClick;

			waveView.SetAxisColor(Color.DimGray);
			waveView.SetCurveColor(Color.FromArgb(160, 70, 130, 180));
			waveView.Location = new Point(6, 73);
			waveView.Name = Resources.ChunkNames.WaveViewName();
			waveView.SetShowCurve(false);
			waveView.Size = new Size(400, 169);
			waveView.TabIndex = 31;
			waveView.SetWaveColor(Color.FromArgb(180, 25, 130));

			gainSlider.SetCaption(Resources.ChunkNames.LevelCaption());
			gainSlider.ImeMode = ImeMode.On;
			gainSlider.SetLargeChange(10);
			gainSlider.Location = new Point(342, 16);
			gainSlider.SetMaximum(100);
			gainSlider.SetMinimum(0);
			gainSlider.Name = Resources.ChunkNames.GainSliderName();
			gainSlider.SetTicks(false);
			gainSlider.SetWarning(false);
			gainSlider.SetBorder(false);
			gainSlider.Size = new Size(50, 90);
			gainSlider.SetSmallChange(1);
			gainSlider.TabIndex = 37;
			gainSlider.SetUnit(Resources.ChunkNames.PercentUnit());
			gainSlider.SetValue(98);
			gainSlider.AddValueChanged(new EventHandler(OnSliderChanged));

			endSlider.SetCaption(Resources.ChunkNames.DecayCaption());
			endSlider.ImeMode = ImeMode.On;
			endSlider.SetLargeChange(10);
			endSlider.Location = new Point(230, 16);
			endSlider.SetMaximum(127);
			endSlider.SetMinimum(0);
			endSlider.Name = Resources.ChunkNames.EndSliderName();
			endSlider.SetTicks(false);
			endSlider.SetWarning(false);
			endSlider.SetBorder(false);
			endSlider.Size = new Size(50, 90);
			endSlider.SetSmallChange(1);
			endSlider.TabIndex = 35;
			endSlider.SetUnit(null);
			endSlider.SetValue(10);
			endSlider.AddValueChanged(new EventHandler(OnSliderChanged));
			endSlider.AddFormatter(new Slider.SliderValueHandler(OnFormatPercent));
			endSlider.MouseEnter += OnSecondaryPreviewEnter;
			endSlider.MouseLeave += OnPreviewLeave;

			startSlider.SetCaption(Resources.ChunkNames.HoldCaption());
			startSlider.ImeMode = ImeMode.On;
			startSlider.SetLargeChange(10);
			startSlider.Location = new Point(286, 16);
			startSlider.SetMaximum(127);
			startSlider.SetMinimum(0);
			startSlider.Name = Resources.ChunkNames.StartSliderName();
			startSlider.SetTicks(false);
			startSlider.SetWarning(false);
			startSlider.SetBorder(false);
			startSlider.Size = new Size(50, 90);
			startSlider.SetSmallChange(1);
			startSlider.TabIndex = 36;
			startSlider.SetUnit(null);
			startSlider.SetValue(0);
			startSlider.AddValueChanged(new EventHandler(OnSliderChanged));
			startSlider.AddFormatter(new Slider.SliderValueHandler(OnFormatPercent));
			startSlider.MouseEnter += OnSecondaryPreviewEnter;
			startSlider.MouseLeave += OnPreviewLeave;

			tuningSlider.SetCaption(Resources.ChunkNames.SustainCaption());
			tuningSlider.ImeMode = ImeMode.On;
			tuningSlider.SetLargeChange(10);
			tuningSlider.Location = new Point(118, 16);
			tuningSlider.SetMaximum(127);
			tuningSlider.SetMinimum(3);
			tuningSlider.Name = Resources.ChunkNames.TuningSliderName();
			tuningSlider.SetTicks(false);
			tuningSlider.SetWarning(false);
			tuningSlider.SetBorder(false);
			tuningSlider.Size = new Size(50, 90);
			tuningSlider.SetSmallChange(1);
			tuningSlider.TabIndex = 33;
			tuningSlider.SetUnit(null);
			tuningSlider.SetValue(100);
			tuningSlider.AddValueChanged(new EventHandler(OnSliderChanged));
			tuningSlider.AddFormatter(new Slider.SliderValueHandler(OnFormatMidiValue));
			tuningSlider.MouseEnter += OnSecondaryPreviewEnter;
			tuningSlider.MouseLeave += OnPreviewLeave;

			rootKeySlider.SetCaption(Resources.ChunkNames.RootKeySliderCaption());
			rootKeySlider.ImeMode = ImeMode.On;
			rootKeySlider.SetLargeChange(10);
			rootKeySlider.Location = new Point(174, 16);
			rootKeySlider.SetMaximum(127);
			rootKeySlider.SetMinimum(0);
			rootKeySlider.Name = Resources.ChunkNames.RootKeySliderName();
			rootKeySlider.SetTicks(false);
			rootKeySlider.SetWarning(false);
			rootKeySlider.SetBorder(false);
			rootKeySlider.Size = new Size(50, 90);
			rootKeySlider.SetSmallChange(1);
			rootKeySlider.TabIndex = 34;
			rootKeySlider.SetUnit(null);
			rootKeySlider.SetValue(0);
			rootKeySlider.AddValueChanged(new EventHandler(OnSliderChanged));
			rootKeySlider.AddFormatter(new Slider.SliderValueHandler(OnFormatMidiValue));
			rootKeySlider.MouseEnter += OnSecondaryPreviewEnter;
			rootKeySlider.MouseLeave += OnPreviewLeave;

			lowKeySlider.SetCaption(Resources.ChunkNames.LowKeySliderCaption());
			lowKeySlider.ImeMode = ImeMode.On;
			lowKeySlider.SetLargeChange(10);
			lowKeySlider.Location = new Point(62, 16);
			lowKeySlider.SetMaximum(124);
			lowKeySlider.SetMinimum(0);
			lowKeySlider.Name = Resources.ChunkNames.LowKeySliderName();
			lowKeySlider.SetTicks(false);
			lowKeySlider.SetWarning(false);
			lowKeySlider.SetBorder(false);
			lowKeySlider.Size = new Size(50, 90);
			lowKeySlider.SetSmallChange(1);
			lowKeySlider.TabIndex = 32;
			lowKeySlider.SetUnit(null);
			lowKeySlider.SetValue(0);
			lowKeySlider.AddValueChanged(new EventHandler(OnSliderChanged));
			lowKeySlider.AddFormatter(new Slider.SliderValueHandler(OnFormatMidiValue));
			lowKeySlider.MouseEnter += OnSecondaryPreviewEnter;
			lowKeySlider.MouseLeave += OnPreviewLeave;

			highKeySlider.SetCaption(Resources.ChunkNames.AttackCaption());
			highKeySlider.ImeMode = ImeMode.On;
			highKeySlider.SetLargeChange(10);
			highKeySlider.Location = new Point(6, 16);
			highKeySlider.SetMaximum(127);
			highKeySlider.SetMinimum(3);
			highKeySlider.Name = Resources.ChunkNames.HighKeySliderName();
			highKeySlider.SetTicks(false);
			highKeySlider.SetWarning(false);
			highKeySlider.SetBorder(false);
			highKeySlider.Size = new Size(50, 90);
			highKeySlider.SetSmallChange(1);
			highKeySlider.TabIndex = 31;
			highKeySlider.SetUnit(null);
			highKeySlider.SetValue(100);
			highKeySlider.AddValueChanged(new EventHandler(OnSliderChanged));
			highKeySlider.AddFormatter(new Slider.SliderValueHandler(OnFormatMidiValue));
			highKeySlider.MouseEnter += OnSecondaryPreviewEnter;
			highKeySlider.MouseLeave += OnPreviewLeave;

			envelopeThirdSlider.SetCaption(Resources.ChunkNames.SustainCaption());
			envelopeThirdSlider.ImeMode = ImeMode.On;
			envelopeThirdSlider.SetLargeChange(10);
			envelopeThirdSlider.Location = new Point(124, 423);
			envelopeThirdSlider.SetMaximum(127);
			envelopeThirdSlider.SetMinimum(1);
			envelopeThirdSlider.Name = Resources.ChunkNames.EnvelopeThirdSliderName();
			envelopeThirdSlider.SetTicks(false);
			envelopeThirdSlider.SetWarning(false);
			envelopeThirdSlider.SetBorder(false);
			envelopeThirdSlider.Size = new Size(50, 90);
			envelopeThirdSlider.SetSmallChange(1);
			envelopeThirdSlider.TabIndex = 26;
			envelopeThirdSlider.SetUnit(null);
			envelopeThirdSlider.SetValue(127);
			envelopeThirdSlider.AddValueChanged(new EventHandler(OnSliderChanged));
			envelopeThirdSlider.MouseEnter += OnPrimaryPreviewEnter;
			envelopeThirdSlider.MouseLeave += OnPreviewLeave;

			envelopeFourthSlider.SetCaption(Resources.ChunkNames.ReleaseCaption());
			envelopeFourthSlider.ImeMode = ImeMode.On;
			envelopeFourthSlider.SetLargeChange(10);
			envelopeFourthSlider.Location = new Point(180, 423);
			envelopeFourthSlider.SetMaximum(127);
			envelopeFourthSlider.SetMinimum(0);
			envelopeFourthSlider.Name = Resources.ChunkNames.EnvelopeFourthSliderName();
			envelopeFourthSlider.SetTicks(false);
			envelopeFourthSlider.SetWarning(false);
			envelopeFourthSlider.SetBorder(false);
			envelopeFourthSlider.Size = new Size(50, 90);
			envelopeFourthSlider.SetSmallChange(1);
			envelopeFourthSlider.TabIndex = 27;
			envelopeFourthSlider.SetUnit(null);
			envelopeFourthSlider.SetValue(0);
			envelopeFourthSlider.AddValueChanged(new EventHandler(OnSliderChanged));
			envelopeFourthSlider.MouseEnter += OnPrimaryPreviewEnter;
			envelopeFourthSlider.MouseLeave += OnPreviewLeave;

			envelopeFirstSlider.SetCaption(Resources.ChunkNames.AttackCaption());
			envelopeFirstSlider.ImeMode = ImeMode.On;
			envelopeFirstSlider.SetLargeChange(10);
			envelopeFirstSlider.Location = new Point(12, 423);
			envelopeFirstSlider.SetMaximum(127);
			envelopeFirstSlider.SetMinimum(0);
			envelopeFirstSlider.Name = Resources.ChunkNames.EnvelopeFirstSliderName();
			envelopeFirstSlider.SetTicks(false);
			envelopeFirstSlider.SetWarning(false);
			envelopeFirstSlider.SetBorder(false);
			envelopeFirstSlider.Size = new Size(50, 90);
			envelopeFirstSlider.SetSmallChange(1);
			envelopeFirstSlider.TabIndex = 24;
			envelopeFirstSlider.SetUnit(null);
			envelopeFirstSlider.SetValue(0);
			envelopeFirstSlider.AddValueChanged(new EventHandler(OnSliderChanged));
			envelopeFirstSlider.MouseEnter += OnPrimaryPreviewEnter;
			envelopeFirstSlider.MouseLeave += OnPreviewLeave;

			envelopeSecondSlider.SetCaption(Resources.ChunkNames.DecayCaption());
			envelopeSecondSlider.ImeMode = ImeMode.On;
			envelopeSecondSlider.SetLargeChange(10);
			envelopeSecondSlider.Location = new Point(68, 423);
			envelopeSecondSlider.SetMaximum(127);
			envelopeSecondSlider.SetMinimum(1);
			envelopeSecondSlider.Name = Resources.ChunkNames.EnvelopeSecondSliderName();
			envelopeSecondSlider.SetTicks(false);
			envelopeSecondSlider.SetWarning(false);
			envelopeSecondSlider.SetBorder(false);
			envelopeSecondSlider.Size = new Size(50, 90);
			envelopeSecondSlider.SetSmallChange(1);
			envelopeSecondSlider.TabIndex = 25;
			envelopeSecondSlider.SetUnit(null);
			envelopeSecondSlider.SetValue(30);
			envelopeSecondSlider.AddValueChanged(new EventHandler(OnSliderChanged));
			envelopeSecondSlider.MouseEnter += OnPrimaryPreviewEnter;
			envelopeSecondSlider.MouseLeave += OnPreviewLeave;

			depthSlider.Cursor = Cursors.Default;
			depthSlider.SetCaption(Resources.ChunkNames.FrequencyCaption());
			depthSlider.ImeMode = ImeMode.On;
			depthSlider.SetLargeChange(50);
			depthSlider.Location = new Point(6, 16);
			depthSlider.SetMaximum(1000);
			depthSlider.SetMinimum(50);
			depthSlider.Name = Resources.ChunkNames.DepthSliderName();
			depthSlider.SetTicks(false);
			depthSlider.SetWarning(false);
			depthSlider.SetBorder(false);
			depthSlider.Size = new Size(50, 90);
			depthSlider.SetSmallChange(1);
			depthSlider.TabIndex = 21;
			depthSlider.SetUnit(Resources.ChunkNames.HertzUnit());
			depthSlider.SetValue(250);
			depthSlider.AddValueChanged(new EventHandler(OnSliderChanged));

			bitsSlider.SetCaption(Resources.ChunkNames.GainCaption());
			bitsSlider.ImeMode = ImeMode.On;
			bitsSlider.SetLargeChange(5);
			bitsSlider.Location = new Point(62, 16);
			bitsSlider.SetMaximum(30);
			bitsSlider.SetMinimum(0);
			bitsSlider.Name = Resources.ChunkNames.BitsSliderName();
			bitsSlider.SetTicks(false);
			bitsSlider.SetWarning(false);
			bitsSlider.SetBorder(false);
			bitsSlider.Size = new Size(50, 90);
			bitsSlider.SetSmallChange(1);
			bitsSlider.TabIndex = 22;
			bitsSlider.SetUnit(null);
			bitsSlider.SetValue(0);
			bitsSlider.AddValueChanged(new EventHandler(OnSliderChanged));

			loopStartSlider.SetCaption(Resources.ChunkNames.FrequencyCaption());
			loopStartSlider.ImeMode = ImeMode.On;
			loopStartSlider.SetLargeChange(50);
			loopStartSlider.Location = new Point(99, 15);
			loopStartSlider.SetMaximum(1000);
			loopStartSlider.SetMinimum(50);
			loopStartSlider.Name = Resources.ChunkNames.LoopStartSliderName();
			loopStartSlider.SetTicks(false);
			loopStartSlider.SetWarning(false);
			loopStartSlider.SetBorder(false);
			loopStartSlider.Size = new Size(50, 90);
			loopStartSlider.SetSmallChange(1);
			loopStartSlider.TabIndex = 18;
			loopStartSlider.SetUnit(Resources.ChunkNames.HertzUnit());
			loopStartSlider.SetValue(450);
			loopStartSlider.AddValueChanged(new EventHandler(OnSliderChanged));

			loopEndSlider.SetCaption(Resources.ChunkNames.ResonanceCaption());
			loopEndSlider.ImeMode = ImeMode.On;
			loopEndSlider.SetLargeChange(3);
			loopEndSlider.Location = new Point(155, 15);
			loopEndSlider.SetMaximum(14);
			loopEndSlider.SetMinimum(0);
			loopEndSlider.Name = Resources.ChunkNames.LoopEndSliderName();
			loopEndSlider.SetTicks(false);
			loopEndSlider.SetWarning(false);
			loopEndSlider.SetBorder(false);
			loopEndSlider.Size = new Size(50, 90);
			loopEndSlider.SetSmallChange(1);
			loopEndSlider.TabIndex = 19;
			loopEndSlider.SetUnit(null);
			loopEndSlider.SetValue(0);
			loopEndSlider.AddValueChanged(new EventHandler(OnSliderChanged));

			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(mainGroup);
			Name = Resources.ChunkNames.EnvelopeEditorName();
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
