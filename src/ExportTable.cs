/*
 * One row of the export results table: FirstColumn's node supplies the path for the Files column,
 * and the three strings fill the count and status columns, defaulting to empty text.
 */
using System;

namespace TelteVik
{
    public class ExportTable
    {
        public Node FirstColumn { get; set; }
        public String SecondColumn { get; set; } = "";
        public String ThirdColumn { get; set; } = "";
        public String FourthColumn { get; set; } = "";
        public ExportTable()
        { }

        public ExportTable(Node FirstColumn, String SecondColumn, String ThirdColumn, String FourthColumn)
        {
            this.FirstColumn = FirstColumn;
            this.SecondColumn = SecondColumn;
            this.ThirdColumn = ThirdColumn;
            this.FourthColumn = FourthColumn;
        }
    }
}
