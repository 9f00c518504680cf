#region Using directives

using System;
using System.IO;
using System.Xml.Serialization;
using System.Data;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;

#endregion

namespace Bankroller
{
  #region Settingsklasse

  /// <summary>
  /// Klasse mit allen Einstellungen
  /// </summary>
  public class Settings
  {
    // Einstellungen
    public int Posx;
    public int Posy;
    public int SizeX;
    public int SizeY;
    public int SplitterPos;
    public FormWindowState Windowstate;
    public DateTime FilterVon;
    public DateTime FilterBis;
    public int TabPageIndex;
    public int BRMBigBets;
    public int BRMStacks;
    public int BRMSNGs;
    public decimal DollarKurs;
    public bool AutoUpdate;
    public bool ShowPointsInGraph;
    public bool DollarGraph;
    public bool EuroGraph;
    public bool ShowNotizen;
    public bool ShowBRM;
    public bool ShowCashouts;
    public bool ShowBRMSoll;
    public bool AddCashoutsToGraph;
    public bool UsePassword;
    public bool EuroBRM;
    public bool ShowTimeGraph;
    public bool AutoBackup;
    public bool EncryptData;

    // Daten
    public DataSet _ds;
    public DataTable _dt;
    public DataTable FixedLimitTable;
    public DataTable NoLimitTable;
    public DataTable SNGTable;
    public string Kommentare;
    public string Filter;
    public string Pwd;


    /// <summary>
    /// Konstruktor
    /// </summary>
    public Settings()
    {
      // Der Konstruktor wird aufgerufen wenn die Datei geladen wird und die default Werte überschrieben werden!!

      DataRow myRow = null;
      DataColumn myColumn = null;

      #region BankrollTable erstellen

      // The table is named, since XmlSerializer cannot write a DataTable without a name. The
      // snapshot file gets the Date, Money and Kurs columns from SaveDayBR.
      _dt = new DataTable("BankrollTable");

      myColumn = new DataColumn("Date", System.Type.GetType("System.DateTime"));
      _dt.Columns.Add(myColumn);
      myColumn = new DataColumn("Money", System.Type.GetType("System.Decimal"));
      _dt.Columns.Add(myColumn);

      #endregion


      #region Standardsettings

      DollarGraph = true;
      EuroGraph = true;
      ShowNotizen = true;
      ShowBRM = true;
      ShowCashouts = true;
      ShowBRMSoll = true;

      AutoBackup = true;
      EncryptData = true;

      AddCashoutsToGraph = false;
      UsePassword = false;
      EuroBRM = false;
      ShowTimeGraph = false;

      SplitterPos = 350;
      
      #endregion


      #region BRM erstellen

      // BankRollManagement Table erstellen
      _ds = new DataSet("Bankrollmanagement");
      
      #region FixedLimitTable
      // FixedLimitTable erstellen
      FixedLimitTable = new DataTable("FixedLimitTable");

      // Spalten anlegen
      myColumn = new DataColumn("Limit", System.Type.GetType("System.String"));
      FixedLimitTable.Columns.Add(myColumn);
      myColumn = new DataColumn("Soll BigBets", System.Type.GetType("System.Int64"));
      FixedLimitTable.Columns.Add(myColumn);
      myColumn = new DataColumn("Ist BigBets", System.Type.GetType("System.Int64"));
      FixedLimitTable.Columns.Add(myColumn);

      // Zeilen anlegen
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$0,02/0,04";
      // Target counts are given as strings; DataTable converts them to the Int64 column type. A
      // value that is not a number throws here.
      myRow["Soll BigBets"] = "300";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$0,05/0,10";
      myRow["Soll BigBets"] = "300";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$0,10/0,20";
      myRow["Soll BigBets"] = "300";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$0,15/0,30";
      myRow["Soll BigBets"] = "300";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$0,25/0,50";
      myRow["Soll BigBets"] = "300";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$0,50/1,00";
      myRow["Soll BigBets"] = "300";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$1/2";
      myRow["Soll BigBets"] = "500";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$2/4";
      myRow["Soll BigBets"] = "500";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$3/6";
      myRow["Soll BigBets"] = "500";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$5/10";
      myRow["Soll BigBets"] = "500";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$8/16";
      myRow["Soll BigBets"] = "750";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$10/20";
      myRow["Soll BigBets"] = "750";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$15/30";
      myRow["Soll BigBets"] = "1000";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$20/40";
      myRow["Soll BigBets"] = "1000";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$30/60";
      myRow["Soll BigBets"] = "1000";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$50/100";
      myRow["Soll BigBets"] = "1000";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$100/200";
      myRow["Soll BigBets"] = "1000";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$250/500";
      myRow["Soll BigBets"] = "1000";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$300/600";
      myRow["Soll BigBets"] = "1000";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$500/1000";
      myRow["Soll BigBets"] = "1000";
      FixedLimitTable.Rows.Add(myRow);
      myRow = FixedLimitTable.NewRow();
      myRow["Limit"] = "$1000/2000";
      myRow["Soll BigBets"] = "1000";
      FixedLimitTable.Rows.Add(myRow);
      
      // FixedLimitTable zum DataSet hinzufügen
      _ds.Tables.Add(FixedLimitTable);
      #endregion

      #region NoLimitTable
      // NoLimitTable erstellen
      NoLimitTable = new DataTable("NoLimitTable");
      
      // Spalten anlegen
      myColumn = new DataColumn("Limit", System.Type.GetType("System.String"));
      NoLimitTable.Columns.Add(myColumn);
      myColumn = new DataColumn("Soll Stacks", System.Type.GetType("System.Int64"));
      NoLimitTable.Columns.Add(myColumn);
      myColumn = new DataColumn("Ist Stacks", System.Type.GetType("System.Int64"));
      NoLimitTable.Columns.Add(myColumn);


      // Zeilen anlegen
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL2";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL5";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL10";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL25";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow); 
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL50";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL100";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow); 
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL200";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL400";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL600";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL800";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL1000";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL2000";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL5000";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL10000";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL20000";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL30000";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL40000";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL50000";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      myRow = NoLimitTable.NewRow();
      myRow["Limit"] = "NL100000";
      myRow["Soll Stacks"] = "100";
      NoLimitTable.Rows.Add(myRow);
      
