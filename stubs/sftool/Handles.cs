// Stand-in: the native sftool engine's object memory: the table behind the IntPtr handles the proxies hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Garnovia.Native {

/// <summary>
/// Maps the IntPtr a proxy holds to the managed object that stands for the native one. Handles are
/// numbers from a counter and are never reused; IntPtr.Zero is the null pointer.
///
/// Three kinds of entry, after who frees the object in C++:
/// - Own: a new object the caller owns (new_X, a returned copy). delete_X removes it.
/// - Ref: a pointer or reference to an object something else holds (an element of a container, a
///   struct member, a singleton). The table keeps it weakly, and delete_X leaves it alone. Each
///   proxy that uses it keeps it alive, so a reference stays valid as long as the proxy lives.
/// - Keep: an object handed out without an owner; it lives as long as the table.
/// The same object always gets the same handle.
/// </summary>
internal static class Handles {
  private sealed class Entry {
    public object Strong;
    public WeakReference<object> Weak;
    public bool Owned;

    public object Target {
      get {
        if (Strong != null)
          return Strong;
        object o;
        return Weak != null && Weak.TryGetTarget(out o) ? o : null;
      }
    }
  }

  private static readonly object gate = new object();
  private static readonly Dictionary<long, Entry> table = new Dictionary<long, Entry>();
  private static readonly ConditionalWeakTable<object, StrongBox<long>> ids = new ConditionalWeakTable<object, StrongBox<long>>();
  // proxy wrapper -> the referenced object it uses, so a Ref entry lives as long as its proxies
  private static readonly ConditionalWeakTable<object, object> pins = new ConditionalWeakTable<object, object>();
  private static long last;
  private static int weakSinceSweep;

  internal static IntPtr Own(object o) {
    return Add(o, true, true);
  }

  internal static IntPtr Ref(object o) {
    return Add(o, false, false);
  }

  internal static IntPtr Keep(object o) {
    return Add(o, true, false);
  }

  private static IntPtr Add(object o, bool strong, bool owned) {
    if (o == null)
      return IntPtr.Zero;
    lock (gate) {
      StrongBox<long> box;
      Entry e;
      if (ids.TryGetValue(o, out box) && table.TryGetValue(box.Value, out e) && e.Target == o) {
        if (strong && e.Strong == null) {
          e.Strong = o;
          e.Owned = owned;
        }
        return new IntPtr(box.Value);
      }
      long id = ++last;
      e = new Entry { Owned = owned };
      if (strong) {
        e.Strong = o;
      } else {
        e.Weak = new WeakReference<object>(o);
        if (++weakSinceSweep >= 4096)
          Sweep();
      }
      table[id] = e;
      ids.AddOrUpdate(o, new StrongBox<long>(id));
      return new IntPtr(id);
    }
  }

  private static void Sweep() {
    weakSinceSweep = 0;
    List<long> dead = new List<long>();
    foreach (KeyValuePair<long, Entry> kv in table) {
      if (kv.Value.Target == null)
        dead.Add(kv.Key);
    }
    foreach (long id in dead)
      table.Remove(id);
  }

  /// <summary>
  /// The object behind h, or null for IntPtr.Zero or a deleted object.
  /// </summary>
  internal static T Get<T>(HandleRef h) where T : class {
    object o = Find(h.Handle, h.Wrapper);
    return (T)o;
  }

  internal static T Get<T>(IntPtr h) where T : class {
    return (T)Find(h, null);
  }

  /// <summary>
  /// The object a member is called on; a null or deleted one throws, as calling through a null
  /// pointer would fail.
  /// </summary>
  internal static T Self<T>(HandleRef h) where T : class {
    object o = Find(h.Handle, h.Wrapper);
    if (o == null)
      throw new NullReferenceException("sftool: " + typeof(T).Name + " called through a null or deleted pointer");
    return (T)o;
  }

  private static object Find(IntPtr h, object wrapper) {
    if (h == IntPtr.Zero)
      return null;
    lock (gate) {
      Entry e;
      if (!table.TryGetValue(h.ToInt64(), out e))
        return null;
      object o = e.Target;
      if (o != null && !e.Owned && wrapper != null)
        pins.AddOrUpdate(wrapper, o);
      return o;
    }
  }

  /// <summary>
  /// Frees an owned object. Deleting a reference, a null or an already deleted handle does nothing.
  /// </summary>
  internal static void Delete(HandleRef h) {
    Delete(h.Handle);
  }

