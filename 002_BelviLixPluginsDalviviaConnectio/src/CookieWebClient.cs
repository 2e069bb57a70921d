/*
 * Extends WebClient so that every HTTP request it sends carries one shared cookie container, which
 * can be filled in advance from cookies that the WinINet layer already holds for a URI. The URI
 * constructor clears the proxy, reads those cookies through InternetGetCookieEx and loads them
 * into the container before any request is made. GetWebRequest then attaches the container to each
 * HttpWebRequest.
 */
using System;
using System.Net;
using System.Web.Services;
using System.Text;
using System.Runtime.InteropServices;

namespace BelviLix.Plugins.Dalvivia.ConnectionModule
{
    public class CookieWebClient : WebClient
    {
        public CookieWebClient()
            : base()
        {
            this.CookieContainer = new CookieContainer();
        }


        public CookieWebClient(string uri)
            : base()
        {
            this.Proxy = null;
            this.CookieContainer = new CookieContainer();
            // GetGlobalCookies returns null when WinINet has nothing for the URI, and in that case
            // the container stays empty.
            var cookieString = GetGlobalCookies(uri);
            if (cookieString != null)
                this.CookieContainer.SetCookies(new Uri(uri), cookieString);
        }

        public CookieContainer CookieContainer { get; private set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address) as HttpWebRequest;
            if (request == null)
                return base.GetWebRequest(address);

            // Requests that are not HttpWebRequest were already returned above without cookies,
            // because only HttpWebRequest exposes a CookieContainer.
            request.CookieContainer = CookieContainer;
            return request;
        }


        /// <summary>
        /// This value goes in as the flags argument so that HTTP-only cookies are included in the
        /// lookup.
        /// </summary>
        const int InternetCookieHTTPonly = 0x00002000;

        [DllImport("wininet.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern bool InternetGetCookieEx(
            [In] string pchURL,
            [In] string pchCookieName,
            [Out] StringBuilder pchCookieData,
            ref uint pcchCookieData,
            int flags,
            IntPtr reserved);

        /// <summary>
        /// The buffer holds 1024 characters, and null comes back when the call fails (for example,
        /// when the cookie data is longer than the buffer) or returns an empty string. Semicolons
        /// are turned into commas because CookieContainer.SetCookies expects cookies separated by
        /// commas.
        /// </summary>
        string GetGlobalCookies(string uri)
        {
            var datasize = (uint)1024;
            var cookieData = new StringBuilder((int)datasize);
            if (InternetGetCookieEx(uri, null, cookieData, ref datasize, InternetCookieHTTPonly, IntPtr.Zero) && cookieData.Length > 0)
                return cookieData.ToString().Replace(';', ',');

            return null;
        }

    }
}
