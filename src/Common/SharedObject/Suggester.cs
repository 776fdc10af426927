/*
 * Holds movie suggestions for one user: a list of movie links, each flagged as suggested or not,
 * with creation and update dates. ToCompile marks the entry as needing computation. ToCompute
 * reads that flag and LockCompile clears it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    [DataContract]
    public class MoviesToSuggest : Data, IMoviesToSuggest
    {
        public MoviesToSuggest()
        {
            Items = new List<MoviesToSuggestItem>();
        }

        [DataMember]
        public List<MoviesToSuggestItem> Items { get; set; }
        [DataMember]
        public string UserId { get; set; }
        [DataMember]
        public DateTime CreationDate { get; set; }
        [DataMember]
        public DateTime UpdatedDate { get; set; }

        [DataMember]
        public bool ToCompile { get; set; }

        public bool ToCompute()
        {
            return ToCompile;
        }

        /// <summary>
        /// This only clears the flag; it goes back to true only through the ToCompile setter.
        /// </summary>
        public void LockCompile()
        {
            ToCompile = false;
        }
    }
    [DataContract]
    public class MoviesToSuggestItem
    {
        [DataMember]
        public string Link { get; set; }

        [DataMember]
        public bool Suggested { get; set; }
    }
}
