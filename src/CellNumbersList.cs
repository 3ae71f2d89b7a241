/*
 * Packs a sequence of CellNumber objects into a DataSet holding one ListDB table with number,
 * carrier code and comment columns, one row per item in input order.
 */
using System.Collections.Generic;
using System.Data;

namespace IxleLia.DataTypes
{
    public class CellNumbersList:DataSet
    {
        private const string NumberColumn = "CellNumber";
        private const string CarrierColumn = "Carrier";
        private const string CommentColumn = "Comment";
        private const string TableName = "ListDB";

        public CellNumbersList(IEnumerable<CellNumber> numbers)
        {
            DataTable table = new DataTable(TableName);
            // Columns added by name only take the default string type.
            table.Columns.Add(NumberColumn);
            table.Columns.Add(CarrierColumn);
            table.Columns.Add(CommentColumn);

            foreach (CellNumber number in numbers)
            {
                var tableRow = table.NewRow();
                tableRow.SetField(NumberColumn, number.Number);
                tableRow.SetField(CarrierColumn, number.CarrierCode);
                tableRow.SetField(CommentColumn, number.Comment);
                table.Rows.Add(tableRow);
            }

            // Accepting changes marks every row Unchanged rather than Added, so GetChanges on the
            // set reports nothing.
            table.AcceptChanges();

            Tables.Add(table);
            this.AcceptChanges();
        }
    }
}
