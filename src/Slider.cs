using System;
using System.Drawing;
using System.Windows.Forms;

namespace Audio
{
	/// <summary>
	/// A vertical slider with a caption above the track and the value as text below it.
	/// </summary>

	public class Slider : UserControl
	{
		// Formats the value text of a slider.

		public delegate void SliderValueHandler(object sender, SliderEventArgs e);

		// The value to format and the text to show.

		public class SliderEventArgs : EventArgs
		{
			private readonly int value;
			/// <summary>
			/// Internal so that ShowValue can read the text back after the formatters have run.
			/// </summary>
			internal string text;

			public SliderEventArgs(int value)
			{
				this.value = value;
			}

			// The value to format.

			public int GetValue()
			{
				return value;
			}

			// Sets the text to show.

			public void SetText(string text)
			{
				this.text = text;
			}
		}

		private readonly Label captionLabel = new Label();
		private readonly TrackBar trackBar = new TrackBar();
		private readonly Label valueLabel = new Label();
		private string unit;
		private EventHandler changed;
		private SliderValueHandler formatter;

		public Slider()
		{
			captionLabel.Dock = DockStyle.Top;
			captionLabel.Height = 14;
			captionLabel.TextAlign = ContentAlignment.MiddleCenter;

			trackBar.AutoSize = false;
			trackBar.Dock = DockStyle.Fill;
			trackBar.Orientation = Orientation.Vertical;
			trackBar.TickStyle = TickStyle.None;
			trackBar.ValueChanged += OnTrackBarChanged;

			valueLabel.Dock = DockStyle.Bottom;
			valueLabel.Height = 14;
			valueLabel.TextAlign = ContentAlignment.MiddleCenter;

			// The track first, so that it fills what the labels leave.
			Controls.Add(trackBar);
			Controls.Add(captionLabel);
			Controls.Add(valueLabel);

			// The children cover the whole control, so their enter and leave events are forwarded
			// to raise the slider's own.
			foreach (Control child in Controls)
			{
				child.MouseEnter += (sender, e) => OnMouseEnter(e);
				child.MouseLeave += (sender, e) => OnMouseLeave(e);
			}

			Size = new Size(50, 90);
			ShowValue();
		}

		// Sets the caption.

		public void SetCaption(string caption)
		{
			captionLabel.Text = caption;
		}

		// Sets the unit shown after the value (null = none).

		public void SetUnit(string unit)
		{
			this.unit = unit;
			ShowValue();
		}

		// Sets the minimum (the maximum is raised to it when below).

		public void SetMinimum(int minimum)
		{
			// SetRange keeps minimum at or below maximum. With a maximum of 10, SetMinimum(20)
			// gives the range 20..20.
			trackBar.SetRange(minimum, Math.Max(minimum, trackBar.Maximum));
			ShowValue();
		}

		// Sets the maximum (the minimum is lowered to it when above).

		public void SetMaximum(int maximum)
		{
			trackBar.SetRange(Math.Min(maximum, trackBar.Minimum), maximum);
			ShowValue();
		}

		// Sets the small step (arrow keys).

		public void SetSmallChange(int step)
		{
			trackBar.SmallChange = step;
		}

		// Sets the large step (page keys and clicks on the track).

		public void SetLargeChange(int step)
		{
			trackBar.LargeChange = step;
		}

		// Sets the value, clamped to the range.

		public void SetValue(int value)
		{
			// The value is clamped first because TrackBar.Value throws ArgumentOutOfRangeException
			// outside the range.
			trackBar.Value = Math.Max(trackBar.Minimum, Math.Min(trackBar.Maximum, value));
		}

		// The value.

		public int GetValue()
		{
			return trackBar.Value;
		}

		// Highlights the value text as a warning.

		public void SetWarning(bool warning)
		{
			if (warning)
			{
				valueLabel.ForeColor = Color.Red;
				valueLabel.BackColor = Color.MistyRose;
			}

			else
			{
				// Resetting returns the label to the colors it inherits from its parent.
				valueLabel.ResetForeColor();
				valueLabel.ResetBackColor();
			}
		}

		// Shows tick marks beside the track.

		public void SetTicks(bool ticks)
		{
			trackBar.TickStyle = ticks ? TickStyle.BottomRight : TickStyle.None;
		}

		// Draws a border around the slider.

		public void SetBorder(bool border)
		{
			BorderStyle = border ? BorderStyle.FixedSingle : BorderStyle.None;
		}

		// Adds a handler called whenever the value changes.

		public void AddValueChanged(EventHandler handler)
		{
			// Handlers receive the Slider as sender, not the inner TrackBar.
			changed += handler;
		}

		// Adds the formatter of the value text.

		public void AddFormatter(SliderValueHandler handler)
		{
			// Formatters chain: all of them run on the same arguments, and the last SetText wins.
			// If no formatter calls SetText, the label text becomes null and shows empty.
			formatter += handler;
			ShowValue();
		}

		private void OnTrackBarChanged(object sender, EventArgs e)
		{
			// The label is updated before the handlers run, so they see the new text.
			ShowValue();
			changed?.Invoke(this, EventArgs.Empty);
		}

		private void ShowValue()
		{
			// The unit follows after one space. For example, 12 with the unit "dB" shows as "12
			// dB".
			string text = (unit == null) ? trackBar.Value.ToString() : trackBar.Value + " " + unit;

			if (formatter != null)
			{
				SliderEventArgs args = new SliderEventArgs(trackBar.Value);
				formatter(this, args);
				text = args.text;
			}

			valueLabel.Text = text;
		}
	}
}
