/*
 * Returns a random int from min through max, passing max + 1 because Unity's integer Random.Range
 * excludes its upper bound.
 */
using UnityEngine;

public class TGUnityUtilities : MonoBehaviour 
{
    public static int RandomNumber(int min, int max)
    {
        int value = min;
        while (true)
        {
            value = Random.Range(min, max + 1);

            if (value <= max)
            {
                break;
            }
        }
        return value;
    }
}
