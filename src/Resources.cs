/*
 * Supplies every fixed string the program uses. Each comes from its own parameterless static
 * method that returns a literal, so nothing here holds state or depends on call order. Some are
 * plain texts, some are identifiers to compare or assign, and some are composite format strings
 * whose placeholders the caller fills with String.Format. Editing one changes what the program
 * shows or matches wherever that method is called.
 */
namespace Audio
{
	/// <summary>
	/// The only members are in the nested class, so callers go through Resources.ChunkNames.
	/// </summary>
	public static class Resources
	{
		/// <summary>
		/// The program's strings: chunk ids, control names and texts, messages and formats.
		/// </summary>
		public static class ChunkNames
		{
			// RIFF chunk ids, compared after ToLower()
			public static string Riff() { return "riff"; }
			/// <summary>
			/// RIFF chunk ids are four characters long, so this one carries a trailing space and
			/// must keep it to match.
			/// </summary>
			public static string Format() { return "fmt "; }
			public static string Data() { return "data"; }
			/// <summary>
			/// Sampler and SamplerChunkId return the same text, so either one matches that chunk.
			/// </summary>
			public static string Sampler() { return "smpl"; }
			public static string SamplerChunkId() { return "smpl"; }
			public static string Fact() { return "fact"; }
			public static string List() { return "list"; }
			public static string Instrument() { return "inst"; }
			/// <summary>
			/// A single space, not a four-character id.
			/// </summary>
			public static string Padding() { return " "; }

			// Card, patches and files
			public static string CardImageId() { return "AUDIOCARD512"; }
			public static string DefaultPatchName() { return "Empty"; }
			/// <summary>
			/// A member name, "Name", rather than a shown text.
			/// </summary>
			public static string NameProperty() { return "Name"; }
			public static string EmptyString() { return ""; }
			public static string Space() { return " "; }
			/// <summary>
			/// Path.GetExtension returns the extension with its dot, so this text, dot included,
			/// can be compared with that result directly.
			/// </summary>
			public static string WaveExtension() { return ".wav"; }
			public static string KeyParamName() { return "key"; }
			public static string NonceParamName() { return "nonce"; }

			// Window title and status
			public static string MainFormText() { return "Sample Card Editor"; }
			/// <summary>
			/// Starts with a space and ends with "v", so the title text, this and a version N
			/// placed in a row read "Sample Card Editor vN".
			/// </summary>
			public static string VersionSeparator() { return " v"; }
			public static string UntitledFileName() { return "Untitled"; }
			/// <summary>
			/// Begins with its own space, so placed right after a name it reads, for example,
			/// "Untitled *".
			/// </summary>
			public static string ModifiedMarker() { return " *"; }
			/// <summary>
			/// Takes three arguments, and the second and third are joined with no separator. With
			/// "A", "B" and " *", String.Format gives "A - B *".
			/// </summary>
			public static string TitleFormat() { return "{0} - {1}{2}"; }
			public static string ProgrammedInText() { return "Programmed in "; }
			/// <summary>
			/// A custom numeric format with one decimal place: 1.26 formats as "1.3" and 0.04 as
			/// "0.0".
			/// </summary>
			public static string SecondsFormat() { return "0.0"; }
			public static string SecondsSuffix() { return " s"; }
			/// <summary>
			/// Ends with a full stop, unlike ProgrammedInText, which ends with a space so that a
			/// following value runs on from it.
			/// </summary>
			public static string ProgrammingFailedText() { return "Programming failed."; }

			// Dialog filters
			public static string CardImageFilter() { return "Card images (*.bin)|*.bin|All files (*.*)|*.*"; }
			/// <summary>
			/// File dialog filters are description|pattern pairs separated by bars. The card file
			/// and card image filters offer two choices each, and the wave filter only one.
			/// </summary>
			public static string CardFileFilter() { return "Card files (*.card)|*.card|All files (*.*)|*.*"; }
			public static string WaveFileFilter() { return "Wave files (*.wav)|*.wav"; }

			// Messages
			public static string NoPatchesMessage() { return "The card has no patches to program."; }
			/// <summary>
			/// Messages are whole sentences ending in a full stop and can stand alone, unlike the
			/// reason texts below.
			/// </summary>
			public static string SamplesTooLargeMessage() { return "The samples do not fit in the card's memory."; }
			public static string FileTooLargeMessage() { return "The file is too large for a card image."; }
			public static string NotCardImageMessage() { return "The file is not a card image."; }
			public static string SaveChangesMessage() { return "The card has changed. Save the changes?"; }
			/// <summary>
			/// All four reason texts start in lower case and have no full stop, so any of them fits
			/// the open-failed message. For example, it gives "The card could not be opened: it is
			/// damaged."
			/// </summary>
			public static string NotCardFileReason() { return "it is not a card file"; }
			public static string NewerVersionReason() { return "it was made by a newer version"; }
			public static string DamagedReason() { return "it is damaged"; }
			public static string ReadErrorReason() { return "it could not be read"; }
			/// <summary>
			/// Holds one placeholder, just before the closing full stop.
			/// </summary>
			public static string OpenFailedMessage() { return "The card could not be opened: {0}."; }
			public static string SaveFailedMessage() { return "The card could not be saved."; }
			public static string FilesNotLoadedMessage() { return "Some files could not be loaded."; }
			public static string SampleNotLoadedMessage() { return "The sample could not be loaded."; }

