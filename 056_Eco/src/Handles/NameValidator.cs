/*
 * Checks that a name looks like an identifier: a letter or underscore first, then only letters,
 * digits or underscores.
 */
using System;

namespace Eco.Handles {
  public static class NameValidator {
    public static bool CheckNameIsValid(string name) {
      CharEnumerator chars = name.GetEnumerator ();
      // An empty string fails here because MoveNext returns false; "a_1" passes and "1a" fails.
      if (chars.MoveNext () && (Char.IsLetter (chars.Current) || chars.Current == '_')) {
        while (chars.MoveNext()) {
          if (Char.IsLetterOrDigit(chars.Current) || chars.Current == '_')
            continue;
          return false;
        }
        return true;
      }
      return false;
    }

    public static void AssertNameIsValid(string name) {
      if (!CheckNameIsValid(name))
        throw new InvalidOperationException (HandlesStringRes.sInvalidName (name));
    }
  }
}
