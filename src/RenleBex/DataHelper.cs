/*
 * Compares two object arrays by length and by the runtime type of each pair of elements, not by
 * value; {1, "a"} matches {2, "b"}, but not {1.5f, "a"}.
 */
using UnityEngine;

namespace RenleBex
{
    public class DataHelper
    {
        public static bool CompareObjectArrays(object[] array1, object[] array2)
        {
            if (array1.Length == array2.Length)
            {
                for (int i = 0; i < array1.Length; i++)
                {
                    if (array1[i].GetType() != array2[i].GetType())
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
