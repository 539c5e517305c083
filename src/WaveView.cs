using System;
using System.Drawing;
using System.Windows.Forms;

namespace Audio
{
	/// <summary>
	/// Draws a waveform around a middle axis and, over it, an envelope curve rising from the axis.
	/// </summary>

	public class WaveView : Control
	{
		private float[] wave;
		private float[] curve;
		private bool showCurve;
		private Color waveColor = Color.Black;
		private Color curveColor = Color.Blue;
		private Color axisColor = Color.Gray;

		public WaveView()
		{
			// Double buffering keeps repaints from flickering, and every column depends on the
			// width, so a resize repaints everything.
			DoubleBuffered = true;
			ResizeRedraw = true;
			BackColor = Color.White;
		}

		// Sets the waveform (values -1..1).

		public void SetWave(float[] wave)
		{
			this.wave = wave;
			Invalidate();
		}

		// Sets the curve (values 0..1).

		public void SetCurve(float[] curve)
		{
			this.curve = curve;
			Invalidate();
		}

		// Clears the waveform.

		public void ClearWave()
		{
			SetWave((float[])null);
		}

		// Clears the curve.

		public void ClearCurve()
		{
			SetCurve((float[])null);
		}

		// Shows or hides the curve.

		public void SetShowCurve(bool show)
		{
			showCurve = show;
			Invalidate();
		}

		// Sets the colour of the waveform.

		public void SetWaveColor(Color color)
		{
			waveColor = color;
			Invalidate();
		}

		// Sets the colour of the curve.

		public void SetCurveColor(Color color)
		{
			curveColor = color;
			Invalidate();
		}

		// Sets the colour of the axis.

		public void SetAxisColor(Color color)
		{
			axisColor = color;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Graphics g = e.Graphics;
			int width = ClientSize.Width;
			float middle = ClientSize.Height / 2f;

			using (Pen pen = new Pen(axisColor))
				g.DrawLine(pen, 0f, middle, width, middle);

			if (wave != null && wave.Length > 0)
			{
				// One column per pixel, from the lowest to the highest value that falls in it.
				using (Brush brush = new SolidBrush(waveColor))
				{
					for (int x = 0; x < width; x++)
					{
						// Pixel x covers samples first up to but not including last: 1000 samples
						// over 400 pixels give x=1 samples 2..4. The long casts keep x times
						// Length from overflowing.
						int first = (int)((long)x * wave.Length / width);
						// Max keeps one sample per column when there are fewer samples than
						// pixels.
						int last = Math.Max(first + 1, (int)((long)(x + 1) * wave.Length / width));
						float low = wave[first];
						float high = low;

						for (int i = first + 1; i < last && i < wave.Length; i++)
						{
							low = Math.Min(low, wave[i]);
							high = Math.Max(high, wave[i]);
						}

						// Value 1 maps to the top edge and -1 to the bottom.
						float top = middle - high * middle;
						// At least one pixel high, so a flat stretch still shows.
						g.FillRectangle(brush, x, top, 1f, Math.Max(1f, (high - low) * middle));
					}
				}
			}

			// Two points and two pixels are needed, or the divisions by count - 1 below fail.
			if (showCurve && curve != null && curve.Length > 1 && width > 1)
			{
				int count = Math.Min(curve.Length, width);
				PointF[] points = new PointF[count];

				for (int i = 0; i < count; i++)
				{
					// The first and last points land at both ends: index runs 0..Length-1 while x
					// runs 0..width-1.
					int index = (int)((long)i * (curve.Length - 1) / (count - 1));
					points[i] = new PointF(i * (width - 1f) / (count - 1), middle - curve[index] * middle);
				}

				using (Pen pen = new Pen(curveColor, 2f))
					g.DrawLines(pen, points);
			}
		}
	}
}
