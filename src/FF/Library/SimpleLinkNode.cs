/*
 * A doubly linked node holding one value. Callers walk forward from a node through NextNode, and
 * Remove unlinks a node by joining its two neighbours.
 */
using System;

namespace FF.Library
{
    /// <summary>
    /// A node of a doubly linked list; Append links a chain after this node.
    /// </summary>
    public class SimpleLinkNode<T> : IDisposable
    {
        private SimpleLinkNode<T> mPrev;

        public SimpleLinkNode(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }

        public SimpleLinkNode<T> NextNode { get; private set; }

        public bool IsFirstNode
        {
            get { return mPrev.IsNull(); }
        }

        public int CountFromHere
        {
            get
            {
                int count = 0;
                // The count includes this node, so a lone node gives 1.
                for (var n = this; n.IsNotNull(); n = n.NextNode) count++;
                return count;
            }
        }

        public void Append(SimpleLinkNode<T> node)
        {
            // Any existing next link is overwritten without being unlinked: with A→B, A.Append(C)
            // gives A→C, while B's back link still points to A.
            NextNode = node;
            node.mPrev = this;
        }

        public void Remove()
        {
            if (mPrev.IsNotNull()) mPrev.NextNode = NextNode;
            if (NextNode.IsNotNull()) NextNode.mPrev = mPrev;
            mPrev = null;
            NextNode = null;
        }

        public void ForEachValue(Action<T> action)
        {
            for (var n = this; n.IsNotNull(); n = n.NextNode) action(n.Value);
        }

        public void Dispose()
        {
            // The node is unlinked before its value is cleared, so its neighbours stay joined to
            // each other.
            Remove();
            Value = default(T);
        }
    }
}
