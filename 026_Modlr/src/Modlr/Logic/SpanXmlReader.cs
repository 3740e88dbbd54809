/*
 * Loads one Span from XML and then restores its column order. While reading, the static flag
 * Column.SpanIsLoadingFromFileSoNoDesignerSideEffects is set, and the finally block clears it
 * again even when reading throws. After reading, SpanPCSorting sorts the columns of the span's
 * placing container, and of each nesting's container, by their stored PC index.
 */
using System;
using System.IO;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using System.Xml;
using Eco.Support;
using TelmeVan;
using Eco.UmlRt;
using Eco.Services;

namespace Modlr.Logic
{
    public class SpanXmlReader : PackageXmlReader
    {
        public SpanXmlReader(IEcoServiceProvider esp, bool tolerateUnknownClassesInFile, KnownAndNewModlrFileReaderTracker knownAndNewModlrFileReaderTracker) : base(esp, tolerateUnknownClassesInFile, knownAndNewModlrFileReaderTracker) { }

        public Span ReadTagSpan(TextReader tr)
        {
            Column.SpanIsLoadingFromFileSoNoDesignerSideEffects = true;
            try
            {
                XmlTextReader xr = new XmlTextReader(tr);
                xr.XmlResolver = null;
                xr.WhitespaceHandling = WhitespaceHandling.None;
                IObject iObjectReadSpan = ReadElement(xr);
                Span span = iObjectReadSpan.AsObject as Span;
                // The span must not be null here; SpanPCSorting reads its members directly.
                SpanPCSorting(span);
                return span;
            }
            finally
            {
                Column.SpanIsLoadingFromFileSoNoDesignerSideEffects = false;
            }
        }

        /// <summary>
        /// Public and static, so it can also be applied to a span that is already loaded.
        /// Containers that are null are skipped, both on the span and on each nesting.
        /// </summary>
        public static void SpanPCSorting(Span span)
        {
            if (span.PlacingContainer != null)
                span.PlacingContainer.SortColumnsAccordingToPCIndexRecurse();
            foreach (Nesting n in span.Nesting)
            {
                if (n.PlacingContainer != null)
                    n.PlacingContainer.SortColumnsAccordingToPCIndexRecurse();
            }
        }
    }
}
