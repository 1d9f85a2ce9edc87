/*
 * A search action: a fresh search, or a jump to the next or previous match.
 */
namespace Calbedor.Net.Forms
{
    public enum SearchType
    {
        Search,
        Next,
        Previous,
    }
}
