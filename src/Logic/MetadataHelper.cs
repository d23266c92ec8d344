/*
 * Holds parsed lens metadata as blocks keyed by aperture and then by distance, and answers chart
 * queries by picking the stored keys nearest a requested value. distortionData and shadingData
 * read the sorted key lists, pass them to nearestKeys or nearestKey, and pack the matching blocks
 * into tuples of image heights and values. nearestKeys rests on a recursive binary search,
 * indexOfPrecedingKey, which finds the stored key at or before the request. Every lookup needs a
 * non-empty, ascending key array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeltaTix.Logic
{
    public struct Metadata
    {
        public String lensTypeName;
        /// <summary>
        /// Outer key is the aperture section set by MetadataParser, inner key the distance; sorted
        /// dictionaries keep both key lists ascending, which the binary search relies on.
        /// </summary>
        public SortedDictionary<float, SortedDictionary<float, MetadataBlock>> data;
        //returns distortionData for the nearest distance provider by user
        public Tuple<float, float[], float[]>[] distortionData(float distance)
        {
            // Distances and blocks both come from the first, lowest aperture's dictionary only, so
            // other apertures never affect this result; an empty data throws from First().
            List<Tuple<float, float[], float[]>> returnData = new List<Tuple<float, float[], float[]>>();
            //get all distance keys
            float[] distances = data.First().Value.Keys.ToArray();
            
            //get distances nearest to user given distance
            float[] keys = MetadataHelper.nearestKeys(ref distances, distance);
            // keys holds one or two distances: with stored 500, 1000, 2000 a request of 700 gives
            // 500 and 1000, while a request below 500 or above 2000 gives only the end key.
            foreach (float f in keys)
            {
                //create result tuple
                MetadataBlock mb = data.First().Value[f];

                List<float> d = new List<float>();
                foreach (Distortion dist in mb.distortion)
                {
                    // Only the Green channel is kept; Red and Blue are dropped.
                    d.Add(dist.Green);
                }

                // The two arrays stay index-aligned, row for row, as the parser appended them.
                returnData.Add(Tuple.Create(mb.distance, mb.imageHeight.ToArray(), d.ToArray()));
            }

            return returnData.ToArray();
        }

        public Tuple<float, Tuple<float, float[], float[]>[]> shadingData(float distance, float aperture)
        {
            // The distance is snapped to one nearest key, while the aperture may yield one or two
            // neighbouring keys.
            float[] distanceKeys = data.First().Value.Keys.ToArray();
            //get distance nearest to user given distance
            float key = MetadataHelper.nearestKey(ref distanceKeys, distance);

            float[] apertureKeys = data.Keys.ToArray();
            float[] apertures = MetadataHelper.nearestKeys(ref apertureKeys, aperture);

            List<Tuple<float, float[], float[]>> shadingData = new List<Tuple<float, float[], float[]>>();
            foreach (var item in apertures)
            {
                // Throws KeyNotFoundException if a neighbouring aperture has no block at the
                // distance chosen from the first aperture's keys.
                MetadataBlock mb = data[item][key];
                shadingData.Add(Tuple.Create(item, mb.imageHeight.ToArray(), mb.shading.ToArray()));
            }
            // Returns the chosen distance plus one (aperture, image heights, shading) tuple per
            // aperture key.
            return Tuple.Create(key, shadingData.ToArray());
        }
        
        
    }
    public class MetadataHelper
    {
        /// <summary>
        /// Maps a pair of a float from 1 to 22 and an index from 0 to 9 to a float that starts at
        /// or near that float and rises with the index. Float keys match only by exact value, so
        /// callers must pass the same float literals, such as 1.4f, used here.
        /// </summary>
        public static Dictionary<Tuple<float, int>, float> apertureLookup = new Dictionary<Tuple<float, int>, float>() {
                    {Tuple.Create(1f, 0),1f}, {Tuple.Create<float, int>(1f, 1),1.04f}, {Tuple.Create<float, int>(1f,2),1.07f}, {Tuple.Create<float, int>(1f,3),1.11f}, {Tuple.Create<float, int>(1f,4),1.15f}, {Tuple.Create<float, int>(1f,5),1.19f}, {Tuple.Create<float, int>(1f,6),1.23f}, {Tuple.Create<float, int>(1f,7),1.27f}, {Tuple.Create<float, int>(1f,8),1.32f}, {Tuple.Create<float, int>(1f,9),1.37f},
                    {Tuple.Create(1.4f, 0),1.41f}, {Tuple.Create<float, int>(1.4f, 1),1.46f}, {Tuple.Create<float, int>(1.4f,2),1.52f}, {Tuple.Create<float, int>(1.4f,3),1.57f}, {Tuple.Create<float, int>(1.4f,4),1.62f}, {Tuple.Create<float, int>(1.4f,5),1.68f}, {Tuple.Create<float, int>(1.4f,6),1.74f}, {Tuple.Create<float, int>(1.4f,7),1.8f}, {Tuple.Create<float, int>(1.4f,8),1.87f}, {Tuple.Create<float, int>(1.4f,9),1.93f},
                    {Tuple.Create(2f,0),2f}, {Tuple.Create<float, int>(2f,1),2.07f}, {Tuple.Create<float, int>(2f,2),2.14f}, {Tuple.Create<float, int>(2f,3),2.22f}, {Tuple.Create<float, int>(2f,4),2.3f}, {Tuple.Create<float, int>(2f,5),2.38f}, {Tuple.Create<float, int>(2f,6),2.46f}, {Tuple.Create<float, int>(2f,7),2.55f}, {Tuple.Create<float, int>(2f,8),2.64f}, {Tuple.Create<float, int>(2f,9),2.73f},
                    {Tuple.Create(2.8f,0),2.83f}, {Tuple.Create<float, int>(2.8f,1),2.93f}, {Tuple.Create<float, int>(2.8f,2),3.03f}, {Tuple.Create<float, int>(2.8f,3),3.14f}, {Tuple.Create<float, int>(2.8f,4),3.25f}, {Tuple.Create<float, int>(2.8f,5),3.36f}, {Tuple.Create<float, int>(2.8f,6),3.48f}, {Tuple.Create<float, int>(2.8f,7),3.61f}, {Tuple.Create<float, int>(2.8f,8),3.73f}, {Tuple.Create<float, int>(2.8f,9),3.86f},
                    {Tuple.Create(4f,0),4f}, {Tuple.Create<float, int>(4f,1),4.14f}, {Tuple.Create<float, int>(4f,2),4.29f}, {Tuple.Create<float, int>(4f,3),4.44f}, {Tuple.Create<float, int>(4f,4),4.59f}, {Tuple.Create<float, int>(4f,5),4.76f}, {Tuple.Create<float, int>(4f,6),4.92f}, {Tuple.Create<float, int>(4f,7),5.1f}, {Tuple.Create<float, int>(4f,8),5.28f}, {Tuple.Create<float, int>(4f,9),5.46f},
                    {Tuple.Create(5.6f,0),5.66f}, {Tuple.Create<float, int>(5.6f,1),5.86f}, {Tuple.Create<float, int>(5.6f,2),6.06f}, {Tuple.Create<float, int>(5.6f,3),6.28f}, {Tuple.Create<float, int>(5.6f,4),6.5f}, {Tuple.Create<float, int>(5.6f,5),6.73f}, {Tuple.Create<float, int>(5.6f,6),6.96f}, {Tuple.Create<float, int>(5.6f,7),7.21f}, {Tuple.Create<float, int>(5.6f,8),7.46f}, {Tuple.Create<float, int>(5.6f,9),7.73f},
                    {Tuple.Create(8f,0),8f}, {Tuple.Create<float, int>(8f,1),8.28f}, {Tuple.Create<float, int>(8f,2),8.57f}, {Tuple.Create<float, int>(8f,3),8.88f}, {Tuple.Create<float, int>(8f,4),9.19f}, {Tuple.Create<float, int>(8f,5),9.51f}, {Tuple.Create<float, int>(8f,6),9.85f}, {Tuple.Create<float, int>(8f,7),10.2f}, {Tuple.Create<float, int>(8f,8),10.56f}, {Tuple.Create<float, int>(8f,9),10.93f},
                    {Tuple.Create(11f,0),11.31f}, {Tuple.Create<float, int>(11f,1),11.71f}, {Tuple.Create<float, int>(11f,2),12.13f}, {Tuple.Create<float, int>(11f,3),12.55f}, {Tuple.Create<float, int>(11f,4),13f}, {Tuple.Create<float, int>(11f,5),13.45f}, {Tuple.Create<float, int>(11f,6),13.93f}, {Tuple.Create<float, int>(11f,7),14.42f}, {Tuple.Create<float, int>(11f,8),14.93f}, {Tuple.Create<float, int>(11f,9),15.45f},
                    {Tuple.Create(16f,0),16f}, {Tuple.Create<float, int>(16f,1),16.56f}, {Tuple.Create<float, int>(16f,2),17.15f}, {Tuple.Create<float, int>(16f,3),17.75f}, {Tuple.Create<float, int>(16f,4),18.38f}, {Tuple.Create<float, int>(16f,5),19.03f}, {Tuple.Create<float, int>(16f,6),19.7f}, {Tuple.Create<float, int>(16f,7),20.39f}, {Tuple.Create<float, int>(16f,8),21.11f}, {Tuple.Create<float, int>(16f,9),21.86f},
                    {Tuple.Create(22f,0),22.63f}, {Tuple.Create<float, int>(22f,1),23.43f}, {Tuple.Create<float, int>(22f,2),24.25f}, {Tuple.Create<float, int>(22f,3),25.11f}, {Tuple.Create<float, int>(22f,4),25.99f}, {Tuple.Create<float, int>(22f,5),26.91f}, {Tuple.Create<float, int>(22f,6),27.86f}, {Tuple.Create<float, int>(22f,7),28.84f}, {Tuple.Create<float, int>(22f,8),29.86f}, {Tuple.Create<float, int>(22f,9),30.91f}
            };
    
        //find nearest key for key in given sorted array
        public static float nearestKey(ref float[] keys, float key)
        {
            // Chooses between the one or two neighbours from nearestKeys, a tie going to the upper
            // one. With keys 1, 2, 3: key 2.5 gives 2 and 3, both 0.5 away, so 3 is returned; key
            // 2.2 returns 2.
            float[] nearestKeys = MetadataHelper.nearestKeys(ref keys, key);
            if (nearestKeys.Length == 1)
            {
                return nearestKeys[0];
            }
            //d = abs(x-a)
            float d = Math.Abs(key - nearestKeys[0]);
            // When key equals the last stored key the neighbours are (second last, last) and the
            // last wins at distance zero.
            if (Math.Abs(nearestKeys[1] - key) <= d)
            {
                return nearestKeys[1];
            }
            return nearestKeys[0];
        }

        //find nearest keys for key in given sorted array
        public static float[] nearestKeys(ref float[] keys, float key)
        {
            // Throws ArgumentException on an empty array.
            if (keys.Length == 0)
            {
                throw new ArgumentException();
            }

            List<float> result = new List<float>();
            // index is 0 for a key at or below the first key, the last index for a key at or above
            // the last key, and otherwise the key just below, or an equal key when the search hits
            // it as a middle element.
            uint index = indexOfPrecedingKey(ref keys, key);

            //val is between last key-indizes index and index+1
            if (keys.Length >= 2 && key == keys.Last())
            {
                // A request equal to the last key returns (second last, last); this needs at least
                // two keys, since index is Length - 1 here, and is added first to keep the result
                // ascending.
                result.Add(keys[(int)index - 1]);
            }
            result.Add(keys[(int)index]);

            //val is between first key-indizes index and index+1
            if (keys.Length >= 2 && key >= keys.First() && key < keys.Last())
            {
                // Adds the key above when key lies in [first, last): keys 1, 2, 3 with key 1.5
                // give index 0 and the result 1, 2, while key 0.5 or 3.5 yields a single key.
                result.Add(keys[(int)index + 1]);
            }

            return result.ToArray();
        }

        private static uint indexOfPrecedingKey(ref float[] keys, float key)
        {
            if (keys.Length == 0)
            {
                throw new ArgumentException();
            }

            // Searches the whole array; the two boundary checks in the recursive overload end the
            // search.
            return indexOfPrecedingKey(ref keys, key, 0, keys.Length - 1);
        }
        private static uint indexOfPrecedingKey(ref float[] keys, float key, int leftIndex, int rightIndex)
        {
            if (keys.Length == 0)
            {
                throw new ArgumentException();
            }

            float leftKey = keys[leftIndex];
            if (key <= leftKey)
            {
                // At top level this clamps to 0 for a key at or below the first; deeper in,
                // leftIndex is middleIndex + 1, so leftIndex - 1 is the key just below. Keys 1 to
                // 5 with key 4: middle key 3 sends the search to indices 3..4, keys[3] equals 4
                // here, and index 2 is returned.
                return (uint)Math.Max(leftIndex - 1, 0);
            }
            float rightKey = keys[rightIndex];
            if (key >= rightKey)
            {
                // At top level this covers keys at or beyond the last.
                return (uint)rightIndex;
            }

            // Computing the midpoint this way keeps leftIndex + rightIndex from overflowing int.
            int middleIndex = leftIndex + (rightIndex - leftIndex) / 2;
            float middleKey = keys[middleIndex];
            if (middleKey == key)
            {
                // An exact hit on the middle key returns its own index, unlike a hit on the left
                // boundary.
                return (uint)middleIndex;
            }
            else if (key > middleKey)
            {
                return indexOfPrecedingKey(ref keys, key, middleIndex + 1, rightIndex);
            }
            else
            {
                // middleIndex - 1 never drops below leftIndex, because middleIndex equals
                // leftIndex only when middleKey is keys[leftIndex], which is already below key.
                return indexOfPrecedingKey(ref keys, key, leftIndex, middleIndex - 1);
            }
        }
    }
}
