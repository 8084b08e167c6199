/*
 * Opens the remote-control web page for one table. It builds the URL from the firmware id and from
 * global settings: language, color-picker flag, favourite colors and the password stored for that
 * firmware id. It adds fixed sizes and hides navigation, then shows the page in a new
 * RemoteControlWindow.
 */
using System.Windows;
using privaLia.Global;
using privaLia.Settings;

namespace privaLia.RemoteControl
{
    public class RemoteControlViewer
    {
        public void ShowRemoteControlWindow(int firmwareId, GlobalSettings globalSettings)
        {
            RemoteControlWebUrlBuilder builder = new RemoteControlWebUrlBuilder();
            string builtUrl = builder.FirmwareId(firmwareId)
                                            .Language(globalSettings.language)
                                            .ShowColorPicker(globalSettings.remoteShowColorPicker.Value)
                                            .FavouriteColors(globalSettings.GetRemoteFavColors())
                                            .BoxSize(150)
                                            .FontSize(14)
                                            .FavouriteColorSize(15)
                                            .Password(globalSettings.GetRemotePasswordByFirmwareId(firmwareId))
                                            .HideNavi(true)
                                            .Build();
            
            // Show is non-modal, so this method returns while the window stays open.
            RemoteControlWindow window = new RemoteControlWindow(builtUrl);
            window.Show();
        }
    }
}
