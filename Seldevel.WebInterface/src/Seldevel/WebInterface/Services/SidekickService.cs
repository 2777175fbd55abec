using App.Resources;
using Microsoft.AspNetCore.SignalR;
using Seldevel.Controller;
using Seldevel.Licensing;
using Seldevel.WebInterface.Hubs;

namespace Seldevel.WebInterface.Services
{
    /// <summary>
    /// Tells the clients registered for sidekick changes (the hub's sidekick group) how target
    /// discovery goes and what a sidekick command gave. Without a sidekick licence the stage stays
    /// Disabled.
    /// </summary>
    public class SidekickService
    {
        private readonly IHubContext<MainHub> _hubContext;

        public SidekickService(ServerConnection connection, IHubContext<MainHub> hubContext)
        {
            _hubContext = hubContext;
            Stage = connection.License?.Status == LicenseStatusMode.Sidekick ? SidekickStage.Uninitialized : SidekickStage.Disabled;
            connection.PingServer.SidekickDiscoveryProgressUpdateEvent += OnDiscoveryProgress;
            connection.PingServer.SidekickCommandCompletedEvent += OnCommandCompleted;
        }

        public SidekickStage Stage { get; private set; }

        private void OnDiscoveryProgress(Collectors.ProgressEventArgs args)
        {
            if (Stage == SidekickStage.Disabled)
                return;
            Stage = SidekickStage.DiscoveringTargets;
            _hubContext.Clients.Group(StringPool.GetString199()).SendAsync(nameof(SidekickStage), Stage);
        }

        private void OnCommandCompleted(ISidekickCommandCompletedArgs args)
        {
            if (Stage == SidekickStage.Disabled)
                return;
            _hubContext.Clients.Group(StringPool.GetString199()).SendAsync(nameof(OnCommandCompleted), args.Command, args.ResultJSON);
        }
    }
}
