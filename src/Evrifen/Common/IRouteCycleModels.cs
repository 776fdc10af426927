/*
 * Collects route cycle models by degree and movie count, with checks for any elements, a given
 * degree, the maximum degree and degrees beyond it.
 */
using System.Collections.Generic;

namespace Evrifen.Common
{
    public interface IRouteCycleModels
    {
        void Add(int degree, int moviesCount);
        bool HasElements();
        bool HasDegree(int degree);
        bool IsMaxDegree(int degree);
        bool IsAfterMaxDegree(int degree);
        int Count();
        List<RouteCycleModel> GetElements();
    }
}
