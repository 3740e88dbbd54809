using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Linq;

namespace Eco.Support
{
    /// <summary>
    /// Helper that allows Finalization debugging, only tracks objects implementing the Dispose pattern.  
    ///     This Debugger tracks the creation and final disposal for all objects in a class T.
    /// Also tracks when the finalizer finalizes the object instead of an explicit Dispose() method.
    /// 
    /// Reports can be generated based on the tracked info.
    /// </summary>
    public static class FinalizationDebugger<T> where T: class
    {
        /// <summary>
        /// The tracked objects, each with the exception created when it was registered.
        /// </summary>
        private static Dictionary<object,InvokedFinalizerException> _db = new Dictionary<object,InvokedFinalizerException>(500);

        /// <summary>
        /// The number of exception to retain in the HistroyOfExceptions queue. 
        /// </summary>
        public const int FinalizerExceptionToKeep = 3;

        /// <summary>
        /// The last objects that where finalized without disposal.
        /// </summary>
        public static Queue<InvokedFinalizerException> HistoryOfExceptions = new Queue<InvokedFinalizerException>(FinalizerExceptionToKeep);

        /// <summary>
        /// Keeps track of the number of created objects
        /// </summary>
        public static int CreatedObjects      = 0;

        /// <summary>
        /// Counter for objects that are created by the constructor
        /// </summary>
        public static int ConstructedObjects  = 0;

        /// <summary>
        /// Counter for obejcts that are created by deserializaion.
        /// </summary>
        public static int DeserializedObjects = 0;
        
        /// <summary>
        /// Counter for the number of dispose calls.
        /// </summary>
        public static int DisposedObjects     = 0;

        /// <summary>
        /// Counter for the numer of objects that have been finalized instead of Disposed.
        /// </summary>
        public static int MissedDisposals     = 0;

        /// <summary>
        /// Counter for number of finalizers without a registered constructor. 
        /// </summary>
        public static int CreatedWithoutConstructor = 0; 

        /// <summary>
        /// Counting the objects that are still active by subtracting the disposed and missed disposals.
        /// </summary>
        public static int DerivedActive
        {
            // Can go negative when disposals or finalizations arrive for objects that were never
            // registered, because the counters are decremented regardless of registration.
            get { return (CreatedObjects - DisposedObjects - MissedDisposals); }
        }

        /// <summary>
        /// Counting the number of objects still in the _db for a double check.
        /// </summary>
        public static int ActiveObjects
        {
            get { return _db.Count; }
        }

        /// <summary>
        /// Helper class that uses the reference equality comparison to find and delete entries in the ghost _db.
        /// </summary>
        private class ObjectEqualityWeakReference : WeakReference
        {
            /// <summary>
            /// Cached at construction so the hash stays stable after the target is collected and
            /// Target turns null.
            /// </summary>
            private int _hashCode;
            /// <summary>
            /// The second argument true keeps the reference valid through finalization, so the
            /// finalizer can still match its own entry.
            /// </summary>
            public ObjectEqualityWeakReference(Object obj) : base(obj, true) 
            {
                // Identity hash, not the object's own GetHashCode, so lookups by the raw object
                // land in the same bucket as this weak reference.
                _hashCode = RuntimeHelpers.GetHashCode(obj);
            }
            public override bool Equals(System.Object obj)
            {
                WeakReference weakReference = obj as WeakReference;
                // A raw object matches by reference to the target; another weak reference matches
                // if it is this instance or points to the same target.
                return weakReference == null ? obj == this.Target : weakReference == this || weakReference.Target == this.Target;
            }
            public override int GetHashCode()
            {
                return _hashCode;
            }
        }
        
        private static void CreatedObject(T obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            // Dispose and Finalizer look up by a key wrapping the raw object, which works because
            // the key's Equals and GetHashCode compare by identity against its target.
            ObjectEqualityWeakReference weakref = new ObjectEqualityWeakReference(obj);
            // Created now so its stack trace records where the object was registered, not where it
            // was later finalized.
            InvokedFinalizerException ex = new InvokedFinalizerException(); // Create exception that can be tracked if the finalizer is hit without a controlled dispose.
            CreatedObjects++;
            // Add throws on a duplicate, so registering the same live object twice fails here
            // after CreatedObjects was already incremented.
            lock (_db)
                _db.Add(weakref, ex);
        }

        public static bool RunProperDispose = true;

        /// <summary>
        /// A helper function that calls in a consistant sequencing to the satistics counters.  
        /// </summary>
        public static void Constructor(T obj)
        {
            CreatedObject(obj);
            ConstructedObjects++;
        }

