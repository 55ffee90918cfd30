/*
 * Event data naming a cell by column name and row number plus a value, each a read-write property
 * over its own unchecked field.
 */
using System;

namespace FENLEREN.Infra.UI.Controls.Grid
{
    public class ChangeEventArgs : EventArgs
    {
        private string _colName;
        public string ColName
        {
            get { return _colName; }
            set { _colName = value; }
        }

        private int _rowNo;
        public int RowNo
        {
            get { return _rowNo; }
            set { _rowNo = value; }
        }

        /// <summary>
        /// Typed as object, so any value or null fits; value types are boxed.
        /// </summary>
        private object _value;
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
