/*
 * Reads and writes rows of the AspNetUserRoles table, creating a new dbhelper for each call and
 * converting the first table of its dsdaten into AspNetUserRoles objects. The keyed methods filter
 * on userid, not id, so GetByID, PUT and DELETE all select by user. POST and PUT copy the object's
 * public properties onto same-named columns by reflection and save with Update_Tabeldata. PUT
 * changes only the first row it gets for a user, while DELETE removes every row of that user.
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
    public class AspNetUserRolesController : ControllerBase
    {        
        #region GET All AspNetUserRoles 
        public static List<AspNetUserRoles> GetAllData()
        {
            dbhelper uu = new dbhelper();
            // No filter is applied, so every user-role row is returned.
            uu.Get_Tabledata($"Select * from AspNetUserRoles", false, true);
            return uu.ConvertDataTable<AspNetUserRoles>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET AspNetUserRoles by ID
        public static List<AspNetUserRoles> GetByID(int ID)
        {
            dbhelper uu = new dbhelper();
            // Despite the method name, the ID is matched against userid as a quoted literal, e.g.
            // userid='7', so one user can yield several rows.
            uu.Get_Tabledata($"Select * from AspNetUserRoles where userid='" + ID.ToString() + "'", false, true);
            return uu.ConvertDataTable<AspNetUserRoles>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last AspNetUserRoles 
        public static List<AspNetUserRoles> GetLast()
        {
            dbhelper uu = new dbhelper();
            // Takes the single row with the latest mutiert_am; an empty table gives an empty list.
            uu.Get_Tabledata("Select top 1 * from AspNetUserRoles order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<AspNetUserRoles>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last AspNetUserRoles By Mutierer
        public static List<AspNetUserRoles> GetLastByMutierer(string Mutierer)
        {
            dbhelper uu = new dbhelper();
            // Doubling single quotes keeps Mutierer inside the literal; a null value becomes
            // mutierer=''.
            uu.Get_Tabledata($"Select top 1 * from AspNetUserRoles where mutierer='{Mutierer?.Replace("'", "''")}' order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<AspNetUserRoles>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET By SQL
        public static List<AspNetUserRoles> GetbyUserSQL(string SQL)
        {
            dbhelper uu = new dbhelper();
            // Runs the caller's SQL as written and converts whatever columns it returns.
            uu.Get_Tabledata(SQL, false, true);
            return uu.ConvertDataTable<AspNetUserRoles>(uu.dsdaten.Tables[0]);
        }
        #endregion


        #region POST
        public static void POST(AspNetUserRoles AspNetUserRolesdata)
        {
            dbhelper uu = new dbhelper();
            // Used for the column layout; userid='-1' picks no row unless a user has that id, and
            // the row to insert comes from NewRow.
            uu.Get_Tabeldata_for_Update($"Select top 1 * from [AspNetUserRoles] where userid='-1'", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            var row = tabelle.NewRow();

            // Each property that has a same-named column is copied; any property that throws is
            // ignored and the rest still get copied.
            AspNetUserRolesdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(AspNetUserRolesdata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(AspNetUserRolesdata, null);
                    }
                }
                catch(Exception ex)
                {
                    var Fehler = ex.Message;
                }

            });


            tabelle.Rows.Add(row);
            // Saves the added row; nothing is read back afterwards.
            uu.Update_Tabeldata();



        }

        #endregion

        #region PUT
        public static void PUT(AspNetUserRoles AspNetUserRolesdata)
        {
            dbhelper uu = new dbhelper();
            // top 1 means that only one row of this user is loaded, so when a user has several
            // roles, only that one row is changed.
            uu.Get_Tabeldata_for_Update("Select top 1 * from [AspNetUserRoles] where userid='" + AspNetUserRolesdata.UserId.ToString().Replace("'", "''")+"'", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            // Throws IndexOutOfRangeException when the user has no row.
            var row = tabelle.Rows[0];

            AspNetUserRolesdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(AspNetUserRolesdata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(AspNetUserRolesdata, null);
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
        public static void DELETE(AspNetUserRoles AspNetUserRolesdata)
        {
            dbhelper uu = new dbhelper();
            // Matches on userid alone, so all rows of that user are deleted in one statement.
            uu.Get_Tabeldata_for_Update($"delete from [AspNetUserRoles] where userid='{Convert.ToString(AspNetUserRolesdata.UserId)?.Replace("'", "''")}'", false, true);

        }
        #endregion



    }
}
