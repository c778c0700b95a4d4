/*
 * Implements AppStateClient so that both LoadState and UpdateState throw NotImplementedException
 * carrying the message given at construction.
 */
namespace GooglePlayGames.Native
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.SavedGame;
    using GooglePlayGames.OurUtils;

    /// <summary>
    /// This represents an unsupported AppStateClient. Calls will fail with a message.
    /// </summary>
    internal class UnsupportedAppStateClient : AppStateClient
    {
        private readonly string mMessage;

        internal UnsupportedAppStateClient(string message)
        {
            mMessage = Misc.CheckNotNull(message);
        }

        public void LoadState(int slot, OnStateLoadedListener listener)
        {
            // The slot and listener are ignored, so callers get this exception instead of a
            // callback.
            throw new NotImplementedException(mMessage);
        }

        public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
        {
            // The data array is never read or stored.
            throw new NotImplementedException(mMessage);
        }
    }
}
