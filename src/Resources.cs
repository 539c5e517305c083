namespace Audio
{
	public static class Resources
	{
		/// <summary>
		/// The program's strings: chunk ids, control names and texts, messages and formats.
		/// </summary>
		public static class ChunkNames
		{
			// RIFF chunk ids, compared after ToLower()
			public static string Riff() { return "riff"; }
			public static string Format() { return "fmt "; }
			public static string Data() { return "data"; }
			public static string Sampler() { return "smpl"; }
			public static string B() { return "smpl"; }
			public static string Fact() { return "fact"; }
			public static string List() { return "list"; }
			public static string Instrument() { return "inst"; }
			public static string Padding() { return " "; }

			// Card, patches and files
			public static string F() { return "AUDIOCARD512"; }
			public static string Bs() { return "Empty"; }
			public static string i() { return "Name"; }
			public static string Bt() { return ""; }
			public static string BT() { return " "; }
			public static string BS() { return ".wav"; }
			public static string E() { return "key"; }
			public static string e() { return "nonce"; }

			// Window title and status
			public static string g() { return "Sample Card Editor"; }
			public static string I() { return " v"; }
			public static string r() { return "Untitled"; }
			public static string S() { return " *"; }
			public static string s() { return "{0} - {1}{2}"; }
			public static string J() { return "Programmed in "; }
			public static string j() { return "0.0"; }
			public static string K() { return " s"; }
			public static string k() { return "Programming failed."; }

			// Dialog filters
			public static string M() { return "Card images (*.bin)|*.bin|All files (*.*)|*.*"; }
			public static string O() { return "Card files (*.card)|*.card|All files (*.*)|*.*"; }
			public static string t() { return "Wave files (*.wav)|*.wav"; }

			// Messages
			public static string L() { return "The card has no patches to program."; }
			public static string l() { return "The samples do not fit in the card's memory."; }
			public static string m() { return "The file is too large for a card image."; }
			public static string N() { return "The file is not a card image."; }
			public static string n() { return "The card has changed. Save the changes?"; }
			public static string o() { return "it is not a card file"; }
			public static string P() { return "it was made by a newer version"; }
			public static string p() { return "it is damaged"; }
			public static string Q() { return "it could not be read"; }
			public static string q() { return "The card could not be opened: {0}."; }
			public static string R() { return "The card could not be saved."; }
			public static string T() { return "Some files could not be loaded."; }
			public static string U() { return "The sample could not be loaded."; }

			// Slider value formats
			public static string By() { return "{0:0.0}dB"; }
			public static string BZ() { return "{0:0}%"; }

			// Combo box items
			public static string aN() { return "0"; }
			public static string an() { return "1"; }
			public static string aO() { return "2"; }
			public static string ao() { return "3"; }
			public static string aP() { return "4"; }
			public static string ap() { return "5"; }
			public static string aQ() { return "6"; }
			public static string aq() { return "7"; }
			public static string aR() { return "8"; }
			public static string ar() { return "9"; }
			public static string aS() { return "10"; }
			public static string @as() { return "11"; }
			public static string aT() { return "12"; }
			public static string at() { return "13"; }
			public static string aU() { return "14"; }
			public static string au() { return "15"; }
			public static string aY() { return "Forward"; }
			public static string ay() { return "Backward"; }
			public static string be() { return "Off"; }
			public static string bF() { return "12 dB"; }
			public static string bf() { return "24 dB"; }
			public static string bG() { return "36 dB"; }
			public static string bg() { return "48 dB"; }
			public static string bH() { return "60 dB"; }
			public static string bh() { return "72 dB"; }
			public static string bI() { return "96 dB"; }
			public static string bi() { return "192 dB"; }

			// Main window: control names
			public static string u() { return "playButton"; }
			public static string v() { return "loadSampleButton"; }
			public static string w() { return "newButton"; }
			public static string x() { return "openButton"; }
			public static string y() { return "saveButton"; }
			public static string z() { return "deviceGroupBox"; }
			public static string aa() { return "programFileButton"; }
			public static string ab() { return "statusLabel"; }
			public static string aC() { return "deviceLabel"; }
			public static string aD() { return "deviceComboBox"; }
			public static string ad() { return "progressBar"; }
			public static string aE() { return "programButton"; }
			public static string aF() { return "patchListBox"; }
			public static string af() { return "patchGroupBox"; }
			public static string ag() { return "moveDownButton"; }
			public static string aH() { return "moveUpButton"; }
			public static string ah() { return "removeButton"; }
			public static string aI() { return "addButton"; }
			public static string ai() { return "nameTextBox"; }
			public static string aJ() { return "nameLabel"; }
			public static string aK() { return "modeComboBox"; }
			public static string ak() { return "alignmentComboBox"; }
			public static string aL() { return "modeLabel"; }
			public static string aM() { return "alignmentLabel"; }
			public static string aV() { return "precisionComboBox"; }
			public static string av() { return "precisionLabel"; }
			public static string aw() { return "channelsComboBox"; }
			public static string aX() { return "channelsLabel"; }
			public static string aZ() { return "directionComboBox"; }
			public static string az() { return "directionLabel"; }
			public static string Ba() { return "optionCheckBox"; }
			public static string Bb() { return "frameCountComboBox"; }
			public static string BC() { return "offsetComboBox"; }
			public static string Bc() { return "memoryGroupBox"; }
			public static string Bd() { return "memoryValueLabel"; }
			public static string BE() { return "memoryLabel"; }
			public static string BF() { return "modifiedCheckBox"; }
			public static string BG() { return "logoPictureBox"; }
			public static string Bg() { return "convertButton"; }
			public static string Bh() { return "loadFileButton"; }
			public static string Bi() { return "extraButton"; }
			public static string Bj() { return "toggleCheckBox"; }
			public static string BL() { return "emptyCardLabel"; }
			public static string BM() { return "primaryEditor"; }
			public static string Bm() { return "secondaryEditor"; }
			public static string Bn() { return "headroomSlider"; }
			public static string BO() { return "saveAsButton"; }
			public static string BP() { return "cardNameLabel"; }
			public static string BQ() { return "cardNameTextBox"; }
			public static string Bq() { return "defaultButton"; }
			public static string Br() { return "MainForm"; }

			// Main window: texts
			public static string V() { return "Play"; }
			public static string W() { return "Load sample..."; }
			public static string X() { return "New"; }
			public static string Y() { return "Open..."; }
			public static string Z() { return "Save"; }
			public static string aA() { return "Device"; }
			public static string aB() { return "Program file..."; }
			public static string ac() { return "Device:"; }
			public static string ae() { return "Program"; }
			public static string aG() { return "Patches"; }
			public static string aj() { return "Patch name:"; }
			public static string al() { return "Mode:"; }
			public static string am() { return "Align:"; }
			public static string aW() { return "Precision:"; }
			public static string ax() { return "Voices:"; }
			public static string BA() { return "Direction:"; }
			public static string BB() { return "Option"; }
			public static string BD() { return "Memory"; }
			public static string Be() { return "Bytes used:"; }
			public static string Bf() { return "Modified"; }
			public static string BH() { return "Convert"; }
			public static string BI() { return "Load file"; }
			public static string BJ() { return "Extra"; }
			public static string BK() { return "Toggle"; }
			public static string Bk() { return "Microsoft Sans Serif"; }
			public static string Bl() { return "No card open"; }
			public static string BN() { return "Level"; }
			public static string Bo() { return "Save as..."; }
			public static string Bp() { return "Card name:"; }
			public static string BR() { return "Default settings"; }

			// Layer editor: control names
			public static string Bz() { return "mainGroup"; }
			public static string bA() { return "keyGroup"; }
			public static string bB() { return "loopingCheckBox"; }
			public static string bC() { return "orderTrackBar"; }
			public static string bc() { return "orderLabel"; }
			public static string bd() { return "depthGroup"; }
			public static string bE() { return "qualityGroup"; }
			public static string bJ() { return "qualityComboBox"; }
			public static string bj() { return "soloCheckBox"; }
			public static string bk() { return "loopValueUpDown"; }
			public static string bL() { return "loopTypeUpDown"; }
			public static string bl() { return "cuePointUpDown"; }
			public static string bM() { return "sampleCountLabel"; }
			public static string bm() { return "sampleCountCaptionLabel"; }
			public static string bn() { return "loopValueLabel"; }
			public static string bo() { return "loopTypeLabel"; }
			public static string bp() { return "cuePointLabel"; }
			public static string bq() { return "sourceComboBox"; }
			public static string bR() { return "sourceLabel"; }
			public static string bS() { return "priorityComboBox"; }
			public static string bs() { return "showWaveformCheckBox"; }
			public static string bt() { return "activeCheckBox"; }
			public static string bu() { return "refreshButton"; }
			public static string bV() { return "waveView"; }
			public static string bv() { return "gainSlider"; }
			public static string bX() { return "endSlider"; }
			public static string bY() { return "startSlider"; }
			public static string bZ() { return "tuningSlider"; }
			public static string CA() { return "rootKeySlider"; }
			public static string CB() { return "lowKeySlider"; }
			public static string CC() { return "highKeySlider"; }
			public static string Cc() { return "envelopeThirdSlider"; }
			public static string Cd() { return "envelopeFourthSlider"; }
			public static string CE() { return "envelopeFirstSlider"; }
			public static string Ce() { return "envelopeSecondSlider"; }
			public static string Cf() { return "depthSlider"; }
			public static string CH() { return "bitsSlider"; }
			public static string Ch() { return "loopStartSlider"; }
			public static string Ci() { return "loopEndSlider"; }
			public static string CJ() { return "EnvelopeEditor"; }

			// Layer editor: texts
			public static string Bu() { return "Low layer"; }
			public static string Bw() { return "High layer"; }
			public static string BV() { return "Load low..."; }
			public static string BX() { return "Load high..."; }
			public static string Bv() { return "Low-pass"; }
			public static string Bx() { return "High-pass"; }
			public static string BW() { return "Low shelf"; }
			public static string BY() { return "High shelf"; }
			public static string ba() { return "Level envelope"; }
			public static string bb() { return "Amp envelope"; }
			public static string bD() { return "Word length"; }
			public static string bK() { return "Bypass filters and envelope"; }
			public static string bN() { return "Samples:"; }
			public static string bO() { return "End"; }
			public static string bP() { return "Start"; }
			public static string bQ() { return "Offs"; }
			public static string br() { return "Linked to patch:"; }
			public static string bT() { return "Use low layer"; }
			public static string bU() { return "Layer active"; }
			public static string bW() { return "%"; }
			public static string bw() { return "Decay"; }
			public static string bx() { return "Hold"; }
			public static string by() { return "Sustain"; }
			public static string bz() { return "S. fine"; }
			public static string Ca() { return "A. fine"; }
			public static string Cb() { return "Attack"; }
			public static string CD() { return "Release"; }
			public static string CF() { return "Freq"; }
			public static string CG() { return "Hz"; }
			public static string Cg() { return "Gain"; }
			public static string CI() { return "Reso"; }
		}
	}
}
