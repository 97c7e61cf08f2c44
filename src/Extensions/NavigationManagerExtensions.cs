/*
 * Parses the current URL's query into a NameValueCollection. The keyed overload returns that
 * parameter's value, null if it is absent, or comma-joined values if it is repeated.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Specialized;
using System.Web;

namespace BeldeBex.Client.Extensions
{
    public static class NavigationManagerExtensions
    {
        public static NameValueCollection QueryString
            (this NavigationManager navigationManager) =>
            HttpUtility.ParseQueryString(
                new Uri(navigationManager.Uri)
                .Query);
        public static string QueryString
            (this NavigationManager navigationManager, string key) =>
            navigationManager.QueryString()[key];
    }
}
