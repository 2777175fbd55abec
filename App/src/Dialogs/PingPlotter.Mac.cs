/*
 * Declares panel-host contracts and a version-notification setting. IPanelHost adds and removes
 * close and resize callbacks and exposes its control. IExtendedPanelHost adds close-handler
 * overloads whose callbacks receive the extended interface, so implementers supply both pairs.
 */
namespace Dialogs {
    public interface IExtendedPanelHost : LicenseCore.IPanelHost
    {
        void AddCloseHandler(LicenseCore.PanelCallback<Dialogs.IExtendedPanelHost> handler);
        void RemoveCloseHandler(LicenseCore.PanelCallback<Dialogs.IExtendedPanelHost> handler);
    }
}
namespace LicenseCore {
    /// <summary>
    /// The constraint lets a callback be typed to any IPanelHost subtype.
    /// </summary>
    public delegate void PanelCallback<TSender>(TSender sender) where TSender : LicenseCore.IPanelHost;

    public interface IPanelHost
    {
        void AddCloseHandler(LicenseCore.PanelCallback<LicenseCore.IPanelHost> handler);
        void RemoveCloseHandler(LicenseCore.PanelCallback<LicenseCore.IPanelHost> handler);
        void AddResizeHandler(LicenseCore.PanelCallback<LicenseCore.IPanelHost> handler);
        void RemoveResizeHandler(LicenseCore.PanelCallback<LicenseCore.IPanelHost> handler);

        AppKit.NSControl GetControl();
    }
}
namespace PingPlotter.Mac {
    public enum NotifyVersionMethod : int
    {
        Normal = 0,
        NextVersion = -1,
        Never = -2,
    }
}
