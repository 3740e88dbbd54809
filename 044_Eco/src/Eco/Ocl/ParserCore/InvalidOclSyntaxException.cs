using System;
using Eco.FrameworkImpl.Ocl;

namespace Eco.Ocl.ParserCore
{
  /// <summary>
  /// A syntax error in an OCL expression. The message starts with "position:", like the other OCL errors,
  /// and Position is the offset of the token the parser could not accept (the text length when the
  /// expression ended too early).
  /// </summary>
  public class InvalidOclSyntaxException : EBoldOCLAbort
  {
    /// <summary>A syntax error whose position is not known yet.</summary>
    public InvalidOclSyntaxException()
      : base(string.Format(BoldOclConst.Units.BoldOclConst.sOclSyntaxError, "0:"))
    {
    }

    /// <summary>A syntax error at <paramref name="position"/> with the given message.</summary>
    public InvalidOclSyntaxException(int position, string message)
      : base(message)
    {
      fPosition = position;
      ErrorFixed = true;
    }
  }
}
