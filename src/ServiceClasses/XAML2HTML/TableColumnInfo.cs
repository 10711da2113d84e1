/*
 * Holds the width of one table column, which may be NaN.
 */
using System.Windows;

namespace Player.ServiceClasses.XAML2HTML
{
    class TableColumnInfo
    {
        public double Width { get; set; }
        public TableColumnInfo(double dWidth)
        {
            Width = dWidth;
        }
    }
}