  internal static void Delete(IntPtr h) {
    if (h == IntPtr.Zero)
      return;
    lock (gate) {
      Entry e;
      if (table.TryGetValue(h.ToInt64(), out e) && e.Owned) {
        table.Remove(h.ToInt64());
        if (e.Strong != null)
          ids.Remove(e.Strong);
      }
    }
  }

  /// <summary>
  /// A C++ copy: containers and NativeStruct objects are copied member by member, down through
  /// the containers and structs they hold; strings, numbers, delegates and pointers to other
  /// objects (engine objects, opaque pointers) are shared.
  /// </summary>
  internal static T Copy<T>(T o) where T : class {
    return (T)CopyObject(o);
  }

  internal static object CopyObject(object o) {
    if (o == null || o is string || o is Delegate || o.GetType().IsValueType)
      return o;
    NativeStruct s = o as NativeStruct;
    if (s != null)
      return s.CopyStruct();
    Type t = o.GetType();
    if (t.IsGenericType && o is IDictionary) {
      IDictionary n = (IDictionary)Activator.CreateInstance(t);
      foreach (DictionaryEntry kv in (IDictionary)o)
        n.Add(kv.Key, CopyObject(kv.Value));
      return n;
    }
    if (t.IsGenericType && o is IList) {
      IList n = (IList)Activator.CreateInstance(t);
      foreach (object x in (IList)o)
        n.Add(CopyObject(x));
      return n;
    }
    return o;
  }
}

/// <summary>
/// A native struct or class with value semantics: copying it copies its members.
/// </summary>
internal abstract class NativeStruct {
  internal object CopyStruct() {
    NativeStruct c = (NativeStruct)MemberwiseClone();
    for (Type t = GetType(); t != typeof(NativeStruct); t = t.BaseType) {
      foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        f.SetValue(c, Handles.CopyObject(f.GetValue(this)));
    }
    return c;
  }
}

/// <summary>
/// std::map&lt;std::string, T&gt;: keys in byte order, as std::less&lt;std::string&gt; sorts them.
/// </summary>
internal class Map<T> : SortedDictionary<string, T> {
  public Map() : base(StringComparer.Ordinal) {
  }
}

/// <summary>
/// The operations of the SWIG std::map and std::vector wrappers that need more than one call.
/// </summary>
internal static class Containers {
  internal static T Item<T>(Map<T> m, string key) {
    T v;
    if (key != null && m.TryGetValue(key, out v))
      return v;
    throw new ArgumentOutOfRangeException("key", "key not found");
  }

  /// <summary>
  /// The value for key, or null when there is none (a lookup that answers with a null pointer).
  /// </summary>
  internal static T Find<T>(Map<T> m, string key) where T : class {
    T v;
    return key != null && m.TryGetValue(key, out v) ? v : null;
  }

  internal static void Add<T>(Map<T> m, string key, T v) {
    if (m.ContainsKey(key))
      throw new ArgumentException("key already exists", "key");
    m.Add(key, v);
  }

  /// <summary>
  /// Opens a key iterator over a snapshot of the keys; destroy_iterator deletes it.
  /// </summary>
  internal static IntPtr Begin<T>(Map<T> m) {
    return Handles.Own(new KeyIterator(new List<string>(m.Keys)));
  }

  internal static string Next(IntPtr it) {
    KeyIterator i = Handles.Get<KeyIterator>(it);
    if (i == null || i.Pos >= i.Keys.Count)
      throw new InvalidOperationException("iterator past the end");
    return i.Keys[i.Pos++];
  }

  internal static T Item<T>(List<T> v, int index) {
    if (index < 0 || index >= v.Count)
      throw new ArgumentOutOfRangeException("index");
    return v[index];
  }

  internal static void SetItem<T>(List<T> v, int index, T x) {
    if (index < 0 || index >= v.Count)
      throw new ArgumentOutOfRangeException("index");
    v[index] = x;
  }

  internal static void Insert<T>(List<T> v, int index, T x) {
    if (index < 0 || index > v.Count)
      throw new ArgumentOutOfRangeException("index");
    v.Insert(index, x);
  }

  internal static void RemoveAt<T>(List<T> v, int index) {
    if (index < 0 || index >= v.Count)
      throw new ArgumentOutOfRangeException("index");
    v.RemoveAt(index);
  }
}

internal sealed class KeyIterator {
  public readonly List<string> Keys;
  public int Pos;

  public KeyIterator(List<string> keys) {
    Keys = keys;
  }
}

}
