/*
 * Probes internet reach by fetching the page of the web files address (a network setting), then runs either a success or an error
 * continuation. The continuations can be passed as nested coroutines or as plain callbacks.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RentaBex.CrossPromo.Plugin.Utils
{
    public static class WebChecker
    {
        private static bool _forceNoConnection = false;

        public static IEnumerator WebRequest(IEnumerator connectionSuccess, IEnumerator connectionError)
        {
            var request = new WWW(MonoSingleton<NordadexManager>.Instance.VelsavikManager.NetworkParameters.WebFilesUrl);

            yield return request;

            var failed = request.error != null;
            request.Dispose();

            // Any transport or HTTP error reported by the request counts as no connection.
            if(failed || _forceNoConnection)
            {
                // Yielding the enumerator makes Unity run it as a nested coroutine, so the caller
                // resumes only after it finishes.
                yield return connectionError;
            }
            else
            {
                yield return connectionSuccess;
            }
        }

        public static IEnumerator WebRequest(Action connectionSuccess, Action connectionError)
        {
            var request = new WWW(MonoSingleton<NordadexManager>.Instance.VelsavikManager.NetworkParameters.WebFilesUrl);

            yield return request;

            var failed = request.error != null;
            request.Dispose();

            if (failed || _forceNoConnection)
            {
                connectionError();
            }
            else
            {
                connectionSuccess();
            }
        }
    }
}
