using System;

namespace Audio
{
	/// <summary>
	/// ADSR envelope that produces one value per Next() call; each segment is an exponential that
	/// ends exactly at its level.
	/// </summary>
	public class CurveResult
	{
		private const int Idle = 0, Attack = 1, Decay = 2, Sustain = 3, Release = 4;

		private double attackShape = 100.0;

		private double curveShape = 100.0;

		private double attack;

		private double decay;

		private double release;

		private double sustain;

		private double peak = 1.0;

		private int stage;

		private double value;

		private double target;

		private double coefficient;

		private double end;

		// Attack curve shape (target ratio: 100 nearly linear, small values strongly curved).
		public void SetAttackShape(double ratio)
		{
			this.attackShape = ratio;
		}

		// Decay and release curve shape.
		public void SetCurveShape(double ratio)
		{
			this.curveShape = ratio;
		}

		// Attack time in samples.
		public void SetAttack(double samples)
		{
			this.attack = samples;
		}

		// Decay time in samples.
		public void SetDecay(double samples)
		{
			this.decay = samples;
		}

		// Release time in samples.
		public void SetRelease(double samples)
		{
			this.release = samples;
		}

		// Sustain level.
		public void SetSustain(double level)
		{
			this.sustain = level;
		}

		// Peak level reached by the attack.
		public void SetPeak(double level)
		{
			this.peak = level;
		}

		// Gate on starts the attack, gate off the release.
		public void SetGate(bool gate)
		{
			if (gate)
			{
				// Gate on restarts the attack from the present value, not from zero, so
				// retriggering does not jump.
				this.Begin(Attack, this.peak, this.attack, this.attackShape);
			}
			else if (this.stage != Idle)
			{
				this.Begin(Release, 0.0, this.release, this.curveShape);
			}
		}

		// Next value of the envelope.
		public double Next()
		{
			// Idle and Sustain hold the value; Sustain waits for gate off.
			if (this.stage == Idle || this.stage == Sustain)
			{
				return this.value;
			}
			this.value = this.target + (this.value - this.target) * this.coefficient;
			// Attack rises, so it ends at or above its level; decay and release fall, so they end
			// at or below theirs.
			if ((this.stage == Attack) ? (this.value >= this.end) : (this.value <= this.end))
			{
				this.value = this.end;
				if (this.stage == Attack)
				{
					this.Begin(Decay, this.sustain, this.decay, this.curveShape);
				}
				else
				{
					// Decay settles into Sustain; release ends in Idle.
					this.stage = (this.stage == Decay) ? Sustain : Idle;
				}
			}
			return this.value;
		}

		// The next `length` values, with the gate turned off at releasePoint.
		public float[] GetCurve(int length, int releasePoint)
		{
			float[] curve = new float[length];
			for (int i = 0; i < length; i++)
			{
				// A releasePoint outside 0..length-1 never turns the gate off.
				if (i == releasePoint)
				{
					this.SetGate(false);
				}
				curve[i] = (float)this.Next();
			}
			return curve;
		}

		// Starts a segment from the present value to `end` that takes `samples` samples:
		// an exponential towards a target beyond `end` by `ratio` times the segment's height.
		private void Begin(int stage, double end, double samples, double ratio)
		{
			this.stage = stage;
			this.end = end;
			// The target lies beyond end, so the curve reaches end in finite time. Example: 0 to 1
			// with ratio 0.3 aims at 1.3.
			this.target = end + ratio * (end - this.value);
			// Over `samples` steps the distance to target shrinks from (1+ratio)·h to ratio·h,
			// which lands on end. With zero samples the coefficient is 0, so the value jumps to
			// target and the end check clamps it: a one-sample segment.
			this.coefficient = (samples <= 0.0) ? 0.0 : Math.Exp(-Math.Log((1.0 + ratio) / ratio) / samples);
		}
	}
}
