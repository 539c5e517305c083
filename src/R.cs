namespace Audio
{
	public class R
	{
		private q[] sections;

		// `steps` sections of one filter in cascade; f: cutoff / sample rate, amount: resonance added to Q.
		public R(q.cw type, float f, float amount, int steps)
		{
			this.sections = new q[steps];
			for (int i = 0; i < steps; i++)
			{
				this.sections[i] = new q(type, (double)f, 0.7071 + (double)amount, 0.0);
			}
		}

		// Delay of the cascade in samples.
		public int a()
		{
			int delay = 0;
			foreach (q section in this.sections)
			{
				delay += section.b();
			}
			return delay;
		}

		// Prepares every section.
		public void A()
		{
			foreach (q section in this.sections)
			{
				section.A();
			}
		}

		// Filters one sample through the cascade.
		public float A(float input)
		{
			foreach (q section in this.sections)
			{
				input = section.A(input);
			}
			return input;
		}
	}
}
