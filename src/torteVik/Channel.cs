using System;
using Microsoft.MediaCenter.UI;

namespace torteVik
{
  /**
   * One internet TV channel. The same object stands in every list it is in, so its flags show
   * everywhere.
   */
  public class Channel : JalbetorItem
  {
        int m_id;
        string m_name;
        string m_streamurl;
        int m_country_id;
        int m_category_id;
        string m_description;
        string m_logo;
        Category m_Category = null;
        Country m_Country = null;
        bool m_Favorite = false;
        bool m_Recent = false;
        bool m_Popular = false;

        public int id { get { return m_id; }}
        public string name { get { return m_name; }}
        public string streamurl { get { return m_streamurl; }}
        public int country_id { get { return m_country_id; }}
        public int category_id { get { return m_category_id; }}
        public string description { get { return m_description; }}
        public bool HasLogo { get { return !String.IsNullOrEmpty(m_logo); }}
        public Category Category { get { return m_Category; }}
        public Country Country { get { return m_Country; }}
        public bool isFavorite { get { return m_Favorite; }}
        public bool isRecent { get { return m_Recent; }}
        public bool isPopular { get { return m_Popular; }}

        /// <summary>
        /// A channel the viewer added: it has no id, category or country.
        /// </summary>
        public Channel(Application app, string name, string url, string description)
        {
          m_name = name;
          m_streamurl = url;
          m_description = description;
        }

        public void SetCategory(Category cat) { m_Category = cat; }
        public void SetCountry(Country country) { m_Country = country; }

        public void SetAsFavorite(bool value)
        {
          m_Favorite = value;
          FirePropertyChanged("isFavorite");
        }
        public void SetAsRecent(bool value)
        {
          m_Recent = value;
          FirePropertyChanged("isRecent");
        }
        public void SetAsPopular(bool value)
        {
          m_Popular = value;
          FirePropertyChanged("isPopular");
        }

        /// <summary>
        /// Line format is id{name{streamurl{country_id{category_id{description{logo. The logo is
        /// optional; a shorter line or a non-numeric id throws, so this never returns null.
        /// </summary>
        static public Channel ReadFromLine(Application app, string line)
        {
          string[] items = line.Split('{');

          Channel ch = new Channel(app, items[1].Trim(), items[2].Trim(), items[5].Trim());
          ch.m_id = Convert.ToInt32(items[0]);
          ch.m_country_id = Convert.ToInt32(items[3]);
          ch.m_category_id = Convert.ToInt32(items[4]);
          if(items.Length > 6)
            ch.m_logo = items[6].Trim();
          return ch;
        }
  }
}
