/*
 * WebBrowser.Source 不是依赖属性，不能绑定；这个附加属性把绑定的地址交给 WebBrowser.Source。
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenneNia.Hearthstone.Common
{
    public static class WebBrowserHelper
    {
        /// <summary>
        /// Registered as an attached property with a null default, so it can be set on any element,
        /// and each change runs OnUrlChanged.
        /// </summary>
        public static readonly DependencyProperty UrlProperty =
            DependencyProperty.RegisterAttached("Url", typeof(string), typeof(WebBrowserHelper),
                new PropertyMetadata(null, OnUrlChanged));

        public static string GetUrl(DependencyObject obj)
        {
            return (string)obj.GetValue(UrlProperty);
        }

        public static void SetUrl(DependencyObject obj, string value)
        {
            obj.SetValue(UrlProperty, value);
        }

        private static void OnUrlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var browser = d as WebBrowser;
            Uri uri;
            // Nothing happens for non-WebBrowser targets, null or non-string values, or addresses
            // that are not absolute, such as "page.html", so the previous Source stays in place.
            if (browser == null || !Uri.TryCreate(e.NewValue as string, UriKind.Absolute, out uri))
            {
                return;
            }
            browser.Source = uri;
        }
    }
}
