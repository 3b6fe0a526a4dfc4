/*
 * A grid column, based on the image column, whose new cells are copied from a
 * DataGridViewProgressBarCell template.
 */
using System.Windows.Forms;

namespace ZalviRel
{
    public class DataGridViewProgressBarColumn : DataGridViewImageColumn
    {
        public DataGridViewProgressBarColumn()
        {
            // The grid clones this template for each new row's cell in this column.
            CellTemplate = new DataGridViewProgressBarCell();
        }
    }
}
