/*
 * Tests that build an EnvelopeEditor with Open on a patch loaded from a generated sine WAV, then
 * move the TrackBar inside a named Slider and check that the patch's primary layer and the
 * editor's Output follow. Count draws a control into a bitmap and counts the pixels that match a
 * test, which checks both the wave drawing and the curve that appears on mouse-over. Each test
 * opens its own editor and patch, so the tests share no state.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Audio.Tests
{
    public class ControlTests
    {
        // An editor set up as MainForm sets it up, on a patch loaded from a WAV.
        private static EnvelopeEditor Open(out SampleDocument patch)
        {
            // Writes 4000 samples of a 3 kHz sine at level 0.5 as a mono 16-bit file at 22050 Hz.
            string path = TestWaves.Write(TestWaves.Sine(4000, 3000, 22050), 22050, 1, 16);
            patch = new SampleDocument();
            // Load returns false on failure, so the test stops here rather than building an editor
            // on an empty patch.
            Assert.True(patch.Load(path, SampleDocument.WriteTarget.Both));
            var card = new CurveData();
            card.Reset();
            // The patch is added to the reset card's patch list, so the editor's CurveSource holds
            // the same patch it edits.
            card.GetPatches().Add(patch);
            return new EnvelopeEditor { Mode = CaseMode.LowerCase, CurveSource = card, Patch = patch };
        }

        /// <summary>
        /// Searches all descendants, and Single throws unless exactly one control has the name.
        /// </summary>
        private static Slider Find(Control editor, string name) => (Slider)editor.Controls.Find(name, true).Single();

        /// <summary>
        /// Setting TrackBar.Value raises its ValueChanged event, as a drag would, so the tests move
        /// this inner bar rather than the Slider.
        /// </summary>
        private static TrackBar Track(Slider slider) => slider.Controls.OfType<TrackBar>().Single();

        /// <summary>
        /// Returns how many pixels of the control's rendered image satisfy match. GetPixel is slow,
        /// but the views here are small.
        /// </summary>
        private static int Count(Control view, Func<Color, bool> match)
        {
            using (var bitmap = new Bitmap(view.Width, view.Height))
            {
                view.DrawToBitmap(bitmap, new Rectangle(0, 0, view.Width, view.Height));
                int n = 0;
                for (int y = 0; y < bitmap.Height; y++)
                    for (int x = 0; x < bitmap.Width; x++)
                        if (match(bitmap.GetPixel(x, y))) n++;
                return n;
            }
        }

        [Fact]
        public void MovingASliderChangesTheLayerAndTheOutput()
        {
            EnvelopeEditor editor = Open(out SampleDocument patch);
            float[] before = (float[])editor.Output.Clone();
            float gain = patch.Primary.Gain;
            // The slider shows the gain times 100, truncated: a gain of 0.5 reads as 50.
            Assert.Equal((int)(gain * 100), Find(editor, "gainSlider").GetValue());

            Track(Find(editor, "gainSlider")).Value = 25;
            Assert.Equal(0.25f, patch.Primary.Gain);
            int peak = Array.IndexOf(before, before.Max());
            // Only the gain changed, so the old peak scales by 0.25 / gain. With gain 0.5 the peak
            // halves. The check is to 4 decimal places.
            Assert.Equal(before[peak] * 0.25f / gain, editor.Output[peak], 4);

            float[] scaled = (float[])editor.Output.Clone();
            // The bits slider writes ShelfGain, and the output must differ from the output at gain
            // 0.25.
            Track(Find(editor, "bitsSlider")).Value = 12;
            Assert.Equal(12, patch.Primary.ShelfGain);
            Assert.NotEqual(scaled, editor.Output);
        }

        [Fact]
        public void AKeyPairPartnerFollowsThroughItsLayerValue()
        {
            EnvelopeEditor editor = Open(out SampleDocument patch);
            // Only the high-key bar is moved. The low-key slider and LowKey must both read 7
            // afterwards, so the partner is updated from the layer value.
            Track(Find(editor, "highKeySlider")).Value = 120;
            Assert.Equal(120, patch.Primary.HighKey);
            Assert.Equal(7, Find(editor, "lowKeySlider").GetValue());
            Assert.Equal(7, patch.Primary.LowKey);
        }

        [Fact]
        public void TheWaveIsDrawnAndTheCurveShowsWhileTheMouseIsOverASlider()
        {
            EnvelopeEditor editor = Open(out SampleDocument patch);
            Control view = editor.Controls.Find("waveView", true).Single();
            // isWave needs an exact ARGB match with the wave colour. isCurve accepts a
            // blue-dominant pixel whose blue exceeds red by more than 40 and green by more than
            // 20.
            Color wave = Color.FromArgb(180, 25, 130);
            Func<Color, bool> isWave = c => c.ToArgb() == wave.ToArgb();
            Func<Color, bool> isCurve = c => c.B > c.R + 40 && c.B > c.G + 20;
            // More wave pixels than the view is wide, about one per column at least.
            Assert.True(Count(view, isWave) > view.Width);
            Assert.Equal(0, Count(view, isCurve));

            // The mouse enters the track inside the end slider: the ramp is shown.
            MethodInfo enter = typeof(Control).GetMethod("OnMouseEnter", BindingFlags.NonPublic | BindingFlags.Instance);
            // OnMouseEnter is protected, so reflection calls it on the end slider's TrackBar to
            // raise MouseEnter as if the pointer had arrived.
            enter.Invoke(Track(Find(editor, "endSlider")), new object[] { EventArgs.Empty });
            Assert.True(Count(view, isCurve) > view.Width / 2);
        }
    }
}
