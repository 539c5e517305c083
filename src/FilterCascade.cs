namespace Audio
{
	public class FilterCascade
	{
		private Biquad[] sections;

		// `steps` sections of one filter in cascade; f: cutoff / sample rate, amount: resonance added to Q.
		public FilterCascade(Biquad.FilterType type, float f, float amount, int steps)
		{
			this.sections = new Biquad[steps];
			for (int i = 0; i < steps; i++)
			{
				// Every section gets the same settings, so with amount 0 each has Q 0.7071; amount
				// 1 makes it 1.7071.
				this.sections[i] = new Biquad(type, f, 0.7071 + amount, 0.0);
			}
		}

		// Delay of the cascade in samples.
		public int GetDelay()
		{
			int delay = 0;
			foreach (Biquad section in this.sections)
			{
				// The sections run in series, so their delays add.
				delay += section.GetDelay();
			}
			return delay;
		}

		// Prepares every section.
		public void Prepare()
		{
			foreach (Biquad section in this.sections)
			{
				section.Prepare();
			}
		}

		// Filters one sample through the cascade.
		public float Process(float input)
		{
			foreach (Biquad section in this.sections)
			{
				// Each section's output is the next one's input.
				input = section.Process(input);
			}
			return input;
		}
	}
}
