/*
 * Delegate that returns a service object for a requested type.
 */
using System;

namespace RalleVex.ModlrVS3
{
  public delegate object GetService(Type type);
}
