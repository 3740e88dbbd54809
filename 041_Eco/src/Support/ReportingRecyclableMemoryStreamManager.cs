/*
 * Wraps one configured RecyclableMemoryStreamManager. While CollectReport is true, it counts the
 * manager's stream events and sorts the reported stream lengths into size buckets. Setting
 * CollectReport subscribes or unsubscribes all five handlers together, so the counters and lists
 * change only while it is on. The GetStream overloads pass straight through to the manager, and
 * Singleton is one shared instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.IO;

namespace Eco.Support
{
    public class ReportingRecyclableMemoryStreamManager
    {
        /// <summary>
        /// Every stream handed out by this instance comes from this one manager and its pools.
        /// </summary>
        public RecyclableMemoryStreamManager MemoryStreamManager = new RecyclableMemoryStreamManager(10240, 1048576, 1048576, false, 519168000L, 0L);

        public int StreamsCreated    = 0;
        public int StreamsDisposed   = 0;
        public int StreamsOverCapacity = 0;
        public int StreamsFinalized= 0;

        public List<long> HugeUsedStreamLengths = new List<long>();
        public int HugeUsedStreams = 0;
        private const int KeepSmallBufferSizeMB = 500;

        public List<long> LargeUsedStreamLengths = new List<long>();
        public int LargeUsedStreams = 0;

        public List<long> SmallUsedStreamLengths = new List<long>();
        public int SmallUsedStreams = 0;

        public List<long> TinyUsedStreamLengths = new List<long>();
        public int TinyUsedStreams = 0;

        public long MinStreamLength = 1000000;
        public long MaxStreamLength = 0;

        public ReportingRecyclableMemoryStreamManager()
        {
            MemoryStreamManager.ThrowExceptionOnToArray = true; // Eco does not use .ToArray as it copies the entire preallocated thus wasting heap space.
        }

        private void StartCollecting()
        {
            MemoryStreamManager.StreamCreated += _RecyclableMemoryStreamManager_StreamCreated;
            MemoryStreamManager.StreamDisposed += _RecyclableMemoryStreamManager_StreamDisposed;
            MemoryStreamManager.StreamOverCapacity += _RecyclableMemoryStreamManager_StreamOverCapacity;
            MemoryStreamManager.StreamLength += _RecyclableMemoryStreamManager_StreamLength;
            MemoryStreamManager.StreamFinalized += MemoryStreamManager_StreamFinalized;
        }

        private void StopCollecting()
        {
            MemoryStreamManager.StreamCreated -= _RecyclableMemoryStreamManager_StreamCreated;
            MemoryStreamManager.StreamDisposed -= _RecyclableMemoryStreamManager_StreamDisposed;
            MemoryStreamManager.StreamOverCapacity -= _RecyclableMemoryStreamManager_StreamOverCapacity;
            MemoryStreamManager.StreamLength -= _RecyclableMemoryStreamManager_StreamLength;
            MemoryStreamManager.StreamFinalized -= MemoryStreamManager_StreamFinalized;
        }

        bool CollectingReport;
        public bool CollectReport
        {
            get { return CollectingReport; }
            set
            {
                // Handlers are attached or detached only when the value changes. Setting true
                // twice does not subscribe them twice, and setting false while off does nothing.
                if (CollectingReport != value)
                {
                    CollectingReport = value;
                    if (CollectingReport)
                        StartCollecting();
                    else
                        StopCollecting();
                }
            }
        }

        void _RecyclableMemoryStreamManager_StreamLength(object sender, RecyclableMemoryStreamManager.StreamLengthEventArgs e)
        {
            // Cases are tested in order, so each needs only an upper bound: below 10,000 is tiny,
            // below 100,000 small, below 1,000,000 large, otherwise huge. For example, 50,000 goes
            // to small and exactly 1,000,000 goes to huge.
            switch (e.Length)
            {
                case var n1 when 10000 > n1:
                    TinyUsedStreamLengths.Add(e.Length);
                    TinyUsedStreams++;
                    // Each list keeps a bounded history. Once it passes 1000 entries, the oldest
                    // KeepSmallBufferSizeMB (500) entries are removed, leaving 501, while the
                    // matching counter keeps the full total.
                    if (TinyUsedStreamLengths.Count > 1000)
                        TinyUsedStreamLengths.RemoveRange(0, KeepSmallBufferSizeMB);
                    break;
                case var n2 when 100000 > n2:
                    SmallUsedStreamLengths.Add(e.Length);
                    SmallUsedStreams++;
                    if (SmallUsedStreamLengths.Count > 1000)
                        SmallUsedStreamLengths.RemoveRange(0, KeepSmallBufferSizeMB);
                    break;
                case var n2 when 1000000 > n2:
                    LargeUsedStreamLengths.Add(e.Length);
                    LargeUsedStreams++;
                    if (LargeUsedStreamLengths.Count > 1000)
                        LargeUsedStreamLengths.RemoveRange(0, KeepSmallBufferSizeMB);
                    break;
                default:
                    HugeUsedStreamLengths.Add(e.Length);
                    HugeUsedStreams++;
                    if (HugeUsedStreamLengths.Count > 1000)
                        HugeUsedStreamLengths.RemoveRange(0, KeepSmallBufferSizeMB);
                    break;
            }

            // MinStreamLength starts at 1,000,000 and MaxStreamLength at 0, so the minimum changes
            // only for lengths below 1,000,000.
            MinStreamLength = Math.Min(MinStreamLength, e.Length);
            MaxStreamLength = Math.Max(MaxStreamLength, e.Length);
        }

        void _RecyclableMemoryStreamManager_StreamOverCapacity(object sender, RecyclableMemoryStreamManager.StreamOverCapacityEventArgs e)
        {
            StreamsOverCapacity++; 
        }

        void _RecyclableMemoryStreamManager_StreamDisposed(object sender, RecyclableMemoryStreamManager.StreamDisposedEventArgs e)
        {
            StreamsDisposed++;
        }

        void _RecyclableMemoryStreamManager_StreamCreated(object sender, RecyclableMemoryStreamManager.StreamCreatedEventArgs e)
        {
            StreamsCreated++;
        }

        private void MemoryStreamManager_StreamFinalized(object sender, RecyclableMemoryStreamManager.StreamFinalizedEventArgs e)
        {
            StreamsFinalized++;
        }

        /// <summary>
        /// Created with the type, with reporting off until CollectReport is set.
        /// </summary>
        public static ReportingRecyclableMemoryStreamManager Singleton = new ReportingRecyclableMemoryStreamManager();

        public MemoryStream GetStream()
        {
            return MemoryStreamManager.GetStream();
        }

        public MemoryStream GetStream(string tag, byte[] buffer, int offset = 0, int count = Int32.MaxValue)
        {
            // Count is capped at the buffer length after the offset, so the default Int32.MaxValue
            // means the rest of the buffer. A null buffer throws here.
            return MemoryStreamManager.GetStream(tag, buffer, offset, Math.Min(buffer.Length - offset, count));
        }

        public MemoryStream GetStream(string tag)
        {
            return MemoryStreamManager.GetStream(tag);

        }
    }
}