			// Slider value formats
			public static string DecibelFormat() { return "{0:0.0}dB"; }
			/// <summary>
			/// Both slider formats put a custom numeric format inside the placeholder: -3.04 gives
			/// "-3.0dB" with the decibel format, and 49.6 gives "50%" here.
			/// </summary>
			public static string PercentFormat() { return "{0:0}%"; }

			// Combo box items
			public static string Item0() { return "0"; }
			/// <summary>
			/// Together with Item0, these give sixteen consecutive number texts, "0" through "15".
			/// </summary>
			public static string Item1() { return "1"; }
			public static string Item2() { return "2"; }
			public static string Item3() { return "3"; }
			public static string Item4() { return "4"; }
			public static string Item5() { return "5"; }
			public static string Item6() { return "6"; }
			public static string Item7() { return "7"; }
			public static string Item8() { return "8"; }
			public static string Item9() { return "9"; }
			public static string Item10() { return "10"; }
			public static string Item11() { return "11"; }
			public static string Item12() { return "12"; }
			public static string Item13() { return "13"; }
			public static string Item14() { return "14"; }
			public static string Item15() { return "15"; }
			public static string ForwardItem() { return "Forward"; }
			public static string BackwardItem() { return "Backward"; }
			/// <summary>
			/// The off text is followed by eight dB texts; they rise in even 12 dB steps up to 72
			/// dB, then jump to 96 and 192.
			/// </summary>
			public static string QualityOffItem() { return "Off"; }
			public static string Quality12DbItem() { return "12 dB"; }
			public static string Quality24DbItem() { return "24 dB"; }
			public static string Quality36DbItem() { return "36 dB"; }
			public static string Quality48DbItem() { return "48 dB"; }
			public static string Quality60DbItem() { return "60 dB"; }
			public static string Quality72DbItem() { return "72 dB"; }
			public static string Quality96DbItem() { return "96 dB"; }
			public static string Quality192DbItem() { return "192 dB"; }

			// Main window: control names
			public static string PlayButtonName() { return "playButton"; }
			/// <summary>
			/// Each returns a control's identifier in camelCase; MainFormName and
			/// EnvelopeEditorName, further down, are the only two in Pascal case.
			/// </summary>
			public static string LoadSampleButtonName() { return "loadSampleButton"; }
			public static string NewButtonName() { return "newButton"; }
			public static string OpenButtonName() { return "openButton"; }
			public static string SaveButtonName() { return "saveButton"; }
			public static string DeviceGroupBoxName() { return "deviceGroupBox"; }
			public static string ProgramFileButtonName() { return "programFileButton"; }
			public static string StatusLabelName() { return "statusLabel"; }
			public static string DeviceLabelName() { return "deviceLabel"; }
			public static string DeviceComboBoxName() { return "deviceComboBox"; }
			public static string ProgressBarName() { return "progressBar"; }
			/// <summary>
			/// ProgramButtonName and ProgramFileButtonName differ only by "File", so a search for
			/// one also finds the other.
			/// </summary>
			public static string ProgramButtonName() { return "programButton"; }
			public static string PatchListBoxName() { return "patchListBox"; }
			public static string PatchGroupBoxName() { return "patchGroupBox"; }
			public static string MoveDownButtonName() { return "moveDownButton"; }
			public static string MoveUpButtonName() { return "moveUpButton"; }
			public static string RemoveButtonName() { return "removeButton"; }
			public static string AddButtonName() { return "addButton"; }
			public static string NameTextBoxName() { return "nameTextBox"; }
			public static string NameLabelName() { return "nameLabel"; }
			public static string ModeComboBoxName() { return "modeComboBox"; }
			public static string AlignmentComboBoxName() { return "alignmentComboBox"; }
			public static string ModeLabelName() { return "modeLabel"; }
			public static string AlignmentLabelName() { return "alignmentLabel"; }
			public static string PrecisionComboBoxName() { return "precisionComboBox"; }
			public static string PrecisionLabelName() { return "precisionLabel"; }
			public static string ChannelsComboBoxName() { return "channelsComboBox"; }
			public static string ChannelsLabelName() { return "channelsLabel"; }
			public static string DirectionComboBoxName() { return "directionComboBox"; }
			public static string DirectionLabelName() { return "directionLabel"; }
			public static string OptionCheckBoxName() { return "optionCheckBox"; }
			public static string FrameCountComboBoxName() { return "frameCountComboBox"; }
			public static string OffsetComboBoxName() { return "offsetComboBox"; }
			public static string MemoryGroupBoxName() { return "memoryGroupBox"; }
			public static string MemoryValueLabelName() { return "memoryValueLabel"; }
			public static string MemoryLabelName() { return "memoryLabel"; }
			public static string ModifiedCheckBoxName() { return "modifiedCheckBox"; }
			public static string LogoPictureBoxName() { return "logoPictureBox"; }
			public static string ConvertButtonName() { return "convertButton"; }
			public static string LoadFileButtonName() { return "loadFileButton"; }
			public static string ExtraButtonName() { return "extraButton"; }
			public static string ToggleCheckBoxName() { return "toggleCheckBox"; }
			public static string EmptyCardLabelName() { return "emptyCardLabel"; }
			public static string PrimaryEditorName() { return "primaryEditor"; }
			public static string SecondaryEditorName() { return "secondaryEditor"; }
			public static string HeadroomSliderName() { return "headroomSlider"; }
			public static string SaveAsButtonName() { return "saveAsButton"; }
			public static string CardNameLabelName() { return "cardNameLabel"; }
			public static string CardNameTextBoxName() { return "cardNameTextBox"; }
			public static string DefaultButtonName() { return "defaultButton"; }
			public static string MainFormName() { return "MainForm"; }

