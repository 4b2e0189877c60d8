/*
 * A category groups the loaded channels that share its id, for display as a folder in the side
 * list. ReadFromLine parses a '{'-separated line of id, name and a comma-separated colour into a
 * new, selected Category. Its constructor scans the application's channel list, links each
 * matching channel back to the category, and puts logo channels first. Changing isSelected asks
 * the application to refilter which countries are shown.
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
  public class Category : JalbetorItem
  {     
        Application m_app = null;
        int m_id;
        string m_name;
        Microsoft.MediaCenter.UI.Color m_color;
        bool m_Selected = false;

        public int id { get { return m_id; }}
        public string name { get { return m_name; }}
        public Microsoft.MediaCenter.UI.Color color { get { return m_color; }}
        public bool isSelected 
        {
            get
            {
                return m_Selected;
            }
            set
            {
              // Notifies the application only on a real change, so setting the same value does not
              // trigger a refilter.
              if(m_Selected != value)
              {
                m_Selected = value;
                m_app.CategoryChanged(this);
              }
            }
        }
        public ArrayListDataSet Channels
        {
            get { return m_MasterChannelList; }
        }

        /// <summary>
        /// A fixed 50x30 image; it does not depend on the category.
        /// </summary>
        public Image flag { get { return new Image("resx://torteVik/torteVik.Resources/miranews", new ImageRequirements(new Size(50, 30)));}}

        ArrayListDataSet m_MasterChannelList = new ArrayListDataSet();
        public Category()
        {
          m_name = "dummy";
        }
        
        public Category(Application app, int id, string name, Microsoft.MediaCenter.UI.Color color, bool bSelected)
        {         
          m_app = app;
          m_id = id;
          m_name = name;
          m_color = color;
          m_Selected = bSelected;
          BuildMasterChannelList();
        }

        private void BuildMasterChannelList()
        {
          // Requires the application's channel list to be filled already, or the category ends up
          // empty.
          ArrayListDataSet masterChannelList = m_app.m_ChannelList;
          foreach(Channel ch in masterChannelList)
          {
            if(ch.category_id == m_id)
            {
              ch.SetCategory(this);
              if( ch.HasLogo)
                  m_MasterChannelList.Insert(0,ch);
              else
                  m_MasterChannelList.Add(ch);
            }
          }
        }

        static public Category ReadFromLine(Application app, string line)
        {

          // For example, "3{News{200,0,0" gives id 3, name "News" and colour components 200, 0 and
          // 0; a line with fewer than three fields returns null.
          string[] items = line.Split('{');
          if(items.Length < 3)
            return null;

          int id = Convert.ToInt32(items[0]);
          string strname = items[1];
          string[] colorval = items[2].Split(',');

          Microsoft.MediaCenter.UI.Color color = new Microsoft.MediaCenter.UI.Color( 
                        Convert.ToInt32(colorval[0]), 
                        Convert.ToInt32(colorval[1]), 
                        Convert.ToInt32(colorval[2]));


          // New categories start selected, so every channel is shown at first.
          return new Category(app, id, strname, color, true);
        }


  }
}
