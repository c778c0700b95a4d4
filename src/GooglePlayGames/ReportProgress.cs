/*
 * Internal callback type that reports a progress value for an id and takes a bool completion
 * callback.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress,
        Action<bool> callback);
}
