/*
 * Holds an identified suggestion list with ToCompute and LockCompile controls.
 */
using System.Collections.Generic;

namespace Common.SharedObject
{
    public interface IMoviesToSuggest
    {
        string Id { get; set; }
        bool ToCompute();
        void LockCompile();
        List<MoviesToSuggestItem> Items { get; set; }
    }
}
