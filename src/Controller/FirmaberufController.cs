/*
 * Serves the Firmaberuf table with one dbhelper per call: read methods turn the first result table
 * into Firmaberuf lists. Inserts and updates copy model properties onto data-row columns of the
 * same name before saving. After an insert, the ID is found again through GetLastByMutierer.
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
    public class FirmaberufController : ControllerBase
    {
        public static List<BWPMModels.Firmaberuf> GetAllData()
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select * from Firmaberuf");
            return dh.ConvertDataTable<BWPMModels.Firmaberuf>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Firmaberuf> GetByID(int ID)
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select * from Firmaberuf where id=" + ID.ToString());
            return dh.ConvertDataTable<BWPMModels.Firmaberuf>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Firmaberuf> GetAllAktiveByFirmaID(int ID)
        {
            dbhelper dh = new dbhelper();
            // Only active rows for one company are returned; a company without any gives an empty
            // list.
            dh.Get_Tabledata("Select * from Firmaberuf where aktiv=1 and firmaid=" + ID.ToString());
            return dh.ConvertDataTable<BWPMModels.Firmaberuf>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Firmaberuf> GetLast()
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select top 1 * from Firmaberuf order by mutiert_am desc");
            return dh.ConvertDataTable<BWPMModels.Firmaberuf>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Firmaberuf> GetLastByMutierer(string Mutierer)
        {
            dbhelper dh = new dbhelper();
            // Null becomes an empty string and single quotes are doubled before the name is placed
            // inside the literal, so "A'B" becomes 'A''B'.
            dh.Get_Tabledata("Select top 1 * from Firmaberuf where mutierer='" + (Mutierer ?? "").Replace("'", "''") + "' order by mutiert_am desc");
            return dh.ConvertDataTable<BWPMModels.Firmaberuf>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Firmaberuf> GetbyUserSQL(string SQL)
        {
            dbhelper dh = new dbhelper();
            // The SQL is passed through as given, and the conversion fills properties only from
            // columns with matching names.
            dh.Get_Tabledata(SQL);
            return dh.ConvertDataTable<BWPMModels.Firmaberuf>(dh.dsdaten.Tables[0]);

        }
        public static int POST(BWPMModels.Firmaberuf Firmaberufdata)
        {

            dbhelper dh = new dbhelper();
            // A query for id -1 returns the table structure with no rows, which NewRow needs for
            // its columns.
            dh.Get_Tabeldata_for_Update("Select top 1 * from [Firmaberuf] where id=-1");
            DataRow dr = dh.dsdaten.Tables[0].NewRow();
            // Each public property goes to its same-named column. When an assignment throws, that
            // property is skipped and copying goes on.
            Firmaberufdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        dr[f.Name] = (DateTime)f.GetValue(Firmaberufdata, null);
                    }
                    else
                    {
                        dr[f.Name] = f.GetValue(Firmaberufdata, null);
                    }
                }
                catch (Exception e){string Fehler=e.Message;}

            });
            dh.dsdaten.Tables[0].Rows.Add(dr);
            dh.Update_Tabeldata();
            // The new row's ID is taken from the most recent row by the same mutierer, so that
            // field and mutiert_am must be current. With no match, First throws.
            List<BWPMModels.Firmaberuf> Result=GetLastByMutierer(Firmaberufdata.mutierer);
            return Result.First().ID;

        }
        public static void PUT(BWPMModels.Firmaberuf Firmaberufdata)
        {

            dbhelper dh = new dbhelper();
            dh.Get_Tabeldata_for_Update("Select top 1 * from [Firmaberuf] where id=" + Firmaberufdata.ID.ToString());
            // Rows[0] requires a row with this ID; otherwise IndexOutOfRangeException is thrown.
            DataRow dr = dh.dsdaten.Tables[0].Rows[0];
            Firmaberufdata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        dr[f.Name] = (DateTime)f.GetValue(Firmaberufdata, null);
                    }
                    else
                    {
                        dr[f.Name] = f.GetValue(Firmaberufdata, null);
                    }
                }
                catch (Exception e){string Fehler=e.Message;}

            });
            dh.Update_Tabeldata();
        }
        public static void DELETE(BWPMModels.Firmaberuf Firmaberufdata)
        {
            dbhelper dh = new dbhelper();
            // Only the ID of the passed model is read, and no save call follows.
            dh.Get_Tabeldata_for_Update("delete from [Firmaberuf] where id=" + Firmaberufdata.ID.ToString());

        }
    }
}
