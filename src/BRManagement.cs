/*
 * Shows, for a bankroll passed in at construction, how many big bets, stacks or buy-ins it covers
 * at each fixed-limit, no-limit and sit-and-go stake, and colors each count green or red against a
 * threshold chosen on a slider. On Load the form reads settings.xml from the executable's folder,
 * or starts from a new Settings object, builds three two-column tables and computes the counts for
 * the tab that was last shown. Switching tabs recomputes that tab's counts, rescales the slider
 * and saves the tab index. Moving the slider stores the threshold for the current tab and saves
 * again. The three CellFormatting handlers read the slider's value at paint time, so repainting
 * the grids is what updates the colors.
 */
namespace Bankroller
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    public class BRManagement : Form
    {
        private IContainer components;
        private DataGridView dataGridView1;
        /// <summary>
        /// Bankroll that every count is computed from. The constructor sets it once, and
        /// ErrechneBigBets, GetStacks and GetBuyIns divide it by each stake.
        /// </summary>
        public decimal dBankroll;
        private Label label2;
        private Label label3;
        private DataGridView dataGridView2;
        private DataGridView dataGridView3;
        /// <summary>
        /// Built in Load, each with a string Limit column and an Int64 count column. The count
        /// column stays empty until the matching compute method fills it.
        /// </summary>
        public DataTable FixedLimitTable;
        public DataTable NoLimitTable;
        public DataTable SNGTable;
        /// <summary>
        /// Null until Load runs. The Load, tab and slider handlers all read or write it and write
        /// it back to settings.xml, so none of them may run before Load.
        /// </summary>
        public Settings settings;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private Label label1;
        private TrackBar trackBar1;

        /// <summary>
        /// If InitializeComponent throws, initialized stays false and the finally block disposes
        /// the half-built form before the exception leaves the constructor. The bankroll is stored
        /// only after the controls exist.
        /// </summary>
        public BRManagement(decimal dBR)
        {
            bool initialized = false;
            try
            {
                this.InitializeComponent();
                this.dBankroll = dBR;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.dataGridView1 = new DataGridView();
            this.tabPage2 = new TabPage();
            this.dataGridView2 = new DataGridView();
            this.tabPage3 = new TabPage();
            this.dataGridView3 = new DataGridView();
            this.label1 = new Label();
            this.trackBar1 = new TrackBar();
            this.label2 = new Label();
            this.label3 = new Label();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((ISupportInitialize)this.dataGridView1).BeginInit();
            this.tabPage2.SuspendLayout();
            ((ISupportInitialize)this.dataGridView2).BeginInit();
            this.tabPage3.SuspendLayout();
            ((ISupportInitialize)this.dataGridView3).BeginInit();
            ((ISupportInitialize)this.trackBar1).BeginInit();
            base.SuspendLayout();
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new Point(10, 81);
            this.tabControl1.Margin = new Padding(10);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(225, 477);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabPage1.BackColor = SystemColors.Control;
            this.tabPage1.Controls.Add(this.dataGridView1);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(217, 451);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Fixed Limit";
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Location = new Point(3, 3);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new Size(211, 445);
            this.dataGridView1.TabIndex = 18;
            this.dataGridView1.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            this.tabPage2.Controls.Add(this.dataGridView2);
            this.tabPage2.Location = new Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(217, 451);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "No Limit";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToDeleteRows = false;
            this.dataGridView2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Dock = DockStyle.Fill;
            this.dataGridView2.Location = new Point(3, 3);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.ReadOnly = true;
            this.dataGridView2.RowHeadersVisible = false;
            this.dataGridView2.Size = new Size(211, 445);
            this.dataGridView2.TabIndex = 19;
            this.dataGridView2.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridView2_CellFormatting);
            this.tabPage3.Controls.Add(this.dataGridView3);
            this.tabPage3.Location = new Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(3);
            this.tabPage3.Size = new Size(217, 451);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Sit and Go´s";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.dataGridView3.AllowUserToAddRows = false;
            this.dataGridView3.AllowUserToDeleteRows = false;
            this.dataGridView3.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView3.Dock = DockStyle.Fill;
            this.dataGridView3.Location = new Point(3, 3);
            this.dataGridView3.Name = "dataGridView3";
            this.dataGridView3.ReadOnly = true;
            this.dataGridView3.RowHeadersVisible = false;
            this.dataGridView3.Size = new Size(211, 445);
            this.dataGridView3.TabIndex = 20;
            this.dataGridView3.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridView3_CellFormatting);
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label1.Location = new Point(39, 7);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0, 20);
            this.label1.TabIndex = 1;
            this.trackBar1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.trackBar1.LargeChange = 50;
            this.trackBar1.Location = new Point(10, 30);
            this.trackBar1.Maximum = 1000;
            this.trackBar1.Minimum = 50;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new Size(440, 45);
            this.trackBar1.SmallChange = 50;
            this.trackBar1.TabIndex = 0;
            this.trackBar1.TickFrequency = 50;
            this.trackBar1.Value = 50;
            this.trackBar1.Scroll += new EventHandler(this.trackBar1_Scroll);
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Green;
            this.label2.BorderStyle = BorderStyle.FixedSingle;
            this.label2.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(248, 103);
            this.label2.Name = "label2";
            this.label2.Size = new Size(139, 22);
            this.label2.TabIndex = 19;
            this.label2.Text = "Spielbare Limits";
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Red;
            this.label3.BorderStyle = BorderStyle.FixedSingle;
            this.label3.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(248, 140);
            this.label3.Name = "label3";
            this.label3.Size = new Size(182, 22);
            this.label3.TabIndex = 20;
            this.label3.Text = "Nicht spielbare Limits";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackgroundImageLayout = ImageLayout.Stretch;
            base.ClientSize = new Size(474, 562);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.tabControl1);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.trackBar1);
            base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            base.Name = "BRManagement";
            base.Padding = new Padding(10);
            base.ShowIcon = false;
            base.Text = "Bankroll Management";
            base.Load += new EventHandler(this.BRManagement_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridView1).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridView2).EndInit();
            this.tabPage3.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridView3).EndInit();
            ((ISupportInitialize)this.trackBar1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Only the settings field for the selected tab takes the new slider value, so each game
        /// type keeps its own threshold. The counts themselves are not recomputed here, because
        /// they depend only on dBankroll, not on the slider.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            string path = null;
            if (this.tabControl1.SelectedIndex == 0)
            {
                this.label1.Text = this.trackBar1.Value.ToString() + " BigBets Bankroll Managment";
                this.settings.BRMBigBets = this.trackBar1.Value;
            }
            else
            {
                if (this.tabControl1.SelectedIndex == 1)
                {
                    this.label1.Text = this.trackBar1.Value.ToString() + " Stacks Bankroll Managment";
                    this.settings.BRMStacks = this.trackBar1.Value;
                }
                else
                {
                    if (this.tabControl1.SelectedIndex == 2)
                    {
                        this.label1.Text = this.trackBar1.Value.ToString() + " BuyIns Bankroll Managment";
                        this.settings.BRMSNGs = this.trackBar1.Value;
                    }
                }
            }
            // Settings are written on every scroll event, to the same file that Load reads.
            path = Application.StartupPath + "/settings.xml";
            this.settings.Save(path);
            // Refreshing repaints the grids, which raises CellFormatting again, so each cell is
            // recolored against the new slider value.
            this.dataGridView1.Refresh();
            this.dataGridView2.Refresh();
            this.dataGridView3.Refresh();
        }

        /// <summary>
        /// Lädt alle Limits, berechnet BigBets/Stacks/BuyIns neu, lädt Settings, anzeigen letzte Ansicht
        /// </summary>
        private void BRManagement_Load(object sender, EventArgs e)
        {
            DataRow dataRow = null;
            DataColumn column = null;
            string path = null;
            // Relative to the executable's folder, so the stored view and thresholds follow the
            // installation rather than the working directory.
            path = Application.StartupPath + "/settings.xml";

            // lädt die letzte Ansicht
            if (File.Exists(path))
            {
                this.settings = Settings.Load(path);
            }
            else
            {
                // A missing file gives a default-constructed Settings. The range checks further
                // down replace any stored threshold that does not fit the slider.
                this.settings = new Settings();
            }

            // alle Limits erstellen und in Tabellen abspeichern
            // Cash Games Fixed Limit
            this.FixedLimitTable = new DataTable();
            // The count column gets no values here. Rows hold only the Limit text until
            // ErrechneBigBets runs.
            column = new DataColumn("Limit", Type.GetType("System.String"));
            this.FixedLimitTable.Columns.Add(column);
            column = new DataColumn("BigBets", Type.GetType("System.Int64"));
            this.FixedLimitTable.Columns.Add(column);
            dataRow = this.FixedLimitTable.NewRow();
            // Limit strings use German decimal commas and put the big bet after the slash, which
            // is the only part ErrechneBigBets parses. Any new row must keep that shape.
            dataRow["Limit"] = "$0,02/0,04";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$0,05/0,10";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$0,10/0,20";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$0,15/0,30";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$0,25/0,50";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$0,50/1,00";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$1/2";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$2/4";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$3/6";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$5/10";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$8/16";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$10/20";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$15/30";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$20/40";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$30/60";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$50/100";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$100/200";
            this.FixedLimitTable.Rows.Add(dataRow);
            dataRow = this.FixedLimitTable.NewRow();
            dataRow["Limit"] = "$250/500";
            this.FixedLimitTable.Rows.Add(dataRow);

            // alle Limits erstellen und in Tabellen abspeichern
            // Cash Games No Limit
            this.NoLimitTable = new DataTable();
            column = new DataColumn("Limit", Type.GetType("System.String"));
            this.NoLimitTable.Columns.Add(column);
            column = new DataColumn("Stacks", Type.GetType("System.Int64"));
            this.NoLimitTable.Columns.Add(column);
            dataRow = this.NoLimitTable.NewRow();
            // GetStacks drops exactly two leading characters and parses the rest, so each entry
            // needs a two-character prefix before its number.
            dataRow["Limit"] = "NL2";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL5";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL10";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL25";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL50";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL100";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL200";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL400";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL600";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL800";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL1000";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL2000";
            this.NoLimitTable.Rows.Add(dataRow);
            dataRow = this.NoLimitTable.NewRow();
            dataRow["Limit"] = "NL5000";
            this.NoLimitTable.Rows.Add(dataRow);

            // alle Limits erstellen und in Tabellen abspeichern
            // Sit and Go´s
            this.SNGTable = new DataTable();
            column = new DataColumn("Limit", Type.GetType("System.String"));
            this.SNGTable.Columns.Add(column);
            column = new DataColumn("BuyIns", Type.GetType("System.Int64"));
            this.SNGTable.Columns.Add(column);
            dataRow = this.SNGTable.NewRow();
            // GetBuyIns drops only the first character, so each entry needs a single-character
            // prefix before a whole or comma-decimal amount.
            dataRow["Limit"] = "$1";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$3";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$6";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$11";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$22";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$33";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$55";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$77";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$109";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$210";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$310";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$510";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$1010";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$2010";
            this.SNGTable.Rows.Add(dataRow);
            dataRow = this.SNGTable.NewRow();
            dataRow["Limit"] = "$5010";
            this.SNGTable.Rows.Add(dataRow);

            // die letzte Spielart aus den Settings auswählen
            this.tabControl1.SelectedIndex = settings.TabPageIndex;

            // Datagridview, Trackbar einstellen, Labeltext  
            if (this.tabControl1.SelectedIndex == 0)
            {
                // Only the tab restored from settings is bound and computed here. The other tables
                // stay unbound, with empty counts, until their tab is selected.
                this.dataGridView1.DataSource = this.FixedLimitTable;
                this.ErrechneBigBets();
                // A stored threshold outside 50 to 1000 falls back to 500. For example, a stored
                // 40 shows 500.
                if (this.settings.BRMBigBets >= 50 && this.settings.BRMBigBets <= 1000)
                {
                    this.trackBar1.Value = this.settings.BRMBigBets;
                }
                else
                {
                    this.trackBar1.Value = 500;
                }
                this.label1.Text = this.trackBar1.Value.ToString() + " BigBets Bankroll Managment";
            }
            if (this.tabControl1.SelectedIndex == 1)
            {
                this.dataGridView2.DataSource = this.NoLimitTable;
                this.GetStacks();
                // The stacks threshold must lie in 5 to 100, with a fallback of 100.
                if (this.settings.BRMStacks >= 5 && this.settings.BRMStacks <= 100)
                {
                    this.trackBar1.Value = this.settings.BRMStacks;
                }
                else
                {
                    this.trackBar1.Value = 100;
                }
                this.label1.Text = this.trackBar1.Value.ToString() + " Stacks Bankroll Managment";
            }
            if (this.tabControl1.SelectedIndex == 2)
            {
                this.dataGridView3.DataSource = this.SNGTable;
                this.GetBuyIns();
                // The buy-ins threshold must lie in 10 to 300, with a fallback of 100.
                if (this.settings.BRMSNGs >= 10 && this.settings.BRMSNGs <= 300)
                {
                    this.trackBar1.Value = this.settings.BRMSNGs;
                }
                else
                {
                    this.trackBar1.Value = 100;
                }
                this.label1.Text = this.trackBar1.Value.ToString() + " BuyIns Bankroll Managment";
            }
        }

        /// <summary>
        /// Rechnet die benötigten BigBets für den jewals übergebenen Bankroll aus
        /// Das decimal Format wird auf German gesetzt, da die Limits in Deutsch sind
        /// </summary>
        private void ErrechneBigBets()
        {
            string value;
            IEnumerator enumerator;
            decimal bigBets;
            DataRow row;

            // de-DE makes the comma the decimal separator, so "0,04" parses as 0.04. An invariant
            // culture would read that comma as a group separator and give 4.
            CultureInfo nc = new CultureInfo("de-DE");
            enumerator = this.FixedLimitTable.Rows.GetEnumerator();
            try
            {
                // Walks every row of the table and overwrites its BigBets value, so calling this
                // again after dBankroll changes simply replaces the old counts.
                while (enumerator.MoveNext())
                {
                    row = (DataRow)enumerator.Current;
                    value = row["Limit"].ToString();
                    // Removes everything up to and including the slash. "$0,02/0,04" becomes
                    // "0,04" and "$1/2" becomes "2"; without a slash, IndexOf returns -1 and
                    // nothing is removed.
                    value = value.Remove(0, value.IndexOf("/") + 1);
                    decimal bigBet = decimal.Parse(value, nc);
                    // Bankroll divided by the big bet, then floored. A bankroll of 100 gives 2500
                    // at 0,04, and 16.67 at $3/6, which is stored as 16.
                    bigBets = decimal.Divide(this.dBankroll, bigBet);
                    bigBets = decimal.Floor(bigBets);
                    row["BigBets"] = Convert.ToInt64(bigBets);
                }
            }
            finally
            {
                // The enumerator is disposed only if it implements IDisposable, the same cleanup a
                // foreach loop would do.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            // Repaints so the grid shows the new counts and CellFormatting recolors them.
            this.dataGridView1.Refresh();
        }

        /// <summary>
        /// Rechnet die benötigten Stacks für den jewals übergebenen Bankroll aus
        /// Das decimal Format wird auf German gesetzt, da die Limits in Deutsch sind
        /// </summary>
        private void GetStacks()
        {
            string value;
            IEnumerator enumerator;
            decimal stacks;
            DataRow row;

            CultureInfo nc = new CultureInfo("de-DE");
            enumerator = this.NoLimitTable.Rows.GetEnumerator();
            try
            {
                // Same pattern as ErrechneBigBets. Each row's Stacks value is overwritten from the
                // current bankroll.
                while (enumerator.MoveNext())
                {
                    row = (DataRow)enumerator.Current;
                    value = row["Limit"].ToString();
                    // Strips the "NL" prefix, so "NL25" becomes 25. A bankroll of 100 then gives 4
                    // stacks, and at NL5000 gives 0.02, floored to 0.
                    value = value.Remove(0, 2);
                    decimal stack = decimal.Parse(value, nc);
                    // The bankroll is divided by the number in the limit name itself, so that
                    // number is treated as the size of one stack.
                    stacks = decimal.Divide(this.dBankroll, stack);
                    stacks = decimal.Floor(stacks);
                    row["Stacks"] = Convert.ToInt64(stacks);
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            this.dataGridView2.Refresh();
        }

        /// <summary>
        /// Rechnet die benötigten BuyIns für den jewals übergebenen Bankroll aus
        /// Das decimal Format wird auf German gesetzt, da die Limits in Deutsch sind
        /// </summary>
        private void GetBuyIns()
        {
            string value;
            IEnumerator enumerator;
            decimal buyIns;
            DataRow row;

            CultureInfo nc = new CultureInfo("de-DE");
            enumerator = this.SNGTable.Rows.GetEnumerator();
            try
            {
                // Same pattern again. Each row's BuyIns value is overwritten from the current
                // bankroll.
                while (enumerator.MoveNext())
                {
                    row = (DataRow)enumerator.Current;
                    value = row["Limit"].ToString();
                    // Strips the dollar sign, so "$11" becomes 11. A bankroll of 100 gives 100 /
                    // 11 = 9.09, floored to 9.
                    value = value.Remove(0, 1);
                    decimal buyIn = decimal.Parse(value, nc);
                    buyIns = decimal.Divide(this.dBankroll, buyIn);
                    buyIns = decimal.Floor(buyIns);
                    row["BuyIns"] = Convert.ToInt64(buyIns);
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            this.dataGridView3.Refresh();
        }

        /// <summary>
        /// Färbt die Zellen grün, wenn die BigBets größer gleich dem gewählten Wert sind,
        /// sonst rot
        /// </summary>
        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Column 1 is the count column in all three tables. The Limit column keeps the grid's
            // default style.
            if (e.ColumnIndex != 1)
            {
                return;
            }
            // Green once the count reaches the slider value. With the slider at 500, a count of
            // exactly 500 is green and 499 is red.
            if (Convert.ToInt64(e.Value) >= this.trackBar1.Value)
            {
                e.CellStyle.BackColor = Color.Green;
                e.CellStyle.ForeColor = Color.White;
            }
            else
            {
                e.CellStyle.BackColor = Color.Red;
                e.CellStyle.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// Wechselt zwischen den Casinospielarten
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Declared here but assigned only after the branches, once the new view is set up.
            string path = null;
            if (this.tabControl1.SelectedIndex == 0)
            {
                // Counts are recomputed before rebinding, so they reflect the current dBankroll
                // each time the tab is shown.
                this.ErrechneBigBets();
                this.dataGridView1.DataSource = this.FixedLimitTable;
                // Maximum is set before Minimum. For each switch between these three ranges, the
                // new Maximum is still above the old Minimum (the closest case is 100 over 50), so
                // the range never inverts partway through.
                this.trackBar1.Maximum = 1000;
                this.trackBar1.Minimum = 50;
                this.trackBar1.SmallChange = 50;
                this.trackBar1.LargeChange = 50;
                this.trackBar1.TickFrequency = 50;
                // The stored threshold is restored only if it fits the new range; otherwise the
                // slider shows 500.
                if (this.settings.BRMBigBets >= 50 && this.settings.BRMBigBets <= 1000)
                {
                    this.trackBar1.Value = this.settings.BRMBigBets;
                }
                else
                {
                    this.trackBar1.Value = 500;
                }
                this.label1.Text = this.trackBar1.Value.ToString() + " Big Bets Bankroll Managment";
            }
            else
            {
                if (this.tabControl1.SelectedIndex == 1)
                {
                    this.GetStacks();
                    this.dataGridView2.DataSource = this.NoLimitTable;
                    // Stacks slider: 5 to 100, moving in steps of 5.
                    this.trackBar1.Maximum = 100;
                    this.trackBar1.Minimum = 5;
                    this.trackBar1.SmallChange = 5;
                    this.trackBar1.LargeChange = 5;
                    this.trackBar1.TickFrequency = 5;
                    // The stored stacks threshold is restored if it lies in 5 to 100; otherwise
                    // the slider shows 100.
                    if (this.settings.BRMStacks >= 5 && this.settings.BRMStacks <= 100)
                    {
                        this.trackBar1.Value = this.settings.BRMStacks;
                    }
                    else
                    {
                        this.trackBar1.Value = 100;
                    }
                    this.label1.Text = this.trackBar1.Value.ToString() + " Stacks Bankroll Managment";
                }
                else
                {
                    if (this.tabControl1.SelectedIndex == 2)
                    {
                        this.GetBuyIns();
                        this.dataGridView3.DataSource = this.SNGTable;
                        // Buy-ins slider: 10 to 300, with small and large steps of 5.
                        this.trackBar1.Maximum = 300;
                        this.trackBar1.Minimum = 10;
                        this.trackBar1.SmallChange = 5;
                        this.trackBar1.LargeChange = 5;
                        this.trackBar1.TickFrequency = 5;
                        // The stored buy-ins threshold is restored if it lies in 10 to 300;
                        // otherwise the slider shows 100.
                        if (this.settings.BRMSNGs >= 10 && this.settings.BRMSNGs <= 300)
                        {
                            this.trackBar1.Value = this.settings.BRMSNGs;
                        }
                        else
                        {
                            this.trackBar1.Value = 100;
                        }
                        this.label1.Text = this.trackBar1.Value.ToString() + " BuyIns Bankroll Managment";
                    }
                }
            }
            path = Application.StartupPath + "/settings.xml";
            // The selected tab is saved, so Load reopens it next time. This runs after every tab
            // change, together with any threshold written earlier by the slider.
            this.settings.TabPageIndex = this.tabControl1.SelectedIndex;
            this.settings.Save(path);
        }

        /// <summary>
        /// Färbt in der Stacks Ansicht die Grenze grün wenn die User-Bankroll so groß ist
        /// rot wenn nicht
        /// </summary>
        private void dataGridView2_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Same rule as for fixed limit, applied to the Stacks column: green when the stack
            // count reaches the slider value, red otherwise.
            if (e.ColumnIndex != 1)
            {
                return;
            }
            // For example, with the slider at 20, a count of 20 is green and 19 is red.
            if (Convert.ToInt64(e.Value) >= this.trackBar1.Value)
            {
                e.CellStyle.BackColor = Color.Green;
                e.CellStyle.ForeColor = Color.White;
            }
            else
            {
                e.CellStyle.BackColor = Color.Red;
                e.CellStyle.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// Färbt in der SNG Ansicht die Grenze grün wenn die User-Bankroll so groß ist
        /// rot wenn nicht
        /// </summary>
        private void dataGridView3_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Same rule again, applied to the BuyIns column of the sit-and-go table.
            if (e.ColumnIndex != 1)
            {
                return;
            }
            // For example, with the slider at 100, a count of 100 buy-ins is green and 99 is red.
            if (Convert.ToInt64(e.Value) >= this.trackBar1.Value)
            {
                e.CellStyle.BackColor = Color.Green;
                e.CellStyle.ForeColor = Color.White;
            }
            else
            {
                e.CellStyle.BackColor = Color.Red;
                e.CellStyle.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// With disposing true, the form's own components are released first, and
        /// base.Dispose(true) runs in the finally block even if that throws. The false path only
        /// calls base.Dispose(false) and touches no managed members.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }
            base.Dispose(false);
        }
    }
}
