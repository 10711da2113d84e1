/*
 * Collects table column descriptors and keeps a running total width, where NaN means that no
 * column added so far had a known width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace Player.ServiceClasses.XAML2HTML
{
    class TableColumns
    {
        public double Width { get; set; }
        List<TableColumnInfo> columns = new List<TableColumnInfo>();
        public TableColumns()
        {
            // NaN, not zero, marks a table with no known width yet.
            Width = double.NaN;
        }
        public void AddColumn(TableColumnInfo tableColumnInfo)
        {
            columns.Add(tableColumnInfo);
            // NaN-width columns are stored but left out of the total; example: widths 40, NaN, 60
            // give Width 100.
            if (!double.IsNaN(tableColumnInfo.Width))
            {
                if (double.IsNaN(Width))
                {
                    Width = 0;
                }

                Width += tableColumnInfo.Width;
            }
        }
        public TableColumnInfo GetColumn(int iIndex)
        {
            // An index past the end returns null instead of throwing; a negative index still
            // reaches the list indexer.
            if (columns.Count <= iIndex)
            {
                return (null);
            }
            return (columns[iIndex]);
        }
        public void Clear()
        {
            columns.Clear();
            Width = double.NaN;
        }
    }
}
