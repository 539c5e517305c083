/*
 * Holds one layer's sample data and parameters and turns them into processed buffers. Render fills
 * Output in one of two ways: it copies another layer's Output, or it runs Samples through an
 * optional filter cascade, shelf and quantizer, then an envelope, then Gain. FillOutput,
 * ApplyAntiAliasing and BuildRamp then read that Output, so Render must run first.
 * CreateAmpEnvelope feeds Render's looping pass, and CreateOutputEnvelope supplies the gain curve
 * that FillOutput and BuildRamp share. Kind picks the filter types, the shelf default and the
 * delay rule, while Priority sets the buffer-size argument, the latency adjustment and the
 * downsampling factor.
 */
using System;

namespace Audio
{
	public class Layer
	{
		public struct LoopPoints
		{
			private int mode;

			private int start;

			private int end;

			public int Mode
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

			public int Start
			{
				get
				{
					return this.start;
				}
				set
				{
					this.start = value;
				}
			}

			public int End
			{
				get
				{
					return this.end;
				}
				set
				{
					this.end = value;
				}
			}

			public LoopPoints(int mode, int start, int end)
			{
				this.Mode = mode;
				this.Start = start;
				this.End = end;
			}
		}

		public struct EnvelopeSettings
		{
			private int attack;

			private int decay;

			private int sustain;

			private int release;

			public int Attack
			{
				get
				{
					return this.attack;
				}
				set
				{
					this.attack = value;
				}
			}

			public int Decay
			{
				get
				{
					return this.decay;
				}
				set
				{
					this.decay = value;
				}
			}

			public int Sustain
			{
				get
				{
					return this.sustain;
				}
				set
				{
					this.sustain = value;
				}
			}

			public int Release
			{
				get
				{
					return this.release;
				}
				set
				{
					this.release = value;
				}
			}
		}

		private CaseMode kind;

		private int slot = -1;

		private string label;

		/// <summary>
		/// Loop and Envelope are public fields rather than properties, so an assignment like
		/// Loop.Start = x changes this layer's struct in place instead of a returned copy.
		/// </summary>
		public Layer.LoopPoints Loop;

		private bool isActive;

		private bool isSolo;

		private int priority;

		private int lowKey;

		private int highKey = 100;

		private int rootKey;

		private int tuning = 100;

		private int start;

		private int end = 10;

		private int filterFrequency = 450;

		private int resonance;

		private int quality = 3;

		private int shelfFrequency;

		private int shelfGain;

		private bool isLooping;

		public Layer.EnvelopeSettings Envelope;

		private int wordLength = 16;

		private float gain = 0.98f;

		private float[] samples;

		private float[] output;

		private bool isOverdriven;

		private bool isClipping;

		public CaseMode Kind
		{
			get
			{
				return this.kind;
			}
			private set
			{
				this.kind = value;
			}
		}

		public int Slot
		{
			get
			{
				return this.slot;
			}
			set
			{
				this.slot = value;
			}
		}

		public string Label
		{
			get
			{
				return this.label;
			}
			set
			{
				this.label = value;
			}
		}

		public bool IsActive
		{
			get
			{
				return this.isActive;
			}
			set
			{
				this.isActive = value;
			}
		}

		public bool IsSolo
		{
			get
			{
				return this.isSolo;
			}
			set
			{
				this.isSolo = value;
			}
		}

