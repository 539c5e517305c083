/*
 * Edits a card of sample patches and sends it to a device. A CurveData card holds SampleDocument
 * patches, listed in patchListBox through a BindingList, and the selected patch is edited with
 * combo boxes, a slider and two EnvelopeEditor controls, one per layer. Control events write into
 * currentPatch and mark the card dirty, while programmatic refreshes set updatingControls so those
 * same handlers ignore them. Cards are opened and saved through ProjectLoader, with a save prompt
 * before unsaved work is discarded. Play mixes both layers, resamples to 48000 and plays them. The
 * program buttons upload a 512 KiB image through DeviceUploader, whose events drive the device
 * panel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using System.ComponentModel;

namespace Audio
{
	/// <summary>
	/// Form holding all card, patch, playback and device state; every handler reads and writes the
	/// fields below directly, so they must stay consistent with the selection in patchListBox.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Each entry is compared with a lowercased Path.GetExtension result, so it needs its
		/// leading dot and lowercase letters to ever match.
		/// </summary>
		private static readonly string[] AllowedExtensions = new[]{Resources.ChunkNames.WaveExtension()};
		private readonly string appTitle;
		/// <summary>
		/// Path of the card on disk; null until a successful open or save, which makes SetTitle
		/// show the untitled name and Save fall through to SaveAs.
		/// </summary>
		private string fileName;
		/// <summary>
		/// Set by MakeDirty on any edit and cleared only after a new card, a load or a successful
		/// save; MaybeSave prompts only while it is true.
		/// </summary>
		private bool isDirty;
		/// <summary>
		/// True while code pushes values into the controls, so the change handlers skip writing
		/// them back and marking the card dirty.
		/// </summary>
		private bool updatingControls;
		/// <summary>
		/// True while the list is rearranged or a patch renamed, so
		/// PatchListBox_SelectedIndexChanged ignores the selection events raised meanwhile.
		/// </summary>
		private bool suppressSelection;
		private readonly CurveData cardFile;
		/// <summary>
		/// Bound to patchListBox; a patch's position here is the index that Slot values in the
		/// layers refer to.
		/// </summary>
		private readonly BindingList<SampleDocument> patches;
		private SampleDocument currentPatch; //currently selected Patch.
		private readonly DeviceUploader uploader;
		/// <summary>
		/// Time of the last StartUpload, used to report elapsed seconds on completion.
		/// </summary>
		private DateTime uploadStart;
		private readonly SoundPlayer player;
		private IContainer components;
		private System.Windows.Forms.Button playButton;
		private System.Windows.Forms.Button loadSampleButton;
		private System.Windows.Forms.Button newButton;
		private System.Windows.Forms.Button openButton;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Label deviceLabel;
		private System.Windows.Forms.GroupBox deviceGroupBox;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.ComboBox deviceComboBox;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button programButton;
		private ListBox patchListBox;
		private System.Windows.Forms.GroupBox patchGroupBox;
		private System.Windows.Forms.Button addButton; //add
		private System.Windows.Forms.Button removeButton; //remove
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.ComboBox modeComboBox;
		private System.Windows.Forms.ComboBox alignmentComboBox;
		private System.Windows.Forms.Label modeLabel;
		private System.Windows.Forms.Label alignmentLabel;
		private System.Windows.Forms.ComboBox precisionComboBox;
		private System.Windows.Forms.Label precisionLabel;
		private System.Windows.Forms.ComboBox channelsComboBox;
		private System.Windows.Forms.Label channelsLabel;
		private System.Windows.Forms.ComboBox directionComboBox;
		private System.Windows.Forms.Label directionLabel;
		private System.Windows.Forms.CheckBox optionCheckBox;
		private System.Windows.Forms.ComboBox frameCountComboBox;
		private System.Windows.Forms.ComboBox offsetComboBox;
		private System.Windows.Forms.GroupBox memoryGroupBox;
		private System.Windows.Forms.Label memoryValueLabel;
		private System.Windows.Forms.Label memoryLabel;
		private CheckBox modifiedCheckBox;
		private Slider headroomSlider;
		private PictureBox logoPictureBox;
		private Timer deviceTimer;
		private System.Windows.Forms.Button convertButton;
		private System.Windows.Forms.Button loadFileButton;
		private System.Windows.Forms.Button extraButton;
		private EnvelopeEditor secondaryEditor;
		private EnvelopeEditor primaryEditor;
		private System.Windows.Forms.Button saveAsButton;
		private System.Windows.Forms.Label cardNameLabel;
		private System.Windows.Forms.TextBox cardNameTextBox;
		private System.Windows.Forms.Button moveUpButton;
		private System.Windows.Forms.Button moveDownButton;
		private System.Windows.Forms.Button defaultButton;
		private System.Windows.Forms.CheckBox toggleCheckBox;
		private System.Windows.Forms.Label emptyCardLabel;
		private System.Windows.Forms.Button programFileButton;
	

		public MainForm()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			this.InitializeComponent();

			Icon = ImageResources.GetIcon();
			appTitle = Application.ProductName + Resources.ChunkNames.VersionSeparator() + Application.ProductVersion;

			// fileName is still null here, so the title shows the untitled name.
			this.SetTitle();

			// The uploader must exist before the device list is bound, because the device
			// selection handler calls uploader.SelectDevice.
			uploader = new DeviceUploader();
			uploader.AddProgressChanged(new ProgressChangedEventHandler(this.Uploader_ProgressChanged));
			uploader.AddWorkCompleted(new RunWorkerCompletedEventHandler(this.Uploader_WorkCompleted));

			statusLabel.Text = string.Empty;

			// Populate the dropdown list of available programming devices.
			deviceComboBox.DataSource = uploader.GetDevices();
			// Called explicitly so the program buttons start out matching the selection, whether
			// or not binding raised the event.
			this.DeviceComboBox_SelectedIndexChanged(deviceComboBox, EventArgs.Empty);

			//populate the settings dropdowns with enum options.
			modeComboBox.DataSource = Enum.GetValues(typeof(ChannelMode));
			alignmentComboBox.DataSource = Enum.GetValues(typeof(Alignment));
			directionComboBox.DataSource = Enum.GetValues(typeof(Direction));

			//initialize the card file.
			cardFile = new CurveData();

			//bind the patch list control to this collection.
			patches = new BindingList<SampleDocument>(cardFile.GetPatches());
			patchListBox.DataSource = patches;
			patchListBox.DisplayMember = Resources.ChunkNames.NameProperty();

			// UpdateDisplay syncs currentPatch from the list selection, and UpdateSettings then
			// fills and enables the patch controls for it.
			this.UpdateDisplay();

			this.UpdateSettings();

			//set up waveform sound.
			player = new SoundPlayer();
		}
		
		/// <summary>
		/// With KeyPreview on, Space plays the current patch unless a text box or NumericUpDown has
		/// focus, so typing a space still works there; Handled keeps the key from the focused
		/// control.
		/// </summary>
		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				if (!(this.ActiveControl is TextBoxBase) && !(this.ActiveControl is NumericUpDown))
				{
					this.PlayButton_Click(sender, EventArgs.Empty);
					e.Handled = true;
				}
			}
		}

		//from http://stackoverflow.com/questions/1251457/windows-forms-error-ding-sound
		private void MainForm_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Swallowing Enter here stops the beep single-line text boxes give on Return.
			if (e.KeyChar == (char)Keys.Return)
			{
				e.Handled = true;
			}
		}
		
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is cancelled when the user picks Cancel, or the save is cancelled or fails.
			e.Cancel = !this.MaybeSave();
		}
		
		private void DeviceComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedItem is null with an empty list or no selection; the program buttons are
			// then disabled and SelectDevice receives null.
			DeviceUploader.Device device = deviceComboBox.SelectedItem as DeviceUploader.Device;
			uploader.SelectDevice(device);

			programButton.Enabled = (device != null);
			programFileButton.Enabled = (device != null);
		}
		
		private void DeviceTimer_Tick(object sender, EventArgs e)
		{
			// Captures the selection, refreshes the uploader, and reruns the selection handler
			// only if the selected device object differs afterwards, keeping SelectDevice and the
			// buttons in step.
			DeviceUploader.Device device = deviceComboBox.SelectedItem as DeviceUploader.Device;

			uploader.Refresh();
			if (device != deviceComboBox.SelectedItem as DeviceUploader.Device)
			{
				this.DeviceComboBox_SelectedIndexChanged(deviceComboBox, new EventArgs());
			}
		}

		private void Uploader_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			progressBar.Value = e.ProgressPercentage;
		}
		
		private void Uploader_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Unlocks what ProgramImage disabled; e.Result must be a bool, true meaning success,
			// and the elapsed time is measured from uploadStart.
			programButton.Enabled = true;
			programFileButton.Enabled = true;
			deviceComboBox.Enabled = true;

			if ((bool)e.Result)
			{
				TimeSpan timeSpan = DateTime.Now - uploadStart;

				statusLabel.Text = Resources.ChunkNames.ProgrammedInText() + timeSpan.TotalSeconds.ToString(Resources.ChunkNames.SecondsFormat()) + Resources.ChunkNames.SecondsSuffix();
			}
			else
			{
				statusLabel.Text = Resources.ChunkNames.ProgrammingFailedText();
			}
		}
		
		private void ProgramImage(byte[] image)
		{
			// Locks the program buttons and device choice until Uploader_WorkCompleted re-enables
			// them, so a second upload cannot start while one runs.
			programButton.Enabled = false;
			programFileButton.Enabled = false;
			deviceComboBox.Enabled = false;
			statusLabel.Text = string.Empty;

			uploader.StartUpload(image);
			uploadStart = DateTime.Now;
		}

		private void ProgramButton_Click(object sender, EventArgs e)
		{
			if (patches.Count < 1)
			{
				MessageBox.Show(Resources.ChunkNames.NoPatchesMessage(), appTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// Fixed 512 * 1024 = 524288-byte image; WriteBank returns false when the card's
			// samples do not fit.
			byte[] data = new byte[512 * 1024];

			if (!BankWriter.WriteBank(cardFile, data, true))
			{
				MessageBox.Show(Resources.ChunkNames.SamplesTooLargeMessage(), appTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			this.ProgramImage(data);
		}

		private void ProgramFileButton_Click(object sender, EventArgs e)
		{
			byte[] image;

			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = Resources.ChunkNames.CardImageFilter();
				dlg.InitialDirectory = AppSettings.Default.LastImagePath;

				if (dlg.ShowDialog() != DialogResult.OK)
				{
					return;
				}

				AppSettings.Default.LastImagePath = Path.GetDirectoryName(dlg.FileName);
				AppSettings.Default.Save();

				image = File.ReadAllBytes(dlg.FileName);
			}

			// Files above the same 524288-byte limit used for built images are refused.
			if (image.Length > 512 * 1024)
			{
				MessageBox.Show(Resources.ChunkNames.FileTooLargeMessage(), appTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// The file must begin with the bytes of the card image id; the num >= image.Length
			// test rejects files shorter than that header instead of indexing past their end.
			byte[] header = SampleEncoder.ToBytes(Resources.ChunkNames.CardImageId(), 12);

			bool match = true;
			for (int num = 0; num < header.Length; num++)
			{
				if (num >= image.Length || image[num] != header[num])
				{
					match = false;
					break;
				}
			}
			if (!match)
			{
				MessageBox.Show(Resources.ChunkNames.NotCardImageMessage(), appTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			this.ProgramImage(image);
		}

		private bool MaybeSave()
		{
			// Returns true when the current card may be discarded: nothing unsaved, no open card,
			// No chosen, or a successful save. Cancel, or a failed or cancelled save, returns
			// false.
			if (!isDirty || cardFile.IsClosed())
			{
				return true;
			}

			switch (MessageBox.Show(Resources.ChunkNames.SaveChangesMessage(), appTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
			{
			case DialogResult.Yes:
				return this.Save();
			case DialogResult.No:
				return true;
			default:
				return false;
			}
		}

		private void NewButton_Click(object sender, EventArgs e)
		{
			if (!this.MaybeSave())
			{
				return;
			}
			// Only reached once MaybeSave agreed, so nothing unsaved is lost here.
			cardFile.Reset();
			fileName = null;
			isDirty = false;
			this.SetTitle();
			this.UpdateDisplay();
		}

		private void OpenButton_Click(object sender, EventArgs e)
		{
			if (!this.MaybeSave())
			{
				return;
			}

			// Stays null on success; any reason set below triggers a reset and an error message
			// after the dialog closes.
			string msg = null;
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = Resources.ChunkNames.CardFileFilter();
				dlg.InitialDirectory = AppSettings.Default.LastCardPath;

				if (dlg.ShowDialog() != DialogResult.OK)
				{
					return;
				}

				AppSettings.Default.LastCardPath = Path.GetDirectoryName(dlg.FileName);
				AppSettings.Default.Save();

				try
				{
					// Reset first so the loader fills an empty card.
					cardFile.Reset();
					switch (ProjectLoader.Load(cardFile, dlg.FileName))
					{
					case ProjectLoader.LoadResult.Done:
						fileName = dlg.FileName;
						break;
					case ProjectLoader.LoadResult.NotACardFile:
						msg = Resources.ChunkNames.NotCardFileReason();
						break;
					case ProjectLoader.LoadResult.NewerVersion:
						msg = Resources.ChunkNames.NewerVersionReason();
						break;
					case ProjectLoader.LoadResult.Damaged:
						msg = Resources.ChunkNames.DamagedReason();
						break;
					}
				}
				catch (Exception)
				{
					// Any exception while reading is reported as a read error rather than escaping
					// the handler.
					msg = Resources.ChunkNames.ReadErrorReason();
				}
			}

			// A failed load may leave a partly filled card, so it is reset again and the file name
			// dropped; the reason is inserted into the message's format string.
			if (msg != null)
			{
				cardFile.Reset();
				fileName = null;
				MessageBox.Show(string.Format(Resources.ChunkNames.OpenFailedMessage(), msg), appTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			// Cleared on success and failure alike, since either way the shown card has no unsaved
			// edits.
			isDirty = false;
			this.SetTitle();
			this.UpdateDisplay();
		}

		private bool SaveFile(string path)
		{
			// Appending a random name to the full path keeps the temporary file in the target's
			// folder, so the existing file is replaced only after a complete write.
			string tempFile = path + Path.GetRandomFileName();
			try
			{
				ProjectLoader.Save(cardFile, tempFile);
				if (File.Exists(path))
				{
					// File.Replace needs an existing destination, hence Move for a new file.
					File.Replace(tempFile, path, null);
				}
				else
				{
					File.Move(tempFile, path);
				}
				
				// Only once the file is in place does the form adopt the path and clear the dirty
				// flag.
				fileName = path;
				isDirty = false;
				this.SetTitle();
				return true;
			}
			catch (Exception)
			{
				// Removes the partial temporary file; File.Delete does nothing if it was never
				// created.
				File.Delete(tempFile);
				MessageBox.Show(Resources.ChunkNames.SaveFailedMessage(), appTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return false;
		}

		private bool Save()
		{
			if (fileName == null)
			{
				return this.SaveAs();
			}
			return this.SaveFile(fileName);
		}

		private bool SaveAs()
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = Resources.ChunkNames.CardFileFilter();
				dlg.InitialDirectory = AppSettings.Default.LastCardPath;

				if (dlg.ShowDialog() != DialogResult.OK)
				{
					// A cancelled dialog counts as a failed save, which also makes MaybeSave
					// return false.
					return false;
				}
				AppSettings.Default.LastCardPath = Path.GetDirectoryName(dlg.FileName);
				AppSettings.Default.Save();

				return this.SaveFile(dlg.FileName);
			}
		}

		private void SaveButton_Click(object sender, EventArgs e)
		{
			// Saving is ignored while no card is open.
			if (cardFile.IsClosed())
			{
				return;
			}
			this.Save();
		}
		
		private void SaveAsButton_Click(object sender, EventArgs e)
		{
			if (cardFile.IsClosed())
			{
				return;
			}
			this.SaveAs();
		}

		private void LoadFileButton_Click(object sender, EventArgs e)
		{
		}
		
		private void ConvertButton_Click(object sender, EventArgs e)
		{}
				
		private void PlayButton_Click(object sender, EventArgs e)
		{
			// Nothing plays without a selected patch.
			if (currentPatch == null)
			{
				return;
			}
			
			SampleDocument patch = currentPatch;

			// Stops current playback, then applies each editor's settings so Output holds current
			// samples.
			player.Stop();
			primaryEditor.ApplyPatch();
			float[] f2;

			// With ShowWaveform set, both layers are mixed; each sample is clamped to -1..1 before
			// summing, so a sum can reach 2. The buffer is twice the longer length plus 5000, and
			// samples start at index 300, leaving silence before and after.
			if (patch.ShowWaveform)
			{
				secondaryEditor.ApplyPatch();
				float peak = 0f;
				int num2 = Math.Min(primaryEditor.Output.Length, secondaryEditor.Output.Length);
				int num3 = Math.Max(primaryEditor.Output.Length, secondaryEditor.Output.Length);
				f2 = new float[num3 * 2 + 5000];
				
				// The first loop covers the span both outputs share, the second the rest of the
				// longer one. Example: lengths 1000 and 600 give a 7000-sample buffer, summed
				// samples at 300..899 and primary-only ones at 900..1299.
				for (int i = 0; i < num2; i++)
				{
					f2[i + 300] = SampleEncoder.Clamp(primaryEditor.Output[i],-1f,1f) + SampleEncoder.Clamp(secondaryEditor.Output[i],-1f,1f);//Clamp to make generated waveform samples be between -1.0 and 1.0.
					peak = Math.Max(Math.Abs(f2[i + 300]), peak);
				}
			
				for (int i = num2; i < num3; i++)
				{
					if (i < primaryEditor.Output.Length)
					{
						f2[i + 300] = SampleEncoder.Clamp(primaryEditor.Output[i],-1f,1f);
					}
					if (i < secondaryEditor.Output.Length)
					{
						f2[i + 300] += SampleEncoder.Clamp(secondaryEditor.Output[i],-1f,1f);
					}

					peak = Math.Max(Math.Abs(f2[i + 300]), peak);
				}

				// Mixes that stay below 1 are played as they are; otherwise the buffer goes to
				// MidiScaler.Normalize with the measured peak.
				if (peak >= 1f)
				{
					MidiScaler.Normalize(f2,peak, -0.1f);
				}
			}
			else
			{
				// A single layer uses the same padded layout: twice its length plus 5000, starting
				// at index 300.
				f2 = new float[primaryEditor.Output.Length * 2 + 5000];
				for (int i = 0; i < primaryEditor.Output.Length; i++)
				{
					f2[i + 300] = SampleEncoder.Clamp(primaryEditor.Output[i],-1f,1f);
				}
			}

			// Converts from the rate IndexToRate gives for the patch's TargetRate to 48000; a null
			// result ends playback without a message.
			f2 = Resampler.Resample(f2, SampleEncoder.IndexToRate(patch.TargetRate), 48000);
			if (f2 == null)
			{
				return;
			}

			player.Stream = null;
			// The WaveStream is built at 48000, matching the resample target.
			player.Stream = new WaveStream(f2, 48000, 16, 1);
			player.Play();
		}
		
		private void ExtraButton_Click(object sender, EventArgs e)
		{}

		private void SetTitle()
		{
			// Path.GetFileName returns null for a null fileName, which selects the untitled name.
			string text = Path.GetFileName(fileName) ?? Resources.ChunkNames.UntitledFileName();
			string text2 = isDirty ? Resources.ChunkNames.ModifiedMarker() : string.Empty;
			Text = string.Format(Resources.ChunkNames.TitleFormat(), appTitle, text, text2);
		}

		private void MakeDirty()
		{
			// The title is rebuilt only on the change from clean to dirty.
			if (isDirty)
			{
				return;
			}
			isDirty = true;
			SetTitle();
		}

		// Refresh the patch list and card name from the card file.
		private void UpdateDisplay()
		{
			// Copies each card patch into the bound list and resets bindings so the ListBox
			// redraws; updatingControls keeps the card name write from marking the card dirty.
			for (int i = 0; i < cardFile.GetPatches().Count; i++)
			{
				patches[i] = cardFile.GetPatches()[i];
			}
			patches.ResetBindings();

			updatingControls = true;
			cardNameTextBox.Text = cardFile.GetName();
			updatingControls = false;

			// Resyncs currentPatch and the controls when the list is empty or the ListBox
			// selection no longer matches it.
			if (patches.Count == 0 || currentPatch != (SampleDocument)patchListBox.SelectedItem)
			{
				this.PatchListBox_SelectedIndexChanged(patchListBox, EventArgs.Empty);
			}
			foreach (SampleDocument current in patches)
			{
				// Patches with TargetRate index 0 are not rendered; others render the secondary
				// then the primary layer at the mapped rate, each with the layer GetLinkedLayer
				// returns for it.
				if (current.TargetRate != 0)
				{
					int num = SampleEncoder.IndexToRate(current.TargetRate);
					Layer layer = cardFile.GetLinkedLayer(current.Secondary);
					current.Secondary.Render(num, layer);
					layer = cardFile.GetLinkedLayer(current.Primary);
					current.Primary.Render(num, layer);
				}
			}

			this.UpdateSize();
		}

		private void UpdateSettings()
		{
			updatingControls = true; //don't fire any events

			// Both editors get the card and the current patch, null when none is selected, before
			// the controls are filled.
			secondaryEditor.CurveSource = cardFile;
			secondaryEditor.Patch = currentPatch;
			primaryEditor.CurveSource = cardFile;
			primaryEditor.Patch = currentPatch;

			if (currentPatch != null)
			{
				nameTextBox.Text = currentPatch.Name;
				modeComboBox.SelectedItem = currentPatch.Mode;
				alignmentComboBox.SelectedItem = currentPatch.Anchor;
				// Precision, FrameCount and Offset serve directly as list indices 0 to 15; channel
				// items begin at Item1 rather than Item0, so Channels 1 selects index 0.
				precisionComboBox.SelectedIndex = currentPatch.Precision;
				channelsComboBox.SelectedIndex = currentPatch.Channels-1;
				directionComboBox.SelectedItem = currentPatch.Layout;
				headroomSlider.SetValue(currentPatch.Headroom);
				modifiedCheckBox.Checked = currentPatch.IsModified;
				frameCountComboBox.SelectedIndex = currentPatch.FrameCount;
				offsetComboBox.SelectedIndex = currentPatch.Offset;
			}
			else
			{
				nameTextBox.Text = string.Empty;
				// Index -1 clears each selection when no patch is selected.
				modeComboBox.SelectedIndex = -1;
				alignmentComboBox.SelectedIndex = -1;
				precisionComboBox.SelectedIndex = -1;
				channelsComboBox.SelectedIndex = -1;
				directionComboBox.SelectedIndex = -1;
				headroomSlider.SetValue(0);
				modifiedCheckBox.Checked = false;
				frameCountComboBox.SelectedIndex = -1;
				offsetComboBox.SelectedIndex = -1;
			}

			this.SetEnabled();
			this.UpdateSize();
			updatingControls = false;
		}

		//Set enabled for all Read/Write control related only, not playback control.
		private void SetEnabled()
		{
			// canEdit needs an open card; canEditPatch also needs a selected patch.
			bool canEditPatch = false;
			bool canEdit = !cardFile.IsClosed();
			if (currentPatch != null)
			{
				canEditPatch = canEdit;
			}

			emptyCardLabel.Visible = !canEdit;
			saveButton.Enabled = canEdit;
			saveAsButton.Enabled = canEdit;
			cardNameTextBox.Enabled = canEdit;

			// Patches
			nameTextBox.Enabled = canEditPatch;
			modeComboBox.Enabled = canEditPatch;
			channelsComboBox.Enabled = canEditPatch;
			precisionComboBox.Enabled = canEditPatch;
			alignmentComboBox.Enabled = canEditPatch;
			directionComboBox.Enabled = canEditPatch;
			modifiedCheckBox.Enabled = canEditPatch;
			headroomSlider.Enabled = canEditPatch;
			loadSampleButton.Enabled = canEditPatch;
			frameCountComboBox.Enabled = canEditPatch;
			offsetComboBox.Enabled = canEditPatch;

			// Adding stops at 26 patches, as in AddButton_Click and PatchListBox_DragDrop; each
			// move button needs a selection with a neighbour in its direction.
			addButton.Enabled = canEdit && patches.Count < 26;
			removeButton.Enabled = canEdit && patches.Count > 0;
			moveUpButton.Enabled = canEdit && patches.Count > 1 && patchListBox.SelectedIndex > 0;
			moveDownButton.Enabled = canEdit && (patches.Count > 1 && patchListBox.SelectedIndex != -1) && patchListBox.SelectedIndex < patches.Count - 1;
		}

		//Update the memory size display.
		private void UpdateSize()
		{
			// Starts from 3 * 4 * 1024 = 12288 and adds each layer's Output length shifted right
			// by its Priority, counting only layers whose Slot is -1 and the secondary only with
			// ShowWaveform. Example: 8000 samples at Priority 3 add 8000 >> 3 = 1000.
			long num = 3 * 4 * 1024;
			foreach (SampleDocument current in patches)
			{
				if (current.Primary.Output != null && current.Primary.Slot == -1)
				{
					num += current.Primary.Output.Length >> current.Primary.Priority;
				}

				if (current.Secondary.Output != null && current.ShowWaveform && current.Secondary.Slot == -1)
				{
					num += current.Secondary.Output.Length >> current.Secondary.Priority;
				}
			}
			memoryValueLabel.Text = num.ToString();
		}

		//Add a new patch slot.
		private void AddButton_Click(object sender, EventArgs e)
		{
			if (patches.Count >= 26 || cardFile.IsClosed())
			{
				return;
			}
			
			SampleDocument patch = new SampleDocument();
			// New patches get secondary Priority 3, so that output counts one eighth of its length
			// in UpdateSize.
			patch.Secondary.Priority = 3;
			patches.Add(patch);
			patchListBox.SelectedItem = patch;

			// For the first patch the handler is called directly, so currentPatch and the editors
			// get it even if setting SelectedItem raised no SelectedIndexChanged.
			if (patches.Count == 1)
			{
				this.PatchListBox_SelectedIndexChanged(patchListBox, EventArgs.Empty);
			}
			this.MakeDirty();
		}
		
		//Remove the selected patch.
		private void RemoveButton_Click(object sender, EventArgs e)
		{
			if (patches.Count < 1 || cardFile.IsClosed())
			{
				return;
			}

			int selectedIndex = patchListBox.SelectedIndex;
			// Without a selection nothing is removed.
			if (selectedIndex < 0) {
				return;
			}
			patches.RemoveAt( selectedIndex);
			// Slot values index this list, so after removal references to the removed patch become
			// -1 and those above it drop by one. Example: removing index 2 turns Slot 2 into -1
			// and Slot 4 into 3, and leaves Slot 1 alone.
			foreach (SampleDocument current in patches)
			{
				if (current.Secondary.Slot == selectedIndex)
				{
					current.Secondary.Slot = -1;
				}
				else
				{
					if (current.Secondary.Slot > selectedIndex)
					{
						Layer layer = current.Secondary;
						layer.Slot = layer.Slot - 1;
					}
				}
				if (current.Primary.Slot == selectedIndex)
				{
					current.Primary.Slot = -1;
				}
				else
				{
					if (current.Primary.Slot > selectedIndex)
					{
						Layer layer = current.Primary;
						layer.Slot = layer.Slot - 1;
					}
				}
			}
			// The selection shifts after RemoveAt, so currentPatch and the controls are resynced.
			this.PatchListBox_SelectedIndexChanged(patchListBox, EventArgs.Empty);
			this.MakeDirty();
		}

		/// <summary>
		/// Moves the patch at from to index to; callers pass only neighbours, so swapping the two
		/// indices in every Slot keeps references right. Example: moving index 3 up turns Slot 3
		/// into 2 and Slot 2 into 3.
		/// </summary>
		private void SwapSlots(int from, int to)
		{
			// Keeps the remove and insert from changing currentPatch while the list is briefly one
			// item short.
			suppressSelection = true;
			SampleDocument patch = patches[from];
			patches.RemoveAt(from);
			 patches.Insert(to, patch);
			patchListBox.SelectedIndex = to;
			 suppressSelection = false;
			foreach (SampleDocument current in patches)
			{
				if (current.Secondary.Slot == from)
				{
					current.Secondary.Slot = to;
				}
				else
				{
					if (current.Secondary.Slot == to)
					{
						current.Secondary.Slot = from;
					}
				}
				if (current.Primary.Slot == from)
				{
					current.Primary.Slot = to;
				}
				else
				{
					if (current.Primary.Slot == to)
					{
						current.Primary.Slot = from;
					}
				}
			}

			// With suppression lifted, one explicit call applies the final selection.
			this.PatchListBox_SelectedIndexChanged(patchListBox, EventArgs.Empty);
			this.MakeDirty();
		}
		
		private void MoveUpButton_Click(object sender, EventArgs e)
		{
			if (patches.Count < 2 || patchListBox.SelectedIndex < 1 || cardFile.IsClosed())
			{
				return;
			}
			int selectedIndex = patchListBox.SelectedIndex;
			this.SwapSlots(selectedIndex, selectedIndex - 1);
		}
		
		private void MoveDownButton_Click(object sender, EventArgs e)
		{
			if (patches.Count < 2 || patchListBox.SelectedIndex == -1 || patchListBox.SelectedIndex >= patches.Count - 1 || cardFile.IsClosed())
			{
				return;
			}
			int selectedIndex = patchListBox.SelectedIndex;
			this.SwapSlots(selectedIndex, selectedIndex + 1);
		}

		private void PatchListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (suppressSelection)
			{
				return;
			}

			// Direct calls pass patchListBox as sender; other senders are ignored.
			ListBox listBox = sender as ListBox;

			if (listBox == null)
			{
				return;
			}

			// Null when nothing is selected, which clears and disables the patch controls in
			// UpdateSettings.
			currentPatch = listBox.SelectedItem as SampleDocument;

			this.UpdateSettings();
		}
		
		private void PatchListBox_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking a patch opens the sample dialog for both layers.
			if ((sender as ListBox).SelectedIndex > -1 && !cardFile.IsClosed())
			{
				this.LoadBothButton_Click(this, EventArgs.Empty);
			}
		}
		
		//check extension is valid.
		private static bool IsAllowedExtension(string path)
		{
			string extension = Path.GetExtension(path).ToLower();
			foreach (string current in AllowedExtensions)
			{
				if (extension == current)
				{
					return true;
				}
			}
			return false;
	    }
		
		private void PatchListBox_DragEnter(object sender, DragEventArgs e)
		{
			// Starts as None, so drops are refused unless a card is open and at least one file has
			// an allowed extension.
			e.Effect = DragDropEffects.None;

			string[] array = e.Data.GetData(DataFormats.FileDrop, false) as string[];
			if (array == null || cardFile.IsClosed())
			{
				return;
			}

			foreach (string text in array)
			{
				if (IsAllowedExtension(text))
				{
					e.Effect = DragDropEffects.Copy;
					return;
				}
			}
		}
		
		private void PatchListBox_DragDrop(object sender, DragEventArgs e)
		{
			var array = e.Data.GetData(DataFormats.FileDrop, false) as string[];
			if (array == null || cardFile.IsClosed())
			{
				return;
			}

			// Records that an allowed file failed to load; files with other extensions are skipped
			// silently, and loading stops once patches.Count reaches 26.
			bool flag = false;
			foreach (string text in array)
			{
				if (IsAllowedExtension(text))
				{
					if (patches.Count >= 26)
					{
						break;
					}

					if (!cardFile.AddPatch(text))
					{
						flag = true;
					}
					else
					{
						this.MakeDirty();
					}
				}
			}
			
			// The list is refreshed once after all files, then one message reports any failures.
			this.UpdateDisplay();

			if (flag)
			{
				MessageBox.Show(Resources.ChunkNames.FilesNotLoadedMessage(), appTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		
		/// <summary>
		/// Loads one wave file into the current patch's layers chosen by target; the folder is
		/// remembered even if loading fails, and on success both editors are laid out again, the
		/// size updated and the card marked dirty.
		/// </summary>
		private void LoadSample(SampleDocument.WriteTarget target)
		{
			if (currentPatch == null || cardFile.IsClosed())
			{
				return;
			}

			string text = null;
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Multiselect = false;
				dlg.Filter = Resources.ChunkNames.WaveFileFilter();
				dlg.InitialDirectory = AppSettings.Default.LastSamplePath;

				if (dlg.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				text = dlg.FileName;
			}
			
			AppSettings.Default.LastSamplePath = Path.GetDirectoryName(text);
			AppSettings.Default.Save();
			if (currentPatch.Load(text, target))
			{
				// both layers: the one without a sample of its own gets an empty one
				secondaryEditor.RefreshLayout();
				primaryEditor.RefreshLayout();

				this.UpdateSize();
				this.MakeDirty();
				return;
			}
			
			MessageBox.Show(Resources.ChunkNames.SampleNotLoadedMessage(), appTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		
		//Load a sample into both layers
		private void LoadBothButton_Click(object sender, EventArgs e)
		{
			LoadSample(SampleDocument.WriteTarget.Both);
		}
		
		//Load a sample into the secondary layer
		private void SecondaryEditor_Refreshed(object sender, EventArgs e)
		{
			// Each editor's Refreshed event loads a sample into that editor's layer only.
			LoadSample(SampleDocument.WriteTarget.Secondary);
		}

		//Load a sample into the primary layer
		private void PrimaryEditor_Refreshed(object sender, EventArgs e)
		{
			LoadSample(SampleDocument.WriteTarget.Primary);
		}
		
		private void Editor_Changed(object sender, EventArgs e)
		{
			this.MakeDirty();
		}
		
		//Update the memory size display
		private void Editor_Edited(object sender, EventArgs e)
		{
			// a link may give the patch its rate: render and show the other layer too
			((sender == primaryEditor) ? secondaryEditor : primaryEditor).RefreshLayout();
			this.UpdateSize();
		}

		private void DefaultButton_Click(object sender, EventArgs e)
		{
		}

		// Update the name of CardFile
		private void CardNameTextBox_TextChanged(object sender, EventArgs e)
		{
			TextBox textBox = sender as TextBox;

			// Skips the write-back when UpdateDisplay sets the text itself.
			if (updatingControls != false || textBox == null)
			{
				return;
			}

			if (cardFile.IsClosed())
			{ //do not allow to apply parameter to CardFile if no memory locations loaded.
				return;
			}

			cardFile.SetName(textBox.Text);
			this.MakeDirty();
		}
		
		//Patch name change
		private void NameTextBox_TextChanged(object sender, EventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (currentPatch == null || updatingControls != false || textBox == null)
			{
				return;
			}

			if (cardFile.IsClosed())
			{ //do not allow to apply parameter to CardFile if no memory locations loaded.
				return;
			}

			// Renaming may make the bound list redraw the item, so any selection event raised
			// meanwhile is ignored.
			suppressSelection = true;
			currentPatch.Name = textBox.Text;
			suppressSelection = false;
			this.MakeDirty();
		}

		//Patch setting change
		private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox comboBox = sender as ComboBox;
			// A -1 index carries no value to write back.
			if (currentPatch == null || updatingControls != false || comboBox == null || comboBox.SelectedIndex == -1)
			{
				return;
			}

			if (cardFile.IsClosed())
			{ //do not allow to apply parameter to CardFile if no memory locations loaded.
				return;
			}

			if (comboBox == modeComboBox) {
				currentPatch.Mode = (ChannelMode)comboBox.SelectedItem;
			}
			else if (comboBox == channelsComboBox) {
				// The selected item's text is parsed with Convert.ToInt32, so these items must be
				// numeric.
				currentPatch.Channels = Convert.ToInt32(comboBox.SelectedItem);
			}
			else if (comboBox == precisionComboBox) {
				currentPatch.Precision = Convert.ToInt32(comboBox.SelectedItem);
			}
			else if (comboBox == alignmentComboBox) {
				currentPatch.Anchor = (Alignment)comboBox.SelectedItem;
			}
			else if (comboBox == directionComboBox) {
				currentPatch.Layout = (Direction)comboBox.SelectedItem;
				// A layout change also makes both editors re-apply their values.
				primaryEditor.ApplyValues();
				secondaryEditor.ApplyValues();
			}
			else if (comboBox == frameCountComboBox) {
				currentPatch.FrameCount = Convert.ToInt32(comboBox.SelectedItem);
			}
			else if (comboBox == offsetComboBox) {
				currentPatch.Offset = Convert.ToInt32(comboBox.SelectedItem);
			}
			
			this.MakeDirty();
		}
		
		private void CheckBox_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;
			if (currentPatch == null || updatingControls != false || checkBox == null)
			{
				return;
			}

			if (cardFile.IsClosed())
			{ //do not allow to apply parameter to CardFile if no memory locations loaded.
				return;
			}

			// Only modifiedCheckBox maps to a patch field, but any checkbox routed here marks the
			// card dirty.
			if (checkBox == modifiedCheckBox) {
				currentPatch.IsModified = checkBox.Checked;
			}

			this.MakeDirty();
		}
		
		private void HeadroomSlider_Changed(object sender, EventArgs e)
		{
			if (updatingControls || currentPatch == null || cardFile.IsClosed())
			{
				return;
			}

			var slider = sender as Slider;
			if (slider == headroomSlider) {
				// The slider's range is 0 to 15, set in InitializeComponent.
				currentPatch.Headroom = slider.GetValue();
			}

			this.MakeDirty();
		}

		private void ToggleCheckBox_CheckedChanged(object sender, EventArgs e)
		{}

		protected override void Dispose(bool disposing)
		{
			// components owns deviceTimer, so disposing it stops the polling.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and wires every control. Equal MinimumSize and MaximumSize fix the window size,
		/// and KeyPreview lets MainForm_KeyDown see keys first. deviceTimer is enabled here but
		/// ticks only once the message loop runs, after the constructor has created uploader.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			playButton = new System.Windows.Forms.Button();
			loadSampleButton = new System.Windows.Forms.Button();
			newButton = new System.Windows.Forms.Button();
			openButton = new System.Windows.Forms.Button();
			saveButton = new System.Windows.Forms.Button();
			deviceGroupBox = new System.Windows.Forms.GroupBox();
			programFileButton = new System.Windows.Forms.Button();
			statusLabel = new System.Windows.Forms.Label();
			deviceLabel = new System.Windows.Forms.Label();
			deviceComboBox = new System.Windows.Forms.ComboBox();
			progressBar = new System.Windows.Forms.ProgressBar();
			programButton = new System.Windows.Forms.Button();
			patchListBox = new ListBox();
			patchGroupBox = new System.Windows.Forms.GroupBox();
			moveDownButton = new System.Windows.Forms.Button();
			moveUpButton = new System.Windows.Forms.Button();
			removeButton = new System.Windows.Forms.Button();
			addButton = new System.Windows.Forms.Button();
			nameTextBox = new System.Windows.Forms.TextBox();
			nameLabel = new System.Windows.Forms.Label();
			modeComboBox = new System.Windows.Forms.ComboBox();
			alignmentComboBox = new System.Windows.Forms.ComboBox();
			modeLabel = new System.Windows.Forms.Label();
			alignmentLabel = new System.Windows.Forms.Label();
			precisionComboBox = new System.Windows.Forms.ComboBox();
			precisionLabel = new System.Windows.Forms.Label();
			channelsComboBox = new System.Windows.Forms.ComboBox();
			channelsLabel = new System.Windows.Forms.Label();
			directionComboBox = new System.Windows.Forms.ComboBox();
			directionLabel = new System.Windows.Forms.Label();
			optionCheckBox = new System.Windows.Forms.CheckBox();
			frameCountComboBox = new System.Windows.Forms.ComboBox();
			offsetComboBox = new System.Windows.Forms.ComboBox();
			memoryGroupBox = new System.Windows.Forms.GroupBox();
			memoryValueLabel = new System.Windows.Forms.Label();
			memoryLabel = new System.Windows.Forms.Label();
			modifiedCheckBox = new CheckBox();
			logoPictureBox = new PictureBox();
			deviceTimer = new Timer(components);
			convertButton = new System.Windows.Forms.Button();
			loadFileButton = new System.Windows.Forms.Button();
			extraButton = new System.Windows.Forms.Button();
			primaryEditor = new EnvelopeEditor();
			secondaryEditor = new EnvelopeEditor();
			headroomSlider = new Slider();
			saveAsButton = new System.Windows.Forms.Button();
			cardNameLabel = new System.Windows.Forms.Label();
			cardNameTextBox = new System.Windows.Forms.TextBox();
			defaultButton = new System.Windows.Forms.Button();
			toggleCheckBox = new System.Windows.Forms.CheckBox();
			emptyCardLabel = new System.Windows.Forms.Label();
			deviceGroupBox.SuspendLayout();
			patchGroupBox.SuspendLayout();
			memoryGroupBox.SuspendLayout();
			((ISupportInitialize)logoPictureBox).BeginInit();
			this.SuspendLayout();
			// playButton
			playButton.Location = new Point(347, 452);
			playButton.Name = Resources.ChunkNames.PlayButtonName();
			playButton.Size = new Size(80, 80);
			playButton.TabIndex = 0;
			playButton.Text = Resources.ChunkNames.PlayButtonText();
			playButton.UseVisualStyleBackColor = true;
			playButton.Click += new EventHandler(this.PlayButton_Click);
			// loadSampleButton
			loadSampleButton.Enabled = false;
			loadSampleButton.Location = new Point(439, 12);
			loadSampleButton.Name = Resources.ChunkNames.LoadSampleButtonName();
			loadSampleButton.Size = new Size(116, 32);
			loadSampleButton.TabIndex = 16;
			loadSampleButton.Text = Resources.ChunkNames.LoadSampleButtonText();
			loadSampleButton.UseVisualStyleBackColor = true;
			loadSampleButton.Click += new EventHandler(this.LoadBothButton_Click);
			// newButton
			newButton.Location = new Point(12, 12);
			newButton.Name = Resources.ChunkNames.NewButtonName();
			newButton.Size = new Size(96, 32);
			newButton.TabIndex = 19;
			newButton.Text = Resources.ChunkNames.NewButtonText();
			newButton.UseVisualStyleBackColor = true;
			newButton.Click += new EventHandler(this.NewButton_Click);
			// openButton
			openButton.Location = new Point(114, 12);
			openButton.Name = Resources.ChunkNames.OpenButtonName();
			openButton.Size = new Size(96, 32);
			openButton.TabIndex = 20;
			openButton.Text = Resources.ChunkNames.OpenButtonText();
			openButton.UseVisualStyleBackColor = true;
			openButton.Click += new EventHandler(this.OpenButton_Click);
			// saveButton
			saveButton.Location = new Point(216, 12);
			saveButton.Name = Resources.ChunkNames.SaveButtonName();
			saveButton.Size = new Size(96, 32);
			saveButton.TabIndex = 21;
			saveButton.Text = Resources.ChunkNames.SaveButtonText();
			saveButton.UseVisualStyleBackColor = true;
			saveButton.Click += new EventHandler(this.SaveButton_Click);
			// deviceGroupBox
			deviceGroupBox.Controls.Add(programFileButton);
			deviceGroupBox.Controls.Add(statusLabel);
			deviceGroupBox.Controls.Add(deviceLabel);
			deviceGroupBox.Controls.Add(deviceComboBox);
			deviceGroupBox.Controls.Add(progressBar);
			deviceGroupBox.Controls.Add(programButton);
			deviceGroupBox.Location = new Point(12, 603);
			deviceGroupBox.Name = Resources.ChunkNames.DeviceGroupBoxName();
			deviceGroupBox.Size = new Size(415, 105);
			deviceGroupBox.TabIndex = 71;
			deviceGroupBox.TabStop = false;
			deviceGroupBox.Text = Resources.ChunkNames.DeviceGroupBoxText();
			// programFileButton
			programFileButton.Location = new Point(293, 46);
			programFileButton.Name = Resources.ChunkNames.ProgramFileButtonName();
			programFileButton.Size = new Size(107, 23);
			programFileButton.TabIndex = 36;
			programFileButton.Text = Resources.ChunkNames.ProgramFileButtonText();
			programFileButton.UseVisualStyleBackColor = true;
			programFileButton.Click += new EventHandler(this.ProgramFileButton_Click);
			// statusLabel
			statusLabel.AutoSize = true;
			statusLabel.Location = new Point(6, 48);
			statusLabel.Name = Resources.ChunkNames.StatusLabelName();
			statusLabel.Size = new Size(81, 13);
			statusLabel.TabIndex = 35;
			statusLabel.Text = Resources.ChunkNames.StatusLabelName();
			// deviceLabel
			deviceLabel.AutoSize = true;
			deviceLabel.Location = new Point(6, 22);
			deviceLabel.Name = Resources.ChunkNames.DeviceLabelName();
			deviceLabel.Size = new Size(44, 13);
			deviceLabel.TabIndex = 34;
			deviceLabel.Text = Resources.ChunkNames.DeviceLabelText();
			// deviceComboBox
			deviceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			deviceComboBox.FormattingEnabled = true;
			deviceComboBox.Location = new Point(56, 19);
			deviceComboBox.Name = Resources.ChunkNames.DeviceComboBoxName();
			deviceComboBox.Size = new Size(219, 21);
			deviceComboBox.TabIndex = 32;
			deviceComboBox.SelectedIndexChanged += new EventHandler(this.DeviceComboBox_SelectedIndexChanged);
			// progressBar
			progressBar.Location = new Point(6, 75);
			progressBar.Name = Resources.ChunkNames.ProgressBarName();
			progressBar.Size = new Size(394, 23);
			progressBar.TabIndex = 31;
			// programButton
			programButton.Location = new Point(293, 17);
			programButton.Name = Resources.ChunkNames.ProgramButtonName();
			programButton.Size = new Size(107, 23);
			programButton.TabIndex = 12;
			programButton.Text = Resources.ChunkNames.ProgramButtonText();
			programButton.UseVisualStyleBackColor = true;
			programButton.Click += new EventHandler(this.ProgramButton_Click);
			// patchListBox
			patchListBox.AllowDrop = true;
			patchListBox.Location = new Point(6, 19);
			patchListBox.Name = Resources.ChunkNames.PatchListBoxName();
			patchListBox.Size = new Size(104, 342);
			patchListBox.TabIndex = 74;
			patchListBox.SelectedIndexChanged += new EventHandler(this.PatchListBox_SelectedIndexChanged);
			patchListBox.DragDrop += new DragEventHandler(this.PatchListBox_DragDrop);
			patchListBox.DragEnter += new DragEventHandler(this.PatchListBox_DragEnter);
			patchListBox.DoubleClick += new EventHandler(this.PatchListBox_DoubleClick);
			// patchGroupBox
			patchGroupBox.Controls.Add(moveDownButton);
			patchGroupBox.Controls.Add(patchListBox);
			patchGroupBox.Controls.Add(moveUpButton);
			patchGroupBox.Controls.Add(removeButton);
			patchGroupBox.Controls.Add(addButton);
			patchGroupBox.Location = new Point(12, 194);
			patchGroupBox.Name = Resources.ChunkNames.PatchGroupBoxName();
			patchGroupBox.Size = new Size(145, 397);
			patchGroupBox.TabIndex = 75;
			patchGroupBox.TabStop = false;
			patchGroupBox.Text = Resources.ChunkNames.PatchGroupBoxText();
			// moveDownButton
			moveDownButton.Image = ImageResources.GetDownImage();
			moveDownButton.Location = new Point(116, 193);
			moveDownButton.Name = Resources.ChunkNames.MoveDownButtonName();
			moveDownButton.Size = new Size(24, 64);
			moveDownButton.TabIndex = 133;
			moveDownButton.UseVisualStyleBackColor = true;
			moveDownButton.Click += new EventHandler(this.MoveDownButton_Click);
			// moveUpButton
			moveUpButton.Image = ImageResources.GetUpImage();
			moveUpButton.Location = new Point(116, 123);
			moveUpButton.Name = Resources.ChunkNames.MoveUpButtonName();
			moveUpButton.Size = new Size(24, 64);
			moveUpButton.TabIndex = 132;
			moveUpButton.UseVisualStyleBackColor = true;
			moveUpButton.Click += new EventHandler(this.MoveUpButton_Click);
			// removeButton
			removeButton.Enabled = false;
			removeButton.Image = ImageResources.GetRemoveImage();
			removeButton.Location = new Point(86, 367);
			removeButton.Name = Resources.ChunkNames.RemoveButtonName();
			removeButton.Size = new Size(24, 24);
			removeButton.TabIndex = 89;
			removeButton.UseVisualStyleBackColor = true;
			removeButton.Click += new EventHandler(this.RemoveButton_Click);
			// addButton
			addButton.Image = ImageResources.GetAddImage();
			addButton.Location = new Point(56, 367);
			addButton.Name = Resources.ChunkNames.AddButtonName();
			addButton.Size = new Size(24, 24);
			addButton.TabIndex = 88;
			addButton.UseVisualStyleBackColor = true;
			addButton.Click += new EventHandler(this.AddButton_Click);
			// nameTextBox
			nameTextBox.AcceptsReturn = true;
			nameTextBox.Location = new Point(100, 103);
			nameTextBox.MaxLength = 8;
			nameTextBox.Name = Resources.ChunkNames.NameTextBoxName();
			nameTextBox.Size = new Size(79, 20);
			nameTextBox.TabIndex = 90;
			nameTextBox.TextChanged += new EventHandler(this.NameTextBox_TextChanged);
			// nameLabel
			nameLabel.AutoSize = true;
			nameLabel.Location = new Point(27, 106);
			nameLabel.Name = Resources.ChunkNames.NameLabelName();
			nameLabel.Size = new Size(58, 13);
			nameLabel.TabIndex = 93;
			nameLabel.Text = Resources.ChunkNames.NameLabelText();
			// modeComboBox
			modeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			modeComboBox.FormattingEnabled = true;
			modeComboBox.Location = new Point(100, 129);
			modeComboBox.Name = Resources.ChunkNames.ModeComboBoxName();
			modeComboBox.Size = new Size(79, 21);
			modeComboBox.TabIndex = 94;
			modeComboBox.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectedIndexChanged);
			// alignmentComboBox
			alignmentComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			alignmentComboBox.FormattingEnabled = true;
			alignmentComboBox.Location = new Point(100, 156);
			alignmentComboBox.Name = Resources.ChunkNames.AlignmentComboBoxName();
			alignmentComboBox.Size = new Size(79, 21);
			alignmentComboBox.TabIndex = 95;
			alignmentComboBox.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectedIndexChanged);
			// modeLabel
			modeLabel.AutoSize = true;
			modeLabel.Location = new Point(27, 132);
			modeLabel.Name = Resources.ChunkNames.ModeLabelName();
			modeLabel.Size = new Size(38, 13);
			modeLabel.TabIndex = 96;
			modeLabel.Text = Resources.ChunkNames.ModeLabelText();
			// alignmentLabel
			alignmentLabel.AutoSize = true;
			alignmentLabel.Location = new Point(27, 159);
			alignmentLabel.Name = Resources.ChunkNames.AlignmentLabelName();
			alignmentLabel.Size = new Size(39, 13);
			alignmentLabel.TabIndex = 97;
			alignmentLabel.Text = Resources.ChunkNames.AlignmentLabelText();
			// precisionComboBox
			precisionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			precisionComboBox.FormattingEnabled = true;
			precisionComboBox.Items.AddRange(new object[]{Resources.ChunkNames.Item0(), Resources.ChunkNames.Item1(), Resources.ChunkNames.Item2(), Resources.ChunkNames.Item3(), Resources.ChunkNames.Item4(), Resources.ChunkNames.Item5(), Resources.ChunkNames.Item6(), Resources.ChunkNames.Item7(), Resources.ChunkNames.Item8(), Resources.ChunkNames.Item9(), Resources.ChunkNames.Item10(), Resources.ChunkNames.Item11(), Resources.ChunkNames.Item12(), Resources.ChunkNames.Item13(), Resources.ChunkNames.Item14(), Resources.ChunkNames.Item15()});
			precisionComboBox.Location = new Point(292, 103);
			precisionComboBox.Name = Resources.ChunkNames.PrecisionComboBoxName();
			precisionComboBox.Size = new Size(79, 21);
			precisionComboBox.TabIndex = 98;
			precisionComboBox.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectedIndexChanged);
			// precisionLabel
			precisionLabel.AutoSize = true;
			precisionLabel.Location = new Point(219, 106);
			precisionLabel.Name = Resources.ChunkNames.PrecisionLabelName();
			precisionLabel.Size = new Size(45, 13);
			precisionLabel.TabIndex = 99;
			precisionLabel.Text = Resources.ChunkNames.PrecisionLabelText();
			// channelsComboBox
			channelsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			channelsComboBox.FormattingEnabled = true;
			channelsComboBox.Items.AddRange(new object[]{Resources.ChunkNames.Item1(), Resources.ChunkNames.Item2(), Resources.ChunkNames.Item3(), Resources.ChunkNames.Item4(), Resources.ChunkNames.Item5(), Resources.ChunkNames.Item6(), Resources.ChunkNames.Item7(), Resources.ChunkNames.Item8()});
			channelsComboBox.Location = new Point(292, 130);
			channelsComboBox.Name = Resources.ChunkNames.ChannelsComboBoxName();
			channelsComboBox.Size = new Size(79, 21);
			channelsComboBox.TabIndex = 100;
			channelsComboBox.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectedIndexChanged);
			// channelsLabel
			channelsLabel.AutoSize = true;
			channelsLabel.Location = new Point(219, 133);
			channelsLabel.Name = Resources.ChunkNames.ChannelsLabelName();
			channelsLabel.Size = new Size(35, 13);
			channelsLabel.TabIndex = 101;
			channelsLabel.Text = Resources.ChunkNames.ChannelsLabelText();
			// directionComboBox
			directionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			directionComboBox.FormattingEnabled = true;
			directionComboBox.Items.AddRange(new object[]{Resources.ChunkNames.ForwardItem(), Resources.ChunkNames.BackwardItem()});
			directionComboBox.Location = new Point(292, 157);
			directionComboBox.Name = Resources.ChunkNames.DirectionComboBoxName();
			directionComboBox.Size = new Size(79, 21);
			directionComboBox.TabIndex = 102;
			directionComboBox.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectedIndexChanged);
			// directionLabel
			directionLabel.AutoSize = true;
			directionLabel.Location = new Point(219, 160);
			directionLabel.Name = Resources.ChunkNames.DirectionLabelName();
			directionLabel.Size = new Size(72, 13);
			directionLabel.TabIndex = 103;
			directionLabel.Text = Resources.ChunkNames.DirectionLabelText();
			// optionCheckBox
			optionCheckBox.AutoSize = true;
			optionCheckBox.Location = new Point(253, 351);
			optionCheckBox.Name = Resources.ChunkNames.OptionCheckBoxName();
			optionCheckBox.Size = new Size(101, 17);
			optionCheckBox.TabIndex = 109;
			optionCheckBox.Text = Resources.ChunkNames.OptionCheckBoxText();
			optionCheckBox.UseVisualStyleBackColor = true;
			optionCheckBox.Visible = false;
			// frameCountComboBox
			frameCountComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			frameCountComboBox.FormattingEnabled = true;
			frameCountComboBox.Items.AddRange(new object[]{Resources.ChunkNames.Item0(), Resources.ChunkNames.Item1(), Resources.ChunkNames.Item2(), Resources.ChunkNames.Item3(), Resources.ChunkNames.Item4(), Resources.ChunkNames.Item5(), Resources.ChunkNames.Item6(), Resources.ChunkNames.Item7(), Resources.ChunkNames.Item8(), Resources.ChunkNames.Item9(), Resources.ChunkNames.Item10(), Resources.ChunkNames.Item11(), Resources.ChunkNames.Item12(), Resources.ChunkNames.Item13(), Resources.ChunkNames.Item14(), Resources.ChunkNames.Item15()});
			frameCountComboBox.Location = new Point(564, 23);
			frameCountComboBox.Name = Resources.ChunkNames.FrameCountComboBoxName();
			frameCountComboBox.Size = new Size(66, 21);
			frameCountComboBox.TabIndex = 110;
			frameCountComboBox.Visible = false;
			frameCountComboBox.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectedIndexChanged);
			// offsetComboBox
			offsetComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			offsetComboBox.FormattingEnabled = true;
			offsetComboBox.Items.AddRange(new object[]{Resources.ChunkNames.Item0(), Resources.ChunkNames.Item1(), Resources.ChunkNames.Item2(), Resources.ChunkNames.Item3(), Resources.ChunkNames.Item4(), Resources.ChunkNames.Item5(), Resources.ChunkNames.Item6(), Resources.ChunkNames.Item7(), Resources.ChunkNames.Item8(), Resources.ChunkNames.Item9(), Resources.ChunkNames.Item10(), Resources.ChunkNames.Item11(), Resources.ChunkNames.Item12(), Resources.ChunkNames.Item13(), Resources.ChunkNames.Item14(), Resources.ChunkNames.Item15()});
			offsetComboBox.Location = new Point(982, 23);
			offsetComboBox.Name = Resources.ChunkNames.OffsetComboBoxName();
			offsetComboBox.Size = new Size(66, 21);
			offsetComboBox.TabIndex = 111;
			offsetComboBox.Visible = false;
			offsetComboBox.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectedIndexChanged);
			// memoryGroupBox
			memoryGroupBox.Controls.Add(memoryValueLabel);
			memoryGroupBox.Controls.Add(memoryLabel);
			memoryGroupBox.Location = new Point(163, 538);
			memoryGroupBox.Name = Resources.ChunkNames.MemoryGroupBoxName();
			memoryGroupBox.Size = new Size(264, 53);
			memoryGroupBox.TabIndex = 116;
			memoryGroupBox.TabStop = false;
			memoryGroupBox.Text = Resources.ChunkNames.MemoryGroupBoxText();
			// memoryValueLabel
			memoryValueLabel.AutoSize = true;
			memoryValueLabel.Location = new Point(165, 22);
			memoryValueLabel.Name = Resources.ChunkNames.MemoryValueLabelName();
			memoryValueLabel.Size = new Size(13, 13);
			memoryValueLabel.TabIndex = 1;
			memoryValueLabel.Text = Resources.ChunkNames.Item0();
			// memoryLabel
			memoryLabel.AutoSize = true;
			memoryLabel.Location = new Point(67, 22);
			memoryLabel.Name = Resources.ChunkNames.MemoryLabelName();
			memoryLabel.Size = new Size(92, 13);
			memoryLabel.TabIndex = 0;
			memoryLabel.Text = Resources.ChunkNames.MemoryLabelText();
			// modifiedCheckBox
			modifiedCheckBox.AutoSize = true;
			modifiedCheckBox.Location = new Point(293, 194);
			modifiedCheckBox.Name = Resources.ChunkNames.ModifiedCheckBoxName();
			modifiedCheckBox.Size = new Size(72, 17);
			modifiedCheckBox.TabIndex = 118;
			modifiedCheckBox.Text = Resources.ChunkNames.ModifiedCheckBoxText();
			modifiedCheckBox.UseVisualStyleBackColor = true;
			modifiedCheckBox.CheckedChanged += new EventHandler(this.CheckBox_CheckedChanged);
			// logoPictureBox
			logoPictureBox.Image = ImageResources.GetLogo();
			logoPictureBox.Location = new Point(1108, 12);
			logoPictureBox.Name = Resources.ChunkNames.LogoPictureBoxName();
			logoPictureBox.Size = new Size(155, 40);
			logoPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			logoPictureBox.TabIndex = 123;
			logoPictureBox.TabStop = false;
			// deviceTimer
			deviceTimer.Enabled = true;
			deviceTimer.Interval = 250;
			deviceTimer.Tick += new EventHandler(this.DeviceTimer_Tick);
			// convertButton
			convertButton.Location = new Point(172, 347);
			convertButton.Name = Resources.ChunkNames.ConvertButtonName();
			convertButton.Size = new Size(75, 23);
			convertButton.TabIndex = 124;
			convertButton.Text = Resources.ChunkNames.ConvertButtonText();
			convertButton.UseVisualStyleBackColor = true;
			convertButton.Visible = false;
			convertButton.Click += new EventHandler(this.ConvertButton_Click);
			// loadFileButton
			loadFileButton.Location = new Point(172, 318);
			loadFileButton.Name = Resources.ChunkNames.LoadFileButtonName();
			loadFileButton.Size = new Size(75, 23);
			loadFileButton.TabIndex = 125;
			loadFileButton.Text = Resources.ChunkNames.LoadFileButtonText();
			loadFileButton.UseVisualStyleBackColor = true;
			loadFileButton.Visible = false;
			loadFileButton.Click += new EventHandler(this.LoadFileButton_Click);
			// extraButton
			extraButton.Location = new Point(172, 389);
			extraButton.Name = Resources.ChunkNames.ExtraButtonName();
			extraButton.Size = new Size(75, 23);
			extraButton.TabIndex = 126;
			extraButton.Text = Resources.ChunkNames.ExtraButtonText();
			extraButton.UseVisualStyleBackColor = true;
			extraButton.Visible = false;
			extraButton.Click += new EventHandler(this.ExtraButton_Click);
			// toggleCheckBox
			toggleCheckBox.AutoSize = true;
			toggleCheckBox.Location = new Point(172, 194);
			toggleCheckBox.Name = Resources.ChunkNames.ToggleCheckBoxName();
			toggleCheckBox.Size = new Size(76, 17);
			toggleCheckBox.TabIndex = 133;
			toggleCheckBox.Text = Resources.ChunkNames.ToggleCheckBoxText();
			toggleCheckBox.UseVisualStyleBackColor = true;
			toggleCheckBox.Visible = false;
			toggleCheckBox.CheckedChanged += new EventHandler(this.ToggleCheckBox_CheckedChanged);
			// emptyCardLabel
			emptyCardLabel.AutoSize = true;
			emptyCardLabel.Font = new Font(Resources.ChunkNames.EmptyCardLabelFont(), 15.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			emptyCardLabel.ForeColor = Color.FromArgb(243, 145, 0);
			emptyCardLabel.Location = new Point(760, 19);
			emptyCardLabel.Name = Resources.ChunkNames.EmptyCardLabelName();
			emptyCardLabel.Size = new Size(180, 25);
			emptyCardLabel.TabIndex = 134;
			emptyCardLabel.Text = Resources.ChunkNames.EmptyCardLabelText();
			emptyCardLabel.TextAlign = ContentAlignment.MiddleCenter;
			emptyCardLabel.Visible = false;
			// primaryEditor
			primaryEditor.CurveSource = null;
			primaryEditor.Patch = null;
			primaryEditor.Location = new Point(852, 65);
			primaryEditor.Name = Resources.ChunkNames.PrimaryEditorName();
			primaryEditor.Mode = CaseMode.LowerCase;
			primaryEditor.Size = new Size(412, 643);
			primaryEditor.TabIndex = 128;
			primaryEditor.Changed += new EventHandler(this.Editor_Changed);
			primaryEditor.Edited += new EventHandler(this.Editor_Edited);
			primaryEditor.Refreshed += new EventHandler(this.PrimaryEditor_Refreshed);
			// secondaryEditor
			secondaryEditor.CurveSource = null;
			secondaryEditor.Patch = null;
			secondaryEditor.Location = new Point(433, 65);
			secondaryEditor.Name = Resources.ChunkNames.SecondaryEditorName();
			secondaryEditor.Mode = CaseMode.UpperCase;
			secondaryEditor.Size = new Size(412, 643);
			secondaryEditor.TabIndex = 127;
			secondaryEditor.Changed += new EventHandler(this.Editor_Changed);
			secondaryEditor.Edited += new EventHandler(this.Editor_Edited);
			secondaryEditor.Refreshed += new EventHandler(this.SecondaryEditor_Refreshed);
			// headroomSlider
			headroomSlider.SetCaption(Resources.ChunkNames.LevelCaption());
			headroomSlider.ImeMode = ImeMode.On;
			headroomSlider.SetLargeChange(5);
			headroomSlider.Location = new Point(305, 217);
			headroomSlider.SetMaximum(15);
			headroomSlider.SetMinimum(0);
			headroomSlider.Name = Resources.ChunkNames.HeadroomSliderName();
			headroomSlider.SetTicks(false);
			headroomSlider.SetWarning(false);
			headroomSlider.SetBorder(false);
			headroomSlider.Size = new Size(50, 90);
			headroomSlider.SetSmallChange(1);
			headroomSlider.TabIndex = 121;
			headroomSlider.SetUnit(null);
			headroomSlider.SetValue(0);
			headroomSlider.AddValueChanged(new EventHandler(this.HeadroomSlider_Changed));
			// saveAsButton
			saveAsButton.Location = new Point(318, 12);
			saveAsButton.Name = Resources.ChunkNames.SaveAsButtonName();
			saveAsButton.Size = new Size(96, 32);
			saveAsButton.TabIndex = 129;
			saveAsButton.Text = Resources.ChunkNames.SaveAsButtonText();
			saveAsButton.UseVisualStyleBackColor = true;
			saveAsButton.Click += new EventHandler(this.SaveAsButton_Click);
			// cardNameLabel
			cardNameLabel.AutoSize = true;
			cardNameLabel.Location = new Point(27, 68);
			cardNameLabel.Name = Resources.ChunkNames.CardNameLabelName();
			cardNameLabel.Size = new Size(60, 13);
			cardNameLabel.TabIndex = 131;
			cardNameLabel.Text = Resources.ChunkNames.CardNameLabelText();
			// cardNameTextBox
			cardNameTextBox.AcceptsReturn = true;
			cardNameTextBox.Location = new Point(100, 65);
			cardNameTextBox.MaxLength = 8;
			cardNameTextBox.Name = Resources.ChunkNames.CardNameTextBoxName();
			cardNameTextBox.Size = new Size(79, 20);
			cardNameTextBox.TabIndex = 130;
			cardNameTextBox.TextChanged += new EventHandler(this.CardNameTextBox_TextChanged);
			// defaultButton
			defaultButton.Location = new Point(222, 63);
			defaultButton.Name = Resources.ChunkNames.DefaultButtonName();
			defaultButton.Size = new Size(149, 23);
			defaultButton.TabIndex = 132;
			defaultButton.Text = Resources.ChunkNames.DefaultButtonText();
			defaultButton.UseVisualStyleBackColor = true;
			defaultButton.Visible = false;
			defaultButton.Click += new EventHandler(this.DefaultButton_Click);
			// MainForm
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(1275, 713);
			this.Controls.Add(emptyCardLabel);
			this.Controls.Add(toggleCheckBox);
			this.Controls.Add(defaultButton);
			this.Controls.Add(cardNameLabel);
			this.Controls.Add(cardNameTextBox);
			this.Controls.Add(saveAsButton);
			this.Controls.Add(primaryEditor);
			this.Controls.Add(secondaryEditor);
			this.Controls.Add(extraButton);
			this.Controls.Add(loadFileButton);
			this.Controls.Add(convertButton);
			this.Controls.Add(logoPictureBox);
			this.Controls.Add(headroomSlider);
			this.Controls.Add(modifiedCheckBox);
			this.Controls.Add(memoryGroupBox);
			this.Controls.Add(offsetComboBox);
			this.Controls.Add(frameCountComboBox);
			this.Controls.Add(optionCheckBox);
			this.Controls.Add(directionLabel);
			this.Controls.Add(directionComboBox);
			this.Controls.Add(channelsLabel);
			this.Controls.Add(channelsComboBox);
			this.Controls.Add(precisionLabel);
			this.Controls.Add(precisionComboBox);
			this.Controls.Add(alignmentLabel);
			this.Controls.Add(modeLabel);
			this.Controls.Add(alignmentComboBox);
			this.Controls.Add(modeComboBox);
			this.Controls.Add(nameLabel);
			this.Controls.Add(nameTextBox);
			this.Controls.Add(patchGroupBox);
			this.Controls.Add(deviceGroupBox);
			this.Controls.Add(saveButton);
			this.Controls.Add(openButton);
			this.Controls.Add(newButton);
			this.Controls.Add(loadSampleButton);
			this.Controls.Add(playButton);
			KeyPreview = true;
			MaximizeBox = false;
			this.MaximumSize = new Size(1291, 752);
			this.MinimumSize = new Size(1291, 752);
			this.Name = Resources.ChunkNames.MainFormName();
			SizeGripStyle = SizeGripStyle.Hide;
			this.Text = Resources.ChunkNames.MainFormText();
			FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
			this.KeyDown += new KeyEventHandler(this.MainForm_KeyDown);
			this.KeyPress += new KeyPressEventHandler(this.MainForm_KeyPress);
			deviceGroupBox.ResumeLayout(false);
			deviceGroupBox.PerformLayout();
			patchGroupBox.ResumeLayout(false);
			memoryGroupBox.ResumeLayout(false);
			memoryGroupBox.PerformLayout();
			((ISupportInitialize)logoPictureBox).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
