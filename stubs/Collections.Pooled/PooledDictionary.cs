// Stand-in for Collections.Pooled.PooledDictionary<TKey,TValue> (package not served here): a
// Dictionary<TKey,TValue> that can be disposed (Dispose empties it) and grown ahead of use.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Collections.Pooled
{
  [Serializable]
  public class PooledDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IDisposable
  {
    public PooledDictionary() { }
    public PooledDictionary(int capacity) : base(capacity) { }
    protected PooledDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }

    public int EnsureCapacity(int capacity)
    {
      return Math.Max(capacity, Count);
    }

    public void Dispose() { Clear(); }
  }
}
