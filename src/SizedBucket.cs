using System.Collections;
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Fixed-capacity FIFO store that drops its oldest item when full and enumerates oldest first.
    /// </summary>
    public class SizedBucket<T> : IEnumerable, IEnumerable<T>
    {
        public int maxSize { get; private set; }
        private Queue<T> _backingQueue;

        public SizedBucket(int maxSize)
        {
            this.maxSize = maxSize;

            _backingQueue = new Queue<T>(maxSize);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _backingQueue.GetEnumerator();
        }

        public void Add(T item)
        {
            int nextSize = _backingQueue.Count + 1;

            // Removal happens when the new count would pass maxSize, so at most maxSize items are
            // kept: with maxSize 3, a fourth Add leaves three items.
            if (nextSize > maxSize)
            {
                // Dequeue throws on an empty queue, which happens here when maxSize is below 1.
                _backingQueue.Dequeue();
            }

            _backingQueue.Enqueue(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _backingQueue.GetEnumerator();
        }
    }
}
