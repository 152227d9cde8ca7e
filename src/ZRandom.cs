/*
 * Wraps one shared System.Random that is created when the class initialises, and forwards to its
 * overloads. max is exclusive and min is inclusive, so NextRandom(1, 7) yields 1 to 6.
 */
using UnityEngine;

public static class ZRandom {

    private static System.Random _random = new System.Random();

    public static int NextRandom()
    {
        return _random.Next();
    }

    public static int NextRandom(int max)
    {
        return _random.Next(max);
    }

    public static int NextRandom(int min, int max)
    {
        return _random.Next(min, max);
    }

    public static double NextDouble()
    {
        return _random.NextDouble();
    }

}
