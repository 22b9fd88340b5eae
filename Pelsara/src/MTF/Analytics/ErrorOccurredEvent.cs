/*
 * Reports an "errorOccurred" event with its ErrorType, message, focussed window, source and stack
 * trace, each passed through unchanged.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class ErrorOccurredEvent : AnalyticsEvent
    {
        /// <summary>
        /// The three members are error, exception and assert; the event records whichever one is
        /// given and attaches no ordering between them.
        /// </summary>
        public enum ErrorType
        {
            error,
            exception,
            assert
        }

        public ErrorOccurredEvent(
            ErrorType errorType,
            string errorMessage,
            string focussedWindow,
            string source,
            string strackTrace
        ) : base("errorOccurred")
        {
            // Key strings are separate from the parameter names: editing a parameter name leaves
            // the sent key unchanged, while editing a key string changes the key under which the
            // value is stored.
            AddParam("errorType", errorType);
            AddParam("errorMessage", errorMessage);
            AddParam("focussedWindow", focussedWindow);
            AddParam("source", source);
            AddParam("strackTrace", strackTrace);
        }

        public static void Send(
            ErrorType errorType,
            string errorMessage,
            string focussedWindow,
            string source,
            string strackTrace
        ) {
            ErrorOccurredEvent errorOccurred = new ErrorOccurredEvent(
                errorType,
                errorMessage,
                focussedWindow,
                source,
                strackTrace
            );
            errorOccurred.SendInternal();
        }
    }
}