			// Main window: texts
			public static string PlayButtonText() { return "Play"; }
			/// <summary>
			/// Several texts end in three dots, the usual mark of a button that opens a further
			/// dialog.
			/// </summary>
			public static string LoadSampleButtonText() { return "Load sample..."; }
			public static string NewButtonText() { return "New"; }
			public static string OpenButtonText() { return "Open..."; }
			public static string SaveButtonText() { return "Save"; }
			public static string DeviceGroupBoxText() { return "Device"; }
			public static string ProgramFileButtonText() { return "Program file..."; }
			public static string DeviceLabelText() { return "Device:"; }
			public static string ProgramButtonText() { return "Program"; }
			public static string PatchGroupBoxText() { return "Patches"; }
			public static string NameLabelText() { return "Patch name:"; }
			public static string ModeLabelText() { return "Mode:"; }
			public static string AlignmentLabelText() { return "Align:"; }
			public static string PrecisionLabelText() { return "Precision:"; }
			/// <summary>
			/// The channels label reads "Voices:"; when tracing a control from the screen, search
			/// by its shown text, not by the member name.
			/// </summary>
			public static string ChannelsLabelText() { return "Voices:"; }
			public static string DirectionLabelText() { return "Direction:"; }
			public static string OptionCheckBoxText() { return "Option"; }
			public static string MemoryGroupBoxText() { return "Memory"; }
			public static string MemoryLabelText() { return "Bytes used:"; }
			public static string ModifiedCheckBoxText() { return "Modified"; }
			public static string ConvertButtonText() { return "Convert"; }
			public static string LoadFileButtonText() { return "Load file"; }
			public static string ExtraButtonText() { return "Extra"; }
			public static string ToggleCheckBoxText() { return "Toggle"; }
			/// <summary>
			/// A font family name, not a display text.
			/// </summary>
			public static string EmptyCardLabelFont() { return "Microsoft Sans Serif"; }
			public static string EmptyCardLabelText() { return "No card open"; }
			public static string LevelCaption() { return "Level"; }
			public static string SaveAsButtonText() { return "Save as..."; }
			public static string CardNameLabelText() { return "Card name:"; }
			public static string DefaultButtonText() { return "Default settings"; }

