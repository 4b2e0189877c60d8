/*
 * A country groups the loaded channels that share its country id. It keeps a master list of all of
 * them and a display list limited to channels whose category is selected. ReadFromLine parses a
 * '{'-separated line of id, name and flag into a Country, adding the resource prefix when the flag
 * is not a URL. The constructor links each matching channel back to the country and puts logo
 * channels first in both lists. UpdateChannelList refilters the display list whenever a category
 * selection changes.
 */
using System;
using System.Web.Services;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace torteVik
{
  /**
   * To Display on Left Side. Use mini-GUI type.
   * (It's like a folder which contain list of mini-GUIs as children)
   */
  public class Country : JalbetorItem
  {     
        const string g_defaultResourcePrefix = "resx://torteVik/torteVik.Resources/";
        Application m_app = null;
        int m_id;
        string m_name;
        string m_flagImageName;

        public int id { get { return m_id; }}
        public string name { get { return m_name; }}
        public string strflag { get { return m_flagImageName; }}
        /// <summary>
        /// A new 300x200 image is created on each read, from either a resource path or a URL.
        /// </summary>
        public Image flag { get { return new Image( m_flagImageName, new ImageRequirements(new Size(300, 200)));}}


        ArrayListDataSet m_DisplayChannelList = new ArrayListDataSet();  //filtered
        ArrayListDataSet m_MasterChannelList = new ArrayListDataSet(); //all channels per this country
        /// <summary>
        /// Copies only the name; id, flag and both channel lists stay empty.
        /// </summary>
        public Country(Country src)
        {
          m_name = src.name;
          FirePropertyChanged("name");
        }
        public Country()
        {
          m_name = "dummy";
          FirePropertyChanged("name");
        }
      
        public Country(Application app, int id, string name, string flag)
        {         
          m_app = app;
          m_id = id;
          m_name = name;
          m_flagImageName = flag;
          BuildMasterChannelList();
        }

       public ArrayListDataSet Channels
        {
            get { return m_DisplayChannelList; }
        }

        /// <summary>
        /// Rebuilds from the master list, so channels keep their original order with logos first.
        /// </summary>
        public void UpdateChannelList(Category cat)
        {
          m_DisplayChannelList.Clear();
          foreach(Channel ch in m_MasterChannelList)
          {
            // The filter reads each channel's own category selection, so it needs every channel to
            // be linked to a category.
            if( ch.Category.isSelected)
            {
              m_DisplayChannelList.Add(ch);
            }
          }
        }

        private void BuildMasterChannelList()
        {
          ArrayListDataSet masterChannelList = m_app.m_ChannelList;
          foreach(Channel ch in masterChannelList)
          {
            if(ch.country_id == m_id)
            {
              ch.SetCountry(this);
              if( ch.HasLogo)
                  m_MasterChannelList.Insert(0,ch);
              else
                  m_MasterChannelList.Add(ch);

              // Needs categories to be built already, since SetCategory is what gives the channel
              // its Category.
              if( ch.Category.isSelected)
              {
                if( ch.HasLogo)
                  m_DisplayChannelList.Insert(0,ch);
                else
                  m_DisplayChannelList.Add(ch);
              }
            }
          }
        }

        static public Country ReadFromLine(Application app, string line)
        {

          string[] items = line.Split('{');
          if(items.Length < 3)
            return null;

          int id = Convert.ToInt32(items[0]);
          string strname = items[1].Trim();
          string strflag = items[2].Trim();
          // Only the exact prefixes "HTTP" and "http" count as URLs; any other value is treated as
          // a resource name.
          if( !strflag.StartsWith("HTTP") && !strflag.StartsWith("http")) {
            strflag = g_defaultResourcePrefix +  strflag;
          }
          return new Country(app, id, strname, strflag);
        }


  }
}
