/*
 * Gathers extension methods used across the code: null and blank checks, a dictionary lookup that
 * falls back to a default, string formatting, Unity log helpers that prefix the caller's type
 * name, and JSON conversion through JsonUtility. It also defines FFStream, a lazy wrapper over
 * LINQ in which each operation returns a new stream, and FFOptional, which holds the result of
 * taking a stream's first item.
 */
using FF.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// General extension methods, in the global namespace so every file can use them.
/// </summary>
public static class FFExtensions
{
    public static bool IsNull(this object o)
    {
        // The compare is done on object, so a destroyed Unity object, which Unity's own == reports
        // as null, is not null here.
        return o == null;
    }

    public static bool IsNotNull(this object o)
    {
        return o != null;
    }

    public static bool IsBlank(this string s)
    {
        return string.IsNullOrWhiteSpace(s);
    }

    public static bool IsNotBlank(this string s)
    {
        return !s.IsBlank();
    }

    /// <summary>
    /// A null sequence counts as blank; otherwise Any starts enumerating and reads at most one
    /// item, which also runs any lazy steps for that item.
    /// </summary>
    public static bool IsBlank<T>(this IEnumerable<T> c)
    {
        return c == null || !c.Any();
    }

    public static bool IsNotBlank<T>(this IEnumerable<T> c)
    {
        return !c.IsBlank();
    }

    public static FFStream<T> Stream<T>(this IEnumerable<T> source)
    {
        // A null source becomes an empty sequence, so a stream built on null simply yields
        // nothing.
        return new FFStream<T>(source ?? Enumerable.Empty<T>());
    }

    /// <summary>
    /// The value of the key, or the type's default when the key is missing.
    /// </summary>
    public static V Get<K, V>(this IDictionary<K, V> map, K key)
    {
        V v;
        // For an int value, a missing key gives 0, which is what lets IDs.NewID start each group
        // at 1.
        return map.TryGetValue(key, out v) ? v : default(V);
    }

    public static string Formatx(this string format, params object[] args)
    {
        return string.Format(format, args);
    }

    public static string GetName(this Enum e)
    {
        return e.ToString();
    }

    public static void Warn(this object o, string format, params object[] args)
    {
        // The message is formatted with args first and then wrapped as "[TypeName] message".
        // string.Format runs even when there are no args, so literal braces in format must be
        // doubled.
        Debug.LogWarning("[{0}] {1}".Formatx(o.GetType().Name, format.Formatx(args)));
    }

    public static void Error(this object o, string format, params object[] args)
    {
        Debug.LogError("[{0}] {1}".Formatx(o.GetType().Name, format.Formatx(args)));
    }

    public static IDictionary<K, IList<T>> GroupBy<T, K>(this FFStream<T> stream, Func<T, K> keySelector)
    {
        var map = new Dictionary<K, IList<T>>();
        stream.ForEach((i) =>
        {
            K key = keySelector(i);
            if (!map.ContainsKey(key)) map[key] = new List<T>();
            map[key].Add(i);
        });
        return map;
    }

    public static string ToJson(this object o)
    {
        return JsonUtility.ToJson(o);
    }

    public static Pos ToPos(this string json)
    {
        return JsonUtility.FromJson<Pos>(json);
    }

    public static Area ToArea(this string json)
    {
        return JsonUtility.FromJson<Area>(json);
    }

    public static Vector2 ToVector2(this string json)
    {
        return JsonUtility.FromJson<Vector2>(json);
    }
}

/// <summary>
/// A chain of operations over a sequence, run when a terminal operation is called.
/// </summary>
public class FFStream<T>
{
    private readonly IEnumerable<T> mSource;

    public FFStream(IEnumerable<T> source)
    {
        mSource = source;
    }

    public FFStream<T> Filter(Func<T, bool> predicate)
    {
        return new FFStream<T>(mSource.Where(predicate));
    }

    public FFStream<R> Map<R>(Func<T, R> mapper)
    {
        return new FFStream<R>(mSource.Select(mapper));
    }

    public FFStream<T> Peek(Action<T> action)
    {
        // The action runs only when the stream is enumerated, once per item on each enumeration.
        return new FFStream<T>(mSource.Select((i) => { action(i); return i; }));
    }

    public FFStream<T> Sort(Comparison<T> comparison)
    {
        // Sort reads the whole source into a list at once, so earlier Peek actions run here.
        // List.Sort is not stable, so equal items may change order.
        var list = mSource.ToList();
        list.Sort(comparison);
        return new FFStream<T>(list);
    }

    public void ForEach(Action<T> action)
    {
        foreach (var i in mSource) action(i);
    }

    public FFOptional<T> GetFirst()
    {
        // Only the first item is enumerated; an empty stream gives an optional whose HasValue is
        // false.
        foreach (var i in mSource) return new FFOptional<T>(i);
        return new FFOptional<T>();
    }

    public List<T> ToList()
    {
        return mSource.ToList();
    }
}

/// <summary>
/// The default value has HasValue false and Value default(T), while a null passed to the
/// constructor still counts as having a value.
/// </summary>
public struct FFOptional<T>
{
    public FFOptional(T value)
    {
        Value = value;
        HasValue = true;
    }

    public bool HasValue { get; private set; }

    public T Value { get; private set; }
}
