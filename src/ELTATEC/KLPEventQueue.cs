using System.Collections.Generic;

namespace ELTATEC
{
    /// <summary>
    /// Bounded FIFO of events. The bound is only reported through IsFull; KLPClient makes pushers
    /// wait while it holds. Not thread safe: KLPClient locks around it.
    /// </summary>
    public class KLPEventQueue
    {
        Queue<KLPEvent> queue = new Queue<KLPEvent>();
        int maxKlpCount;

        public KLPEventQueue(int maxKlpCount)
        {
            this.maxKlpCount = maxKlpCount;
        }

        public int MaxKlpCount
        {
            get { return maxKlpCount; }
            set { maxKlpCount = value; }
        }

        public bool IsFull
        {
            get { return queue.Count >= maxKlpCount; }
        }

        public void Enqueue(KLPEvent klpEvent)
        {
            queue.Enqueue(klpEvent);
        }

        /// <summary>
        /// Null when empty.
        /// </summary>
        public KLPEvent Dequeue()
        {
            if (queue.Count == 0)
                return null;
            return queue.Dequeue();
        }
    }
}
