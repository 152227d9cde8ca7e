/*
 * Writes a debug message to the Android log under the tag "zdiap" by calling android.util.Log.d
 * through JNI.
 */
using UnityEngine;

public class ZTest
{

    public static void test()
    {

    }


    public static void Log(string l)
    {
        AndroidJavaClass ajc = new AndroidJavaClass("android.util.Log");
        ajc.CallStatic<int>("d", "zdiap", l);
    }
}
