/*
 * Queries system liked elements by one degree, optionally removing tags, or by several degrees at
 * once.
 */
using System.Collections.Generic;

namespace Common.SharedObject
{
    public interface IElementsSystemLiked
    {
        bool HasElements(int degree);
        List<string> GetElements(int degree, List<string> tagsToRemoves = null);
        List<string> GetElements(List<int> degree);
    }
}
