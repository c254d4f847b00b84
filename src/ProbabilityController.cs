/*
 * Picks an index by weighted chance: ChoiceRandom sorts the items by descending Percent, then
 * GetRandom walks the weights, subtracting each until the random draw falls inside one.
 */
using System;
using UnityEngine;

    public class ProbabilityController
    {
        public static int ChoiceRandom( BonusItem[] items )
        {
             // The sort reorders the caller's array in place, so the returned index refers to that
             // sorted order.
             Array.Sort(items, (x, y) => -x.CompareTo(y));

             float[] probability = new float[ items.Length ];
             for (int i = 0; i < items.Length; ++i)
                probability[i] = items[i].Percent;

             return GetRandom(probability);
        }
        public static int GetRandom( float[] probability)
        {
             // Get random value in [0, sum of probabilities]
             var sum = 0f;
             for ( int i = 0; i < probability.Length; ++i )
                 sum += probability[ i ];

             if( sum > 1 )
                 throw new Exception("Overall probability is greater than 1");

             var random = UnityEngine.Random.value * sum;

             // Get appropriate item using probabilities
             for ( int i = 0; i < probability.Length; ++i )
             {
                 // Example with weights 0.5, 0.3, 0.2 and a draw of 0.6: 0.6 is above 0.5, so it
                 // drops to 0.1, which is within 0.3, giving index 1.
                 if( random <= probability[i] )
                     return i;

                 random -= probability[i];
             }

            return probability.Length - 1;
        }
    }
