/*
 * Filters audio one sample at a time through a single second-order section. The constructor stores
 * the type, normalised cutoff, Q and gain, then calls Prepare. Prepare turns these into five
 * coefficients divided by the a0 term and clears the two state values. Process and GetDelay both
 * work from those coefficients, so both rely on Prepare having run.
 */
using System;

namespace Audio
{
	public class Biquad
	{
		public enum FilterType
		{
			HighPass,
			LowPass,
			LowShelf,
			HighShelf,
			AntiAlias
		}

		private Biquad.FilterType type;

		private double frequency;

		private double quality;

		private double gain;

		private double b0;

		private double b1;

		private double b2;

		private double a1;

		private double a2;

		private double z1;

		private double z2;

		// f: cutoff / sample rate.
		public Biquad(Biquad.FilterType type, double f, double Q, double gainDb)
		{
			this.type = type;
			// The cap sits just under 0.5 (Nyquist) and keeps w below π; for example, 0.6 becomes
			// 0.49, which gives w of about 3.08 rad.
			this.frequency = Math.Min(f, 0.49);
			this.quality = Q;
			this.gain = gainDb;
			this.Prepare();
		}

		// Computes the coefficients (RBJ cookbook biquad) and clears the state.
		public void Prepare()
		{
			double w = 2.0 * Math.PI * this.frequency;
			double cos = Math.Cos(w);
			double alpha = Math.Sin(w) / (2.0 * this.quality);
			// Dividing the dB gain by 40 rather than 20 gives the square root of the amplitude
			// ratio, which the shelf formulas use; 6 dB gives g of about 1.41.
			double g = Math.Pow(10.0, this.gain / 40.0);
			double root = 2.0 * Math.Sqrt(g) * alpha;
			double n0, n1, n2, d0, d1, d2;
			switch (this.type)
			{
			case Biquad.FilterType.HighPass:
				n0 = (1.0 + cos) / 2.0;
				n1 = -(1.0 + cos);
				n2 = n0;
				d0 = 1.0 + alpha;
				d1 = -2.0 * cos;
				d2 = 1.0 - alpha;
				break;
			case Biquad.FilterType.LowShelf:
				n0 = g * ((g + 1.0) - (g - 1.0) * cos + root);
				n1 = 2.0 * g * ((g - 1.0) - (g + 1.0) * cos);
				n2 = g * ((g + 1.0) - (g - 1.0) * cos - root);
				d0 = (g + 1.0) + (g - 1.0) * cos + root;
				d1 = -2.0 * ((g - 1.0) + (g + 1.0) * cos);
				d2 = (g + 1.0) + (g - 1.0) * cos - root;
				break;
			case Biquad.FilterType.HighShelf:
				n0 = g * ((g + 1.0) + (g - 1.0) * cos + root);
				n1 = -2.0 * g * ((g - 1.0) + (g + 1.0) * cos);
				n2 = g * ((g + 1.0) + (g - 1.0) * cos - root);
				d0 = (g + 1.0) - (g - 1.0) * cos + root;
				d1 = 2.0 * ((g - 1.0) - (g + 1.0) * cos);
				d2 = (g + 1.0) - (g - 1.0) * cos - root;
				break;
			// LowPass and AntiAlias both land here and get the same low-pass coefficients.
			default:
				n0 = (1.0 - cos) / 2.0;
				n1 = 1.0 - cos;
				n2 = n0;
				d0 = 1.0 + alpha;
				d1 = -2.0 * cos;
				d2 = 1.0 - alpha;
				break;
			}
			this.b0 = n0 / d0;
			this.b1 = n1 / d0;
			this.b2 = n2 / d0;
			this.a1 = d1 / d0;
			this.a2 = d2 / d0;
			this.Reset();
		}

		// Clears the state.
		public void Reset()
		{
			this.z1 = 0.0;
			this.z2 = 0.0;
		}

		// Group delay in samples in the pass band: at Nyquist for the high-pass, at DC for the others.
		public int GetDelay()
		{
			double s = (this.type == Biquad.FilterType.HighPass) ? -1.0 : 1.0;
			// The group delay of a polynomial at z = s is Σ k·ck·s^k over Σ ck·s^k. The
			// numerator's delay minus the denominator's (with a0 = 1) gives the section's delay.
			double delay = (s * this.b1 + 2.0 * this.b2) / (this.b0 + s * this.b1 + this.b2) - (s * this.a1 + 2.0 * this.a2) / (1.0 + s * this.a1 + this.a2);
			return (int)Math.Round(delay);
		}

		// Filters one sample (transposed direct form II).
		public float Process(float input)
		{
			double y = this.b0 * input + this.z1;
			this.z1 = this.b1 * input - this.a1 * y + this.z2;
			this.z2 = this.b2 * input - this.a2 * y;
			return (float)y;
		}
	}
}