			// Layer editor: control names
			public static string MainGroupName() { return "mainGroup"; }
			/// <summary>
			/// The layer editor's names follow the same camelCase scheme as the main window's.
			/// </summary>
			public static string KeyGroupName() { return "keyGroup"; }
			public static string LoopingCheckBoxName() { return "loopingCheckBox"; }
			public static string OrderTrackBarName() { return "orderTrackBar"; }
			public static string OrderLabelName() { return "orderLabel"; }
			public static string DepthGroupName() { return "depthGroup"; }
			public static string QualityGroupName() { return "qualityGroup"; }
			public static string QualityComboBoxName() { return "qualityComboBox"; }
			public static string SoloCheckBoxName() { return "soloCheckBox"; }
			public static string LoopValueUpDownName() { return "loopValueUpDown"; }
			public static string LoopTypeUpDownName() { return "loopTypeUpDown"; }
			public static string CuePointUpDownName() { return "cuePointUpDown"; }
			public static string SampleCountLabelName() { return "sampleCountLabel"; }
			public static string SampleCountCaptionLabelName() { return "sampleCountCaptionLabel"; }
			public static string LoopValueLabelName() { return "loopValueLabel"; }
			public static string LoopTypeLabelName() { return "loopTypeLabel"; }
			public static string CuePointLabelName() { return "cuePointLabel"; }
			public static string SourceComboBoxName() { return "sourceComboBox"; }
			public static string SourceLabelName() { return "sourceLabel"; }
			public static string PriorityComboBoxName() { return "priorityComboBox"; }
			public static string ShowWaveformCheckBoxName() { return "showWaveformCheckBox"; }
			public static string ActiveCheckBoxName() { return "activeCheckBox"; }
			public static string RefreshButtonName() { return "refreshButton"; }
			public static string WaveViewName() { return "waveView"; }
			public static string GainSliderName() { return "gainSlider"; }
			public static string EndSliderName() { return "endSlider"; }
			public static string StartSliderName() { return "startSlider"; }
			public static string TuningSliderName() { return "tuningSlider"; }
			public static string RootKeySliderName() { return "rootKeySlider"; }
			public static string LowKeySliderName() { return "lowKeySlider"; }
			public static string HighKeySliderName() { return "highKeySlider"; }
			/// <summary>
			/// The four envelope sliders are named by position, first to fourth, not by stage. They
			/// are declared here in the order third, fourth, first, second.
			/// </summary>
			public static string EnvelopeThirdSliderName() { return "envelopeThirdSlider"; }
			public static string EnvelopeFourthSliderName() { return "envelopeFourthSlider"; }
			public static string EnvelopeFirstSliderName() { return "envelopeFirstSlider"; }
			public static string EnvelopeSecondSliderName() { return "envelopeSecondSlider"; }
			public static string DepthSliderName() { return "depthSlider"; }
			public static string BitsSliderName() { return "bitsSlider"; }
			public static string LoopStartSliderName() { return "loopStartSlider"; }
			public static string LoopEndSliderName() { return "loopEndSlider"; }
			public static string EnvelopeEditorName() { return "EnvelopeEditor"; }

			// Layer editor: texts
			public static string LowLayerGroupText() { return "Low layer"; }
			/// <summary>
			/// Both the group captions and the load-button captions come in pairs, one for a low
			/// layer and one for a high layer.
			/// </summary>
			public static string HighLayerGroupText() { return "High layer"; }
			public static string LoadLowButtonText() { return "Load low..."; }
			public static string LoadHighButtonText() { return "Load high..."; }
			public static string LowPassGroupText() { return "Low-pass"; }
			public static string HighPassGroupText() { return "High-pass"; }
			public static string LowShelfGroupText() { return "Low shelf"; }
			public static string HighShelfGroupText() { return "High shelf"; }
			/// <summary>
			/// The key group reads "Level envelope", the looping check box "Amp envelope" and the
			/// order label "Word length". In this group the shown words and the member names differ
			/// throughout.
			/// </summary>
			public static string KeyGroupText() { return "Level envelope"; }
			public static string LoopingCheckBoxText() { return "Amp envelope"; }
			public static string OrderLabelText() { return "Word length"; }
			public static string SoloCheckBoxText() { return "Bypass filters and envelope"; }
			public static string SampleCountCaptionLabelText() { return "Samples:"; }
			/// <summary>
			/// The loop value label reads "End" and the loop type label "Start", so a change to the
			/// "Start" caption belongs in LoopTypeLabelText.
			/// </summary>
			public static string LoopValueLabelText() { return "End"; }
			public static string LoopTypeLabelText() { return "Start"; }
			public static string CuePointLabelText() { return "Offs"; }
			public static string SourceLabelText() { return "Linked to patch:"; }
			/// <summary>
			/// Reads "Use low layer", whatever the member's name suggests.
			/// </summary>
			public static string ShowWaveformCheckBoxText() { return "Use low layer"; }
			public static string ActiveCheckBoxText() { return "Layer active"; }
			public static string PercentUnit() { return "%"; }
			public static string DecayCaption() { return "Decay"; }
			public static string HoldCaption() { return "Hold"; }
			public static string SustainCaption() { return "Sustain"; }
			public static string RootKeySliderCaption() { return "S. fine"; }
			public static string LowKeySliderCaption() { return "A. fine"; }
			public static string AttackCaption() { return "Attack"; }
			public static string ReleaseCaption() { return "Release"; }
			/// <summary>
			/// The last captions are short, four letters or fewer ("Freq", "Gain", "Reso"), and the
			/// unit "Hz" is a separate text.
			/// </summary>
			public static string FrequencyCaption() { return "Freq"; }
			public static string HertzUnit() { return "Hz"; }
			public static string GainCaption() { return "Gain"; }
			public static string ResonanceCaption() { return "Reso"; }
		}
	}
}
