/*
 * An ArgumentException subtype with the four usual exception constructors; the protected one
 * rebuilds the exception from SerializationInfo when a serialized instance is read back.
 */
using System;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  [Serializable]
  public class MemberNotAssignedException : ArgumentException
  {
    public MemberNotAssignedException()
    {}
    public MemberNotAssignedException(string message) : base(message)
    {}
    public MemberNotAssignedException(string message, Exception inner) : base(message, inner)
    {}
    protected MemberNotAssignedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {}
  }
}
