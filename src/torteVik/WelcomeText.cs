using System;
using Microsoft.MediaCenter.UI;

namespace torteVik
{
  /**
   * Text the pages bind to; each change is announced so the page redraws it.
   */
  public class WelcomeText : ModelItem
  {
        string m_text = "";

        public string Text
        {
          get { return m_text; }
          set
          {
            m_text = value;
            FirePropertyChanged("Text");
          }
        }
  }

  public class FooterText : WelcomeText
  {
  }
}
