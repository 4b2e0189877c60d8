// Stand-in for Windows Media Center's environment (Microsoft.MediaCenter). Dialogs and playback are
// printed and the last of each is kept for the host program to read; nothing is shown or played.
using System;

namespace Microsoft.MediaCenter
{
    public enum DialogButtons { Ok }

    public enum DialogResult { Ok }

    public enum MediaType { Video }

    public class MediaExperience
    {
        public bool IsFullScreen { get; private set; }

        public void GoToFullScreen()
        {
            IsFullScreen = true;
            Console.WriteLine("[full screen]");
        }
    }

    public class MediaCenterEnvironment
    {
        readonly MediaExperience m_experience = new MediaExperience();

        public string LastDialogText { get; private set; }
        public object LastMediaPlayed { get; private set; }

        public MediaExperience MediaExperience
        {
            get { return m_experience; }
        }

        public DialogResult Dialog(string text, string caption, DialogButtons buttons, int timeout, bool isModal)
        {
            LastDialogText = text;
            Console.WriteLine("[dialog] " + caption + ": " + text);
            return DialogResult.Ok;
        }

        /// <summary>Plays nothing: media that is a well-formed absolute URI counts as played.</summary>
        public bool PlayMedia(MediaType mediaType, object media, bool addToQueue)
        {
            if (media == null || !Uri.IsWellFormedUriString(media.ToString(), UriKind.Absolute))
            {
                Console.WriteLine("[play] cannot play " + media);
                return false;
            }
            LastMediaPlayed = media;
            Console.WriteLine("[play] " + mediaType + ": " + media);
            return true;
        }
    }
}
