/*
 * Holds a two-layer patch document: a Primary layer of LowerCase kind and a Secondary of UpperCase
 * kind, plus patch-wide settings as plain properties. Load reads a PCM or float WAV file,
 * resamples it to a supported rate, picks up the first sampler loop and hands the samples to one
 * or both layers. EnsureBuffers then gives any layer still without samples a zero buffer of
 * matching length. Only Name raises PropertyChanged; the other setters just store values.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Audio
{
	public class SampleDocument : INotifyPropertyChanged
	{
		/// <summary>
		/// Selects which layers Load writes: Primary or Secondary alone, or Both.
		/// </summary>
		public enum WriteTarget
		{
			Secondary,
			Primary,
			Both
		}

		private string name = Resources.ChunkNames.DefaultPatchName();

		private int precision = 8;

		private int headroom = 15;

		private ChannelMode mode = ChannelMode.POLY;

		private Alignment anchor = Alignment.CENTER;

		private int targetRate;

		private bool showWaveform = true;

		private bool isModified;

		private int channels = 2;

		private bool normalize = true;

		private int offset;

		private Direction layout;

		public Layer Primary;

		private int frameCount;

		public Layer Secondary;

		public event PropertyChangedEventHandler PropertyChanged;

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				// The new name goes through SampleEncoder.Truncate with a limit of 8, and the
				// event fires only when the stored value actually changes.
				string text = SampleEncoder.Truncate(value, 8);
				if (this.name != text)
				{
					this.name = text;
					PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChanged;
					if (propertyChangedEventHandler != null)
					{
						propertyChangedEventHandler(this, new PropertyChangedEventArgs(Resources.ChunkNames.NameProperty()));
					}
				}
			}
		}

		public int Precision
		{
			get
			{
				return this.precision;
			}
			set
			{
				this.precision = value;
			}
		}

		public int Headroom
		{
			get
			{
				return this.headroom;
			}
			set
			{
				this.headroom = value;
			}
		}

		public ChannelMode Mode
		{
			get
			{
				return this.mode;
			}
			set
			{
				this.mode = value;
			}
		}

		public Alignment Anchor
		{
			get
			{
				return this.anchor;
			}
			set
			{
				this.anchor = value;
			}
		}

		public int TargetRate
		{
			get
			{
				return this.targetRate;
			}
			set
			{
				this.targetRate = value;
			}
		}

		public bool ShowWaveform
		{
			get
			{
				return this.showWaveform;
			}
			set
			{
				this.showWaveform = value;
			}
		}

		public bool IsModified
		{
			get
			{
				return this.isModified;
			}
			set
			{
				this.isModified = value;
			}
		}

		public int Channels
		{
			get
			{
				return this.channels;
			}
			set
			{
				this.channels = value;
			}
		}

		public bool Normalize
		{
			get
			{
				return this.normalize;
			}
			set
			{
				this.normalize = value;
			}
		}

		public int Offset
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

		public Direction Layout
		{
			get
			{
				return this.layout;
			}
			set
			{
				this.layout = value;
			}
		}

		public int FrameCount
		{
			get
			{
				return this.frameCount;
			}
			set
			{
				this.frameCount = value;
			}
		}

		/// <summary>
		/// Both layers share the same key, tuning and Quality defaults (Quality 7 means 16 filter
		/// stages). Secondary also gets Priority 3, which in Layer means 32 as RoundUp's argument,
		/// a -35 delay adjustment and downsampling by 8, plus a longer End.
		/// </summary>
		public SampleDocument()
		{
			this.Primary = new Layer(CaseMode.LowerCase);
			this.Primary.HighKey = 91;
			this.Primary.LowKey = 17;
			this.Primary.Tuning = 91;
			this.Primary.RootKey = 36;
			this.Primary.End = 18;
			this.Primary.Start = 2;
			this.Primary.Quality = 7;
			this.Secondary = new Layer(CaseMode.UpperCase);
			this.Secondary.Priority = 3;
			this.Secondary.HighKey = 91;
			this.Secondary.LowKey = 17;
			this.Secondary.Tuning = 91;
			this.Secondary.RootKey = 36;
			this.Secondary.End = 36;
			this.Secondary.Start = 4;
			this.Secondary.Quality = 7;
		}

		public bool Load(string path, WriteTarget target)
		{
			bool result;
			try
			{
				using (WaveFile wave = new WaveFile(path))
				{
					// Any format tag other than PCM or IEEE float is rejected, as is a file that
					// yields no samples.
					if (wave.Format.FormatTag != WaveFormatTag.Pcm && wave.Format.FormatTag != WaveFormatTag.IeeeFloat)
					{
						result = false;
					}
					else
					{
						float[] samples;
						if (wave.TryCopySamples(out samples, 0, wave.SampleCount) <= 0)
						{
							result = false;
						}
						else
						{
							// The peak is measured before resampling and becomes each written
							// layer's Gain, which Render multiplies into its output.
							float peak = MidiScaler.GetPeak(samples);
							bool hasLoop = false;
							int loopStart = 0;
							int loopEnd = 0;
							SamplerChunk sampler = wave.Chunks.Find((Chunk chunk) => chunk.ChunkId == Resources.ChunkNames.SamplerChunkId()) as SamplerChunk;
							// Only the first sampler loop is used, and only for loop type 0 or 2.
							// Type 0 sets Layout Forward and type 2 sets Backward, while the
							// layers' Loop.Mode is set to 0 in both cases.
							if (sampler != null && sampler.Loops.Count > 0 && (sampler.Loops[0].LoopType == 0 || sampler.Loops[0].LoopType == 2))
							{
								hasLoop = true;
								loopStart = sampler.Loops[0].LoopStart;
								loopEnd = sampler.Loops[0].LoopEnd;
								this.Layout = (sampler.Loops[0].LoopType == 0) ? Direction.Forward : Direction.Backward;
							}
							// The file rate is mapped to a rate index and back. When the round
							// trip differs, the audio is resampled and the loop points are scaled
							// in 64-bit arithmetic, since a product like 100000 × 48000 overflows
							// int.
							this.TargetRate = SampleEncoder.RateToIndex(wave.Format.SampleRate);
							int rate = SampleEncoder.IndexToRate(this.TargetRate);
							if (rate != wave.Format.SampleRate)
							{
								samples = Resampler.Resample(samples, wave.Format.SampleRate, rate);
								loopStart = (int)((long)loopStart * rate / wave.Format.SampleRate);
								loopEnd = (int)((long)loopEnd * rate / wave.Format.SampleRate);
							}
							// When both layers are written, they get the same samples array
							// reference, so changing one layer's Samples contents changes the
							// other's.
							if (target != WriteTarget.Primary)
							{
								this.Secondary.Label = path;
								this.Secondary.Samples = samples;
								this.Secondary.Gain = peak;
								if (hasLoop)
								{
									this.Secondary.Loop.Mode = 0;
									this.Secondary.Loop.Start = loopStart;
									this.Secondary.Loop.End = loopEnd;
								}
							}
							if (target != WriteTarget.Secondary)
							{
								this.Primary.Label = path;
								this.Primary.Samples = samples;
								this.Primary.Gain = peak;
								if (hasLoop)
								{
									this.Primary.Loop.Mode = 0;
									this.Primary.Loop.Start = loopStart;
									this.Primary.Loop.End = loopEnd;
								}
							}
							// Only a Both load on a still-default name renames the patch from the
							// file name, and the Name setter then truncates that name.
							if (target == WriteTarget.Both && this.Name == Resources.ChunkNames.DefaultPatchName())
							{
								this.Name = Path.GetFileNameWithoutExtension(path).Replace(Resources.ChunkNames.Space(), Resources.ChunkNames.EmptyString());
							}
							this.EnsureBuffers();
							result = true;
						}
					}
				}
			}
			catch
			{
				// Any exception while opening or reading the file is swallowed and reported as
				// false.
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Primary is filled first so Secondary can copy its length. A lone Secondary buffer sizes
		/// Primary, a lone Primary sizes Secondary, and if both are missing each becomes an empty
		/// array. Existing buffers are left as they are.
		/// </summary>
		public void EnsureBuffers()
		{
			if (this.Primary.Samples == null)
			{
				int length = (this.Secondary.Samples != null) ? this.Secondary.Samples.Length : 0;
				this.Primary.Samples = new float[length];
			}
			if (this.Secondary.Samples == null)
			{
				this.Secondary.Samples = new float[this.Primary.Samples.Length];
			}
		}
	}
}
