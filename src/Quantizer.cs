using System;

namespace Audio
{
	public class Quantizer
	{
		private Route route;

		private float scale = 32768f;

		// Rounding route: RouteUpper rounds up, RouteLower down, RouteBeta to the nearest.
		public void SetRoute(Route route)
		{
			this.route = route;
		}

		// Word length in bits.
		public void SetBits(int bits)
		{
			// Example: 16 bits gives a scale of 32768, the default, and 8 bits gives 128.
			this.scale = 1 << (bits - 1);
		}

		// One sample quantized to the word length.
		public float Process(float input)
		{
			double v = (double)input * this.scale;
			switch (this.route)
			{
			case Route.RouteUpper:
				v = Math.Ceiling(v);
				break;
			case Route.RouteLower:
				v = Math.Floor(v);
				break;
			default:
				// Halves round upward: 2.5 becomes 3 and -2.5 becomes -2.
				v = Math.Floor(v + 0.5);
				break;
			}
			return (float)(v / this.scale);
		}
	}
}
