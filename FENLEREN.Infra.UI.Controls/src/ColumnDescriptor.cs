/*
 * Holds per-column settings (name, caption, width, alignment, search operator and a free-text
 * Value) and a typed list of them built on CollectionBase. Both types only carry data; nothing
 * here reads or acts on the settings.
 */
using System.Collections.Generic;
using System.Collections;
using Janus.Windows.GridEX;
using System.Windows.Forms;
using FENLEREN.Infra.UI.Controls.Enumeration;

namespace FENLEREN.Infra.UI.Controls
{
    public class ColumnDescriptor
    {
        private string _columnName;
        private string _caption;
        private int _width;
        private string _value;
      
        private HorizontalAlignment _alignment;
        private SearchOperator _searchOperator;
        public ColumnDescriptor()
        {
        }
        /// <summary>
        /// Value is not set here and stays null until assigned through its property.
        /// </summary>
        public ColumnDescriptor(string columnName, string caption, int width, HorizontalAlignment alignment, SearchOperator searchOperator)
        {
            _columnName = columnName;
            _caption = caption;
            _width = width;
            _alignment = alignment;
            _searchOperator = searchOperator;
        }

        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        public HorizontalAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }
        public SearchOperator SearchOperator
        {
            get { return _searchOperator; }
            set { _searchOperator = value; }
        }
    }
    /// <summary>
    /// Items live in CollectionBase's inner List, so Add and the indexer setter pass through its
    /// validation, which rejects null with ArgumentNullException.
    /// </summary>
    public class ColumnDescriptorCollection : CollectionBase
    {
        public ColumnDescriptorCollection()
        {
        }
        public ColumnDescriptor this[int index]
        {
            // The cast throws InvalidCastException if something other than a ColumnDescriptor was
            // stored through the collection's IList interface.
            get { return ((ColumnDescriptor)(List[index])); }
            set { List[index] = value; }
        }
        public void Add(ColumnDescriptor column)
        {
            List.Add(column);
        }
    }
}
