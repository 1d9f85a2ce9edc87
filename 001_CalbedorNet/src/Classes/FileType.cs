
/*
 * Enums saying whether a file is binary or text, and which spreadsheet layout applies, if any.
 */
namespace Calbedor.Net.Classes
{
    public enum FileType
    {
        Binary,
        Text,
    }

    public enum XlsxType
    {
        None,
        ET02,
        ET08,
        ET13,
        Sinaps
    }
}
