// Stand-in for Windows Media Center's hosting API (Microsoft.MediaCenter.Hosting). It renders no
// page: the page session prints each page it goes to and keeps the current one and a back history.
using System;
using System.Collections.Generic;

namespace Microsoft.MediaCenter.Hosting
{
    public interface IAddInModule
    {
        void Initialize(Dictionary<string, object> appInfo, Dictionary<string, object> entryPointInfo);
        void Uninitialize();
    }

    public interface IAddInEntryPoint
    {
        void Launch(AddInHost host);
    }

    public class AddInHost
    {
        readonly MediaCenterEnvironment m_environment = new MediaCenterEnvironment();

        public MediaCenterEnvironment MediaCenterEnvironment
        {
            get { return m_environment; }
        }
    }

    public class HistoryOrientedPageSession
    {
        readonly Stack<KeyValuePair<string, IDictionary<string, object>>> m_history = new Stack<KeyValuePair<string, IDictionary<string, object>>>();

        /// <summary>The session made last, so the host can see what the add-in shows.</summary>
        public static HistoryOrientedPageSession Current { get; private set; }

        public string CurrentPage { get; private set; }
        public IDictionary<string, object> CurrentContext { get; private set; }

        public HistoryOrientedPageSession()
        {
            Current = this;
        }

        public void GoToPage(string source, IDictionary<string, object> uiProperties)
        {
            if (CurrentPage != null)
            {
                m_history.Push(new KeyValuePair<string, IDictionary<string, object>>(CurrentPage, CurrentContext));
            }
            CurrentPage = source;
            CurrentContext = uiProperties;
            Console.WriteLine("[page] " + source);
        }

        public void BackPage()
        {
            if (m_history.Count == 0)
            {
                return;
            }
            KeyValuePair<string, IDictionary<string, object>> previous = m_history.Pop();
            CurrentPage = previous.Key;
            CurrentContext = previous.Value;
            Console.WriteLine("[page] back to " + CurrentPage);
        }
    }
}
