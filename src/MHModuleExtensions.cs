/*
 * Extension methods that turn an array of MHModuleProperty into a plain array of string, int,
 * bool, float or double. Each reads the matching As property of every element in order. A null
 * array yields null and an empty array yields an empty array; otherwise the output has the input's
 * length.
 */
using Jalbelio.Framework.Modules;

public static class MHModuleExtensions
{
    public static string[] AsStringArray(this MHModuleProperty[] originalArray)
    {
        // Null passes through as null instead of throwing, so callers must check the result.
        if(originalArray == null)
        {
            return null;
        }

        // Index i of the result holds the converted value of input index i, so three properties
        // give a three-element array.
        string[] stringArray = new string[originalArray.Length];

        for (int i = 0; i < originalArray.Length; ++i)
        {
            stringArray[i] = originalArray[i].AsString;
        }

        return stringArray;
    }


    public static int[] AsIntArray(this MHModuleProperty[] originalArray)
    {
        if (originalArray == null)
        {
            return null;
        }

        int[] intArray = new int[originalArray.Length];
        
        for (int i = 0; i < originalArray.Length; ++i)
        {
            // The value is whatever AsInt returns for each property; the loop adds no parsing or
            // defaults of its own.
            intArray[i] = originalArray[i].AsInt;
        }

        return intArray;
    }


    public static bool[] AsBoolArray(this MHModuleProperty[] originalArray)
    {
        if (originalArray == null)
        {
            return null;
        }

        bool[] boolArray = new bool[originalArray.Length];
        
        for (int i = 0; i < originalArray.Length; ++i)
        {
            boolArray[i] = originalArray[i].AsBool;
        }

        return boolArray;
    }


    public static float[] AsFloatArray(this MHModuleProperty[] originalArray)
    {
        if (originalArray == null)
        {
            return null;
        }

        float[] floatArray = new float[originalArray.Length];
        
        for (int i = 0; i < originalArray.Length; ++i)
        {
            floatArray[i] = originalArray[i].AsFloat;
        }

        return floatArray;
    }

    public static double[] AsDoubleArray(this MHModuleProperty[] originalArray)
    {
        if (originalArray == null)
        {
            return null;
        }

        double[] doubleArray = new double[originalArray.Length];

        for (int i = 0; i < originalArray.Length; ++i)
        {
            doubleArray[i] = originalArray[i].AsDouble;
        }

        return doubleArray;
    }


}
