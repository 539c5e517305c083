using System.Linq;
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
                Application.DoEvents();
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
                Assert.EndsWith(" *", form.Text);
            }
        }
    }
}
