/*
 * Reads and writes rows of the Beruf table, creating a new dbhelper for each call and converting
 * the first table of its dsdaten into Beruf objects. Next to the full read, GetAllAktiveData
 * returns only rows with aktiv=1, sorted by bezeichnung. POST and PUT copy public properties onto
 * same-named columns by reflection and save with Update_Tabeldata. POST then returns the new ID by
 * reading the latest row of the same mutierer, so mutierer and mutiert_am must be filled in on the
 * data passed in.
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
    public class BerufController : ControllerBase
    {        
        #region GET All Beruf 
        public static List<Beruf> GetAllData()
        {
            dbhelper uu = new dbhelper();
            // No filter and no ordering, so rows come back in whatever order the database returns
            // them.
            uu.Get_Tabledata($"Select * from Beruf", false, true);
            return uu.ConvertDataTable<Beruf>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET All aktive Beruf 
        public static List<Beruf> GetAllAktiveData()
        {
            dbhelper uu = new dbhelper();
            // Only rows with aktiv=1 are returned, sorted alphabetically by bezeichnung.
            uu.Get_Tabledata($"Select * from Beruf where aktiv=1 order by bezeichnung", false, true);
            return uu.ConvertDataTable<Beruf>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Beruf by ID
        public static List<Beruf> GetByID(int ID)
        {
            dbhelper uu = new dbhelper();
            // The int ID goes into the SQL unquoted, e.g. where id=7.
            uu.Get_Tabledata($"Select * from Beruf where id=" + ID.ToString(), false, true);
            return uu.ConvertDataTable<Beruf>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last Beruf 
        public static List<Beruf> GetLast()
        {
            dbhelper uu = new dbhelper();
            // Takes the row with the latest mutiert_am; an empty table gives an empty list.
            uu.Get_Tabledata("Select top 1 * from Beruf order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<Beruf>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last Beruf By Mutierer
        public static List<Beruf> GetLastByMutierer(string Mutierer)
        {
            dbhelper uu = new dbhelper();
            // Quotes are doubled, e.g. ab'c becomes 'ab''c'; a null Mutierer becomes mutierer=''.
            uu.Get_Tabledata($"Select top 1 * from Beruf where mutierer='{Mutierer?.Replace("'", "''")}' order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<Beruf>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET By SQL
        public static List<Beruf> GetbyUserSQL(string SQL)
        {
            dbhelper uu = new dbhelper();
            // Runs the caller's SQL unchanged and converts whatever columns it selects.
            uu.Get_Tabledata(SQL, false, true);
            return uu.ConvertDataTable<Beruf>(uu.dsdaten.Tables[0]);
        }
        #endregion


        #region POST
        public static int POST(Beruf Berufdata)
        {
            dbhelper uu = new dbhelper();
            // Read only for its column layout; the row to insert is made by NewRow.
            uu.Get_Tabeldata_for_Update($"Select top 1 * from [Beruf] where id=-1", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            var row = tabelle.NewRow();

            // Each property is copied to the column of the same name; any property that throws is
            // skipped and its column keeps the default.
            Berufdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(Berufdata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(Berufdata, null);
                    }
                }
                catch(Exception ex)
                {
                    var Fehler = ex.Message;
                }

            });


            tabelle.Rows.Add(row);
            // Must run before GetLastByMutierer, or the lookup below cannot see the new row.
            uu.Update_Tabeldata();

            // Returns the ID of whichever row of this mutierer has the latest mutiert_am; First
            // throws InvalidOperationException if there is none.
            var data = GetLastByMutierer(Berufdata.mutierer);
            return data.First().ID;

        }

        #endregion

        #region PUT
        public static void PUT(Beruf Berufdata)
        {
            dbhelper uu = new dbhelper();
            uu.Get_Tabeldata_for_Update("Select top 1 * from [Beruf] where id=" + Berufdata.ID.ToString(), false, true);
            var tabelle = uu.dsdaten.Tables[0];
            // Throws IndexOutOfRangeException when no Beruf has this ID.
            var row = tabelle.Rows[0];

            // Every column with a matching property is overwritten, aktiv included, so a Beruf can
            // be switched off through PUT.
            Berufdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(Berufdata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(Berufdata, null);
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
        public static void DELETE(Beruf Berufdata)
        {
            dbhelper uu = new dbhelper();
            // Sends an unquoted delete by ID through Get_Tabeldata_for_Update; nothing is read
            // back.
            uu.Get_Tabeldata_for_Update("delete from [Beruf] where id=" + Berufdata.ID.ToString(), false, true);

        }
        #endregion



    }
}
