/*
 * Lets an element supply the object that serves as its hash key.
 */
using System;

namespace Eco.Collections
{
  public interface IHashBaseElement
  {
    Object GetHashKey();
  }
}
