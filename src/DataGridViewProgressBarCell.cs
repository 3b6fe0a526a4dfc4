/*
 * Draws an integer percentage in a grid cell as a filled bar with a percentage label. The cell
 * derives from the image cell only to reuse its painting: formatting returns one shared 1x1
 * transparent bitmap, so the base cell never tries to show the int as an image. Paint draws the
 * background through the base class and then adds the bar and text. A value of -1 draws only the
 * background, null or 0 shows 0% with no bar, and other values draw both.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalviRel
{
    /// <summary>
    /// a row progress bar cell
    /// </summary>
    public class DataGridViewProgressBarCell : DataGridViewImageCell
    {
        // an empty image used to insert to the data grid view cells
        static Image emptyImage;
        
        static DataGridViewProgressBarCell()
        {
            // creates an empty image
            emptyImage = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Int32 matches the (int) unboxing done in Paint.
        /// </summary>
        public DataGridViewProgressBarCell()
        {
            // Enforce the value type to be an Integer.
            this.ValueType = typeof(Int32);
        }

        // Method required to make the Progress Cell consistent with the default Image Cell.  
        // The default Image Cell assumes an Image as a value, although the value of the Progress Cell is an int.
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // Ignores the value, so every cell formats to the same blank image.
            return emptyImage;
        }

        /// <summary>
        /// paint event handler
        /// </summary>
        /// <param name="g"></param>
        /// <param name="clipBounds"></param>
        /// <param name="cellBounds"></param>
        /// <param name="rowIndex"></param>
        /// <param name="cellState"></param>
        /// <param name="value"></param>
        /// <param name="formattedValue"></param>
        /// <param name="errorText"></param>
        /// <param name="cellStyle"></param>
        /// <param name="advancedBorderStyle"></param>
        /// <param name="paintParts"></param>
        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Convert.ToInt16(null) returns 0, so a null value also becomes a boxed int 0 here.
            if (Convert.ToInt16(value) == 0 || value == null)
                value = 0;
            // creates the text brush
            Brush brushForeground = new SolidBrush(cellStyle.ForeColor);

            // Any value except -1 shows a percentage; -1 leaves the cell with background only.
            if (Convert.ToInt16(value) != -1)
            {
                float percentage = ((int)value) / 100.0f;                                

                // Masking out ContentForeground stops the base image cell from drawing its
                // content, so only background, borders and selection are painted first.
                base.Paint(g, clipBounds, cellBounds, rowIndex, cellState,
                    value, formattedValue, errorText, cellStyle,
                    advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

                if (percentage > 0.0)
                {
                    // The bar is inset 2 pixels on each side. Example: 40 in a cell 100 wide gives
                    // 0.4 * 100 - 4 = 36 pixels of width starting at X+2, with the label drawn at
                    // X+35.
                    using (Brush brushBar = new SolidBrush(Color.FromArgb(163, 189, 242)))
                        g.FillRectangle(brushBar, cellBounds.X + 2, cellBounds.Y + 2,
                            Convert.ToInt32((percentage * cellBounds.Width) - 4), cellBounds.Height - 4);

                    g.DrawString(((int)value).ToString() + "%", cellStyle.Font,
                        brushForeground, cellBounds.X + 35, cellBounds.Y + 2);
                }
                else
                {
                    // At 0, the label uses the selection fore color on the current row so it stays
                    // readable on the highlight.
                    if (this.DataGridView.CurrentRow != null && this.DataGridView.CurrentRow.Index == rowIndex)
                        using (Brush brushSelection = new SolidBrush(cellStyle.SelectionForeColor))
                            g.DrawString(((int)value).ToString() + "%", cellStyle.Font,
                                brushSelection, cellBounds.X + 35, cellBounds.Y + 2);
                    else
                        g.DrawString(((int)value).ToString() + "%", cellStyle.Font,
                            brushForeground, cellBounds.X + 35, cellBounds.Y + 2);
                }
            }
            else
            {                
                base.Paint(g, clipBounds, cellBounds, rowIndex, cellState,
                    value, formattedValue, errorText, cellStyle,
                    advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

                // Both branches draw an empty string, so nothing visible is added on top of the
                // background.
                if (this.DataGridView.CurrentRow != null && this.DataGridView.CurrentRow.Index == rowIndex)
                    g.DrawString(string.Empty, cellStyle.Font,
                        brushForeground, cellBounds.X + 35, cellBounds.Y + 2);
                else
                    g.DrawString(String.Empty, cellStyle.Font,
                        brushForeground, cellBounds.X + 35, cellBounds.Y + 2);
            }
            brushForeground.Dispose();
        }
    }
}
