using System;

namespace torteVik
{
  /**
   * An entry of the main menu (AreaList): its name, images and the page part it opens.
   */
  public class TopLevelOption
  {
        string m_name;
        string m_image;
        string m_focusImage;
        string m_page;

        public string name { get { return m_name; }}
        public string image { get { return m_image; }}
        public string focusImage { get { return m_focusImage; }}
        public string page { get { return m_page; }}

        public TopLevelOption(string name, string image, string focusImage, string page)
        {
          m_name = name;
          m_image = image;
          m_focusImage = focusImage;
          m_page = page;
        }
  }
}
