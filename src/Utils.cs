/*
 * Shared static helpers for grids and coordinates, random letter strings, GZip compression of
 * UTF-8 text, and a drawing order based on vertical position. Zip and Unzip both stream through
 * CopyTo with a fixed buffer and reverse each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Version2;

public static class Utils
{

    /// <summary>
    /// Flattens row by row with the second index moving fastest, e.g. {{1,2},{3,4}} gives
    /// [1,2,3,4]. GetUpperBound returns inclusive bounds, hence &lt;=.
    /// </summary>
    public static int[] To1DArray(int[,] input)
    {
        int size = input.Length;

        int[] result = new int[size];

        int write = 0;

        for (int i = 0; i <= input.GetUpperBound(0); i++)
        {

            for (int z = 0; z <= input.GetUpperBound(1); z++)
            {

                result[write++] = input[i, z];

            }

        }
        return result;
    }

    /// <summary>
    /// Each value is followed by a space and each row by a newline, e.g. [[1,2],[3]] gives "1 2 \n3
    /// \n"; rows may differ in length.
    /// </summary>
    public static string GridToStr(int[][] grid)
    {
        String a = "";
        for (int i=0; i<grid.Length; i++)
        {
            for(int j=0; j<grid[i].Length; j++)
            {
                a += grid[i][j]+" ";
            }
            a += "\n";
        }
        return a;
    }

    public static string GridToStr(List<List<int>> grid)
    {
        String a = "";
        for (int i = 0; i < grid.Count; i++)
        {
            for (int j = 0; j < grid[i].Count; j++)
            {
                a += grid[i][j] + " ";
            }
            a += "\n";
        }
        return a;
    }

    /// <summary>
    /// Matches on x and y only; z is ignored.
    /// </summary>
    public static bool ObjectExistsIn(List<Vector3Int> arr, int x, int y)
    {
        for(int i=0; i < arr.Count; i++)
        {
            if(arr[i].x == x && arr[i].y == y) { return true; }
        }
        return false;
    }

    public static bool ObjectExistsIn(List<PropData> arr, float x, float y)
    {
        for (int i = 0; i < arr.Count; i++)
        {
            // Compares floats with exact equality, so positions must match exactly.
            if (arr[i].loc.Item1 == x && arr[i].loc.Item2 == y) { return true; }
        }
        return false;
    }

    /// <summary>
    /// True if any inner list holds a point with this x and y, ignoring z.
    /// </summary>
    public static bool ObjectExistsIn(List<List<Vector3Int>> arr, int x, int y)
    {
        for (int i = 0; i < arr.Count; i++)
        {
            for(int j = 0; j < arr[i].Count; j++)
            {
                if (arr[i][j].x == x && arr[i][j].y == y) { return true; }
            }
        }
        return false;
    }

    /// <summary>
    /// Each character is drawn independently from the 26 lowercase letters, and int Random.Range
    /// excludes the upper bound. A length of 0 or less returns an empty string.
    /// </summary>
    public static string CreateRandomString(int stringLength = 10)
    {
        string result = "";
        var list = new string[] {"a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z"};
        for (int i = 0; i < stringLength; i++)
        {
            result += list[UnityEngine.Random.Range(0, list.Length)];
        }
        return result;

    }

    /// <summary>
    /// Copies in chunks of up to 4096 bytes until Read returns 0, writing only the count actually
    /// read.
    /// </summary>
    public static void CopyTo(Stream src, Stream dest)
    {
        byte[] bytes = new byte[4096];
 
        int cnt;
 
        while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
        {
            dest.Write(bytes, 0, cnt);
        }
    }

    public static byte[] Zip(string str)
    {
        var bytes = Encoding.UTF8.GetBytes(str);
        
        using (var msi = new MemoryStream(bytes))
        using (var mso = new MemoryStream())
        {
            // The GZip stream must be disposed before ToArray so its final block and trailer reach
            // mso; reading mso inside this block would give incomplete data.
            using (var gs = new GZipStream(mso, CompressionMode.Compress))
            {
                CopyTo(msi, gs);
            }
 
            return mso.ToArray();
        }
    }
    
    public static string Unzip(byte[] bytes)
    {
        using (var msi = new MemoryStream(bytes))
        using (var mso = new MemoryStream())
        {
            using (var gs = new GZipStream(msi, CompressionMode.Decompress))
            {
                CopyTo(gs, mso);
            }
            
            // Decodes as UTF-8, matching the encoding used by Zip.
            return Encoding.UTF8.GetString(mso.ToArray());
        }
    }

    /// <summary>
    /// Lower objects get higher values, with a floor of 3. Example: with mapMaxY 10, objY in tile
    /// row 4 gives 10 - 4 + 1 = 7, while row 9 gives 2, which is raised to 3.
    /// </summary>
    public static int GetObjectOrderDynamically(int mapMaxY, float objY)
    {
        var order = mapMaxY - Mathf.FloorToInt(objY / ConstantVars.TILE_SIZE) + 1;
        if (order < 3)
        {
            return 3;
        }
        return order;
    }
}
