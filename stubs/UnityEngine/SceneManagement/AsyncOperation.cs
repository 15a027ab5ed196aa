// Stand-in for UnityEngine.AsyncOperation: an operation that finishes in a later frame (a coroutine can yield it); allowSceneActivation works as in Unity.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private bool m_Done;
        private bool m_AllowActivation = true;
        // Moves the operation on when it is asked about (set by whoever started it).
        internal Action<AsyncOperation> m_Poll;

        public AsyncOperation()
        {
        }

        internal AsyncOperation(Action<AsyncOperation> poll)
        {
            m_Poll = poll;
        }

        private void Poll()
        {
            if (!m_Done) m_Poll?.Invoke(this);
        }

        public bool isDone
        {
            get
            {
                Poll();
                return m_Done;
            }
        }

        public int priority { get; set; }

        public bool allowSceneActivation
        {
            get { return m_AllowActivation; }
            set
            {
                m_AllowActivation = value;
                Poll();
            }
        }

        internal void Complete()
        {
            m_Done = true;
        }
    }
}
