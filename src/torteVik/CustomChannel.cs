using System;

namespace torteVik
{
  /**
   * Lines of the viewer's own channels file: name{streamurl{description.
   */
  public class CustomChannel
  {
        /// <summary>
        /// Fewer than three fields gives null.
        /// </summary>
        static public Channel ReadFromLine(Application app, string line)
        {
          string[] items = line.Split('{');
          if(items.Length < 3)
            return null;

          return new Channel(app, items[0], items[1], items[2]);
        }

        static public string WriteToLine(Channel ch)
        {
          return ch.name + "{" + ch.streamurl + "{" + ch.description;
        }
  }
}
