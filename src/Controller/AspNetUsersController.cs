/*
 * Reads and writes rows of the AspNetUsers table, creating a new dbhelper for each call and
 * converting the first table of its dsdaten into AspNetUsers objects. Rows are matched on a quoted
 * id. POST and PUT copy every public property onto the same-named column by reflection, then save
 * with Update_Tabeldata. POST returns nothing, so a caller that needs the new user has to query
 * for it afterwards.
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
    public class AspNetUsersController : ControllerBase
    {        
        #region GET All AspNetUsers 
        public static List<AspNetUsers> GetAllData()
        {
            dbhelper uu = new dbhelper();
            // No filter is applied, so every user row is returned.
            uu.Get_Tabledata($"Select * from AspNetUsers", false, true);
            return uu.ConvertDataTable<AspNetUsers>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET AspNetUsers by ID
        public static List<AspNetUsers> GetByID(int ID)
        {
            dbhelper uu = new dbhelper();
            // The int is quoted, giving id='7'; an id that is not numeric text can never be
            // matched through this method.
            uu.Get_Tabledata($"Select * from AspNetUsers where id='" + ID.ToString() + "'", false, true);
            return uu.ConvertDataTable<AspNetUsers>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last AspNetUsers 
        public static List<AspNetUsers> GetLast()
        {
            dbhelper uu = new dbhelper();
            // Orders by mutiert_am, so that column must exist in AspNetUsers for the query to run.
            uu.Get_Tabledata("Select top 1 * from AspNetUsers order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<AspNetUsers>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET Last AspNetUsers By Mutierer
        public static List<AspNetUsers> GetLastByMutierer(string Mutierer)
        {
            dbhelper uu = new dbhelper();
            // Doubles single quotes in Mutierer; a null value becomes mutierer=''.
            uu.Get_Tabledata($"Select top 1 * from AspNetUsers where mutierer='{Mutierer?.Replace("'", "''")}' order by mutiert_am desc", false, true);
            return uu.ConvertDataTable<AspNetUsers>(uu.dsdaten.Tables[0]);
        }
        #endregion

        #region GET By SQL
        public static List<AspNetUsers> GetbyUserSQL(string SQL)
        {
            dbhelper uu = new dbhelper();
            // Runs the given SQL as written and converts whatever columns it returns.
            uu.Get_Tabledata(SQL, false, true);
            return uu.ConvertDataTable<AspNetUsers>(uu.dsdaten.Tables[0]);
        }
        #endregion


        #region POST
        public static void POST(AspNetUsers AspNetUsersdata)
        {
            dbhelper uu = new dbhelper();
            // Used only for the column layout; the inserted row is created with NewRow.
            uu.Get_Tabeldata_for_Update($"Select top 1 * from [AspNetUsers] where id='-1'", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            var row = tabelle.NewRow();

            // PasswordHash and every other property is copied the same way; any property that
            // fails to copy is skipped silently and leaves its column at the default.
            AspNetUsersdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(AspNetUsersdata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(AspNetUsersdata, null);
                    }
                }
                catch(Exception ex)
                {
                    var Fehler = ex.Message;
                }

            });


            tabelle.Rows.Add(row);
            // Saves the new user row; no key is read back.
            uu.Update_Tabeldata();



        }

        #endregion

        #region PUT
        public static void PUT(AspNetUsers AspNetUsersdata)
        {
            dbhelper uu = new dbhelper();
            // A null Id becomes id='', because a null string interpolates as empty.
            uu.Get_Tabeldata_for_Update($"Select top 1 * from [AspNetUsers] where id='{Convert.ToString(AspNetUsersdata.Id)?.Replace("'", "''")}'", false, true);
            var tabelle = uu.dsdaten.Tables[0];
            // Throws IndexOutOfRangeException when no user has this Id.
            var row = tabelle.Rows[0];

            // Overwrites every column that has a matching property, including PasswordHash;
            // PUTPassword in AspNetUserRolleController changes that column alone.
            AspNetUsersdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        row[f.Name] = (DateTime)f.GetValue(AspNetUsersdata, null);
                    }
                    else
                    {
                        row[f.Name] = f.GetValue(AspNetUsersdata, null);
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
        public static void DELETE(AspNetUsers AspNetUsersdata)
        {
            dbhelper uu = new dbhelper();
            // Deletes the user row by quoted id; rows in other tables that refer to it are not
            // touched here.
            uu.Get_Tabeldata_for_Update($"delete from [AspNetUsers] where id='{Convert.ToString(AspNetUsersdata.Id)?.Replace("'", "''")}'", false, true);

        }
        #endregion



    }
}