        /// <summary>
        /// A helper function that calls in a consistant sequencing to the satistics counters. 
        /// </summary>
        public static void Deserialized(T obj)
        {
            CreatedObject(obj);
            DeserializedObjects++;
        }
        /// <summary>
        /// A helper function that calls in a consistant sequencing to the satistics counters.
        /// </summary>
        public static void Dispose(T obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            lock (_db)
                _db.Remove(new ObjectEqualityWeakReference(obj));
            DisposedObjects++;
        }
        /// <summary>
        /// A helper function that calls in a consistant sequencing to the satistics counters.
        /// </summary>
        public static void Finalizer(T obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            InvokedFinalizerException ex;
            lock (_db)
            {
                // Only registered objects count as missed disposals; an object disposed earlier is
                // no longer in _db and falls to the else branch.
                ObjectEqualityWeakReference key = new ObjectEqualityWeakReference(obj);
                if (_db.TryGetValue(key,out ex))
                {
                    _db.Remove(key);
                    MissedDisposals++;
                }
            }
            
            if (ex != null)
            {
                // UTC time of finalization, added to the creation stack trace carried by the
                // exception.
                ex.FinalizationTime = DateTime.UtcNow; 
                HistoryOfExceptions.Enqueue(ex);
                // The check runs after enqueuing, so the queue holds at most
                // FinalizerExceptionToKeep - 1 entries, 2 with the value 3.
                if (HistoryOfExceptions.Count >= FinalizerExceptionToKeep)
                    HistoryOfExceptions.Dequeue();
            }
            else
            {
                CreatedWithoutConstructor++;
            }
        }

        /// <summary>
        /// Converting simple text produced from various reports to be properly Html formatted. 
        /// </summary>
        public static string TextToHtml(string text)
        {
            // Every line ending form is reduced to a single \r first, so each break yields exactly
            // one <br>.
            text = text.Replace("\r\n", "\r");
            text = text.Replace("\n", "\r");
            text = text.Replace("\r", "<br>\r\n");
            // Pairs of spaces become space plus &nbsp;, so runs of spaces survive HTML whitespace
            // collapsing.
            text = text.Replace("  ", " &nbsp;");
            return text;
        }

        /// <summary>
        /// Generate a simple textual report of the debug information that was collected.
        /// </summary>
        public static string GetSummary(string Description="")
        {
            var sb = new StringBuilder();
            sb.Append("<h4>Class: " + typeof(T).Name + "</h4>");
            if (!string.IsNullOrEmpty(Description))
                sb.Append("<h5>" + Description + "</h5>");
            sb.Append("<ul>");
            sb.Append("<li>Created objects (total) " + CreatedObjects.ToString("#,##0") + "</li>");
            sb.Append("<li>   Using constructor    " + ConstructedObjects.ToString("#,##0") + "</li>");
            sb.Append("<li>   By deserializing     " + DeserializedObjects.ToString("#,##0") + "</li>");
            // Integer percentages truncate: 7 active of 9 created gives 700 / 9 = 77. The check on
            // zero avoids division by zero.
            sb.Append(string.Format("<li>Active by counting {0} ({1}%)</li>", DerivedActive.ToString("#,##0"), CreatedObjects != 0 ? ((DerivedActive * 100) / CreatedObjects) : 0));
            sb.Append("<li>Active in list " + ActiveObjects.ToString("#,##0") + "</li>");
            sb.Append(string.Format("<li>Disposed from code {0} ({1}%)</li>", DisposedObjects.ToString("#,##0"), CreatedObjects != 0 ? DisposedObjects * 100 / CreatedObjects : 0));
            sb.Append(string.Format("<li>Finalized (Missed disposals) {0} ({1}%)</li>", MissedDisposals.ToString("#,##0"), CreatedObjects != 0 ? MissedDisposals * 100 / CreatedObjects : 0));
            sb.Append("</ul>");

            return TextToHtml(sb.ToString());
        }
        /// <summary>
        /// Generates a more detailed textual report of the debug information that was collected.  
        /// </summary>
        public static string GetDetails()
        {
            var sb = new StringBuilder();
            sb.AppendLine("===================================================================");
            sb.AppendLine(GetSummary());
            sb.AppendLine("-------------------------------------------------------------------");
            // Snapshotted into a list before appending lines.
            var list = HistoryOfExceptions.Select(e => e.ToString()).ToList();
            foreach (var item in list)
            {
                sb.AppendLine("=====================================");
                sb.AppendLine(item.ToString());
            }
            string textToHtml = TextToHtml(sb.ToString());
            return textToHtml;
        }
    }
}
