/*
 * TToken holds one lexer token: its kind plus a string and an integer value. TElementList writes
 * each list item with the writer GetWriterForObject picks for that item. It reads child elements
 * one after another while the current token is LPAR. EBoldBLDParseError reports parse failures.
 */
using Eco.ModelLayer;
using TelmeVan;
using System;
using System.Collections.Generic;
using Eco.ModelLayer;

namespace Modlr.Logic
{
    public class TToken
    {
        public BLDTokenKind Kind;
        public string StringValue = string.Empty;
        public int IntegerValue = 0;
        public TToken() { }
    }

    public class TElementList
    {
        public static void Write<T>(IList<T> list, TWriter w)
        {
            for (int i = 0; i < list.Count; i++)
            {
                BoldReadWrite.GetWriterForObject(list[i] as ModelElement).Write(list[i] as ModelElement, w);
            }
        }

        public static void Read(ModelElement parent, TReader r)
        {
            while (r.CurrentToken.Kind == BLDTokenKind.LPAR)
                new Element_RW().CreateAndRead(parent, r);
        }
    }

    public class EBoldBLDParseError : Exception
    {
        public EBoldBLDParseError(string message) : base(message) { }
    }

}
