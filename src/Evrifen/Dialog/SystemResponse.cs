/*
 * Holds a fixed marker string and exposes it through the read-only Empty property.
 */
namespace Evrifen.Dialog
{
    public static class SystemResponse
    {
        const string empty = "##empty";

        public static string Empty { get => empty; }
    }
}
