using System;

namespace torteVik
{
  /**
   * Lines of the favourites file and of the popular and newly added lists: one channel id each.
   */
  public class FavoriteChannel
  {
        /// <summary>
        /// Gives the channel of the channel list with that id, or null when there is none.
        /// </summary>
        static public Channel ReadFromLine(Application app, string line)
        {
          string id = line.Trim();
          foreach(Channel ch in app.m_ChannelList)
          {
            if(ch.id.ToString() == id)
              return ch;
          }
          return null;
        }

        static public string WriteToLine(Channel ch)
        {
          return ch.id.ToString();
        }
  }
}
