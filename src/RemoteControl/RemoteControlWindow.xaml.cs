/*
 * Hosts a WebView2 control that shows a given URL. The constructor stores the address and defers
 * navigation to the Loaded event, where the browser core is initialized first.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace privaLia.RemoteControl
{
    /// <summary>
    /// Interaction logic for RemoteControlWindow.xaml
    /// </summary>
    public partial class RemoteControlWindow : Window
    {
        private readonly String _remoteControlUrl;

        public RemoteControlWindow(String remoteControlUrl)
        {
            InitializeComponent();
            this._remoteControlUrl = remoteControlUrl;
            this.Loaded += RemoteControlWindow_Loaded;
        }

        private async void RemoteControlWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // CoreWebView2 is only available after this await completes, so Navigate must follow
            // it; passing null uses the default environment.
            await this.webView.EnsureCoreWebView2Async(null);
            this.webView.CoreWebView2.Navigate(this._remoteControlUrl);
            this.webView.BringIntoView();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            
        }
    }
}
