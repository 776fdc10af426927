/*
 * Lets a liked element report its name and whether it has a given degree.
 */
namespace Common.SharedObject
{
    public interface IElementLiked
    {
        bool HasThisDegree(int degree);
        string GetName();
    }
}
