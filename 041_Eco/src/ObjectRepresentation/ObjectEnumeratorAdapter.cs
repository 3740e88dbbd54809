using System.Collections;
using System.Collections.Generic;

namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// Hands on an untyped enumerator as an IEnumerator of T (each item cast to T).
    /// </summary>
    public sealed class ObjectEnumeratorAdapter<T> : IEnumerator<T>
    {
        private readonly IEnumerator m_Inner;

        public ObjectEnumeratorAdapter(IEnumerator inner)
        {
            m_Inner = inner;
        }

        public T Current
        {
            get { return (T)m_Inner.Current; }
        }

        object IEnumerator.Current
        {
            get { return m_Inner.Current; }
        }

        public bool MoveNext()
        {
            return m_Inner.MoveNext();
        }

        public void Reset()
        {
            m_Inner.Reset();
        }

        public void Dispose()
        {
        }
    }
}
