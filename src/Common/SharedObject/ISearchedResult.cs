/*
 * Exposes a search result's name, link and image through getter methods.
 */
namespace Common.SharedObject
{
    public interface ISearchedResult
    {
        string GetName();
        string GetLink();
        string GetImage();
    }
}
