/*
 * A Media Center add-in that loads a channel catalogue and keeps the lists the markup pages bind
 * to: channels, categories, countries, favorites, popular, newly added and custom channels. Launch
 * opens the Welcome page. The page's first read of WelcomeMessage starts the load: a worker builds
 * and initializes the database, then the completion handler parses each stream in a fixed order
 * and moves m_PrepareDataStage from 1 to 2. Favorites and custom channels are also kept as
 * one-line-per-channel text files under the user's local application data folder, and every change
 * to them rewrites the whole file. Calls into the host are skipped while m_bMCMLPad is true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Web.Services;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;
using System.Runtime.InteropServices;
using System.Management;
using System.IO;
using System.Collections;
using System.Net;

namespace torteVik
{
    public class Application : IAddInModule, IAddInEntryPoint
    {
        /// <summary>
        /// Holds every parsed category; m_DisplayCategoryList holds only those with at least one
        /// channel.
        /// </summary>
        ArrayListDataSet m_MasterCategoryList = new ArrayListDataSet();
        ArrayListDataSet m_DisplayCategoryList = new ArrayListDataSet();
        /// <summary>
        /// Holds every parsed country. m_DisplayCountryList holds only countries whose filtered
        /// channel list is non-empty, and CategoryChanged rebuilds it.
        /// </summary>
        ArrayListDataSet m_MasterCountryList  = new ArrayListDataSet();
        ArrayListDataSet m_DisplayCountryList  = new ArrayListDataSet();
        ArrayListDataSet m_FavoritesList  = new ArrayListDataSet();
        ArrayListDataSet m_CustomsList  = new ArrayListDataSet();
        ArrayListDataSet m_PopularList  = new ArrayListDataSet();
        ArrayListDataSet m_NewlyAdded = new ArrayListDataSet();
        public FooterText m_Footer = new FooterText();
        WelcomeText m_WelcomeMessage = new WelcomeText();
        /// <summary>
        /// Starts true. OnWelcomeDissmissed clears it, and so does the first Footer read after
        /// loading finishes.
        /// </summary>
        BooleanChoice m_WelcomeMode = new BooleanChoice();
        /// <summary>
        /// Becomes true only in SetInitializationDone, after every list has been read.
        /// </summary>
        BooleanChoice m_InitDone = new BooleanChoice();
        BooleanChoice m_ShowChannelUI = new BooleanChoice();
        /// <summary>
        /// Public because the Category and Country constructors scan it to build their own channel
        /// lists, so it must be filled first.
        /// </summary>
        public ArrayListDataSet m_ChannelList = new ArrayListDataSet();


        /// <summary>
        /// Load progress: 0 not started, 1 loading (set by the WelcomeMessage getter), 2 loaded
        /// (SetInitializationDone), 3 welcome ended (Footer getter).
        /// </summary>
        int m_PrepareDataStage = 0;
        JalbetorDatabase m_Database = null;
        HistoryOrientedPageSession m_session = null;
        AddInHost m_host = null;
        String m_FavoritesFile = null;
        String m_CustomFile = null;
        Channel m_CurrentlyPlaying = null;
        /// <summary>
        /// True from construction until Launch runs; while true, host calls such as BackPage,
        /// Dialog, PlayMedia and GoToFullScreen are skipped.
        /// </summary>
        bool m_bMCMLPad = true;
        /// <summary>
        /// Built on the first read of AreaList and reused after that.
        /// </summary>
        ArrayList m_AreaChoices;
   

#region Interface Procs
        public Application()
        {
            m_bMCMLPad = true;
            m_ShowChannelUI.Value = false;
            m_WelcomeMode.Value = true;  //initially true
            m_InitDone.Value = false;

        }
        /// <summary>
        /// FileMode.Open throws when the file is absent, so the readers check File.Exists before
        /// coming here.
        /// </summary>
        static System.IO.Stream GetLocalStream(string filename) {
        
         return new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        }
        static System.IO.Stream GetURLStream(string strURL)
        {
           // Create the web request.
            System.Net.WebRequest MyRequest;
            MyRequest = System.Net.WebRequest.Create(strURL);
            // Five seconds in milliseconds; this limit applies to the GetResponse call below.
            MyRequest.Timeout = 5000;
 
            // Get response.
            System.Net.WebResponse MyResponse = null;
            MyResponse = MyRequest.GetResponse();
 
            // Get the response stream.
            System.IO.Stream ResponseStream = MyResponse.GetResponseStream();
            // The caller owns this stream; the readers close it by closing the StreamReader that
            // wraps it.
            return ResponseStream;
        }
        public System.IO.Stream getStream(string UrlorFile) {

          // Only these two exact prefixes are treated as URLs, which also covers "https"; a
          // mixed-case "Http" prefix falls through and is opened as a local path.
          if(UrlorFile.StartsWith("http")||UrlorFile.StartsWith("HTTP"))
          {
            return GetURLStream(UrlorFile);
          }
          else {
            return GetLocalStream(UrlorFile);
          }

        }
        #region IAddInModule


        /// <summary>
        /// The host calls this, and no setup happens here; the work starts in Launch.
        /// </summary>
        public void Initialize(Dictionary<String, object> appInfo, Dictionary<String, object> entryPointInfo)
        {

        }

        public void Uninitialize()
        {

        }

        #endregion

        #region IAddInEntryPoint

        // In Launch, we create our root invisible page and display it
        public void Launch(AddInHost host)
        {

            // Launch runs only under the host, so from here on the host-dependent calls are
            // allowed.
            m_bMCMLPad = false;

            m_session = new HistoryOrientedPageSession();
            m_host = host;

            m_ShowChannelUI.Value = false;

            Dictionary<string, object> pageContext = new Dictionary<string,object>();
            // The Welcome page gets this instance under the key "App"; GotoMainPage passes it
            // under "AppInstance" instead.
            pageContext["App"] = this;
            m_session.GoToPage("resx://torteVik/torteVik.Resources/Welcome", pageContext);
        }
#endregion
#endregion

#region PrepareDataAsync
        public void PrepareDataAsync()
        {
              SetWelcomeText("Initializing...Please wait. (This may take few seconds)",0);
              // PrepareDataAsync_Worker runs on a worker thread, and PrepareDataAsync_Done is
              // queued to run after it returns.
              Microsoft.MediaCenter.UI.Application.DeferredInvokeOnWorkerThread(new DeferredHandler(this.PrepareDataAsync_Worker), new DeferredHandler(PrepareDataAsync_Done), null);
        }
        private void PrepareDataAsync_Worker(object obj)
        {
          // The readers in PrepareDataAsync_Done pull every stream from this object, so they must
          // not run before Initialize returns.
          m_Database = new JalbetorDatabase();
          m_Database.Initialize();
        }


        private void PrepareDataAsync_Done(object obj)
        {
          // The order matters. Channels come first because the Category and Country constructors
          // scan m_ChannelList. Categories come before countries because building a country reads
          // ch.Category.isSelected, and that link is set as each category is built.
          SetWelcomeText("Preparing:Reading Channels",1);
          ReadChannels();
          SetWelcomeText("Preparing:Reading Categories",1);
          ReadCategories();
          SetWelcomeText("Preparing:Reading Countries",1);
          ReadCountries();          
          SetWelcomeText("Preparing:Reading Favorites",1);
          ReadFavorites();
          SetWelcomeText("Preparing:Reading Popular",1);
          ReadPopular();
          SetWelcomeText("Preparing:Reading NewlyAdded",1);
          ReadRecentlyAdded();
          SetWelcomeText("Preparing:Reading Custom Channels",1);
          ReadCustomChannels();

          // Unlocks the Footer getter (stage 2) and replaces the progress text with the database's
          // welcome message.
          SetInitializationDone();
        }
        public void SetInitializationDone()
        {
            m_InitDone.Value = true;
            m_PrepareDataStage= 2;
            SetWelcomeText(m_Database.WelcomeMessage,0);
        }
        public void GotoMainPage()
        {
          Dictionary<string, object> pageContext = new Dictionary<string,object>();
          pageContext["AppInstance"] = this;
          m_session.GoToPage("resx://torteVik/torteVik.Resources/TorteVikv4", pageContext);

        }

#endregion
#region Reading Data

        /// <summary>
        /// Each line is parsed into a Category; a null result, which comes from a line with fewer
        /// than three '{' fields, is dropped.
        /// </summary>
        private void ReadCategories()
        {
          System.IO.Stream str = m_Database.GetCategories();

          StreamReader reader = new StreamReader(str);

          string line;
          line = reader.ReadLine();
          while (line != null)
          {
            // In every reader here, lines starting with "}" are skipped rather than parsed.
            if(!line.StartsWith("}")) {
              Category cat = Category.ReadFromLine(this,line);
              if(cat != null)
              {
                m_MasterCategoryList.Add(cat);
                if( 0 != cat.Channels.Count)
                {
                  m_DisplayCategoryList.Add(cat);
                }
              }
            }
            line = reader.ReadLine();
          }
          reader.Close();
        }


        /// <summary>
        /// The file is optional; when it is absent the custom list stays empty.
        /// </summary>
        private void ReadCustomChannels()
        {
           // The path is stored before the existence check, so UpdateAndSaveCustomChannels has a
           // target even when no file existed yet.
           m_CustomFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) 
                        + "\\tortevik_Custom.txt";

          if( !File.Exists(m_CustomFile))
            return;

          System.IO.Stream str = getStream(m_CustomFile);

          StreamReader reader = new StreamReader(str);

          string line;
          line = reader.ReadLine();
          while (line != null)
          {
            if(!line.StartsWith("}")) {
              Channel chan = CustomChannel.ReadFromLine(this,line);
              if( null != chan )
                m_CustomsList.Add(chan);
            }
            line = reader.ReadLine();
          }
          reader.Close();
        }

        private void ReadFavorites()
        {
          // As with custom channels, the path is kept even if the file is missing, so the first
          // AddToFavorites can create it.
          m_FavoritesFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) 
                        + "\\tortevik_Favorites.txt";

          if( !File.Exists(m_FavoritesFile))
            return;

          System.IO.Stream str = getStream(m_FavoritesFile);

          StreamReader reader = new StreamReader(str);

          string line;
          line = reader.ReadLine();
          while (line != null)
          {
            if(!line.StartsWith("}")) {
              Channel chan = FavoriteChannel.ReadFromLine(this,line);
              if(chan != null)
              {
                // Flags the channel object itself, so views showing it elsewhere can tell it is a
                // favorite.
                chan.SetAsFavorite(true);
                m_FavoritesList.Add(chan);
              }
            }
            line = reader.ReadLine();
          }
          reader.Close();
        }


        /// <summary>
        /// Uses the favorite-line parser on the database's newly-added stream.
        /// </summary>
        private void ReadRecentlyAdded()
        {
          System.IO.Stream str = m_Database.GetNewlyAdded();

          StreamReader reader = new StreamReader(str);

          string line;
          line = reader.ReadLine();
          while (line != null)
          {
            if(!line.StartsWith("}")) {
              Channel chan = FavoriteChannel.ReadFromLine(this,line);
              if(chan != null)
              {
                chan.SetAsRecent(true);
                // Channels with logos go to the front, and each one is inserted ahead of the
                // previous one. For example, logo channels A then B and a logo-less C give the
                // order B, A, C.
                if(chan.HasLogo)
                  m_NewlyAdded.Insert(0,chan);
                else
                  m_NewlyAdded.Add(chan);
              }
            }
            line = reader.ReadLine();
          }
          reader.Close();
        }
        private void ReadPopular()
        {
          System.IO.Stream str = m_Database.GetPopular();

          StreamReader reader = new StreamReader(str);

          string line;
          line = reader.ReadLine();
          while (line != null)
          {
            if(!line.StartsWith("}")) {
              // Popular entries share the favorite-line format; unlike newly added entries, they
              // keep stream order.
              Channel chan = FavoriteChannel.ReadFromLine(this,line);
              if(chan != null)
              {
                chan.SetAsPopular(true);
                m_PopularList.Add(chan);
              }
            }
            line = reader.ReadLine();
          }
          reader.Close();
        }

        private void ReadCountries()
        {
          System.IO.Stream str = m_Database.GetCountries();

          StreamReader reader = new StreamReader(str);

          string line;
          line = reader.ReadLine();
          while (line != null)
          {
            if(!line.StartsWith("}")) {
              Country country = Country.ReadFromLine(this,line);
              if(country != null)
              {
                m_MasterCountryList.Add(country);
                // Country.Channels is the filtered display list, so a country whose channels all
                // sit in unselected categories is hidden.
                if( 0 != country.Channels.Count)
                {
                  m_DisplayCountryList.Add(country);
                }
              }
            }
            line = reader.ReadLine();
          }
          reader.Close();
        }

        private void ReadChannels()
        {
          // Guards against a second load, which would append duplicates to the shared list.
          if(0 != m_ChannelList.Count)
          {
            //already done
            return;
          }

          System.IO.Stream str = m_Database.GetChannels();

          StreamReader reader = new StreamReader(str);

          string line;
          line = reader.ReadLine();
          while (line != null)
          {
            if( !line.StartsWith("}"))
              m_ChannelList.Add(Channel.ReadFromLine(this,line));
            line = reader.ReadLine();
          }
          reader.Close();
        }
#endregion           

 #region     Text & Mini GUI actions


        /// <summary>
        /// SleepTime is in milliseconds and blocks the calling thread; during loading, 1 ms is
        /// passed between stages.
        /// </summary>
        public void SetWelcomeText(string text, int SleepTime)
        {
          m_WelcomeMessage.Text = text;
          Thread.Sleep(SleepTime);
        }

        public void SetFooterText(string text, int SleepTime) {
          m_Footer.Text = text;
          Thread.Sleep(SleepTime);            
        }
        public void OnWelcomeDissmissed()
        {
          
          m_WelcomeMode.Value = false;
          // Assumes the database exists, so this must not be called before the load has finished.
          SetWelcomeText(m_Database.ByeByeMesage,0);
        }

   #endregion
      #region Binding Callbacks
        public void GoBack()
        {
          // Does nothing until Launch has run.
          if(!m_bMCMLPad)
            m_session.BackPage();
        }
        public WelcomeText WelcomeMessage
        { 
            get
            {
                // The first read starts loading and sets stage 1, so later reads only return the
                // text object.
                if (m_PrepareDataStage == 0) {
                  m_PrepareDataStage = 1;
                  PrepareDataAsync();               
                }
                return m_WelcomeMessage;
            }
        }
        public string ElnoNexLogo
        { 
            get
            {
              return "tvaddin.example";
            }
        }
        public string JalbetorWebareVersion
        { 
            get
            {
              // Reads m_Database, which is null until the worker has created it.
              return "(" + m_Database.Version + ")";
            }
        }

        public FooterText Footer
        {
          get {
                // The first read once the load is done (stage 2) ends welcome mode and moves to
                // stage 3, so this runs once. Reads before that leave welcome mode on.
                if( m_PrepareDataStage == 2) {
                  m_PrepareDataStage = 3;
                  m_WelcomeMode.Value = false;  //fubar entry
                  SetWelcomeText(m_Database.ByeByeMesage,0);
                }
                return m_Footer;
              }
        }

        //Old stuff.. But does not hurt to keep it
        public MediaCenterEnvironment MediaCenterEnvironment
        {
            get
            {
                // Null until Launch has supplied the host.
                if (m_host == null)
                    return null;
                return m_host.MediaCenterEnvironment;
            }
        }
 
       public ArrayListDataSet DisplayCountries
       {
            get { return m_DisplayCountryList; }
        }
       public ArrayListDataSet MasterCountries
       {
            get { return m_MasterCountryList; }
        }
       public ArrayListDataSet DisplayCategories
       {
            get { return m_DisplayCategoryList; }
        }
       public ArrayListDataSet MasterCategories
       {
            get { return m_MasterCategoryList; }
        }
       public ArrayListDataSet Favorites
       {
            get { return m_FavoritesList; }
        }
       public ArrayListDataSet CustomChannels
       {
            get { return m_CustomsList; }
        }
       public ArrayListDataSet Popular
       {
            get { return m_PopularList; }
        }
       public ArrayListDataSet NewlyAdded
       {
            get { return m_NewlyAdded; }
        }

       /// <summary>
       /// The order is fixed at the first read. With no favorites, Popular comes before Favorites;
       /// otherwise Favorites leads. Recently Added, Categories and Countries always follow.
       /// Favorites added later do not reorder it, because the list is cached.
       /// </summary>
       public System.Collections.IList AreaList
       {
            get
            {
              if(m_AreaChoices == null) {
                m_AreaChoices = new ArrayList();
                if(m_FavoritesList.Count == 0) {
                  m_AreaChoices.Add(new TopLevelOption("Popular", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder",
                                "resx://torteVik/torteVik.Resources/torteVikv4#GroupOfPopular"));

                  m_AreaChoices.Add(new TopLevelOption("Favorites", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder",
                                "resx://torteVik/torteVik.Resources/torteVikv4#GroupOfFavorites"));
                }
                else {
                  m_AreaChoices.Add(new TopLevelOption("Favorites", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder",
                                "resx://torteVik/torteVik.Resources/torteVikv4#GroupOfFavorites"));

                  m_AreaChoices.Add(new TopLevelOption("Popular", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder",
                                "resx://torteVik/torteVik.Resources/torteVikv4#GroupOfPopular"));

                }
                  m_AreaChoices.Add(new TopLevelOption("Recently Added", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder",
                                "resx://torteVik/torteVik.Resources/torteVikv4#GroupOfNewlyAdded"));

                  m_AreaChoices.Add(new TopLevelOption("Categories", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder",
                                "resx://torteVik/torteVik.Resources/torteVikv4#GroupOfCategories"));

                  m_AreaChoices.Add(new TopLevelOption("Countries", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder", 
                                "resx://torteVik/torteVik.Resources/TorteVik_Folder",
                                "resx://torteVik/torteVik.Resources/torteVikv4#GroupOfCountries"));

              }
                return m_AreaChoices;
            }
        }

       public void OnVideoClicked()
       {
          // Only flips the binding; no media call is made here.
          m_ShowChannelUI.Value = true;
       }

       public BooleanChoice WelcomeMode
       {
          get { return m_WelcomeMode;}
       }
       public BooleanChoice InitDone
       {
          get { return m_InitDone;}
       }
       public BooleanChoice ShowChannelUI
       {
          get { return m_ShowChannelUI;}
       }
#endregion

#region Notification
       private void target(DialogResult result)
       {

       }
       public void ShowNotification(string notificationText, string notificationHeader)
       {
          if( !m_bMCMLPad) {
            // Shown with only an Ok button, and only when running under the host.
            MediaCenterEnvironment.Dialog(notificationText, notificationHeader, DialogButtons.Ok, 0, false );
          }
       }
#endregion

#region Backend Functions
        public void SetFocusedChannel(Channel ch)
        {

          // The footer shows the focused channel's description.
          SetFooterText(ch.description,0);

        }

        public void GoFullScreen()
        {
          if( !m_bMCMLPad)
            MediaCenterEnvironment.MediaExperience.GoToFullScreen();
        }
        public void OnPlayChannel(Channel ch)
        {
          // Remembered for ChannelUp, ChannelDown and AddCurrentChannelToFavorites. ShowChannelUI
          // is set even when playback is skipped.
          m_CurrentlyPlaying = ch;
          m_ShowChannelUI.Value = true;
          if( !m_bMCMLPad)
            MediaCenterEnvironment.PlayMedia(MediaType.Video, ch.streamurl, false);

        }


        public void UpdateAndSaveCustomChannels() {
          // An empty list removes the file rather than leaving an empty one; File.Delete does not
          // throw when the file is absent.
          if(0 ==  m_CustomsList.Count) {

            System.IO.File.Delete(m_CustomFile);
            return;
          }
          System.IO.FileStream  fs = null;
          // FileMode.Truncate needs an existing file, which is why the two cases are split.
          if(File.Exists(m_CustomFile)) {
            fs = new System.IO.FileStream(m_CustomFile,System.IO.FileMode.Truncate);
          }
          else {
            fs = new System.IO.FileStream(m_CustomFile,System.IO.FileMode.CreateNew);
          }     
          StreamWriter writer = new StreamWriter(fs);
          foreach(Channel ch in m_CustomsList)
          {
             // Rewrites the whole list on every save, one line per channel, in list order.
             writer.WriteLine(CustomChannel.WriteToLine(ch));
          }
          writer.Flush();
          writer.Close();



        }
        public void UpdateAndSaveFavorites() {
          // The same save scheme as custom channels: an empty list deletes the file, otherwise the
          // whole file is rewritten.
          if(0 ==  m_FavoritesList.Count) {
            System.IO.File.Delete(m_FavoritesFile);
            return;
          }
          System.IO.FileStream  fs = null;
          if(File.Exists(m_FavoritesFile)) {
            fs = new System.IO.FileStream(m_FavoritesFile,System.IO.FileMode.Truncate);
          }
          else {
            fs = new System.IO.FileStream(m_FavoritesFile,System.IO.FileMode.CreateNew);
          }     
          StreamWriter writer = new StreamWriter(fs);
          foreach(Channel ch in m_FavoritesList)
          {
             writer.WriteLine(FavoriteChannel.WriteToLine(ch));
          }
          writer.Flush();
          writer.Close();

        }
        public void AddCurrentChannelToFavorites(){

          // Uses the channel last passed to OnPlayChannel.
          AddToFavorites(m_CurrentlyPlaying);

        }
        /// <summary>
        /// Steps forward through favorites, matching by id and wrapping at the end. For example,
        /// with 3 favorites and the current one at index 2, nextindex becomes 3, which equals
        /// Count, so it resets to 0. If nothing is playing, or the current channel is not a
        /// favorite, index 0 is played.
        /// </summary>
        public void ChannelUp()
        {
            if(0 ==  m_FavoritesList.Count)
              return;

            int nextindex = 0;
            if(m_CurrentlyPlaying != null)
            {

              for(int i=0; i< m_FavoritesList.Count; i++)
              {
                Channel ch = (Channel)m_FavoritesList[i];
                if(ch.id == m_CurrentlyPlaying.id)
                {

                  nextindex = i + 1;
                  if(nextindex != m_FavoritesList.Count)
                    break;
                  else
                  {
                    nextindex = 0;
                    break;
                  }
                }
              }
            }
            Channel chf = (Channel)m_FavoritesList[nextindex] ;
            OnPlayChannel(chf);
        }
        /// <summary>
        /// The mirror of ChannelUp: it steps backward and wraps from index 0 to Count-1 (0 minus 1
        /// gives -1). With no match, or nothing playing, the last favorite is played.
        /// </summary>
        public void ChannelDown()
        {
            if(0 ==  m_FavoritesList.Count)
              return;
            int previndex = m_FavoritesList.Count-1;
            if(m_CurrentlyPlaying != null)
            {
              for(int i= m_FavoritesList.Count-1; i >= 0 ; i--)
              {
                Channel ch = (Channel)m_FavoritesList[i] ;
                if(ch.id == m_CurrentlyPlaying.id)
                {

                  previndex = i - 1;
                  if(previndex != -1)
                    break;
                  else
                  {
                    previndex = m_FavoritesList.Count-1;
                    break;
                  }
                }
              }
            }
            Channel chf = (Channel)m_FavoritesList[previndex] ;
            OnPlayChannel(chf);

        }

        public void AddToFavorites(Channel ch) {
            // Duplicates are detected by id, not by reference, and the call then returns with no
            // save, server call or notice.
            foreach(Channel livech in m_FavoritesList)
            {
              if(ch.id == livech.id)
              {
                 return;
              }
            }

            m_FavoritesList.Add(ch);
            ch.SetAsFavorite(true);
            this.UpdateAndSaveFavorites();
            // Saves locally first, then records the addition on the server through the database
            // object.
            m_Database.AddFavoriteChannel( ch.id.ToString());
            ShowNotification( ch.name + " added to Favorite Channels","");
        }
               
        public void ReportBroken(Channel ch) {
            // The database call returns true on success, and that selects which notice is shown.
            if( m_Database.ReportBrokenChannel( ch.id.ToString()))
              ShowNotification( ch.name +":Reported as Broken. Database will be updated in couple days.","");
            else
              ShowNotification( ch.name +":Failed To Report.","");
        }
        public void TestChannel(string cUrl) {
          if( !m_bMCMLPad) {
            // Plays the URL in the background so the user can confirm video appears; the PlayMedia
            // result picks the notice.
            if( MediaCenterEnvironment.PlayMedia(MediaType.Video, cUrl, false))
              ShowNotification( "Please submit the channel if you see video on the background window.","");
            else
              ShowNotification( cUrl +":Failed to Play!","");
          }
        }
        public void AddChannel(string cName,
                               string cUrl,
                               string cCountry,
                               string cCategory,
                               string cDescription,
                               string cComments,
                               string cEmail) {

            // The server result only changes the notice; the channel is added to the local custom
            // list either way.
            if( m_Database.AddNewChannel(cName,cUrl,cCountry,cCategory,cDescription,cComments,cEmail))
              ShowNotification( "Thank you for reporting the channel. It will be added to the database asap.","");
            else
              ShowNotification(":Failed To update Server database.","");

            GoBack();
            // Country, category and description are joined with commas into the channel's third
            // argument.
            m_CustomsList.Add(new Channel(this,cName,cUrl,cCountry+","+cCategory+","+cDescription));
            UpdateAndSaveCustomChannels();
        }
        /// <summary>
        /// Called from Category.isSelected whenever a selection changes. Each country rebuilds its
        /// display list from its master list, filtering on each channel's own category selection,
        /// and only countries left with channels are shown again.
        /// </summary>
        public void CategoryChanged(Category cat) {
          m_DisplayCountryList.Clear();
          foreach(Country c in m_MasterCountryList)
          {
            c.UpdateChannelList(cat);
            if( 0 != c.Channels.Count)
              m_DisplayCountryList.Add(c);
          }

        }

        public void DeleteCustomChannel(Channel chan) {
            // Removes by reference, so the exact instance from CustomChannels must be passed.
            m_CustomsList.Remove(chan);
            UpdateAndSaveCustomChannels();
            ShowNotification( chan.name+":Deleted Custom Channel","");            
        }
        public void DeleteFavorite(Channel fav) {
            m_FavoritesList.Remove(fav);
            // Clears the flag before saving, so other views holding the same channel object see
            // the change.
            fav.SetAsFavorite(false);
            UpdateAndSaveFavorites();
            ShowNotification( fav.name+" Removed from Favorites","");            
        }
#endregion
    }
}
