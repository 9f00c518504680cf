/*
 * These tests open the Bankroll Management window the way Program does: they construct it with a
 * bankroll and call Show. They then find its controls by name and read grid rows by the limit text
 * in their first cell. Scrolling and cell painting are simulated by invoking the controls'
 * protected On methods through reflection, so the form's own handlers run. Every test starts and
 * ends with the settings file beside the application deleted, so the form opens with no stored
 * choices unless a test writes that file first. This shared file is why parallel test runs are
 * turned off for the assembly.
 */
namespace Bankroller.Tests
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>
    /// Opens the Bankroll Management window as Program does and works it through its own
    /// controls and event handlers.
    /// </summary>
    public class BRManagementTests : IDisposable
    {
        /// <summary>
        /// The form's stored choices live here. The second test shows the file exists once a form
        /// has been disposed and is read again by the next form.
        /// </summary>
        private static readonly string SettingsFile = Application.StartupPath + "/settings.xml";

        public BRManagementTests()
        {
            // The form then opens from its defaults. File.Delete does nothing when the file is
            // absent, so the first run needs no check.
            File.Delete(SettingsFile);
        }

        public void Dispose()
        {
            File.Delete(SettingsFile);
        }

        [Fact]
        public void WindowShowsBigBetsStacksAndBuyInsForTheBankroll()
        {
            using (BRManagement form = Open(1000m))
            {
                DataGridViewRow row = Row(form, "dataGridView1", "$1/2");
                // The grid holds counts as boxed long values, so the expected value must be 500L;
                // an int 500 would not be equal to it.
                Assert.Equal(500L, row.Cells[1].Value);
                // Threshold 500: equal counts are playable, smaller ones are not.
                Assert.Equal(Color.Green, Colour(form, "dataGridView1", row));
                Assert.Equal(Color.Red, Colour(form, "dataGridView1", Row(form, "dataGridView1", "$2/4")));

                // The grid on each tab is read only after its tab is selected.
                Find<TabControl>(form, "tabControl1").SelectedIndex = 1;
                Assert.Equal(40L, Row(form, "dataGridView2", "NL25").Cells[1].Value);
                Find<TabControl>(form, "tabControl1").SelectedIndex = 2;
                Assert.Equal(90L, Row(form, "dataGridView3", "$11").Cells[1].Value);
            }
        }

        [Fact]
        public void TabAndThresholdAreStoredAndOpenedAgain()
        {
            using (BRManagement form = Open(1000m))
            {
                Find<TabControl>(form, "tabControl1").SelectedIndex = 2;
                TrackBar trackBar = Find<TrackBar>(form, "trackBar1");
                // Setting Value raises ValueChanged but not Scroll, so OnScroll is invoked below
                // to reach the form's Scroll handler with 150.
                trackBar.Value = 150;
                Raise(trackBar, "OnScroll", EventArgs.Empty);
            }

            // The first form's disposal has written the file at this point.
            Assert.True(File.Exists(SettingsFile));
            using (BRManagement form = Open(1000m))
            {
                Assert.Equal(2, Find<TabControl>(form, "tabControl1").SelectedIndex);
                Assert.Equal(150, Find<TrackBar>(form, "trackBar1").Value);
                // The $11 count is still 90, the same as at the default threshold in the first
                // test, so the threshold does not change this count.
                Assert.Equal(90L, Row(form, "dataGridView3", "$11").Cells[1].Value);
            }
        }

        [Fact]
        public void StoredThresholdOutsideTheTabsRangeOpensAtTheDefault()
        {
            Settings settings = new Settings();
            settings.TabPageIndex = 1;
            // 500 is stored as BRMStacks while the stored tab is 1. The form then opens on that
            // tab but puts the track bar at 100, not 500.
            settings.BRMStacks = 500;
            settings.Save(SettingsFile);

            using (BRManagement form = Open(1000m))
            {
                Assert.Equal(1, Find<TabControl>(form, "tabControl1").SelectedIndex);
                Assert.Equal(100, Find<TrackBar>(form, "trackBar1").Value);
            }
        }

        private static BRManagement Open(decimal bankroll)
        {
            BRManagement form = new BRManagement(bankroll);
            // Show raises the form's Load event, so whatever the form does while loading has run
            // before a test reads its controls.
            form.Show();
            return form;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searching all children finds controls nested in tab pages. If no control has the
            // name, the [0] index throws.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static DataGridViewRow Row(Form form, string grid, string limit)
        {
            foreach (DataGridViewRow row in Find<DataGridView>(form, grid).Rows)
            {
                // Equals takes the cell value as an object, so a null or non-string value simply
                // does not match and no cast can fail.
                if (limit.Equals(row.Cells[0].Value))
                {
                    return row;
                }
            }
            // Reaching this line means no row has that limit, so the test fails with the limit as
            // its message.
            throw new ArgumentException(limit);
        }

        /// <summary>
        /// Raises CellFormatting for the count of a row, as painting does, and returns its colour.
        /// </summary>
        private static Color Colour(Form form, string grid, DataGridViewRow row)
        {
            // The event targets column 1 of the row and starts from a fresh style whose BackColor
            // is Empty, so any colour read back was set by the form's handler.
            DataGridViewCellFormattingEventArgs e = new DataGridViewCellFormattingEventArgs(1, row.Index, row.Cells[1].Value, typeof(string), new DataGridViewCellStyle());
            Raise(Find<DataGridView>(form, grid), "OnCellFormatting", e);
            return e.CellStyle.BackColor;
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // GetMethod with NonPublic and Instance also finds protected methods inherited from
            // the control's base classes, such as OnScroll and OnCellFormatting. A misspelt name
            // gives null, and Invoke then throws.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }
    }
}
