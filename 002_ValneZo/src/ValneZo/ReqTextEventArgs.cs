/*
 * Carries a Handled flag, CurrentText and NewRightText as settable properties.
 */
namespace ValneZo
{
    public class ReqTextEventArgs
    {
        public bool Handled { get; set; } = false;
        public string? CurrentText { get; set; }
        public string? NewRightText { get; set; }
    }
}
