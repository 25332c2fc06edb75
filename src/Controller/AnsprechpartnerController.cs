/*
 * Reads and writes rows of the Ansprechpartner table, opening a new dbhelper for every call and
 * converting the first table of its dataset into model lists. Writes load a row set for update,
 * copy the model's public properties onto columns of the same name, then save. POST then finds the
 * new ID by calling GetLastByMutierer. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Mvc;

using BlazorApp.Helper;
using System.Data;


namespace BlazorApp.Controller
{
    /// <summary>
    /// Every method is static, so callers use them as direct helpers; ASP.NET Core does not route
    /// requests to static methods.
    /// </summary>
    public class AnsprechpartnerController : ControllerBase

    {
        public static List<BWPMModels.Ansprechpartner> GetAllData()
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select * from Ansprechpartner");
            return dh.ConvertDataTable<BWPMModels.Ansprechpartner>(dh.dsdaten.Tables[0]);
        }
        public static List<ViewAnsprechpartner> GetAllAktivData()
        {
            dbhelper dh = new dbhelper();
            // Name and first name are joined into one Ansprechpartner column to match
            // ViewAnsprechpartner: name "X" and vorname "Y" give "X Y", and the list is sorted by
            // that text.
            dh.Get_Tabledata("SELECT ID, FirmaID, name + ' ' + vorname AS Ansprechpartner FROM dbo.Ansprechpartner WHERE aktiv = 1 ORDER BY Ansprechpartner");
            return dh.ConvertDataTable<ViewAnsprechpartner>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Ansprechpartner> GetByID(int ID)
        {
            dbhelper dh = new dbhelper();
            // The result is a list even for one ID, and it is empty when no row has that id.
            dh.Get_Tabledata("Select * from Ansprechpartner where id=" + ID.ToString());
            return dh.ConvertDataTable<BWPMModels.Ansprechpartner>(dh.dsdaten.Tables[0]);
        }

        public static List<BWPMModels.Ansprechpartner> GetByFirmaID(int ID)
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select * from Ansprechpartner where aktiv=1 and firmaid=" + ID.ToString());
            return dh.ConvertDataTable<BWPMModels.Ansprechpartner>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Ansprechpartner> GetAllAktivDataByFirmaID(int firmaid)
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("SELECT * from Ansprechpartner WHERE aktiv = 1 and firmaid=" + firmaid.ToString() + " ORDER BY Name, Vorname");
            return dh.ConvertDataTable<BWPMModels.Ansprechpartner>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Ansprechpartner> GetLast()
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select top 1 * from Ansprechpartner order by mutiert_am desc");
            return dh.ConvertDataTable<BWPMModels.Ansprechpartner>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Ansprechpartner> GetLastByMutierer(string Mutierer)
        {
            dbhelper dh = new dbhelper();
            // A null editor becomes an empty string, and each single quote is doubled, so "O'B" is
            // sent as 'O''B'.
            dh.Get_Tabledata("Select top 1 * from Ansprechpartner where mutierer='" + (Mutierer ?? "").Replace("'", "''") + "' order by mutiert_am desc");
            return dh.ConvertDataTable<BWPMModels.Ansprechpartner>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Ansprechpartner> GetbyUserSQL(string SQL)
        {
            dbhelper dh = new dbhelper();
            // The SQL runs unchanged, and only result columns whose names match model properties
            // fill the objects.
            dh.Get_Tabledata(SQL);
            return dh.ConvertDataTable<BWPMModels.Ansprechpartner>(dh.dsdaten.Tables[0]);

        }
        public static int POST(BWPMModels.Ansprechpartner Ansprechpartnerdata)
        {

            dbhelper dh = new dbhelper();
            // Selecting id=-1 gives the table's column layout for NewRow without loading rows to
            // edit.
            dh.Get_Tabeldata_for_Update("Select top 1 * from [Ansprechpartner] where id=-1");
            DataRow dr = dh.dsdaten.Tables[0].NewRow();
            // A property without a matching column, or with a value the column refuses, throws
            // inside the try. That property is skipped and the others are still copied.
            Ansprechpartnerdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        dr[f.Name] = (DateTime)f.GetValue(Ansprechpartnerdata, null);
                    }
                    else
                    {
                        dr[f.Name] = f.GetValue(Ansprechpartnerdata, null);
                    }
                }
                catch (Exception e){string Fehler=e.Message;}

            });
            dh.dsdaten.Tables[0].Rows.Add(dr);
            dh.Update_Tabeldata();
            // The ID is read back as the newest row by this mutierer, so mutierer and mutiert_am
            // must be set first. If nothing matches, First throws InvalidOperationException.
            List<BWPMModels.Ansprechpartner> Result=GetLastByMutierer(Ansprechpartnerdata.mutierer);
            return Result.First().ID;

        }
        public static void PUT(BWPMModels.Ansprechpartner Ansprechpartnerdata)
        {

            dbhelper dh = new dbhelper();
            dh.Get_Tabeldata_for_Update("Select top 1 * from [Ansprechpartner] where id=" + Ansprechpartnerdata.ID.ToString());
            // If no row has the given ID, Rows[0] throws IndexOutOfRangeException, so the record
            // must already exist.
            DataRow dr = dh.dsdaten.Tables[0].Rows[0];
            Ansprechpartnerdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        dr[f.Name] = (DateTime)f.GetValue(Ansprechpartnerdata, null);
                    }
                    else
                    {
                        dr[f.Name] = f.GetValue(Ansprechpartnerdata, null);
                    }
                }
                catch (Exception e){string Fehler=e.Message;}

            });
            dh.Update_Tabeldata();
        }
        public static void DELETE(BWPMModels.Ansprechpartner Ansprechpartnerdata)
        {
            dbhelper dh = new dbhelper();
            // Only the model's ID is used, and no Update_Tabeldata call follows this statement.
            dh.Get_Tabeldata_for_Update("delete from [Ansprechpartner] where id=" + Ansprechpartnerdata.ID.ToString());

        }
    }

    /// <summary>
    /// Row shape returned by GetAllAktivData.
    /// </summary>
    public class ViewAnsprechpartner
    {
        public ViewAnsprechpartner()
        {
        }
        public int ID { get; set; }
        public int FirmaID { get; set; }
        public string Ansprechpartner { get; set; }
    
    }



}
