// Stand-in for Google.GoogleApiException: the error a Google API request ends with.
using System;

namespace Google
{
    public class GoogleApiException : Exception
    {
        public GoogleApiException(string p_ServiceName, string p_Message) : base(p_Message)
        {
            ServiceName = p_ServiceName;
        }

        public string ServiceName { get; private set; }
    }
}
