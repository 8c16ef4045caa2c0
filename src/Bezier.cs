/*
 * Evaluates a Bezier curve of any degree from its control points.
 */
using UnityEngine;
using System;

/// <summary>
/// 贝塞尔曲线
/// </summary>
[Serializable]
public class Bezier
{
    public Vector3[] points;

    public Bezier(Vector3[] points)
    {
        this.points = points;
    }

    public Vector3 GetPoint(float t)
    {
        Vector3 pt;

        pt = new Vector3();
        // With n = count - 1, each point is weighted by C(n,i)(1-t)^(n-i) t^i. An empty array
        // returns the zero vector.
        int count = points.Length;
        float oneMinost = 1 - t;
        float loopNum = count - 1;
        float startMulti = 0.0f;
       
        for (int i = 0; i < count; i++)
        {
            //C.N.K
            int CNK = 1;
            for (int k = 0; k < i; k++)
            {
                // Builds C(n,i) one factor at a time, and each division comes out exact. For 3
                // points the weights are 1, 2, 1, so t = 0.5 gives 0.25P0 + 0.5P1 + 0.25P2.
                CNK = CNK * (count - 1 - k) / (k + 1);
            }
            pt +=  CNK * points[i] * Mathf.Pow(oneMinost, loopNum) * Mathf.Pow(t, startMulti);
            loopNum--;
            startMulti++;
        }
        

        return pt;
    }

}
