/*
 * Reads and writes Schulhaus rows through dbhelper, which runs each statement on MariaDB after
 * MariaDbSql rewrites it. POST and PUT load a row set with a command builder and copy each public
 * property into the column of the same name by reflection. Update_Tabeldata then writes the change
 * back. POST finds the new ID afterwards by reading the newest row of the same mutierer.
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
    public class SchulhausController : ControllerBase
    {
        #region GET All Schulhaus 
        public static List<Schulhaus> GetAllData()
        {
            dbhelper uu = new dbhelper();
            uu.Get_Tabledata("Select * from Schulhaus", false, true);
            return uu.ConvertDataTable<Schulhaus>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last Schulhaus By Mutierer
        public static List<Schulhaus> GetLastByMutierer(string Mutierer)
        {
            dbhelper uu = new dbhelper();
            // MariaDbSql turns this into "select * from Schulhaus where mutierer=@mutierer order
            // by mutiert_am desc limit 1", so the list holds at most one row.
            uu.Get_Tabledata("Select top 1 * from Schulhaus where mutierer=@mutierer order by mutiert_am desc", false, true, new MySqlParameter("@mutierer", Mutierer));
            return uu.ConvertDataTable<Schulhaus>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region POST
        public static int POST(Schulhaus Schulhausdata)
        {
            dbhelper uu = new dbhelper();
            // Loads the table's columns, so NewRow has them and the command builder can derive an
            // INSERT; no row of id -1 is loaded, so the table stays empty.
            uu.Get_Tabeldata_for_Update("Select top 1 * from [Schulhaus] where id=-1", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            var row = tabelle.NewRow();

            Schulhausdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    row[f.Name] = f.GetValue(Schulhausdata, null);
                }
                catch (Exception ex)
                {
                    var Fehler = ex.Message;
                }
            });

            tabelle.Rows.Add(row);
            uu.Update_Tabeldata();

            // The caller must have set mutierer and mutiert_am. When no row has that mutierer,
            // First throws InvalidOperationException.
            var data = GetLastByMutierer(Schulhausdata.mutierer);
            return data.First().ID;
        }
        #endregion

        #region PUT
        public static void PUT(Schulhaus Schulhausdata)
        {
            dbhelper uu = new dbhelper();
            uu.Get_Tabeldata_for_Update("Select top 1 * from [Schulhaus] where id=@id", false, true, new MySqlParameter("@id", Schulhausdata.ID));
            // Rows[0] throws when no row has this ID.
            var row = uu.dsdaten.Tables[0].Rows[0];

            Schulhausdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    row[f.Name] = f.GetValue(Schulhausdata, null);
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
