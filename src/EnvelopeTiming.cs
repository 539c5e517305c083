/*
 * Holds six integer envelope timing values (delay, attack, hold, decay, sustain and release) as
 * plain read-write properties. No setter checks its value, and every field starts at zero.
 */
namespace Audio
{
	public class EnvelopeTiming
	{
		private int delay;

		private int attack;

		private int hold;

		private int decay;

		private int sustain;

		private int release;

		public int Delay
		{
			get
			{
				return this.delay;
			}
			set
			{
				this.delay = value;
			}
		}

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

		public int Hold
		{
			get
			{
				return this.hold;
			}
			set
			{
				this.hold = value;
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
}
