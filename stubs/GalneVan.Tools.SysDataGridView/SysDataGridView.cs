// Stands in for GalneVan's SysDataGridView control: a DataGridView with a page size.
using System.Windows.Forms;

namespace GalneVan.Tools.SysDataGridView
{
    public class SysDataGridView : DataGridView
    {
        /// <summary>
        /// Rows shown per page; 0 (the only value the callers set) shows all rows on one page.
        /// </summary>
        public int PagingSize { get; set; }
    }
}
