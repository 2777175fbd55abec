using System;

namespace Seldevel.ViewModel
{
    /// <summary>
    /// Receives the exceptions a view model meets while it updates in the background.
    /// </summary>
    public delegate void NotificationHandler(Exception exception);
}
