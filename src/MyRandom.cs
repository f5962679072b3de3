/*
 * Small static helpers over UnityEngine.Random: a sign that is never zero, a uniform pick from a
 * list, and a vector with each axis drawn from its own range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// unityEngine.Randomのめっちゃ簡易的なラッパー
/// </summary>

public static class MyRandom
{
    /// <summary>
    /// RandomクラスのSignメソッドは0を返すことがあるので、確実にどちらかが起こったとき用
    /// </summary>
    /// <returns>1か-1が返る</returns>
    public static int Sign()
    {
        // The int Range(0, 2) returns 0 or 1, which maps to -1 or 1.
        return UnityEngine.Random.Range(0, 2) * 2 - 1;
    }

    /// <summary>
    /// ジェネリクスを用いたリスト要素の抽選メソッド
    /// </summary>
    /// <typeparam name="T">型</typeparam>
    /// <param name="list">抽選対象のリスト</param>
    /// <returns>Tが返ります</returns>
    public static T LotteryT<T>(List<T> list)
    {
        // Each element has an equal chance; an empty list makes list[0] throw, so callers check
        // the count first.
        var v = UnityEngine.Random.Range(0, list.Count);
        return list[v];
    }

    public static Vector3 RandomVec(Vector3 min, Vector3 max)
    {
        // The float overload of Range includes both ends on each axis.
        return new Vector3(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y), UnityEngine.Random.Range(min.z, max.z));
    }
}
