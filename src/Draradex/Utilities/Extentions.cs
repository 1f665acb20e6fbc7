using System;
using System.Collections.Generic;
using UnityEngine;

namespace Draradex.Utilities
{
    public static class ListExtensions
    {
        /// <summary>
        /// Returns a random element from the given list.
        /// </summary>
        public static T RandomElement<T> (this IList<T> list)
        {
            // Random.Range with int bounds excludes the max, so this yields 0..Count-1. An empty
            // list makes Count 0, the index 0, and the lookup throws.
            var i = UnityEngine.Random.Range (0, list.Count);
            return list[i];
        }

        /// <summary>
        /// return an element using a function which requires the ranking (an int) for each element.
        ///<example>To get element with max value:<br></br>
        /// var result = list.MaxElement(x => x.ranking);
        ///</example>
        /// </summary>
        public static T MaxElement<T> (this IList<T> list, System.Func<T, int?> selector)
        {
            // An empty list gives default(T), which for a reference type is null and cannot be
            // told apart from a null element.
            if (list.Count == 0)
                return default(T);

            T rval = list[0];
            int? val = selector (rval);
            foreach (T t in list)
            {
                int? newVal = selector (t);
                // A null ranking never replaces the current pick, and if the first element's
                // ranking is null nothing replaces it. Ties keep the earliest element.
                if (newVal != null && val != null && newVal > val)
                {
                    rval = t;
                    val = selector (t);
                }
            }
            return rval;
        }

        /// <summary>
        /// return an element using a function which requires the ranking (an int) for each element.
        ///<example>To get element with min value:<br></br>
        /// var result = list.MinElement(x => x.ranking);
        ///</example>
        /// </summary>
        public static T MinElement<T> (this IList<T> list, System.Func<T, int?> selector)
        {
            if (list.Count == 0)
                return default(T);

            T rval = list[0];
            int? val = selector (rval);
            foreach (T t in list)
            {
                int? newVal = selector (t);
                // Strict less-than keeps the earliest of equal minimums. Null rankings are skipped
                // as in MaxElement.
                if (newVal != null && val != null && newVal < val)
                {
                    rval = t;
                    val = selector (t);
                }
            }
            return rval;
        }
    }

    public static class MathExtra
    {
        // returns weightedRandom based on an array of weights (Relative)
        public static int WeightedRandom(List<double> weights)
        {
            // This is where the algorithm is simplified for readability:
            // No need to normalize probabilities since they're relative anyway
            double totalWeights = 0;
            weights.ForEach(w => totalWeights += w);
            double rndNum = UnityEngine.Random.value * totalWeights;  // Between 0.0 and total

            for (int i = 0; i < weights.Count; i++)
            {
                // With weights {1, 3} and total 4, a roll of 2.5 fails index 0, drops to 1.5 and
                // lands on index 1. A zero weight is taken only when the roll is exactly 0 at that
                // point.
                if (weights[i] >= rndNum)
                {
                    return i;
                }
                else
                {
                    rndNum -= weights[i];
                }
            }
            
            // Reached only if the roll still exceeds every remaining weight, as with negative
            // weights. Callers must handle -1.
            return -1;
        }

        public static float Clamp(float value, int min, int max)
        {
            // The int bounds widen to float. If min is greater than max, Mathf.Clamp does not swap
            // them.
            return Mathf.Clamp(value, min, max);
        }

    }
   
}
