/*
 * Array helpers: extend an array with repeated values, copy a range, deep-clone flat and jagged
 * arrays, and join two arrays.
 */
using System;

public class ArrayHelper
{
	/// <summary>
	/// Fill the specified source, value and count.
	/// </summary>
	/// <param name="source">Source.</param>
	/// <param name="value">Value.</param>
	/// <param name="count">Count.</param>

	public static T[] Fill<T>(T[] source, T value, int count )
	{
		// Builds a new array and leaves source unchanged, so [1,2] with value 0 and count 3 gives
		// [1,2,0,0,0].
		T[] returnValue = new T[source.Length + count];
		
		ArrayHelper.Fill<T>(source, ref returnValue, 0, source.Length );

        for(int i = 0; i < count; ++i)
        {
            returnValue[source.Length + i] = value;
        }

		return returnValue;
	}

	/// <summary>
	/// Copies source[0..n) into destination starting at index at. The caller must size destination
	/// to hold at + n elements.
	/// </summary>
	public static void Fill<T>(T[] source, ref T[] destination, int at, int n )
	{
        for (int i = 0; i < n; ++i)
        {
            destination[i + at] = source[i];
        }
	}

    public static T[] Clone<T> ( T[] array ) where T : ICloneable
	{
        // The check only runs when debugging, so otherwise an empty array just gives an empty
        // clone.
        Assert.assert(array.Length > 0, "ArrayHelper Clone error");
		T[] returnValue = new T[array.Length];

        for (int i = 0; i < array.Length; ++i)
        {
            // Each element is cloned through ICloneable, so the copy shares no elements with the
            // input, and a null element throws.
            returnValue[i] = (T)array[i].Clone();
        }

		return returnValue;
	}
	
	public static T[][] Clone<T>( T[][] array ) where T : ICloneable
	{
        Assert.assert(array.Length > 0, "ArrayHelper Clone error");
		int length = array.Length;

		T[][] returnValue = new T[length][];

		for( int i = 0; i < length; ++i )
		{
			int rowLength = array[i].Length;
			// Each row keeps its own length, so ragged arrays keep their shape.
			returnValue[i] = new T[rowLength];
			for( int j = 0; j < rowLength; ++j )
			{
				returnValue[i][j] = (T)array[i][j].Clone();
			}
		}
		return returnValue;
	}

    public static T[] Concat<T>(T[] a, T[] b)
    {
        // Outside debugging, empty inputs are allowed and simply add nothing.
        Assert.assert(a.Length > 0 && b.Length > 0, "ArrayHelper Concat error");
        int lengthA = a.Length;
        int lengthB = b.Length;
        T[] returnValue = new T[lengthA + lengthB];
        a.CopyTo(returnValue, 0);
        b.CopyTo(returnValue, lengthA);
        return returnValue;
    }
}