      // NoLimitTable zum Bankrolltable hinzufügen
      _ds.Tables.Add(NoLimitTable);
      #endregion 

      #region SNGTable
      // SNGTable erstellen
      SNGTable = new DataTable("SNGTable");
      
      // Spalten anlegen
      myColumn = new DataColumn("Limit", System.Type.GetType("System.String"));
      SNGTable.Columns.Add(myColumn);
      myColumn = new DataColumn("Soll BuyIns", System.Type.GetType("System.Int64"));
      SNGTable.Columns.Add(myColumn);
      myColumn = new DataColumn("Ist BuyIns", System.Type.GetType("System.Int64"));
      SNGTable.Columns.Add(myColumn);

      // Zeilen anlegen
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$1";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$3";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$6";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$11";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$22";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$33";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$55";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$77";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$109";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$210";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$310";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$510";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$1010";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$2010";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);
      myRow = SNGTable.NewRow();
      myRow["Limit"] = "$5010";
      myRow["Soll BuyIns"] = "50";
      SNGTable.Rows.Add(myRow);


      // SNGTable zum DataSet hinzufügen
      _ds.Tables.Add(SNGTable);
      #endregion

      #endregion

    }


    #region Load
    /// <summary>
    /// LoadMethode
    /// </summary>
    /// <param name="fileName">Dateiname</param>
    /// <returns>Die geladene Klasse enthält alle Werte</returns>
    public static Settings Load(string fileName)
    {
      // XmlSerializer fills public fields and settable public members, so this file must match the
      // public fields of Settings. Values missing from the file keep the defaults set in the
      // constructor.
      using (StreamReader reader = new StreamReader(fileName))
      {
        XmlSerializer mySerializer = new XmlSerializer(typeof(Settings));
        return (Settings)mySerializer.Deserialize(reader);
      }
    }

    #endregion
    
    #region Save

    /// <summary>
    /// SaveMethode für die Settings
    /// </summary>
    /// <param name="fileName">Dateiname</param>
    public void Save(string fileName)
    {
      // The StreamWriter overwrites the file; if serialization throws partway through, the file is
      // left truncated.
      using (StreamWriter sr = new StreamWriter(fileName))
      {
        XmlSerializer mySerializer = new XmlSerializer(GetType());
        mySerializer.Serialize(sr, this);
        sr.Close();
      }
    }
    #endregion

    #region SaveDayBR
    /// <summary>
    /// SaveMethode für den Bankrollgraphen
    /// </summary>
    /// <param name="fileName">Dateiname</param>
    public void SaveDayBR(string fileName, decimal Money, decimal Kurs)
    {
      DataSet ds = new DataSet("myDataSet");
      DataTable dt = new DataTable();
      DataColumn myColumn;
      Settings readSettings = null;


      myColumn = new DataColumn("Date", System.Type.GetType("System.DateTime"));
      dt.Columns.Add(myColumn);
      myColumn = new DataColumn("Money", System.Type.GetType("System.Decimal"));
      dt.Columns.Add(myColumn);
      myColumn = new DataColumn("Kurs", System.Type.GetType("System.Decimal"));
      dt.Columns.Add(myColumn);
      ds.Tables.Add(dt);
      this._dt = dt;

      try
      {
        if (File.Exists(fileName))
        {
          readSettings = Load(fileName);
          // The freshly built three-column table is replaced by the table from the file. The new
          // table is used only when no file exists yet.
          this._dt = readSettings._dt;
        }

        // Files written before the Kurs column existed are upgraded on load, so older snapshot
        // rows get a null Kurs value.
        if(!_dt.Columns.Contains("Kurs"))
        {
          myColumn = new DataColumn("Kurs", System.Type.GetType("System.Decimal"));
          _dt.Columns.Add(myColumn);
        }

        // Alte Bankrolleinträge von heute suchen
        int i = 0;
        foreach (DataRow dataRow in _dt.Rows)
        {
          // Snapshots are keyed by calendar day. Only the first row dated today is removed, so
          // saving several times on the same day keeps one row for that day.
          if (dataRow[0].Equals(DateTime.Today)) // Gibt es bereits einen Eintrag heute, dann lösche Ihn!
          {
            // RemoveAt while enumerating Rows is safe only because the loop breaks right after it;
            // without the break the enumerator would throw.
            _dt.Rows.RemoveAt(i);
            break;
          }
          i++;
        }

        // Neuen Bankrolleintrag erstellen
        DataRow myRow = _dt.NewRow();
        myRow["Date"] = System.DateTime.Today;
        myRow["Money"] = Money;
        myRow["Kurs"] = Kurs;
        _dt.Rows.Add(myRow);
      }
      catch (Exception ex)
      {
        // A file that cannot be read is kept as it is, so no earlier snapshot is lost.
        MessageBox.Show(ex.ToString());
        return;
      }

      // Serializen und in die Datei schreiben
      Save(fileName);
    }
    #endregion

    #region SaveCashOut
    /// <summary>
    /// Cashout in Datei schreiben
    /// </summary>
    /// <param name="fileName">Dateiname</param>
    public void SaveCashOut(string fileName, ValueType date, string Money, decimal Dollarkurs)
    {
      DataSet ds = new DataSet("myDataSet");
      DataColumn myColumn;
      DataRow myRow;
      DataTable _dt = new DataTable();

      myColumn = new DataColumn("Date", System.Type.GetType("System.DateTime"));
      _dt.Columns.Add(myColumn);
      myColumn = new DataColumn("Money", System.Type.GetType("System.String"));
      _dt.Columns.Add(myColumn);
      myColumn = new DataColumn("Dollarkurs", System.Type.GetType("System.Decimal"));
      _dt.Columns.Add(myColumn);
      ds.Tables.Add(_dt);

      // Cashout.xml einlesen
      try
      {
        using (StreamReader myReader = new StreamReader(fileName))
        {
          XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
          ds = (DataSet)mySerializer.Deserialize(myReader);
          myReader.Close();

          // Older cash-out files have only Date and Money; the Dollarkurs column is added so the
          // new row can be set below.
          if (ds.Tables[0].Columns.Count == 2)
          {
            myColumn = new DataColumn("Dollarkurs", System.Type.GetType("System.Decimal"));
            ds.Tables[0].Columns.Add(myColumn);
          }
        }
      }  catch(FileNotFoundException) {}
      catch(Exception ex)
      {
        // A file that exists but cannot be read is kept as it is, so no earlier cash-out is lost.
        MessageBox.Show(ex.ToString());
        return;
      }

      // ds.Tables[0] is the table read from the file when the load succeeded, otherwise, when
      // there is no file yet, the local _dt built above.
      myRow = ds.Tables[0].NewRow();
      myRow["Date"] = date;
      myRow["Money"] = Money;
      myRow["Dollarkurs"] = Dollarkurs;
      ds.Tables[0].Rows.Add(myRow);

      // CashOut.xml speichern
      using (StreamWriter sr = new StreamWriter(fileName))
      {
        XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
        mySerializer.Serialize(sr, ds);
        sr.Close();
      }

    }
    #endregion


    #region SaveSelectedSites
    /// <summary>
    /// SaveMethode für die selectedsites.xml-Datei
    /// </summary>
    public static void SaveSelectedSites(ListView lv_available, ListView lv_selected)
    {
      DataSet ds = new DataSet("myDataSet");
      DataColumn myColumn;
      DataTable _DTSelectedSites = new DataTable("AvailableSites");

      myColumn = new DataColumn("Text", System.Type.GetType("System.String"));
      _DTSelectedSites.Columns.Add(myColumn);
      myColumn = new DataColumn("ImageIndex", System.Type.GetType("System.Int16"));
      _DTSelectedSites.Columns.Add(myColumn);
      myColumn = new DataColumn("ImageFile", System.Type.GetType("System.String"));
      _DTSelectedSites.Columns.Add(myColumn);
      myColumn = new DataColumn("Index", System.Type.GetType("System.Int16"));
      _DTSelectedSites.Columns.Add(myColumn);
      myColumn = new DataColumn("Selected", System.Type.GetType("System.Boolean"));
      _DTSelectedSites.Columns.Add(myColumn);
      myColumn = new DataColumn("Euro", System.Type.GetType("System.Boolean"));
      _DTSelectedSites.Columns.Add(myColumn);
      myColumn = new DataColumn("Value", System.Type.GetType("System.Decimal"));
      _DTSelectedSites.Columns.Add(myColumn);
      
      ds.Tables.Add(_DTSelectedSites);

      try
			{
        using (StreamReader myReader = new StreamReader(FilenameSelectedSites))
        {
          XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
          ds = (DataSet) mySerializer.Deserialize(myReader);
          if(!ds.Tables[0].Columns.Contains("ImageFile"))
          {
            myColumn = new DataColumn("ImageFile", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add(myColumn);
          }
          _DTSelectedSites = ds.Tables[0];
        }
			}
			catch (FileNotFoundException)
			{
			// Die Datei gibt es noch nicht: die Sites werden neu angelegt
			}
			catch (Exception exp)
			{
				// Eine Datei, die nicht gelesen werden konnte, bleibt wie sie ist
				MessageBox.Show(exp.ToString());
				return;
			}

      foreach (ListViewItem lvAvailableItem in lv_available.Items)
			{
				bool found;
				found = false;
				// Rows are matched by display text, so site names act as unique keys. Only Index,
				// ImageIndex and Selected change; ImageFile, Euro and Value keep their stored
				// values.
				foreach(DataRow myrow in ds.Tables[0].Rows)
				{
				 if (myrow["Text"].ToString() == lvAvailableItem.Text)
					{
					 myrow["Index"] = lvAvailableItem.Index;
					 myrow["ImageIndex"] = lvAvailableItem.ImageIndex;
					 myrow["ImageFile"] = myrow["ImageFile"];
					 myrow["Selected"] = false;
					 myrow["Euro"] = myrow["Euro"];
					 myrow["Value"] = myrow["Value"];
					 found = true;
					}

				}
				if (!found)
				{
					// New rows go into _DTSelectedSites, which is the table read from the file or,
					// when there is no file yet, the new one; either way it is saved below.
					DataRow _NewDataRow = _DTSelectedSites.NewRow();
					_NewDataRow["Text"] = lvAvailableItem.Text;
					_NewDataRow["ImageIndex"] = lvAvailableItem.ImageIndex;
					_NewDataRow["ImageFile"] = string.Empty;
					_NewDataRow["Index"] = lvAvailableItem.Index;
					_NewDataRow["Selected"] = false;
					_NewDataRow["Euro"] = true;
					_NewDataRow["Value"] = 0;
					_DTSelectedSites.Rows.Add(_NewDataRow);
				}
																																																				 
			}

			// The selected list is processed after the available one, so a site that appears in
			// both ends up with Selected = true and the Index from lv_selected.
			foreach (ListViewItem lvSelectItem in lv_selected.Items)
			{
				bool found;
				found = false;
				foreach(DataRow myrow in ds.Tables[0].Rows)
				{
					if (myrow["Text"].ToString() == lvSelectItem.Text)
					{
						myrow["Index"] = lvSelectItem.Index;
						myrow["ImageFile"] = myrow["ImageFile"];
						myrow["ImageIndex"] = lvSelectItem.ImageIndex;
						myrow["Selected"] = true;
						myrow["Euro"] = myrow["Euro"];
						myrow["Value"] = myrow["Value"];
						found = true;
					}

				}
				if (!found)
				{
					DataRow _NewDataRow = _DTSelectedSites.NewRow();
					_NewDataRow["Text"] = lvSelectItem.Text;
					_NewDataRow["ImageFile"] = string.Empty;
					_NewDataRow["ImageIndex"] = lvSelectItem.ImageIndex;
					_NewDataRow["Index"] = lvSelectItem.Index;
					_NewDataRow["Selected"] = true;
					_NewDataRow["Euro"] = true;
					_NewDataRow["Value"] = 0;
					_DTSelectedSites.Rows.Add(_NewDataRow);
				}
			}

			using (StreamWriter sr = new StreamWriter(FilenameSelectedSites))
			{
				XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
				mySerializer.Serialize(sr,ds);
				sr.Close();
			}
    }
    #endregion

    #region LoadSites
    /// <summary>
    /// Methode um die ListViews mit den angezeigten Sites zu laden
    /// </summary>
    /// <param name="SiteChoose">Soll LW1 oder LW2 geladen werden?</param>
    /// <returns>die geladene Listview</returns>
    public static ListView LoadSites(string SiteChoose)
    {
			bool insertNotSelected = true; // Variable zum Trennen der Sites mit false=nicht Anzeigen, true=anzeigen
			DataSet ds = new DataSet("myDataSet");

      DataTable _tab = new DataTable();
      ListView _lw = new ListView();
			
			if (File.Exists(FilenameSelectedSites))
			{
				using (StreamReader myReader = new StreamReader(FilenameSelectedSites))
				{
          ListViewItem _lvi;

					XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
					ds = (DataSet)mySerializer.Deserialize(myReader);
					_tab = ds.Tables[0];

					// The empty filter selects all rows, ordered by the Index column.
					DataRow[] _dr = _tab.Select("", "Index");
					int _index;
					try
					{
						foreach (DataRow myrow in _dr)
						{
              if (SiteChoose == "AvailableSites" && !Convert.ToBoolean(myrow["Selected"]))
              {
                _lvi = new ListViewItem();
                _lvi.Text = myrow["Text"].ToString();
                _lvi.ImageIndex = Convert.ToInt16(myrow["ImageIndex"]);

                _index = Convert.ToInt16(myrow["Index"]);
                // Available items are appended in Index order; their stored Index is read but not
                // used for placement.
                _lw.Items.Add(_lvi);
              }

              // insertNotSelected is always true here, so this branch takes exactly the rows
              // marked Selected.
              if (SiteChoose == "SelectedSites" && Convert.ToBoolean(myrow["Selected"]) == insertNotSelected)
              {
                _lvi = new ListViewItem();
                _lvi.Text = myrow["Text"].ToString();
                _lvi.ImageIndex = Convert.ToInt16(myrow["ImageIndex"]);

                _index = Convert.ToInt16(myrow["Index"]);
                // Selected items are inserted at their stored Index, so that index must not be
                // greater than the current item count; a gap or out-of-order value throws, and the
                // catch below stops loading the remaining rows.
                _lw.Items.Insert(_index, _lvi);
              }
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show("Es ist ein Fehler in der selectedsites.xml aufgetreten.\n" + ex.Message, "Fehler!");
					}
					myReader.Close();

				}
			}
			
			return _lw;
		}
		#endregion

    #region SaveAllSites
    /// <summary>
    /// Speichert den Einsatzstatus (€ oder $) der übergebenen Site in selectedsites.xml
    /// </summary>
    /// <param name="Site">Name der Page</param>
    /// <param name="Euro">Speichert Euro/Dollar</param>
    /// <param name="Value">Speichert €/$ Betrag</param>
    public static void SaveAllSites(string Site, bool Euro, decimal Value)
    {
			DataSet ds = new DataSet("myDataSet");
			
			try
			{
				using (StreamReader myReader = new StreamReader(FilenameSelectedSites))
				{
					XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
					ds = (DataSet)mySerializer.Deserialize(myReader);
					myReader.Close();
					foreach (DataRow myrow in ds.Tables[0].Rows)
					{
						if (myrow["Text"].ToString() == Site)
						{
							myrow["Euro"] = Euro;
							myrow["Value"] = Value;
						}
					}
				}
				
				using (StreamWriter sr = new StreamWriter(FilenameSelectedSites))
				{
					XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
					mySerializer.Serialize(sr, ds);
					sr.Close();
				}
			}
			catch(Exception exp)
			{
				MessageBox.Show(exp.ToString());
			}
		}
		#endregion

    #region SaveNewAccount
    /// <summary>
    /// Speichern neue, eigene Site mit selbst gewähltem Namen
    /// </summary>
    /// <param name="Site">Sitename</param>
    public static void SaveNewAccount(string Site, string ImageFile)
    {
      DataSet ds = new DataSet("myDataSet");
      try
      {
        using (StreamReader myReader = new StreamReader(FilenameSelectedSites))
        {
          XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
          ds = (DataSet)mySerializer.Deserialize(myReader);
          if (!ds.Tables[0].Columns.Contains("ImageFile"))
          {
            DataColumn myColumn = new DataColumn("ImageFile", System.Type.GetType("System.String"));
            ds.Tables[0].Columns.Add(myColumn);
          }
        }
      }
      catch (Exception)
      {
        MessageBox.Show("Fehler beim laden der von selectedsites.xml", "Fehler!");
        return;
      }
      
      
      // Account names are compared exactly, including case, against every stored site text; a
      // duplicate is refused with a message and nothing is written.
      foreach (DataRow myrow in ds.Tables[0].Rows)
			{
				if (Site == myrow["Text"].ToString())
				{
					MessageBox.Show("Der Accountname ist bereits vergeben, bitte wählen Sie einen anderen.", "Fehler!");
					return;
				}
			}

      DataRow NewDataRow = ds.Tables[0].NewRow();
			NewDataRow["Text"] = Site;
			// The new account's Index is the row count before it is added, for example 14 when 14
			// rows exist, and it starts out in the available list.
			NewDataRow["Index"] = ds.Tables[0].Rows.Count;
			NewDataRow["ImageIndex"] = -1;
			NewDataRow["Selected"] = false;
			NewDataRow["Euro"] = true;
			NewDataRow["Value"] = 0;
     NewDataRow["ImageFile"] = ImageFile;
			ds.Tables[0].Rows.Add(NewDataRow);
			                 
			using (StreamWriter sr = new StreamWriter(FilenameSelectedSites))
			{
				XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
				mySerializer.Serialize(sr,ds);
				sr.Close();
			}
		}
		#endregion

    #region SaveDefaultFile
    /// <summary>
    /// Speichert die Default-Datei mit den Siteeinstellungen 
    /// </summary>
    public static void SaveDefaultFile()
    {
      DataSet ds = new DataSet("myDataSet");

      // The default file is written only when none exists, so user changes are never overwritten.
      // The read attempt below runs only when the file is missing, so it always fails and is
      // caught.
      if (!File.Exists(FilenameSelectedSites))
      {
        DataTable _DTSelectedSites = new DataTable("AvailableSites");

        DataColumn myColumn;

        DataRow NewMDataRow;

        myColumn = new DataColumn("Text", System.Type.GetType("System.String"));
        _DTSelectedSites.Columns.Add(myColumn);
        myColumn = new DataColumn("ImageIndex", System.Type.GetType("System.Int16"));
        _DTSelectedSites.Columns.Add(myColumn);
        myColumn = new DataColumn("Index", System.Type.GetType("System.Int16"));
        _DTSelectedSites.Columns.Add(myColumn);
        myColumn = new DataColumn("Selected", System.Type.GetType("System.Boolean"));
        _DTSelectedSites.Columns.Add(myColumn);
        myColumn = new DataColumn("Euro", System.Type.GetType("System.Boolean"));
        _DTSelectedSites.Columns.Add(myColumn);
        myColumn = new DataColumn("Value", System.Type.GetType("System.Decimal"));
        _DTSelectedSites.Columns.Add(myColumn);
        ds.Tables.Add(_DTSelectedSites);

        try
        {
          using (StreamReader myReader = new StreamReader(FilenameSelectedSites))
          {
            XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
            ds = (DataSet) mySerializer.Deserialize(myReader);
          }
        }
        catch
        {// DateiFehler wenn die Datei nicht gelesen werden konnte
        }

        // Default rows are added to _DTSelectedSites, which remains in ds because the read above
        // fails.
        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "Mansion Poker";
        NewMDataRow["Index"] = 0;
        NewMDataRow["ImageIndex"] = 6;
        NewMDataRow["Selected"] = false;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "PokerKings";
        NewMDataRow["Index"] = 1;
        NewMDataRow["ImageIndex"] = 8;
        NewMDataRow["Selected"] = false;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "Unibet";
        NewMDataRow["Index"] = 2;
        NewMDataRow["ImageIndex"] = 11;
        NewMDataRow["Selected"] = false;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "BetFairPoker";
        NewMDataRow["Index"] = 3;
        NewMDataRow["ImageIndex"] = 1;
        NewMDataRow["Selected"] = false;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "888.com";
        NewMDataRow["Index"] = 4;
        NewMDataRow["ImageIndex"] = 0;
        NewMDataRow["Selected"] = false;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "EverestPoker";
        NewMDataRow["Index"] = 5;
        NewMDataRow["Selected"] = false;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        NewMDataRow["ImageIndex"] = 2;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "InterPoker";
        NewMDataRow["Index"] = 6;
        NewMDataRow["Selected"] = false;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        NewMDataRow["ImageIndex"] = 4;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "LadbrokesPoker";
        NewMDataRow["Index"] = 7;
        NewMDataRow["Selected"] = false;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        NewMDataRow["ImageIndex"] = 5;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        // Index numbering starts again at 0 for selected sites: available and selected sites each
        // have their own 0-based positions, which LoadSites uses to insert the selected items.
        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "PartyPoker";
        NewMDataRow["Index"] = 0;
        NewMDataRow["ImageIndex"] = 7;
        NewMDataRow["Selected"] = true;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "Poker Stars";
        NewMDataRow["Index"] = 1;
        NewMDataRow["ImageIndex"] = 9;
        NewMDataRow["Selected"] = true;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "Titan Poker";
        NewMDataRow["Index"] = 2;
        NewMDataRow["ImageIndex"] = 10;
        NewMDataRow["Selected"] = true;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "Full Tilt Poker";
        NewMDataRow["Index"] = 3;
        NewMDataRow["ImageIndex"] = 3;
        NewMDataRow["Selected"] = true;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "TAF Money";
        NewMDataRow["Index"] = 4;
        NewMDataRow["ImageIndex"] = 14;
        NewMDataRow["Selected"] = true;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "Neteller";
        NewMDataRow["Index"] = 5;
        NewMDataRow["ImageIndex"] = 12;
        NewMDataRow["Selected"] = true;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);

        NewMDataRow = _DTSelectedSites.NewRow();
        NewMDataRow["Text"] = "Moneybookers";
        NewMDataRow["Index"] = 6;
        NewMDataRow["ImageIndex"] = 13;
        NewMDataRow["Selected"] = true;
        NewMDataRow["Euro"] = true;
        NewMDataRow["Value"] = 0;
        _DTSelectedSites.Rows.Add(NewMDataRow);
        
        using (StreamWriter sr = new StreamWriter(FilenameSelectedSites))
        {
          XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
          mySerializer.Serialize(sr,ds);
          sr.Close();
        }
      }
    }
		#endregion

    #region LoadImageList
    /// <summary>
    /// Laden der Iconliste, die im TreeView eingeblendet wird
    /// </summary>
    /// <param name="iList">ImageList, deren Schlüsselnamen gesetzt werden</param>
    /// <returns>die geladene ImageListe</returns>
    public static ImageList LoadImageList(ImageList iList)
    {
			DataSet ds = new DataSet("myDataSet");
			DataTable _tab = new DataTable();
			
			if (File.Exists(FilenameSelectedSites))
			{
				using (StreamReader myReader = new StreamReader(FilenameSelectedSites))
				{
					XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
					ds = (DataSet)mySerializer.Deserialize(myReader);
					_tab = ds.Tables[0];
					
					DataRow[] _dr = _tab.Select("", "Index");
            // Each row that has an ImageFile sets the key of the next image from the end of the list.
            int index = iList.Images.Count;
					foreach (DataRow myrow in _dr)
					{
            if (_tab.Columns.Contains("ImageFile") && myrow["ImageFile"].ToString() != "")
            {
              index -= 1;
              iList.Images.SetKeyName(index, myrow["ImageFile"].ToString());
            }
					}
					myReader.Close();
					
				}
			}
			
			return iList;
		}

    #endregion

    #region DeleteAccount
    /// <summary>
    /// Löschmethode zum Entfernen einzelner Sites
    /// </summary>
    /// <param name="Site">Zu entfernender Site</param>
    /// <returns>Erfolg?</returns>
    public static bool DeleteAccount(string Site)
    {
			bool success;
			DataSet ds = new DataSet("myDataSet");
			success = false;
			
			try
			{
				using (StreamReader myReader = new StreamReader(FilenameSelectedSites))
				{
					XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
					ds = (DataSet)mySerializer.Deserialize(myReader);
					myReader.Close();
					int Index = 0;
					foreach (DataRow row in ds.Tables[0].Rows)
					{
						if (row["Text"].ToString() == Site)
						{
							// The loop breaks right after RemoveAt, so the collection is not
							// enumerated again after the change; only the first row with a
							// matching name is removed.
							ds.Tables[0].Rows.RemoveAt(Index);
							success = true;
							break;
						}
						Index++;
					}
				}
				
				// The file is written back even when no row matched, and the method then returns
				// false.
				using (StreamWriter sr = new StreamWriter(FilenameSelectedSites))
				{
					XmlSerializer mySerializer = new XmlSerializer(ds.GetType());
					mySerializer.Serialize(sr, ds);
					sr.Close();
					return success;
				}
			}
			catch(Exception exp)
			{
				success = false;
				MessageBox.Show(exp.Message, "Error");
			}
			return success;
		}
		#endregion

    #region CheckForBigStacks
    /// <summary>
    /// Korrektur-Methode um zu checken ob NoLimit- oder FixedLimit-Tabelle angepasst werden muss (DatenInhalte)
    /// </summary>
    /// <param name="setting">Die Einstellungen von Form1</param>
    /// <returns>Die korrigierte Settingsklasse</returns>
    public static Settings CheckForBigStacks(Settings setting)
    {
      DataRow myRow = null;

			
			// Gibt es den NL10000
			int r = setting.NoLimitTable.Select("Limit = 'NL10000'").Length;
			if (r == 0)
			{
				myRow = setting.NoLimitTable.NewRow();
				myRow["Limit"] = "NL10000";
				// Targets are set as strings and converted by DataTable into the Int64 column.
				myRow["Soll Stacks"] = "100";
				setting.NoLimitTable.Rows.Add(myRow);
				myRow = setting.NoLimitTable.NewRow();
				myRow["Limit"] = "NL20000";
				myRow["Soll Stacks"] = "100";
				setting.NoLimitTable.Rows.Add(myRow);
				myRow = setting.NoLimitTable.NewRow();
				myRow["Limit"] = "NL30000";
				myRow["Soll Stacks"] = "100";
				setting.NoLimitTable.Rows.Add(myRow);
				myRow = setting.NoLimitTable.NewRow();
				myRow["Limit"] = "NL40000";
				myRow["Soll Stacks"] = "100";
				setting.NoLimitTable.Rows.Add(myRow);
				myRow = setting.NoLimitTable.NewRow();
				myRow["Limit"] = "NL50000";
				myRow["Soll Stacks"] = "100";
				setting.NoLimitTable.Rows.Add(myRow);
				myRow = setting.NoLimitTable.NewRow();
				myRow["Limit"] = "NL100000";
				myRow["Soll Stacks"] = "100";
				setting.NoLimitTable.Rows.Add(myRow);

				myRow = setting.FixedLimitTable.NewRow();
				myRow["Limit"] = "$250/500";
				myRow["Soll BigBets"] = "1000";
				setting.FixedLimitTable.Rows.Add(myRow);
				myRow = setting.FixedLimitTable.NewRow();
				myRow["Limit"] = "$300/600";
				myRow["Soll BigBets"] = "1000";
				setting.FixedLimitTable.Rows.Add(myRow);
				myRow = setting.FixedLimitTable.NewRow();
				myRow["Limit"] = "$500/1000";
				myRow["Soll BigBets"] = "1000";
				setting.FixedLimitTable.Rows.Add(myRow);
				myRow = setting.FixedLimitTable.NewRow();
				myRow["Limit"] = "$1000/2000";
				myRow["Soll BigBets"] = "1000";
				setting.FixedLimitTable.Rows.Add(myRow);
			}
			return setting;
		}
		#endregion
    	
		#region Encrypt
		/// <summary>
		/// Encrypts the content of the specified file using Rijndael symmetric key algorithm,
		/// writes the base64-encoded result to the output file and deletes the source file.
		/// </summary>
		/// <param name="Filename">File to encrypt</param>
		/// <param name="OutputFile">File receiving the encrypted data</param>
		/// <param name="passPhrase">Passphrase from which a pseudo-random
		/// password will be derived. The derived password will be used to
		/// generate the encryption key.</param>
		/// <param name="saltValue">Salt value used along with passphrase to
		/// generate password. The salt is treated as an ASCII string.</param>
		/// <param name="hashAlgorithm">Hash algorithm used to generate password.</param>
		/// <param name="passwordIterations">Number of iterations used to generate
		/// password.</param>
		/// <param name="initVector">Initialization vector (or IV). For RijndaelManaged
		/// class IV must be exactly 16 ASCII characters long.</param>
		/// <param name="keySize">Size of encryption key in bits. Allowed values are:
		/// 128, 192, and 256.</param>
		/// <returns>Encrypted value formatted as a base64-encoded string.</returns>
		public static string Encrypt(string Filename, string OutputFile, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
		{
      // A missing source file is not an error: the input file name is returned in place of
      // ciphertext, so a caller cannot tell this case from success by checking for null.
      if (!File.Exists(Filename))
        return Filename;

      string _DataString = null;

      // Read the whole file into the _DataString variable
      using (StreamReader myreader = new StreamReader(Filename))
      {
        _DataString = myreader.ReadToEnd();
        myreader.Close();

        // Convert strings defining encryption key characteristics into byte
        // arrays. The strings are treated as ASCII.
        byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
        byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

        //The bytearray we want to encrypt:
        byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(_DataString);

        // First, we must create a password, from which the key will be
        // derived. This password will be generated from the specified
        // passphrase and salt value. The password will be created using
        // the specified hash algorithm. Password creation can be done in
        // several iterations.
        PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase,
         saltValueBytes,
         hashAlgorithm,
         passwordIterations);

        // Use the password to generate pseudo-random bytes for the encryption
        // key. Specify the size of the key in bytes (instead of bits).
        byte[] keyBytes = password.GetBytes(keySize / 8);

        // Create uninitialized Rijndael encryption object.
        RijndaelManaged symmetricKey = new RijndaelManaged();

        // It is reasonable to set encryption mode to Cipher Block Chaining
        // (CBC). Use default options for other symmetric key parameters.
        symmetricKey.Mode = CipherMode.CBC;

        // Generate encryptor from the existing key bytes and initialization
        // vector. Key size will be defined based on the number of the key
        // bytes.
        ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

        // Define memory stream which will be used to hold encrypted data.
        MemoryStream memoryStream = new MemoryStream();

        // Define cryptographic stream (always use Write mode for encryption).
        CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

        // Start encrypting.
        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

        // Finish encrypting.
        cryptoStream.FlushFinalBlock();

        // Convert our encrypted data from a memory stream into a byte array.
        byte[] cipherTextBytes = memoryStream.ToArray();

        // Close both streams.
        memoryStream.Close();
        cryptoStream.Close();

        // Convert encrypted data into a base64-encoded string.
        string cipherText = Convert.ToBase64String(cipherTextBytes);

        StreamWriter myWriter = new StreamWriter(OutputFile);
        myWriter.Write(cipherText);
        myWriter.Close();
        // The source is deleted only after the ciphertext file is written and closed; if
        // OutputFile equals Filename, the plaintext is overwritten by the ciphertext and then this
        // call deletes the result.
        File.Delete(Filename);

        // Return encrypted string.
        return cipherText;
      }

		}
		#endregion

		#region Decrypt
		/// <summary>
		/// Decrypts the content of the specified file using Rijndael symmetric key algorithm
		/// and writes the result to the output file.
		/// </summary>
		/// <param name="Filename">File to decrypt</param>
		/// <param name="OutputFile">File receiving the decrypted data</param>
		/// <returns>Decrypted string value.</returns>
		public static string Decrypt(string Filename, string OutputFile, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
		{

      // A missing source file returns the input file name instead of plaintext, just as in
      // Encrypt.
      if (!File.Exists(Filename))
        return Filename;

      string _DataString = null;
      // Read the whole file into the variable
      using (StreamReader myreader = new StreamReader(Filename))
      {
        _DataString = myreader.ReadToEnd();
        myreader.Close();

        // Convert strings into byte arrays. The strings are treated as ASCII.
        byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
        byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

        //The bytearray we want to decrypt:
        byte[] cipherTextBytes = System.Convert.FromBase64String(_DataString);
        
        // First, we must create a password, from which the key will be derived.
        // This password will be generated from the specified passphrase and
        // salt value. The password will be created using the specified hash
        // algorithm. Password creation can be done in several iterations.
        PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
        
        // Use the password to generate pseudo-random bytes for the encryption
        // key. Specify the size of the key in bytes (instead of bits).
        byte[] keyBytes = password.GetBytes(keySize / 8);
        
        // Create uninitialized Rijndael encryption object.
        RijndaelManaged symmetricKey = new RijndaelManaged();
        
        // It is reasonable to set encryption mode to Cipher Block Chaining
        // (CBC). Use default options for other symmetric key parameters.
        symmetricKey.Mode = CipherMode.CBC;
        
        // Generate decryptor from the existing key bytes and initialization
        // vector. Key size will be defined based on the number of the key
        // bytes.
        ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
        
        // Define memory stream which will be used to hold encrypted data.
        MemoryStream memoryStream = new MemoryStream(cipherTextBytes);
        
        // Define cryptographic stream (always use Read mode for decryption).
        CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        
        // Since at this point we don't know what the size of decrypted data
        // will be, allocate the buffer long enough to hold ciphertext;
        // plaintext is never longer than ciphertext.
        byte[] plainTextBytes = new byte[cipherTextBytes.Length];
        
        // Start decrypting. A read may return fewer bytes than asked for, so read until the end.
        int decryptedByteCount = 0;
        int readByteCount;
        while ((readByteCount = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
          decryptedByteCount += readByteCount;
        
        // Close both streams.
        memoryStream.Close();
        cryptoStream.Close();

        // Convert decrypted data into a string.
        // The original plaintext is UTF8-encoded.
        string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        
        using (StreamWriter myWriter = new StreamWriter(OutputFile))
        {
          myWriter.Write(plainText);
          myWriter.Close();
        }
        
        // Return decrypted string.
        return plainText;
      }
		}
		#endregion


    // Datenfile mit den angezeigten Sites auslesen/schreiben
    public static string FilenameSelectedSites = Application.UserAppDataPath + "/selectedsites.xml";
  }

  #endregion
}
