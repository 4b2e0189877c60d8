/*
 * Runs the add-in end to end against the Media Center stubs and a local elnonex server, and checks
 * what it shows, saves and sends. One server starts when the class is first used and is shared by
 * every test. Before it starts, the add-in's Service1 setting is pointed at it, and the host data
 * the add-in sends piles up in one file across tests. Each test gets a fresh temp folder as
 * XDG_DATA_HOME. Load launches the add-in, reads WelcomeMessage and waits for InitDone. Tests run
 * one at a time because the server, that variable and the current page session are shared.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using ElnonexService;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;
using torteVik;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// The add-in joined as the example joins it: the Media Center stand-in as host and the stand-in
    /// elnonex server on 127.0.0.1, which the Service1 setting points at, as a host's config file
    /// would. Each test has its own user folder.
    /// </summary>
    public class AddInTests : IDisposable
    {
        /// <summary>
        /// Must match the port in g_ChannelsUrl and in the Service1 address set in StartServer.
        /// </summary>
        const int g_Port = 8932;
        /// <summary>
        /// The server rewrites the data host in each file it serves to its own base address, so the
        /// add-in sees the channel list under this address and sends it back in host data.
        /// </summary>
        const string g_ChannelsUrl = "http://127.0.0.1:8932/tortevik/Data/channels.txt";
        /// <summary>
        /// Initialised once, before the first test runs; a test that stops the server must store a
        /// new one here.
        /// </summary>
        static Server s_server = StartServer();
        readonly string m_home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        static Server StartServer()
        {
            // Settings is internal to the add-in, so it is reached by reflection; writing the
            // indexer changes only the in-memory value of the shared Default instance, and nothing
            // is written to a config file.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(torteVik.Application).Assembly.GetType("torteVik.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["torteVik_elnonex_tortevik_Service1"] = "http://127.0.0.1:8932/tortevik/Service1.asmx";
            Server server = new Server(g_Port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            server.Start();
            return server;
        }

        public AddInTests()
        {
            Directory.CreateDirectory(m_home);
            // The variable is process-wide, so each test's user files stay in its own folder only
            // because tests run one at a time, as the assembly attribute makes them.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_home);
        }

        public void Dispose()
        {
            Directory.Delete(m_home, true);
        }

        static torteVik.Application Launch()
        {
            torteVik.Application app = new torteVik.Application();
            app.Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
            app.Launch(new AddInHost());
            return app;
        }

        static torteVik.Application Load()
        {
            torteVik.Application app = Launch();
            // Read as the welcome page does; that starts the load.
            Assert.NotNull(app.WelcomeMessage);
            // At most 200 waits of 50 ms, about ten seconds, before the assertion below fails.
            for (int i = 0; i < 200 && !app.InitDone.Value; i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(app.InitDone.Value);
            return app;
        }

        static Channel ChannelNamed(torteVik.Application app, string name)
        {
            // Single throws when no channel, or more than one, has that name.
            return app.m_ChannelList.Cast<Channel>().Single(ch => ch.name == name);
        }

        static string Names(ArrayListDataSet channels)
        {
            // Reads a public name property by reflection, so the same helper lists channels,
            // categories and countries; an item without one gives a null PropertyInfo and throws.
            return String.Join(",", channels.Cast<object>().Select(item => item.GetType().GetProperty("name").GetValue(item)));
        }

        static string LastHostData()
        {
            // The host data file collects lines from every test, so only its last line is checked;
            // it throws if nothing was ever written.
            return File.ReadAllLines(s_server.HostDataFile).Last();
        }

        static string LastDialog(torteVik.Application app)
        {
            return app.MediaCenterEnvironment.LastDialogText;
        }

        [Fact]
        public void LaunchOpensTheWelcomePageWithTheAddIn()
        {
            torteVik.Application app = Launch();
            Assert.Equal("resx://torteVik/torteVik.Resources/Welcome", HistoryOrientedPageSession.Current.CurrentPage);
            Assert.Same(app, HistoryOrientedPageSession.Current.CurrentContext["App"]);
            // Launch alone does not load, so InitDone is still false until WelcomeMessage is read.
            Assert.False(app.InitDone.Value);
        }

        [Fact]
        public void ReadingTheWelcomeMessageLoadsEveryList()
        {
            torteVik.Application app = Load();
            Assert.Equal("Welcome to elnonex internet TV", app.WelcomeMessage.Text);
            Assert.Equal(6, app.m_ChannelList.Count);
            Assert.Equal(4, app.MasterCategories.Count);
            Assert.Equal(4, app.MasterCountries.Count);
            Assert.Equal(3, app.Popular.Count);
            Assert.Equal(4, app.NewlyAdded.Count);
            Assert.Equal(0, app.Favorites.Count);
            Assert.Equal(0, app.CustomChannels.Count);
        }

        [Fact]
        public void FooterEndsWelcomeAndMainPageShowsFavoritesFirstWhenThereAreSome()
        {
            // Read before the load has finished, Footer leaves welcome mode on.
            torteVik.Application early = Launch();
            early.Footer.ToString();
            Assert.True(early.WelcomeMode.Value);

            torteVik.Application app = Load();
            app.Footer.ToString();
            Assert.False(app.WelcomeMode.Value);
            Assert.Equal("Pick a channel and enjoy", app.WelcomeMessage.Text);
            app.GotoMainPage();
            Assert.Equal("resx://torteVik/torteVik.Resources/TorteVikv4", HistoryOrientedPageSession.Current.CurrentPage);
            Assert.Same(app, HistoryOrientedPageSession.Current.CurrentContext["AppInstance"]);
            Assert.Equal(new[] { "Popular", "Favorites", "Recently Added", "Categories", "Countries" }, app.AreaList.Cast<TopLevelOption>().Select(o => o.name));
            app.AddToFavorites(ChannelNamed(app, "Osaka Jazz"));
            // A second Load shares this test's folder, so it sees the saved favourite and puts
            // Favorites first.
            Assert.Equal("Favorites", ((TopLevelOption)Load().AreaList[0]).name);
        }

        [Fact]
        public void BrowseShowsOnlyCategoriesAndCountriesWithChannelsAndLogosFirst()
        {
            torteVik.Application app = Load();
            // Four categories and four countries are loaded but three of each are shown, because
            // those without channels are left out.
            Assert.Equal("News,Music,Sports", Names(app.DisplayCategories));
            Assert.Equal("Tokyo Beats,Fjord Music,Osaka Jazz", Names(((Category)app.DisplayCategories[1]).Channels));
            Assert.Equal("Norway,Brazil,Japan", Names(app.DisplayCountries));
            Assert.Equal("Futebol Ao Vivo,Rio Noticias", Names(((Country)app.DisplayCountries[1]).Channels));
            Assert.Equal("Futebol Ao Vivo,Nordic News,Tokyo Beats", Names(app.Popular));
            Assert.Equal("Nordic News,Tokyo Beats,Fjord Music,Osaka Jazz", Names(app.NewlyAdded));
            Assert.True(ChannelNamed(app, "Tokyo Beats").isRecent && ChannelNamed(app, "Tokyo Beats").isPopular);
            // The same object, not an equal copy: a channel links to the very Country the page
            // lists.
            Assert.Same(app.DisplayCountries[2], ChannelNamed(app, "Osaka Jazz").Country);
        }

        [Fact]
        public void DeselectingACategoryRefiltersTheCountries()
        {
            torteVik.Application app = Load();
            Category music = (Category)app.DisplayCategories[1];
            // With Music off, Japan has no channel left and drops out, and Norway keeps only
            // Nordic News; switching Music back on restores all three countries.
            music.isSelected = false;
            Assert.Equal("Norway,Brazil", Names(app.DisplayCountries));
            Assert.Equal("Nordic News", Names(((Country)app.DisplayCountries[0]).Channels));
            music.isSelected = true;
            Assert.Equal("Norway,Brazil,Japan", Names(app.DisplayCountries));
        }

        [Fact]
        public void FocusedChannelDescriptionGoesToTheFooter()
        {
            torteVik.Application app = Load();
            app.SetFocusedChannel(ChannelNamed(app, "Rio Noticias"));
            Assert.Equal("Brazilian news and weather", app.Footer.Text);
        }

        [Fact]
        public void PlayingAChannelHandsItsStreamToTheHost()
        {
            torteVik.Application app = Load();
            app.OnPlayChannel(ChannelNamed(app, "Osaka Jazz"));
            // The stub environment keeps the object passed to PlayMedia, here the channel's stream
            // URL.
            Assert.Equal("http://streams.example/osaka-jazz", app.MediaCenterEnvironment.LastMediaPlayed);
            Assert.True(app.ShowChannelUI.Value);
            app.GoFullScreen();
            Assert.True(app.MediaCenterEnvironment.MediaExperience.IsFullScreen);
        }

        [Fact]
        public void ChannelUpAndDownStartFromTheEndsAndWrap()
        {
            torteVik.Application app = Load();
            foreach (string name in new[] { "Nordic News", "Rio Noticias", "Osaka Jazz" })
            {
                app.AddToFavorites(ChannelNamed(app, name));
            }
            // Nothing is playing yet, so Down starts at the last favourite; Up from the last wraps
            // to the first, and Down from the first wraps back to the last.
            app.ChannelDown();
            Assert.Equal("http://streams.example/osaka-jazz", app.MediaCenterEnvironment.LastMediaPlayed);
            app.ChannelUp();
            Assert.Equal("http://streams.example/nordic-news.m3u8", app.MediaCenterEnvironment.LastMediaPlayed);
            app.ChannelDown();
            Assert.Equal("http://streams.example/osaka-jazz", app.MediaCenterEnvironment.LastMediaPlayed);

            // The new instance shares the saved favourites but has no current channel, so Up
            // starts at the first one.
            torteVik.Application fresh = Load();
            fresh.ChannelUp();
            Assert.Equal("http://streams.example/nordic-news.m3u8", fresh.MediaCenterEnvironment.LastMediaPlayed);
        }

        [Fact]
        public void FavoritesAreSavedToldToTheServerAndComeBack()
        {
            torteVik.Application app = Load();
            Channel jazz = ChannelNamed(app, "Osaka Jazz");
            app.AddToFavorites(jazz);
            Assert.True(jazz.isFavorite);
            // The server stores hostName{dataName{data; here dataName is fav, and the data ends
            // with the channel list address and id 6, Osaka Jazz.
            Assert.EndsWith("{fav{" + g_ChannelsUrl + "{6", LastHostData());
            Assert.Equal("Osaka Jazz added to Favorite Channels", LastDialog(app));
            app.OnPlayChannel(ChannelNamed(app, "Nordic News"));
            // Adds the channel just played; the next Load lists it after Osaka Jazz, in the order
            // the two were added.
            app.AddCurrentChannelToFavorites();

            torteVik.Application next = Load();
            Assert.Equal("Osaka Jazz,Nordic News", Names(next.Favorites));
            Channel again = ChannelNamed(next, "Osaka Jazz");
            Assert.True(again.isFavorite);
            next.DeleteFavorite(again);
            Assert.False(again.isFavorite);
            Assert.Equal("Osaka Jazz Removed from Favorites", LastDialog(next));
            Assert.Equal("Nordic News", Names(Load().Favorites));
        }

        [Fact]
        public void AFavoriteIsNotAddedTwice()
        {
            torteVik.Application app = Load();
            app.AddToFavorites(ChannelNamed(app, "Osaka Jazz"));
            int told = File.ReadAllLines(s_server.HostDataFile).Length;
            // A separate Channel object with the same id, from a second Load; neither the list nor
            // the host data file grows, so the duplicate is caught without reference equality.
            app.AddToFavorites(Load().m_ChannelList.Cast<Channel>().Single(ch => ch.id == 6));
            Assert.Equal(1, app.Favorites.Count);
            Assert.Equal(told, File.ReadAllLines(s_server.HostDataFile).Length);
        }

        [Fact]
        public void ReportingABrokenChannelIsRecordedByTheServer()
        {
            torteVik.Application app = Load();
            app.ReportBroken(ChannelNamed(app, "Fjord Music"));
            Assert.EndsWith("{broken{" + g_ChannelsUrl + "{2", LastHostData());
            Assert.Equal("Fjord Music:Reported as Broken. Database will be updated in couple days.", LastDialog(app));
        }

        [Fact]
        public void SubmittedChannelIsSentKeptTestedAndDeleted()
        {
            torteVik.Application app = Load();
            app.GotoMainPage();
            app.AddChannel("Mine", "http://tv.example/mine", "Norway", "News", "my own", "works", "me@tv.example");
            Assert.EndsWith("{add{name=Mine{cUrl=http://tv.example/mine{cCountry=Norway{cCategory=News{cDescription=my own{cComments=works{cEmail=me@tv.example", LastHostData());
            Assert.Equal("Thank you for reporting the channel. It will be added to the database asap.", LastDialog(app));
            Assert.Equal("resx://torteVik/torteVik.Resources/Welcome", HistoryOrientedPageSession.Current.CurrentPage);

            torteVik.Application next = Load();
            Channel mine = (Channel)next.CustomChannels[0];
            // A submitted channel keeps country, category and description joined by commas as its
            // description.
            Assert.Equal("Norway,News,my own", mine.description);
            next.TestChannel(mine.streamurl);
            Assert.Equal("http://tv.example/mine", next.MediaCenterEnvironment.LastMediaPlayed);
            Assert.StartsWith("Please submit", LastDialog(next));
            next.TestChannel("not a stream");
            // The string is not an absolute URI, so the stub's PlayMedia returns false and the
            // add-in reports the failure.
            Assert.Equal("not a stream:Failed to Play!", LastDialog(next));
            next.DeleteCustomChannel(mine);
            Assert.Equal(0, Load().CustomChannels.Count);
        }

        [Fact]
        public void WithoutTheServerReportAndSubmitSayTheyFailedAndTheChannelIsKept()
        {
            torteVik.Application app = Load();
            // Closing the listener makes later calls fail; finally starts a new server on the same
            // port so that the following tests still have one.
            s_server.Stop();
            try
            {
                app.ReportBroken(ChannelNamed(app, "Fjord Music"));
                Assert.Equal("Fjord Music:Failed To Report.", LastDialog(app));
                app.AddChannel("Mine", "http://tv.example/mine", "Norway", "News", "my own", "", "");
                Assert.Equal(":Failed To update Server database.", LastDialog(app));
                Assert.Equal(1, app.CustomChannels.Count);
            }
            finally
            {
                s_server = StartServer();
            }
            // A fresh Load after the restart still finds the channel, so it was saved to the user
            // folder despite the failed send.
            Assert.Equal("Mine", ((Channel)Load().CustomChannels[0]).name);
        }

        [Fact]
        public void VersionNamesClientServerAndDatabase()
        {
            // The server part is the Server assembly's version, as the Version call returns it.
            Assert.Equal("(Client:v52, Server:1.0.0.0, Database:2026.12.1)", Load().JalbetorWebareVersion);
        }
    }
}
