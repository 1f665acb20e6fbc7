/*
 * Static helpers for building lists, merging collections into a set, splitting on whitespace,
 * swapping a few letter forms, testing membership, and drawing uniform or weighted random ints
 * from Unity's engine. The methods share no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;

namespace DalreTor.BaseGame.Utility
{
    public class Utilities
    {
       
        public Utilities()
        {
            
        }
        public static List<T> ListFrom<T>(params T[] objs)
        {
            List<T> list = new List<T>();
            foreach (T obj in objs)
            {
                list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// The comparer decides what counts as a duplicate, and duplicates from both inputs are
        /// dropped. The result is a HashSet, so the input order is not kept.
        /// </summary>
        public static ICollection<T> Merge<T>(ICollection<T> col1, ICollection<T> col2,IEqualityComparer<T> equalityComparer)
        {
            HashSet<T> result = new HashSet<T>(col1,equalityComparer);
            foreach (T t in col2)
            {
                result.Add(t);
            }
            return result;
        }
        public static string[] SplitByWS(string s)
        {
            // An empty separator array makes Split break on whitespace, and removing empty entries
            // drops the runs, so " a  b " gives ["a", "b"].
            return s.Split(new char[] { }, StringSplitOptions.RemoveEmptyEntries);
        }
        public static string FarsiToArabic(string str)
        {
            var tmp = str;
            tmp = tmp.Replace('ی', 'ي');
            tmp = tmp.Replace('ک', 'ك');
            return tmp;
        }

        public static string ArabicToFarsi(string str)
        {
            var tmp = str;
            tmp = tmp.Replace('ى', 'ی');
            // Two forms map to the same letter here, so this is not an exact inverse of
            // FarsiToArabic.
            tmp = tmp.Replace('ي', 'ی');
            tmp = tmp.Replace('ك', 'ک');
            return tmp;
        }

        public static bool In<T>(T member, params T[] set)
        {
            foreach(T cur in set)
            {
                // Equals is called on member, so member must not be null.
                if (member.Equals(cur))
                {
                    return true;
                }
            }
            return false;
        }


       

        public static int Random(int min, int max)
        {
            // The engine's int range leaves max out. For min 2 and max 5 the results are 2, 3 or 4.
            return UnityEngine.Random.Range(min, max);
        }

        // returns weightedRandom based on an array of weights (Relative)
        public static int Random(List<double> weights)
        {
            // This is where the algorithm is simplified for readability:
            // No need to normalize probabilities since they're relative anyway
            double totalWeights = 0;
            weights.ForEach(w => totalWeights += w);
            double rndNum = UnityEngine.Random.value * totalWeights;  // Between 0.0 and total

            for (int i = 0; i < weights.Count; i++)
            {
                // With weights [1, 3] and rndNum 2.5, the first weight is below 2.5, so rndNum
                // becomes 1.5. Then 3 >= 1.5, so index 1 is returned.
                if (weights[i] >= rndNum)
                {
                    return i;
                }
                else
                {
                    rndNum -= weights[i];
                }
            }
            // An empty list gives a total of 0 and skips the loop, so it returns -1.
            return -1;
        }


    }

}
