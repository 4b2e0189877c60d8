// The start: does Windows Media Center's part for the add-in, as its pages would, and no more.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;
using torteVik;

namespace example
{
    class Program
    {
        /// <summary>
        /// Casts every item to Channel, so a list holding anything else throws
        /// InvalidCastException; an empty list gives an empty string.
        /// </summary>
        static string Names(ArrayListDataSet channels)
        {
            List<string> names = new List<string>();
            foreach (Channel ch in channels)
            {
                names.Add(ch.name);
            }
            return String.Join(", ", names);
        }

        static void Main()
        {
            AddInHost host = new AddInHost();
            torteVik.Application app = new torteVik.Application();
            // Media Center calls Initialize before Launch; here both info dictionaries are empty
            // and one host serves the whole run.
            app.Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
            app.Launch(host);

            // The welcome page shows WelcomeMessage; its first read starts the load.
            Console.WriteLine(app.WelcomeMessage.Text);
            // Polls every 50 ms with no time limit, whereas the tests give up after 200 tries.
            while (!app.InitDone.Value)
            {
                Thread.Sleep(50);
            }
            Console.WriteLine("Welcome: " + app.WelcomeMessage.Text);
            // The welcome page reads Footer once the load is done; that ends welcome mode.
            app.Footer.ToString();
            Console.WriteLine("Bye: " + app.WelcomeMessage.Text);
            Console.WriteLine(app.JalbetorWebareVersion);

            app.GotoMainPage();
            foreach (TopLevelOption area in app.AreaList)
            {
                Console.WriteLine("Area: " + area.name);
            }
            foreach (Category cat in app.DisplayCategories)
            {
                Console.WriteLine("Category " + cat.name + ": " + Names(cat.Channels));
            }
            foreach (Country country in app.DisplayCountries)
            {
                Console.WriteLine("Country " + country.name + ": " + Names(country.Channels));
            }
            Console.WriteLine("Popular: " + Names(app.Popular));
            Console.WriteLine("Recently added: " + Names(app.NewlyAdded));
            Console.WriteLine("Favorites: " + Names(app.Favorites));
            Console.WriteLine("Custom channels: " + Names(app.CustomChannels));

            // Popular[0] throws ArgumentOutOfRangeException when the popular list is empty, and
            // the cast throws if its first item is not a Channel.
            Channel channel = (Channel)app.Popular[0];
            app.SetFocusedChannel(channel);
            Console.WriteLine("Footer: " + app.Footer.Text);
            // Focusing puts the channel's description in Footer; playing hands its stream URL to
            // the host's PlayMedia, which here only prints it.
            app.OnPlayChannel(channel);
        }
    }
}
