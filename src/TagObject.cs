/*
 * Builds a tag record holding cell number, short code, keyword, tag and add date. It is built
 * either with every field set to empty or DateTime.MinValue, or from a DataRow where each missing
 * column falls back to those same values.
 */
using System;
using System.Data;


namespace IxleLia.DataTypes
{
    public class TagObject
    {
        public string ID { get; set; }
        public string CellNumber { get; set; }
        public string ShortCode { get; set; }
        public string Keyword { get; set; }
        public string Tag { get; set; }
        public DateTime AddDate { get; set; }

        public TagObject()
        {
            this.ID = String.Empty;
            this.CellNumber = String.Empty;
            this.ShortCode = String.Empty;
            this.Keyword = String.Empty;
            this.Tag = String.Empty;
            this.AddDate = DateTime.MinValue;

        }
        public TagObject(System.Data.DataRow dr)
        {
            // ID is empty after either constructor; no column feeds it.
            this.ID = string.Empty;
            this.CellNumber =  dr.Table.Columns.Contains("CellNumber") ? dr.Field<string>("CellNumber") : String.Empty;
            this.ShortCode = dr.Table.Columns.Contains("ShortCode") ? dr.Field<string>("ShortCode") : String.Empty;
            this.Keyword = dr.Table.Columns.Contains("KeyWord") ? dr.Field<string>("KeyWord") : String.Empty;
            this.Tag = dr.Table.Columns.Contains("Tag") ? dr.Field<string>("Tag") : string.Empty;
            // A present AddDate column holding DBNull throws, because the type read is a
            // non-nullable DateTime. The string columns yield null in that case.
            this.AddDate = dr.Table.Columns.Contains("AddDate") ? dr.Field<DateTime>("AddDate") : DateTime.MinValue;
        }

    }
}
