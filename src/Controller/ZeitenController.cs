/*
 * Reads and writes Zeiten rows through dbhelper, which rewrites each statement for MariaDB with
 * MariaDbSql. POST and PUT load a row set with a command builder and copy each public property
 * into the column of the same name by reflection, then save with Update_Tabeldata. POST then
 * returns the ID of the newest row written by the same mutierer.
 */
using BlazorApp.Helper;
using BWPMModels;
using Microsoft.AspNetCore.Mvc;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BlazorApp.Controller
{
    public class ZeitenController : ControllerBase
    {
        #region GET All Zeiten 
        public static List<Zeiten> GetAllData()
        {
            dbhelper uu = new dbhelper();
            uu.Get_Tabledata("Select * from Zeiten", false, true);
            return uu.ConvertDataTable<Zeiten>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET All aktive Zeiten 
        public static List<Zeiten> GetAllAktiveData()
        {
            dbhelper uu = new dbhelper();
            // Returns only rows with aktiv=1, in ascending reihenfolge. MariaDbSql leaves this
            // statement unchanged because it has no top and no brackets.
            uu.Get_Tabledata("Select * from Zeiten where aktiv=1 order by reihenfolge", false, true);
            return uu.ConvertDataTable<Zeiten>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last Zeiten By Mutierer
        public static List<Zeiten> GetLastByMutierer(string Mutierer)
        {
            dbhelper uu = new dbhelper();
            uu.Get_Tabledata("Select top 1 * from Zeiten where mutierer=@mutierer order by mutiert_am desc", false, true, new MySqlParameter("@mutierer", Mutierer));
            return uu.ConvertDataTable<Zeiten>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region POST
        public static int POST(Zeiten Zeitendata)
        {
            dbhelper uu = new dbhelper();
            // Loads only the columns, with no row of id -1, which gives NewRow its schema and lets
            // the command builder derive the INSERT.
            uu.Get_Tabeldata_for_Update("Select top 1 * from [Zeiten] where id=-1", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            var row = tabelle.NewRow();

            Zeitendata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    // A property with no column of its name, or a value the column rejects, throws
                    // here. The catch drops it, so that column stays as it was.
                    row[f.Name] = f.GetValue(Zeitendata, null);
                }
                catch (Exception ex)
                {
                    var Fehler = ex.Message;
                }
            });

            tabelle.Rows.Add(row);
            uu.Update_Tabeldata();

            // Picks the newest row of this mutierer by mutiert_am, so the caller must set both
            // before the insert.
            var data = GetLastByMutierer(Zeitendata.mutierer);
            return data.First().ID;
        }
        #endregion

        #region PUT
        public static void PUT(Zeiten Zeitendata)
        {
            dbhelper uu = new dbhelper();
            uu.Get_Tabeldata_for_Update("Select top 1 * from [Zeiten] where id=@id", false, true, new MySqlParameter("@id", Zeitendata.ID));
            // Throws when no row has this ID.
            var row = uu.dsdaten.Tables[0].Rows[0];

            Zeitendata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    row[f.Name] = f.GetValue(Zeitendata, null);
                }
                catch (Exception ex)
                {
                    var Fehler = ex.Message;
                }
            });

            uu.Update_Tabeldata();
        }
        #endregion
    }
}
