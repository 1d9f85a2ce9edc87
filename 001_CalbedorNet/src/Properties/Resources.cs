/*
 * Each property calls Blank on every read, so every access returns a new, separate Bitmap object.
 * Two reads of the same property never give the same instance.
 */
using System.Drawing;

namespace Calbedor.Net.Properties
{
    // Изображения программы: пустые (прозрачные) заготовки нужного размера, рисунков в поставке нет.
    internal static class Resources
    {
        /// <summary>
        /// This is a square image of size by size pixels in the default 32-bit ARGB format. The
        /// properties below pass only 16 or 32.
        /// </summary>
        private static Bitmap Blank(int size) => new Bitmap(size, size);

        /// <summary>
        /// Where a name ends in 16 or 32, that suffix matches the size passed to Blank; names
        /// without such a suffix get 16.
        /// </summary>
        internal static Bitmap upload_text_16 => Blank(16);
        internal static Bitmap Download_16 => Blank(16);
        internal static Bitmap Play_Button_32 => Blank(32);
        internal static Bitmap Stop_Button_32 => Blank(32);
        internal static Bitmap Weight_Kg => Blank(16);
        internal static Bitmap Refresh_BT_16 => Blank(16);
        internal static Bitmap Refresh_BT_32 => Blank(32);
        internal static Bitmap Record_BT => Blank(16);
        internal static Bitmap Record_BTR => Blank(16);
        internal static Bitmap Collapse => Blank(16);
        internal static Bitmap Menu_32 => Blank(32);
        internal static Bitmap Edit_Pen_32 => Blank(32);
        internal static Bitmap Enter_Bt_32 => Blank(32);
        internal static Bitmap Down_Bt_32 => Blank(32);
        internal static Bitmap Up_Bt_32 => Blank(32);
        internal static Bitmap Debug_off_16 => Blank(16);
        internal static Bitmap Debug_on_16 => Blank(16);
        internal static Bitmap exchange_on => Blank(16);
        internal static Bitmap exchange_error => Blank(16);
        internal static Bitmap property => Blank(16);
    }
}
