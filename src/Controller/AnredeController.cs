/*
 * Reads and writes rows of the Anrede table, creating a new dbhelper for every call and turning
 * the first table of its dsdaten into a list of Anrede with ConvertDataTable. The read methods
 * differ only in the SQL text they send. POST, PUT and DELETE send their statement through
 * Get_Tabeldata_for_Update. POST and PUT then copy each public property of the Anrede onto the
 * column of the same name by reflection, and save with Update_Tabeldata. POST then learns the new
 * row's ID through GetLastByMutierer, so the inserted data needs its mutierer and mutiert_am
 * values set.
 */
using BlazorApp.Helper;
using BWPMModels;
using Dapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace BlazorApp.Controller
{
    public class AnredeController : ControllerBase
    {        
        #region GET All Anrede 
        public static List<Anrede> GetAllData()
        {
            dbhelper uu = new dbhelper();
            // No filter is applied, so every row is read; an empty table gives an empty list.
            uu.Get_Tabledata($"Select * from Anrede", false, true);
            return uu.ConvertDataTable<Anrede>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Anrede by ID
        public static List<Anrede> GetByID(int ID)
        {
            dbhelper uu = new dbhelper();
            // ID is an int, so the concatenation yields plain SQL such as where id=7; the list is
            // empty when no row matches.
            uu.Get_Tabledata($"Select * from Anrede where id=" + ID.ToString(), false, true);
            return uu.ConvertDataTable<Anrede>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last Anrede 
        public static List<Anrede> GetLast()
        {
            dbhelper uu = new dbhelper();
            // Takes the row with the latest mutiert_am; an empty table gives an empty list rather
            // than an error.
            uu.Get_Tabledata("Select top 1 * from Anrede order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<Anrede>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last Anrede By Mutierer
        public static List<Anrede> GetLastByMutierer(string Mutierer)
        {
            dbhelper uu = new dbhelper();
            // Single quotes are doubled so the value stays inside the string literal, e.g. ab'c
            // becomes mutierer='ab''c'; a null Mutierer becomes mutierer=''.
            uu.Get_Tabledata($"Select top 1 * from Anrede where mutierer='{Mutierer?.Replace("'", "''")}' order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<Anrede>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET By SQL
        public static List<Anrede> GetbyUserSQL(string SQL)
        {
            dbhelper uu = new dbhelper();
            // The SQL text is sent unchanged, and whatever columns it selects are handed to
            // ConvertDataTable.
            uu.Get_Tabledata(SQL, false, true);
            return uu.ConvertDataTable<Anrede>(uu.dsdaten.Tables[0]);
        }
        #endregion


        #region POST
        public static int POST(Anrede Anrededata)
        {
            dbhelper uu = new dbhelper();
            // This query is used for the table's columns; the row to insert comes from NewRow, and
            // id=-1 selects no row unless one has that id.
            uu.Get_Tabeldata_for_Update($"Select top 1 * from [Anrede] where id=-1", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            var row = tabelle.NewRow();

            // Each property is written to the column of the same name; a missing column or a value
            // the column rejects throws inside the try and is ignored, so that column keeps its
            // default and the insert still goes ahead.
            Anrededata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(Anrededata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(Anrededata, null);
                    }
                }
                catch(Exception ex)
                {
                    var Fehler=ex.Message;
                }

            });


            tabelle.Rows.Add(row);
            // Sends the added row to the database; it must come after Rows.Add, or the new row is
            // not in the table being saved.
            uu.Update_Tabeldata();

            // Reads back the newest row of this mutierer to get the ID the database assigned; if
            // that query finds nothing, First throws InvalidOperationException.
            var data = GetLastByMutierer(Anrededata.mutierer);
            return data.First().ID;

        }

        #endregion

        #region PUT
        public static void PUT(Anrede Anrededata)
        {
            dbhelper uu = new dbhelper();
            uu.Get_Tabeldata_for_Update("Select top 1 * from [Anrede] where id=" + Anrededata.ID.ToString(), false, true);
            var tabelle = uu.dsdaten.Tables[0];
            // Rows[0] throws IndexOutOfRangeException when no row has this ID, so PUT can only
            // change existing rows.
            var row = tabelle.Rows[0];

            // Every column with a matching property is overwritten, ID included, so properties
            // left at their defaults replace the stored values as well.
            Anrededata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(Anrededata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(Anrededata, null);
                    }
                }
                catch(Exception ex)
                {
                    var Fehler = ex.Message;
                }
            });


            uu.Update_Tabeldata();
        }
        #endregion

        #region DELETE
        public static void DELETE(Anrede Anrededata)
        {
            dbhelper uu = new dbhelper();
            // The delete statement itself goes to Get_Tabeldata_for_Update; nothing is read back
            // and no Update_Tabeldata call follows.
            uu.Get_Tabeldata_for_Update("delete from [Anrede] where id=" + Anrededata.ID.ToString(), false, true);

        }
        #endregion



    }
}
