using System;
using System.Text;

namespace Eco.Persistence {

  /// <summary>
  /// ContentEqualArray behaves as one regualar array except when asked about Equality and Hashcode.
  /// Equality is defined by identical content in each indexed spot in the array.
  /// The HashCode function depends on hashing each element of the array and xoring the hashcodes.
  /// ContentEqualArray is useful as Dictionary Key for composite ids in the DataAccess namespace.
  /// </summary>
  [Serializable]
  public class ContentEqualArray {

    /// <summary>
    /// The array passed to the constructor is kept as is, not copied, so changing it later through
    /// SetItem or from outside changes the hash code and equality of this key.
    /// </summary>
    private object[] m_InternalArray;

    /// <summary>
    /// Call with size of the array you want.
    /// </summary>
    /// <param name="size">The size of your array</param>
    public ContentEqualArray(int size) {
      m_InternalArray = new object[size];
    }

    /// <summary>
    /// Call with an existing object array if you want it to be the internal array.
    /// </summary>
    /// <param name="arr">Array to become the internal array for your new ContentEqualArray</param>
    public ContentEqualArray(object[] arr) {
      m_InternalArray = arr;
    }

    /// <summary>
    /// GetHashCode is based upon xoring the hashcodes from each of the items in the internal array.
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode() {
      // Null items are skipped, so a null and a missing contribution hash the same. An empty array
      // hashes to 0. XOR ignores order, so (1, 2) and (2, 1) give the same hash, while Equals
      // still tells them apart.
      int result = 0;
      foreach (object o in m_InternalArray)
        if (o != null)
          result = result ^ o.GetHashCode();
      return result;
    }

    /// <summary>
    /// Equals is based upon checking that the items in the internal arrays are the same.
    /// How this checking is performed depounds on whatever GetHashCode and Equals are users on the items.
    /// </summary>
    /// <param name="obj"> A ContentEqualArray to test for equality</param>
    public override bool Equals(object obj) {
      bool result1 = false;
      ContentEqualArray other = obj as ContentEqualArray;
      if (other != null) {
        // Arrays of different sizes are never equal, even when the shorter one is a prefix of the
        // longer.
        if (other.Size == this.Size) {
          result1 = true;
          for (int i = 0; i < Size; i++) {
            // Null items match only null items. Otherwise the item's own Equals decides, so boxed
            // 1 and 1L are not equal.
            if (GetItem(i) == null)
              result1 = result1 && other.GetItem(i) == null;
            else
              result1 = result1 && GetItem(i).Equals(other.GetItem(i));
          }
        }
      }
      return result1;
    }

    /// <summary>
    /// Override to deliver something that makes ToString and ContentEqualArray look different
    /// </summary>
    /// <returns></returns>
    public override string ToString() {
      StringBuilder str = new StringBuilder();
      str.Append("Composite Id (");
      for (int i = 0; i < Size; i++) {
        if (i != 0)
          str.Append(", ");
        if (GetItem(i) != null)
          str.Append(GetItem(i));
        else
          str.Append("null");
      }
      str.Append(")");
      return str.ToString();
    }

    /// <summary>
    /// Get item from underlying internal array
    /// </summary>
    /// <param name="index">the same index as if you asked the internal array directly</param>
    /// <returns>The same result as you would get if you asked the internal array directly</returns>
    public object GetItem(int index) {
      return m_InternalArray[index];
    }
    /// <summary>
    /// Set Item in underlying internal array
    /// </summary>
    /// <param name="index">The same index as you would use if you asked the internal array directly</param>
    /// <param name="value"> the value to set in the array</param>
    public void SetItem(int index, object value) {
      m_InternalArray[index] = value;
    }

    /// <summary>
    /// Get the size of the ContentEqualArray
    /// </summary>
    public int Size {
      get {
        return m_InternalArray.Length;
      }
    }
  }
}
