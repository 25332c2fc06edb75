/*
 * Reads and writes rows of the AspNetRoles table, creating a new dbhelper for each call and
 * converting the first table of its dsdaten into AspNetRoles objects. Rows are matched on a quoted
 * id, so every key is compared as a string literal. POST and PUT fill a DataRow from the object's
 * public properties by reflection, then save it with Update_Tabeldata. Unlike the Anrede and Beruf
 * versions, POST returns nothing and does not look up the inserted row.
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
    public class AspNetRolesController : ControllerBase
    {        
        #region GET All AspNetRoles 
        public static List<AspNetRoles> GetAllData()
        {
            dbhelper uu = new dbhelper();
            // No filter is applied, so every role row is returned; an empty table gives an empty
            // list.
            uu.Get_Tabledata($"Select * from AspNetRoles", false, true);
            return uu.ConvertDataTable<AspNetRoles>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET AspNetRoles by ID
        public static List<AspNetRoles> GetByID(int ID)
        {
            dbhelper uu = new dbhelper();
            // The int is wrapped in quotes, so the SQL reads where id='7' and the id column is
            // compared against a string literal.
            uu.Get_Tabledata($"Select * from AspNetRoles where id='" + ID.ToString() + "'", false, true);
            return uu.ConvertDataTable<AspNetRoles>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last AspNetRoles 
        public static List<AspNetRoles> GetLast()
        {
            dbhelper uu = new dbhelper();
            // Orders by mutiert_am, so the table must have that column for the query to run.
            uu.Get_Tabledata("Select top 1 * from AspNetRoles order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<AspNetRoles>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last AspNetRoles By Mutierer
        public static List<AspNetRoles> GetLastByMutierer(string Mutierer)
        {
            dbhelper uu = new dbhelper();
            // Quotes in Mutierer are doubled, e.g. ab'c becomes 'ab''c'; a null Mutierer becomes
            // mutierer=''.
            uu.Get_Tabledata($"Select top 1 * from AspNetRoles where mutierer='{Mutierer?.Replace("'", "''")}' order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<AspNetRoles>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET By SQL
        public static List<AspNetRoles> GetbyUserSQL(string SQL)
        {
            dbhelper uu = new dbhelper();
            // The given SQL is run unchanged, and its result columns go straight to
            // ConvertDataTable.
            uu.Get_Tabledata(SQL, false, true);
            return uu.ConvertDataTable<AspNetRoles>(uu.dsdaten.Tables[0]);
        }
        #endregion


        #region POST
        public static void POST(AspNetRoles AspNetRolesdata)
        {
            dbhelper uu = new dbhelper();
            // Fetched for the column layout only; the inserted row is built with NewRow, not taken
            // from this result.
            uu.Get_Tabeldata_for_Update($"Select top 1 * from [AspNetRoles] where id='-1'", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            var row = tabelle.NewRow();

            // Properties without a same-named column throw inside the try and are skipped, leaving
            // that column at its default in the new row.
            AspNetRolesdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(AspNetRolesdata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(AspNetRolesdata, null);
                    }
                }
                catch(Exception ex)
                {
                    var Fehler = ex.Message;
                }

            });


            tabelle.Rows.Add(row);
            // Writes the new row to the database; the generated key is not read back.
            uu.Update_Tabeldata();



        }

        #endregion

        #region PUT
        public static void PUT(AspNetRoles AspNetRolesdata)
        {
            dbhelper uu = new dbhelper();
            // Id passes through Convert.ToString and quote doubling; a null Id ends up as where
            // id='', which matches no row unless one has an empty id.
            uu.Get_Tabeldata_for_Update($"Select top 1 * from [AspNetRoles] where id='{Convert.ToString(AspNetRolesdata.Id)?.Replace("'", "''")}'", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            // Throws IndexOutOfRangeException when no role has this Id.
            var row = tabelle.Rows[0];

            AspNetRolesdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(AspNetRolesdata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(AspNetRolesdata, null);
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
        public static void DELETE(AspNetRoles AspNetRolesdata)
        {
            dbhelper uu = new dbhelper();
            // A delete statement sent through Get_Tabeldata_for_Update, with the same quote
            // doubling as PUT.
            uu.Get_Tabeldata_for_Update($"delete from [AspNetRoles] where id='{Convert.ToString(AspNetRolesdata.Id)?.Replace("'", "''")}'", false, true);

        }
        #endregion



    }
}
