/*
 * Checks the one-line text forms of channels. A Channel line is split on '{' into id, name, stream
 * URL, country id, category id, description and an optional logo. A favorite line reads back as
 * the very channel held in the application's list, and a custom channel line reads back its name,
 * URL and description.
 */
using System;
using torteVik;
using Xunit;

namespace tests
{
    public class LineTests
    {
        /// <summary>
        /// A new Application for each test keeps channels added to its list in one test out of the
        /// others.
        /// </summary>
        readonly torteVik.Application m_app = new torteVik.Application();

        [Fact]
        public void ChannelLineGivesItsFieldsAndWhetherItHasALogo()
        {
            Channel ch = Channel.ReadFromLine(m_app, "7{News One{http://tv.example/news{2{3{All the news{news.png");
            Assert.Equal(7, ch.id);
            Assert.Equal("News One", ch.name);
            Assert.Equal("http://tv.example/news", ch.streamurl);
            Assert.Equal(2, ch.country_id);
            Assert.Equal(3, ch.category_id);
            Assert.Equal("All the news", ch.description);
            Assert.True(ch.HasLogo);
            Assert.False(Channel.ReadFromLine(m_app, "8{B{http://tv.example/b{1{1{b").HasLogo);
            // A logo field holding only a space counts as no logo, the same as a missing seventh
            // field.
            Assert.False(Channel.ReadFromLine(m_app, "8{B{http://tv.example/b{1{1{b{ ").HasLogo);
            // Too few fields fails with some exception, while a non-numeric id fails with
            // FormatException specifically.
            Assert.ThrowsAny<Exception>(() => Channel.ReadFromLine(m_app, "8{B{http://tv.example/b"));
            Assert.Throws<FormatException>(() => Channel.ReadFromLine(m_app, "x{B{http://tv.example/b{1{1{b"));
        }

        [Fact]
        public void FavoriteLineGivesTheListedChannelOrNull()
        {
            Channel ch = Channel.ReadFromLine(m_app, "7{News One{http://tv.example/news{2{3{All the news");
            m_app.m_ChannelList.Add(ch);
            Assert.Same(ch, FavoriteChannel.ReadFromLine(m_app, FavoriteChannel.WriteToLine(ch)));
            // The line "8" matches no channel in the list, so it gives null.
            Assert.Null(FavoriteChannel.ReadFromLine(m_app, "8"));
        }

        [Fact]
        public void CustomChannelLineReadsBackWhatWasWritten()
        {
            // A plain two-field line is not accepted as a custom channel line and gives null.
            Assert.Null(CustomChannel.ReadFromLine(m_app, "Mine{http://tv.example/mine"));
            Channel ch = new Channel(m_app, "Mine", "http://tv.example/mine", "Norway,News,my own");
            Channel back = CustomChannel.ReadFromLine(m_app, CustomChannel.WriteToLine(ch));
            Assert.Equal(ch.name, back.name);
            Assert.Equal(ch.streamurl, back.streamurl);
            Assert.Equal(ch.description, back.description);
        }
    }
}