		public int Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				this.priority = value;
			}
		}

		public int LowKey
		{
			get
			{
				return this.lowKey;
			}
			set
			{
				this.lowKey = value;
			}
		}

		public int HighKey
		{
			get
			{
				return this.highKey;
			}
			set
			{
				this.highKey = value;
			}
		}

		public int RootKey
		{
			get
			{
				return this.rootKey;
			}
			set
			{
				this.rootKey = value;
			}
		}

		public int Tuning
		{
			get
			{
				return this.tuning;
			}
			set
			{
				this.tuning = value;
			}
		}

		public int Start
		{
			get
			{
				return this.start;
			}
			set
			{
				this.start = value;
			}
		}

		public int End
		{
			get
			{
				return this.end;
			}
			set
			{
				this.end = value;
			}
		}

		public int FilterFrequency
		{
			get
			{
				return this.filterFrequency;
			}
			set
			{
				this.filterFrequency = value;
			}
		}

		public int Resonance
		{
			get
			{
				return this.resonance;
			}
			set
			{
				this.resonance = value;
			}
		}

		public int Quality
		{
			get
			{
				return this.quality;
			}
			set
			{
				this.quality = value;
			}
		}

		public int ShelfFrequency
		{
			get
			{
				return this.shelfFrequency;
			}
			set
			{
				this.shelfFrequency = value;
			}
		}

		public int ShelfGain
		{
			get
			{
				return this.shelfGain;
			}
			set
			{
				this.shelfGain = value;
			}
		}

		public bool IsLooping
		{
			get
			{
				return this.isLooping;
			}
			set
			{
				this.isLooping = value;
			}
		}

		public int WordLength
		{
			get
			{
				return this.wordLength;
			}
			set
			{
				this.wordLength = value;
			}
		}

		public float Gain
		{
			get
			{
				return this.gain;
			}
			set
			{
				this.gain = value;
			}
		}

		public float[] Samples
		{
			get
			{
				return this.samples;
			}
			set
			{
				this.samples = value;
			}
		}

		public float[] Output
		{
			get
			{
				return this.output;
			}
			set
			{
				this.output = value;
			}
		}

		public bool IsOverdriven
		{
			get
			{
				return this.isOverdriven;
			}
			set
			{
				this.isOverdriven = value;
			}
		}

		public bool IsClipping
		{
			get
			{
				return this.isClipping;
			}
			set
			{
				this.isClipping = value;
			}
		}

		/// <summary>
		/// Sets a default envelope of decay 30 and sustain 127, which CreateAmpEnvelope maps to
		/// level 1.0. The shelf frequency becomes 250 for UpperCase or 4000 for LowerCase; any
		/// other kind keeps 0.
		/// </summary>
		public Layer(CaseMode kind)
		{
			this.Kind = kind;
			this.Envelope.Decay = 30;
			this.Envelope.Sustain = 127;
			switch (kind)
			{
			case CaseMode.UpperCase:
				this.ShelfFrequency = 250;
				return;
			case CaseMode.LowerCase:
				this.ShelfFrequency = 4000;
				return;
			default:
				return;
			}
		}

		public void Render(int sampleRate, Layer source)
		{
			// When a source layer with rendered output is given, this layer mirrors it: the buffer
			// is reused if the lengths match, the data is copied and IsOverdriven is inherited.
			// None of this layer's own settings are applied.
			if (source != null && source.Output != null)
			{
				int sourceLength = source.Output.Length;
				if (this.Output == null || this.Output.Length != sourceLength)
				{
					this.Output = new float[sourceLength];
				}
				Array.Copy(source.Output, this.Output, sourceLength);
				this.IsOverdriven = source.IsOverdriven;
				return;
			}
			// With no source and no Samples there is nothing to render, and Output is left as it
			// was.
			if (this.Samples == null)
			{
				return;
			}
			int length = this.Samples.Length;
			// Buffer size comes from SampleEncoder.RoundUp of the sample count plus two, with 4 <<
			// Priority as the second argument (32 for Priority 3). ApplyAntiAliasing later zeroes
			// the last two entries.
			int size = SampleEncoder.RoundUp(length + 2, 4 << this.Priority);
			if (this.Output == null || this.Output.Length != size)
			{
				this.Output = new float[size];
			}
			else
			{
				// A reused buffer is cleared, so the tail past length and any positions the delay
				// shift skips hold zero rather than data from the previous render.
				Array.Clear(this.Output, 0, size);
			}
			// Solo copies the raw samples with no filtering, envelope or Gain, and reports no
			// overdrive.
			if (this.IsSolo)
			{
				Array.Copy(this.Samples, this.Output, this.Samples.Length);
				this.IsOverdriven = false;
				return;
			}
			int delay = 0;
			FilterCascade shaper = null;
			if (this.Quality >= 0)
			{
				// Quality 0 to 5 gives Quality + 1 stages, 6 gives 8, 7 gives 16, and anything
				// above 7 falls back to 4; negative Quality skips the cascade. The cutoff is
				// divided by the sample rate (450 / 44100 ≈ 0.0102), and Resonance is divided by
				// ten.
				int steps = 4;
				if (this.Quality >= 0 && this.Quality <= 5)
				{
					steps = this.Quality + 1;
				}
				else if (this.Quality == 6)
				{
					steps = 8;
				}
				else if (this.Quality == 7)
				{
					steps = 16;
				}
				float amount = this.Resonance / 10f;
				shaper = new FilterCascade((this.Kind != CaseMode.LowerCase) ? Biquad.FilterType.LowPass : Biquad.FilterType.HighPass, (float)this.FilterFrequency / sampleRate, amount, steps);
				delay += shaper.GetDelay();
				shaper.Prepare();
			}
			Biquad filter = null;
			// The shelf is built only for a positive ShelfGain, so zero or negative gain leaves
			// the signal unshelved. Its latency adds to delay like the cascade's.
			if (this.ShelfGain > 0)
			{
				filter = new Biquad((this.Kind != CaseMode.LowerCase) ? Biquad.FilterType.LowShelf : Biquad.FilterType.HighShelf, (float)this.ShelfFrequency / sampleRate, 0.707f, this.ShelfGain);
				delay += filter.GetDelay();
				filter.Reset();
			}
			// Total delay is the filters' reported latency plus a fixed per-kind adjustment: +9
			// for LowerCase, or a subtraction chosen by Priority 0 to 3 for other kinds. Priority
			// above 3 adds nothing.
			if (this.Kind == CaseMode.LowerCase)
			{
				delay += 9;
			}
			else
			{
				switch (this.Priority)
				{
				case 0:
					delay -= 47;
					break;
				case 1:
					delay -= 45;
					break;
				case 2:
					delay -= 43;
					break;
				case 3:
					delay -= 35;
					break;
				}
			}
			Quantizer quantizer = null;
			if (this.WordLength != 16)
			{
				quantizer = new Quantizer();
				quantizer.SetRoute(Route.RouteLower);
				quantizer.SetBits(this.WordLength);
			}
			// The loop runs length + delay times, feeding zeros once the input is used up and
			// writing each result delay places earlier. A positive total drops the first delay
			// outputs to cancel filter latency. A negative total shifts the signal later by that
			// many samples and processes that many fewer inputs; the last write still lands at
			// index length - 1.
			for (int i = 0; i < length + delay; i++)
			{
				float value = (i < this.Samples.Length) ? this.Samples[i] : 0f;
				if (shaper != null)
				{
					value = shaper.Process(value);
				}
				if (filter != null)
				{
					value = filter.Process(value);
				}
				if (quantizer != null)
				{
					value = quantizer.Process(value);
				}
				if (i >= delay)
				{
					this.Output[i - delay] = value;
				}
			}
			// The amplitude envelope covers only the first length samples. Closing the gate at
			// releasePoint makes the release stage fill the tail.
			if (this.IsLooping)
			{
				int releasePoint;
				CurveResult envelope = this.CreateAmpEnvelope(sampleRate, length, out releasePoint);
				for (int j = 0; j < length; j++)
				{
					if (j == releasePoint)
					{
						envelope.SetGate(false);
					}
					this.Output[j] *= (float)envelope.Next();
				}
			}
			// Gain touches only the first length samples, and IsOverdriven records whether any of
			// them then exceeds magnitude 1. The padded tail is left unscaled.
			this.IsOverdriven = false;
			for (int k = 0; k < length; k++)
			{
				this.Output[k] *= this.Gain;
				if (Math.Abs(this.Output[k]) > 1f)
				{
					this.IsOverdriven = true;
				}
			}
		}

		/// <summary>
		/// Writes a gain-shaped copy of Output into the caller's array, reallocating it only when
		/// its length differs. A null Output yields an empty array.
		/// </summary>
		public void FillOutput(int sampleRate, ref float[] output)
		{
			if (this.Output == null)
			{
				output = new float[0];
				return;
			}
			float releaseTime;
			float startLevel;
			float endLevel;
			float step;
			CurveResult envelope = this.CreateOutputEnvelope(sampleRate, out releaseTime, out startLevel, out endLevel, out step);
			// Length is the release time in samples plus 419, capped at Output's length; 0.5 s at
			// 44100 Hz gives 22469.
			int length = Math.Min((int)(releaseTime * sampleRate) + 419, this.Output.Length);
			if (output == null || output.Length != length)
			{
				output = new float[length];
			}
			this.IsClipping = false;
			float scale = (this.Kind == CaseMode.LowerCase) ? 0.9f : 1f;
			for (int i = 0; i < length; i++)
			{
				// The first 420 samples ramp linearly from startLevel and reach endLevel at index
				// 419. Later samples are scaled by endLevel times the envelope.
				if (i < 420)
				{
					output[i] = this.Output[i] * (startLevel + i * step);
				}
				else
				{
					output[i] = this.Output[i] * endLevel * (float)envelope.Next();
				}
				// Clipping is tested before the LowerCase 0.9 scale, so a sample at 1.05 flags
				// IsClipping even though it is written as 0.945.
				if (Math.Abs(output[i]) > 1f)
				{
					this.IsClipping = true;
				}
				output[i] *= scale;
			}
		}

		/// <summary>
		/// Returns a filtered, possibly downsampled copy of Output, leaving Output itself
		/// unchanged, and reports in ratio how much the peak grew. Output must already be rendered.
		/// </summary>
		public float[] ApplyAntiAliasing(int sampleRate, bool enabled, out float ratio)
		{
			float[] array = new float[this.Output.Length];
			Array.Copy(this.Output, array, this.Output.Length);
			Biquad filter = null;
			if (enabled && !this.IsSolo)
			{
				// The filter is built only when the cutoff 8192 / sampleRate is below 0.5, that
				// is, when sampleRate is above 16384. At 44100 Hz the cutoff is about 0.186.
				double cutoff = 8192.0 / sampleRate;
				if (cutoff < 0.5)
				{
					filter = new Biquad(Biquad.FilterType.AntiAlias, cutoff, 0.707f, 0.0);
					filter.Prepare();
				}
			}
			float outputPeak;
			float inputPeak;
			if (filter != null)
			{
				float peakBefore = 0f;
				float peakAfter = 0f;
				for (int i = 0; i < array.Length; i++)
				{
					peakBefore = Math.Max(Math.Abs(array[i]), peakBefore);
					array[i] = filter.Process(array[i]);
					peakAfter = Math.Max(Math.Abs(array[i]), peakAfter);
				}
				inputPeak = peakBefore;
				outputPeak = peakAfter;
			}
			else
			{
				inputPeak = MidiScaler.GetPeak(array);
				outputPeak = inputPeak;
			}
			// Priority above 0 downsamples by 1 << Priority (a factor of 8 for Priority 3), and
			// the output peak is remeasured on the shorter array.
			if (this.Priority > 0)
			{
				int factor = 1 << this.Priority;
				array = Resampler.Downsample(array, sampleRate, factor);
				outputPeak = MidiScaler.GetPeak(array);
			}
			// The last two entries are forced to zero, which needs an array of at least two
			// entries.
			array[array.Length - 2] = 0f;
			array[array.Length - 1] = 0f;
			// A silent input gives a ratio of 1; otherwise the ratio never drops below 1. Peaks of
			// 0.5 in and 0.6 out give 1.2, but 0.4 out still gives 1.
			if (inputPeak < float.Epsilon)
			{
				ratio = 1f;
			}
			else
			{
				ratio = Math.Max(outputPeak / inputPeak, 1f);
			}
			return array;
		}

		/// <summary>
		/// Envelope values are read as hundredths of a second and turned into sample counts.
		/// Sustain level is Sustain / 127, and the 0.0001 keeps release nonzero when Release is 0.
		/// Sustain time fills what the length leaves, so releasePoint lands one release time before
		/// the end: 44100 samples at 44100 Hz with Release 1 gives about 43654.
		/// </summary>
		public CurveResult CreateAmpEnvelope(int sampleRate, int length, out int releasePoint)
		{
			CurveResult result = new CurveResult();
			result.SetAttackShape(100.0);
			result.SetCurveShape(100.0);
			float attack = this.Envelope.Attack * 0.01f;
			result.SetAttack(attack * sampleRate);
			result.SetPeak(1.0);
			float decay = this.Envelope.Decay * 0.01f;
			result.SetDecay(decay * sampleRate);
			float release = 0.0001f + this.Envelope.Release * 0.01f;
			result.SetRelease(release * sampleRate);
			result.SetSustain(this.Envelope.Sustain / 127f);
			result.SetGate(true);
			float sustain = (float)length / sampleRate - attack - decay - release;
			releasePoint = (int)((attack + decay + sustain) * sampleRate);
			return result;
		}

		/// <summary>
		/// Builds the curve used after the 420-sample ramp: no attack, a decay lasting
		/// FilterCurve.GetReleaseTime(End) seconds down to zero sustain, and zero release. With the
		/// document's defaults (91 + 17 and 91 + 36) the ramp runs from about 0.850 to 1.0 in steps
		/// of about 0.00036. A Layer's own defaults give 100 / 127 for both levels and a zero step.
		/// </summary>
		private CurveResult CreateOutputEnvelope(int sampleRate, out float releaseTime, out float startLevel, out float endLevel, out float step)
		{
			CurveResult result = new CurveResult();
			result.SetCurveShape(0.16);
			result.SetAttack(0.0);
			releaseTime = FilterCurve.GetReleaseTime(this.End);
			result.SetDecay(releaseTime * sampleRate);
			result.SetSustain(0.0);
			double sustainTime = 0.0;
			result.SetRelease(sustainTime * sampleRate);
			result.SetGate(true);
			startLevel = (this.HighKey + this.LowKey) / 127f;
			endLevel = (this.Tuning + this.RootKey) / 127f;
			step = (endLevel - startLevel) / 419f;
			return result;
		}

		/// <summary>
		/// Produces the same gain curve as FillOutput without multiplying it by audio, spanning all
		/// of Output's length rather than stopping at the release time. Output must be non-null
		/// because its length sizes the result.
		/// </summary>
		public float[] BuildRamp(int sampleRate)
		{
			float releaseTime;
			float startLevel;
			float endLevel;
			float step;
			CurveResult envelope = this.CreateOutputEnvelope(sampleRate, out releaseTime, out startLevel, out endLevel, out step);
			float[] array = new float[this.Output.Length];
			for (int i = 0; i < array.Length; i++)
			{
				if (i < 420)
				{
					array[i] = startLevel + i * step;
				}
				else
				{
					array[i] = endLevel * (float)envelope.Next();
				}
			}
			return array;
		}
	}
}
