/*
 * Reads and writes Optionen rows through a new dbhelper per call, and converts the first result
 * table into Optionen lists by column name. POST and PUT copy every public property onto the
 * column of the same name and save. POST then looks up the new row's ID by its mutierer.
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
    public class OptionenController : ControllerBase
    {
        public static List<BWPMModels.Optionen> GetAllData()
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select * from Optionen");
            return dh.ConvertDataTable<BWPMModels.Optionen>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Optionen> GetByID(int ID)
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select * from Optionen where id=" + ID.ToString());
            return dh.ConvertDataTable<BWPMModels.Optionen>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Optionen> GetLast()
        {
            dbhelper dh = new dbhelper();
            dh.Get_Tabledata("Select top 1 * from Optionen order by mutiert_am desc");
            return dh.ConvertDataTable<BWPMModels.Optionen>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Optionen> GetLastByMutierer(string Mutierer)
        {
            dbhelper dh = new dbhelper();
            // Null turns into an empty string, and each single quote is doubled, so "A'B" becomes
            // 'A''B'.
            dh.Get_Tabledata("Select top 1 * from Optionen where mutierer='" + (Mutierer ?? "").Replace("'", "''") + "' order by mutiert_am desc");
            return dh.ConvertDataTable<BWPMModels.Optionen>(dh.dsdaten.Tables[0]);
        }
        public static List<BWPMModels.Optionen> GetbyUserSQL(string SQL)
        {
            dbhelper dh = new dbhelper();
            // The SQL is run unchanged, so its column names decide which properties get values.
            dh.Get_Tabledata(SQL);
            return dh.ConvertDataTable<BWPMModels.Optionen>(dh.dsdaten.Tables[0]);

        }
        public static int POST(BWPMModels.Optionen Optionendata)
        {

            dbhelper dh = new dbhelper();
            // Selecting id -1 gives a row set with the table's columns but no data, ready for
            // NewRow.
            dh.Get_Tabeldata_for_Update("Select top 1 * from [Optionen] where id=-1");
            DataRow dr = dh.dsdaten.Tables[0].NewRow();
            // A property whose column is missing, or whose value is refused, throws inside the try
            // and is skipped.
            Optionendata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        dr[f.Name] = (DateTime)f.GetValue(Optionendata, null);
                    }
                    else
                    {
                        dr[f.Name] = f.GetValue(Optionendata, null);
                    }
                }
                catch (Exception e){string Fehler=e.Message;}

            });
            dh.dsdaten.Tables[0].Rows.Add(dr);
            dh.Update_Tabeldata();
            // The newest row by this mutierer is taken as the insert, so mutierer and mutiert_am
            // must be set. No match makes First throw.
            List<BWPMModels.Optionen> Result=GetLastByMutierer(Optionendata.mutierer);
            return Result.First().ID;

        }
        public static void PUT(BWPMModels.Optionen Optionendata)
        {

            dbhelper dh = new dbhelper();
            dh.Get_Tabeldata_for_Update("Select top 1 * from [Optionen] where id=" + Optionendata.ID.ToString());
            // If the ID has no row, this throws IndexOutOfRangeException.
            DataRow dr = dh.dsdaten.Tables[0].Rows[0];
            Optionendata.GetType().GetProperties().ToList().ForEach(f =>
            {
                try
                {
                    if (f.PropertyType == typeof(DateTime))
                    {
                        dr[f.Name] = (DateTime)f.GetValue(Optionendata, null);
                    }
                    else
                    {
                        dr[f.Name] = f.GetValue(Optionendata, null);
                    }
                }
                catch (Exception e){string Fehler=e.Message;}

            });
            dh.Update_Tabeldata();
        }
        public static void DELETE(BWPMModels.Optionen Optionendata)
        {
            dbhelper dh = new dbhelper();
            // The statement uses only the model's ID, and no save follows it.
            dh.Get_Tabeldata_for_Update("delete from [Optionen] where id=" + Optionendata.ID.ToString());

        }
    }
}
