/*
 * These tests drive the static and instance calls of Settings against files in a fresh temporary
 * folder per test. Each test points FilenameSelectedSites into that folder, so the site and
 * account calls read and write there too. A Windows Forms timer polls every 100 ms for a modal
 * form, records its caption and closes it. Tests that expect a dialog assert the caption and reset
 * it to null, and Dispose fails any test that leaves one behind. The Read and Write helpers
 * serialize a DataSet with XmlSerializer on their own, so files can be built and checked without
 * going through Settings.
 */
namespace Bankroller.Tests
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Xunit;

    /// <summary>
    /// The public calls of Settings as the program's other parts make them, each on files in a
    /// folder of its own.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder name and no
        /// file carries over.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly Timer closer = new Timer();
        private string message;

        public SettingsTests()
        {
            Directory.CreateDirectory(this.folder);
            // This field is static, so the assignment redirects every Settings call that uses it.
            // Parallel runs are turned off, so no two tests share it at once.
            Settings.FilenameSelectedSites = this.TempFile("selectedsites.xml");
            // A MessageBox waits for a click: the timer closes it and keeps its caption, so a test
            // that reaches one it does not expect fails instead of hanging.
            this.closer.Interval = 100;
            // A Windows Forms timer ticks only while messages are pumped. A modal dialog runs its
            // own message loop, so the tick still arrives while the test is blocked in it.
            this.closer.Tick += this.CloseMessageBox;
            this.closer.Start();
        }

        public void Dispose()
        {
            this.closer.Dispose();
            Directory.Delete(this.folder, true);
            // The folder is removed before this check, so it is deleted even when an unclaimed
            // caption fails the test.
            Assert.Null(this.message);
        }

        // Settings file
        [Fact]
        public void SaveAndLoadKeepEveryPublicFieldAndTheTargetTables()
        {
            Settings settings = new Settings();
            settings.Posx = 12;
            settings.TabPageIndex = 2;
            settings.BRMSNGs = 150;
            settings.DollarKurs = 1.25m;
            settings.Windowstate = FormWindowState.Maximized;
            settings.FilterVon = new DateTime(2026, 3, 4);
            settings.EncryptData = false;
            settings.Pwd = "geheim";
            // Loading returns this count as 40L, so the Soll Stacks column holds long values.
            settings.NoLimitTable.Rows[3]["Soll Stacks"] = 40;
            settings.Save(this.TempFile("settings.xml"));

            Settings loaded = Settings.Load(this.TempFile("settings.xml"));
            foreach (FieldInfo field in typeof(Settings).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only value-type and string fields are compared here. DateTime, decimal and the
                // window-state enum count as value types, and the tables are checked by their rows
                // below.
                if (field.FieldType.IsValueType || field.FieldType == typeof(string))
                {
                    Assert.Equal(field.GetValue(settings), field.GetValue(loaded));
                }
            }
            Assert.Equal(21, loaded.FixedLimitTable.Rows.Count);
            Assert.Equal(40L, loaded.NoLimitTable.Rows[3]["Soll Stacks"]);
            Assert.Equal("$5010", loaded.SNGTable.Rows[14]["Limit"]);
        }

        [Fact]
        public void CheckForBigStacksAddsTheBigLimitsOnce()
        {
            Settings settings = new Settings();
            foreach (DataRow row in settings.NoLimitTable.Select("Limit IN ('NL10000','NL20000','NL30000','NL40000','NL50000','NL100000')"))
            {
                row.Delete();
            }
            foreach (DataRow row in settings.FixedLimitTable.Select("Limit IN ('$250/500','$300/600','$500/1000','$1000/2000')"))
            {
                row.Delete();
            }
            // Delete only marks rows, and Rows.Count still includes them. AcceptChanges removes
            // them, so the saved file lacks the six no-limit and four fixed-limit rows.
            settings._ds.AcceptChanges();
            settings.Save(this.TempFile("settings.xml"));

            Settings loaded = Settings.CheckForBigStacks(Settings.Load(this.TempFile("settings.xml")));
            // The second call checks that the limits are not added twice. Both tables come back to
            // their full counts, 19 and 21 rows, with the largest limit last.
            loaded = Settings.CheckForBigStacks(loaded);
            Assert.Equal(19, loaded.NoLimitTable.Rows.Count);
            Assert.Equal("NL100000", loaded.NoLimitTable.Rows[18]["Limit"]);
            Assert.Equal(21, loaded.FixedLimitTable.Rows.Count);
            Assert.Equal("$1000/2000", loaded.FixedLimitTable.Rows[20]["Limit"]);
        }

        // Daily bankroll snapshot
        [Fact]
        public void SaveDayBRKeepsOneRowForToday()
        {
            new Settings().SaveDayBR(this.TempFile("bankroll.xml"), 1000m, 1.30m);
            // Both calls fall on the same day, so the second replaces the first values instead of
            // adding a row.
            new Settings().SaveDayBR(this.TempFile("bankroll.xml"), 1100m, 1.40m);

            DataTable table = Settings.Load(this.TempFile("bankroll.xml"))._dt;
            Assert.Single(table.Rows);
            Assert.Equal(DateTime.Today, table.Rows[0]["Date"]);
            Assert.Equal(1100m, table.Rows[0]["Money"]);
            Assert.Equal(1.40m, table.Rows[0]["Kurs"]);
        }

        [Fact]
        public void SaveDayBRKeepsOlderRowsAndGivesAnOlderFileItsKurs()
        {
            // A new Settings has the snapshot table of older files: Date and Money only.
            Settings older = new Settings();
            // Only Date and Money are given because the table has no third column.
            older._dt.Rows.Add(DateTime.Today.AddDays(-1), 900m);
            older.Save(this.TempFile("bankroll.xml"));

            new Settings().SaveDayBR(this.TempFile("bankroll.xml"), 1000m, 1.30m);

            DataTable table = Settings.Load(this.TempFile("bankroll.xml"))._dt;
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(900m, table.Rows[0]["Money"]);
            // The Kurs column added for the older file leaves existing rows at DBNull, while the
            // new row gets the given value.
            Assert.Equal(DBNull.Value, table.Rows[0]["Kurs"]);
            Assert.Equal(1.30m, table.Rows[1]["Kurs"]);

            // A file that cannot be read is shown and kept as it is.
            File.WriteAllText(this.TempFile("bankroll.xml"), "<Settings>");
            // The broken file triggers a dialog, which the timer records and closes, and SaveDayBR
            // leaves the file unchanged.
            new Settings().SaveDayBR(this.TempFile("bankroll.xml"), 1100m, 1.40m);
            Assert.NotNull(this.message);
            this.message = null;
            Assert.Equal("<Settings>", File.ReadAllText(this.TempFile("bankroll.xml")));
        }

        // Cash-out log
        [Fact]
        public void SaveCashOutAddsARowOnEachCall()
        {
            // The amount is passed and stored as a string, and it reads back as "300", not as a
            // number.
            new Settings().SaveCashOut(this.TempFile("cashout.xml"), new DateTime(2026, 5, 1), "200", 1.10m);
            new Settings().SaveCashOut(this.TempFile("cashout.xml"), new DateTime(2026, 6, 1), "300", 1.20m);

            DataTable table = Read(this.TempFile("cashout.xml"));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("300", table.Rows[1]["Money"]);
            Assert.Equal(1.20m, table.Rows[1]["Dollarkurs"]);

            File.WriteAllText(this.TempFile("cashout.xml"), "<DataSet>");
            new Settings().SaveCashOut(this.TempFile("cashout.xml"), new DateTime(2026, 7, 1), "400", 1.30m);
            Assert.NotNull(this.message);
            this.message = null;
            Assert.Equal("<DataSet>", File.ReadAllText(this.TempFile("cashout.xml")));
        }

        [Fact]
        public void SaveCashOutGivesAnOlderFileItsDollarkurs()
        {
            // An older-format log is built here: a Table1 with Date and Money but no Dollarkurs
            // column, written with the same serializer that Read uses.
            DataSet ds = new DataSet("myDataSet");
            DataTable older = ds.Tables.Add("Table1");
            older.Columns.Add("Date", typeof(DateTime));
            older.Columns.Add("Money", typeof(string));
            older.Rows.Add(new DateTime(2026, 1, 1), "100");
            Write(this.TempFile("cashout.xml"), ds);

            new Settings().SaveCashOut(this.TempFile("cashout.xml"), new DateTime(2026, 5, 1), "200", 1.10m);

            DataTable table = Read(this.TempFile("cashout.xml"));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("100", table.Rows[0]["Money"]);
            Assert.Equal(1.10m, table.Rows[1]["Dollarkurs"]);
        }

        // Site lists
        [Fact]
        public void DefaultSitesAreLoadedSavedAndGivenTheirCurrency()
        {
            Settings.SaveDefaultFile();
            ListView available = Settings.LoadSites("AvailableSites");
            ListView selected = Settings.LoadSites("SelectedSites");
            // The default file holds 8 available and 7 selected sites, 15 rows in all, which the
            // later account test counts.
            Assert.Equal(8, available.Items.Count);
            Assert.Equal("LadbrokesPoker", available.Items[7].Text);
            Assert.Equal(7, selected.Items.Count);
            Assert.Equal("Poker Stars", selected.Items[1].Text);

            ListViewItem moved = available.Items[0];
            available.Items.Remove(moved);
            // The selected list had 7 items, so the moved site is appended at index 7, where it is
            // read back below. SaveAllSites then sets its Euro flag and value.
            selected.Items.Add(moved);
            Settings.SaveSelectedSites(available, selected);
            Settings.SaveAllSites("Mansion Poker", false, 12.5m);

            Assert.Equal("Unibet", Settings.LoadSites("AvailableSites").Items[1].Text);
            Assert.Equal("Mansion Poker", Settings.LoadSites("SelectedSites").Items[7].Text);
            DataRow row = Read(Settings.FilenameSelectedSites).Select("Text = 'Mansion Poker'")[0];
            Assert.Equal(false, row["Euro"]);
            Assert.Equal(12.5m, row["Value"]);

            // With the file unreadable, SaveSelectedSites shows a dialog and leaves the file as it
            // was.
            File.WriteAllText(Settings.FilenameSelectedSites, "<DataSet>");
            Settings.SaveSelectedSites(available, selected);
            Assert.NotNull(this.message);
            this.message = null;
            Assert.Equal("<DataSet>", File.ReadAllText(Settings.FilenameSelectedSites));
        }

        [Fact]
        public void SelectedSiteGoesBackToTheAvailableListAndTheFileStays()
        {
            Settings.SaveDefaultFile();
            ListView available = Settings.LoadSites("AvailableSites");
            ListView selected = Settings.LoadSites("SelectedSites");
            ListViewItem moved = selected.Items[1];
            selected.Items.Remove(moved);
            available.Items.Insert(0, moved);
            Settings.SaveSelectedSites(available, selected);
            // The second SaveDefaultFile keeps the existing file. The moved site therefore stays
            // first among 8 + 1 = 9 available sites, and the former third selected site moves up
            // to index 1.
            Settings.SaveDefaultFile();

            Assert.Equal("Poker Stars", Settings.LoadSites("AvailableSites").Items[0].Text);
            Assert.Equal(9, Settings.LoadSites("AvailableSites").Items.Count);
            Assert.Equal("Titan Poker", Settings.LoadSites("SelectedSites").Items[1].Text);
        }

        // Own accounts
        [Fact]
        public void OwnAccountIsAddedKeyedAndDeleted()
        {
            Settings.SaveDefaultFile();
            // New accounts go into the available list after its 8 default sites, so the first one
            // is read at index 8.
            Settings.SaveNewAccount("Heimspiel", "heimspiel.png");
            Settings.SaveNewAccount("Club", "club.png");
            Assert.Equal("Heimspiel", Settings.LoadSites("AvailableSites").Items[8].Text);

            ImageList images = new ImageList();
            // Sixteen placeholder images give LoadImageList slots to key. The account saved first
            // ends up at index 15 and the second at 14.
            for (int i = 0; i < 16; i++)
            {
                images.Images.Add(new Bitmap(16, 16));
            }
            Settings.LoadImageList(images);
            Assert.Equal(15, images.Images.IndexOfKey("heimspiel.png"));
            Assert.Equal(14, images.Images.IndexOfKey("club.png"));

            Assert.True(Settings.DeleteAccount("Heimspiel"));
            // After the delete, the 8 default sites plus the remaining account make 9.
            Assert.Equal(9, Settings.LoadSites("AvailableSites").Items.Count);
        }

        [Fact]
        public void TakenAccountNameIsRefusedAndAMissingOneIsNotDeleted()
        {
            Settings.SaveDefaultFile();
            // A name that is already listed brings up an error dialog with this caption, and no
            // second row is written.
            Settings.SaveNewAccount("PartyPoker", "party.png");
            Assert.Equal("Fehler!", this.message);
            this.message = null;

            Assert.Single(Read(Settings.FilenameSelectedSites).Select("Text = 'PartyPoker'"));
            // DeleteAccount returns false for a name that is not listed, and the file keeps its 15
            // default rows.
            Assert.False(Settings.DeleteAccount("Heimspiel"));
            Assert.Equal(15, Read(Settings.FilenameSelectedSites).Rows.Count);
        }

        // Data file encryption
        [Fact]
        public void DecryptGivesBackWhatEncryptTook()
        {
            // Umlauts and the euro sign test the text encoding on the way through, and the 5000
            // extra characters make the data much longer than one block.
            string text = "<Daten>Bankroll äöü €</Daten>" + new string('x', 5000);
            File.WriteAllText(this.TempFile("data.xml"), text);

            // Encrypt returns the cipher text, writes the same text to the destination and deletes
            // the source. Decrypt must be given the same arguments to get the text back.
            string cipherText = Settings.Encrypt(this.TempFile("data.xml"), this.TempFile("data.enc"), "Passwort", "Salz", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256);
            Assert.False(File.Exists(this.TempFile("data.xml")));
            Assert.Equal(cipherText, File.ReadAllText(this.TempFile("data.enc")));
            Assert.DoesNotContain("Bankroll", cipherText);

            Settings.Decrypt(this.TempFile("data.enc"), this.TempFile("data.xml"), "Passwort", "Salz", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256);
            Assert.Equal(text, File.ReadAllText(this.TempFile("data.xml")));
        }

        [Fact]
        public void MissingSourceReturnsItsName()
        {
            string missing = this.TempFile("missing.xml");
            Assert.Equal(missing, Settings.Encrypt(missing, this.TempFile("data.enc"), "Passwort", "Salz", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256));
            Assert.Equal(missing, Settings.Decrypt(missing, this.TempFile("data.xml"), "Passwort", "Salz", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256));
            // A missing source makes both calls return its path and create no destination file.
            Assert.False(File.Exists(this.TempFile("data.enc")));
        }

        private string TempFile(string name)
        {
            return Path.Combine(this.folder, name);
        }

        private static DataTable Read(string fileName)
        {
            using (StreamReader reader = new StreamReader(fileName))
            {
                // Only the first table of the deserialized DataSet is returned, which is the one
                // these files hold.
                return ((DataSet)new XmlSerializer(typeof(DataSet)).Deserialize(reader)).Tables[0];
            }
        }

        private static void Write(string fileName, DataSet ds)
        {
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                new XmlSerializer(typeof(DataSet)).Serialize(writer, ds);
            }
        }

        private void CloseMessageBox(object sender, EventArgs e)
        {
            foreach (Form open in Application.OpenForms)
            {
                // Only the first modal form found is recorded and closed on each tick, and its
                // Text becomes the caption the tests check.
                if (open.Modal)
                {
                    this.message = open.Text;
                    open.Close();
                    return;
                }
            }
        }
    }
}
