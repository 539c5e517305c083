/*
 * UI tests that show MainForm and drive it by clicking buttons, then check which controls are
 * visible or enabled and whether the title is marked as changed. The second test drops a WAV
 * through the form's private drag-drop handler, links the second patch's low layer to the first,
 * and writes the card. It then switches patches, and it passes if none of these steps throws.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Audio.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowShowsNoCardUntilNewThenAddsAPatch()
        {
            using (var form = new MainForm())
            {
                form.Show();
                // Processes pending window messages before the controls are inspected.
                Application.DoEvents();
                // Searches all descendants, and Single fails unless exactly one control has the
                // name.
                Control find(string name) => form.Controls.Find(name, true).Single();

                Assert.True(find("emptyCardLabel").Visible);
                Assert.False(find("addButton").Enabled);
                Assert.False(find("saveButton").Enabled);

                ((Button)find("newButton")).PerformClick();
                Assert.False(find("emptyCardLabel").Visible);
                Assert.True(find("addButton").Enabled);

                ((Button)find("addButton")).PerformClick();
                Assert.Equal(1, ((ListBox)find("patchListBox")).Items.Count);
                Assert.True(find("loadSampleButton").Enabled);
                // The title gains a " *" suffix once the card has changed.
                Assert.EndsWith(" *", form.Text);
            }
        }

        [Fact]
        public void APatchWhoseLowLayerIsLinkedShowsAndPrograms()
        {
            using (var form = new MainForm())
            {
                form.Show();
                // First, unlike Single, accepts several controls with the same name.
                Control find(string name) => form.Controls.Find(name, true).First();
                ((Button)find("newButton")).PerformClick();
                string wav = TestWaves.Write(TestWaves.Sine(1000, 440, 8000), 8000, 1, 16);
                var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { wav }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                // The handler is private, so it is invoked by reflection with a null sender and a
                // FileDrop holding the WAV path.
                typeof(MainForm).GetMethod("PatchListBox_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, drop });
                Assert.EndsWith(" *", form.Text);
                ((Button)find("addButton")).PerformClick();

                // The second patch's low layer is linked to the first: its high layer gets an empty sample
                ((ComboBox)find("secondaryEditor").Controls.Find("sourceComboBox", true).Single()).SelectedIndex = 1;
                // Reads the form's private cardFile to pass the card to WriteBank.
                var card = (CurveData)typeof(MainForm).GetField("cardFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.True(BankWriter.WriteBank(card, new byte[512 * 1024], true));
                var list = (ListBox)find("patchListBox");
                list.SelectedIndex = 0;
                // Selecting each patch in turn makes the form show it. The test checks only that
                // this does not throw.
                list.SelectedIndex = 1;
            }
        }
    }
}
