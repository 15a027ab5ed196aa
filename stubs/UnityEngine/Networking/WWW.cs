// Stand-in for UnityEngine.WWW (the old web request): the host has no network, so a request is done at once with a connection error and no data.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest m_Request;

        public WWW(string url)
        {
            m_Request = UnityWebRequest.Get(url);
            m_Request.SendWebRequest();
        }

        public bool isDone
        {
            get { return m_Request.isDone; }
        }

        /// <summary>Null on success; the reason of the failure otherwise.</summary>
        public string error
        {
            get { return m_Request.error; }
        }

        public override bool keepWaiting
        {
            get { return !m_Request.isDone; }
        }

        public void Dispose()
        {
            m_Request.Dispose();
        }
    }
}
