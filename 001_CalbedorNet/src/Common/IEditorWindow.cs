/*
 * Contract an editor window implements: saved state, path, showing, closing and jumping to a line.
 */
namespace Calbedor.Net.Common
{
    public interface IEditorWindow
    {
        bool IsSaved { get; set; }
        string Path { get; }
        void Save();
        void Show();
        void Close();
        void ShowLine(int lineNumber);
    }
}
