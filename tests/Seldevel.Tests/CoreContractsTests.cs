using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Seldevel.Alerts;
using Seldevel.Alerts.Actions;
using Seldevel.Persistence;
using Seldevel.RuntimeInterface;
using Seldevel.ViewModel;
using Xunit;

namespace Seldevel.Tests
{
    public class CoreContractsTests
    {
        private class Squad : ISquad
        {
            public int DbID { get; set; }
            public Guid Guid { get; set; }
            public DateTime CreatedTimestamp { get; set; }
            public string Description { get; set; }
            public bool IsCurrentlyRunning { get; set; }
            public bool IsNewlyCreated { get; set; }
            public bool Deletable => true;
            public bool HasDefaultDescription => false;
            public bool IsSentinelSquad => false;
        }

        /// <summary>
        /// The folder does not exist yet; Save has to create it, since the broken file is then
        /// written into it.
        /// </summary>
        private static string NewDirectory()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        }

        [Fact]
        public void SavedWorkspaceIsFoundForItsSquadOnly()
        {
            string dir = NewDirectory();
            var squad = new Squad { Guid = Guid.NewGuid(), Description = "squad" };
            WorkspaceState.Create(squad, JObject.Parse("{\"w\":1}")).Save(dir);
            // Not valid JSON; FindForSquad must pass over it.
            File.WriteAllText(Path.Combine(dir, "broken"), "{");

            Assert.Equal(1, (int)WorkspaceState.FindForSquad(squad, dir, e => { }).Layout["w"]);
            // Another squad's Guid matches no file, which gives null.
            Assert.Null(WorkspaceState.FindForSquad(new Squad { Guid = Guid.NewGuid() }, dir, e => { }));
            // A file without a Layout member is a bare layout of an older version.
            Assert.Equal(2, (int)WorkspaceState.FromJson("{\"w\":2}").Layout["w"]);
        }

        [Fact]
        public void CorruptedCopyIsTheWorkspaceFindForSquadReads()
        {
            string dir = NewDirectory();
            string corrupt = NewDirectory();
            var squad = new Squad { Guid = Guid.NewGuid() };
            WorkspaceState.Create(squad, JObject.Parse("{\"n\":1}")).Save(dir);
            // Two files hold workspaces for the same squad; exactly one is copied, and it must be
            // the one FindForSquad reads.
            File.WriteAllText(Path.Combine(dir, "second"), WorkspaceState.Create(squad, JObject.Parse("{\"n\":2}")).ToJson());

            WorkspaceState.CopyWorkspaceForSquadToCorrupted(squad, dir, corrupt);

            WorkspaceState copied = WorkspaceState.FromJson(File.ReadAllText(Directory.GetFiles(corrupt).Single()));
            Assert.Equal((int)WorkspaceState.FindForSquad(squad, dir, e => { }).Layout["n"], (int)copied.Layout["n"]);
        }

        [Fact]
        public void TrayActionAlertsOnlyWhenTheConditionStartsFailing()
        {
            var popups = new List<string>();
            var redIcon = new List<bool>();
            var tray = new TrayNotification
            {
                Alert = new Alert { Name = "Gateway" },
                PopupMessageTemplate = "{{AlertName}} failed",
                PerformTrayNotification = (title, message, red) => popups.Add(message),
                PerformTrayIconChange = redIcon.Add
            };

            // Only Failing with true shows a popup and turns the icon red; Failing with false does
            // nothing; Healthy with true only resets the icon.
            tray.PerformAction(ConditionState.Failing, true, null);
            tray.PerformAction(ConditionState.Failing, false, null);
            tray.PerformAction(ConditionState.Healthy, true, null);

            Assert.Equal(new[] { "Gateway failed" }, popups);
            Assert.Equal(new[] { true, false }, redIcon);
        }
    }
}
