/*
 * Tests start-up registration of the piping validation rules and rule group, the disconnected
 * error's resource texts, the per-project rule enabled flag, the command-line dialog handlers and
 * the context-menu flag. Most tests run inside a Host, because the rules and dialogs read the
 * current project and the editor.
 */
using System.Linq;
using Autodesk.ProcessPower.PipingValidation;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnP3dCommonUIMgd;
using Autodesk.ProcessPower.PnP3dEquipment;
using Autodesk.ProcessPower.Validation;
using Xunit;

public class StartTests
{
  [Fact]
  public void Start_RegistersThePipingRulesAndGroupOnce()
  {
    using (Host host = new Host())
    {
      // After one Initialize call the manager holds the disconnected, property-mismatch and
      // placeholder rules, with all three enabled, in a single group whose name and description
      // are resource strings 172 and 173.
      new PnP3dPipeUIApplication().Initialize();
      AcPpValidationManager m = AcPpValidationManager.Instance;
      string[] guids = { DisconnectedRule.ConstGuid(), PropertyMismatchRule.ConstGuid(), PlaceholderRule.ConstGuid() };
      Assert.Equal(guids.OrderBy(g => g), m.Rules.Select(r => r.Guid).OrderBy(g => g));
      Assert.Equal(guids.OrderBy(g => g), m.Settings.EnabledRuleGuids.Cast<string>().OrderBy(g => g));
      AcPpValidationRuleGroup group = m.Settings.RuleGroups.Single();
      Assert.Equal("Piping.Group.Guid", group.Guid);
      Assert.Equal(Module1.LoadResourceString(172u), group.Name);
      Assert.Equal(Module1.LoadResourceString(173u), group.Description);
      Assert.Equal(3, group.RuleGuids.Count);
      Assert.Equal(System.Math.PI, Module1.piValue4);
      Assert.Equal(System.Math.PI * 2, Module1.twoPi3);
    }
  }

  [Fact]
  public void StringTable_GivesTheDisconnectedErrorItsTexts()
  {
    // The error's single detail takes its field, value and helper texts from resource strings 152,
    // 153 and 154.
    DisconnectedError error = new DisconnectedError("dwg");
    Assert.Equal(DisconnectedError.ConstGuid(), error.Guid);
    Assert.Equal("Disconnected Piping Objects", error.Description);
    ValidationDetailText(error, out string field, out string value, out string help);
    Assert.Equal(Module1.LoadResourceString(152u), field);
    Assert.Equal(Module1.LoadResourceString(153u), value);
    Assert.Equal(Module1.LoadResourceString(154u), help);
    Assert.NotEqual(string.Empty, help);
  }

  static void ValidationDetailText(DisconnectedError error, out string field, out string value, out string help)
  {
    var d = error.Details.Single();
    field = d.Field; value = d.Value; help = d.HelperString;
  }

  [Fact]
  public void RuleEnabledFlag_LivesInTheCurrentProject()
  {
    DisconnectedRule rule = new DisconnectedRule();
    using (new Host())
    {
      // In a new project the flag starts false, and setting it on DisconnectedRule leaves
      // PlaceholderRule's flag false.
      Assert.False(rule.GetEnabledFromCurrentProject());
      rule.SetEnabledToCurrentProject(true);
      Assert.True(rule.GetEnabledFromCurrentProject());
      Assert.False(new PlaceholderRule().GetEnabledFromCurrentProject());
    }
    // Once the Host is disposed there is no current project, and the getter returns false instead
    // of failing.
    Assert.Null(PlantApplication.CurrentProject);
    Assert.False(rule.GetEnabledFromCurrentProject());
  }

  [Fact]
  public void DialogHandlers_AskOnTheCommandLineAndReturnTheChoice()
  {
    using (Host host = new Host())
    {
      PnPTaskDialogResult a = 0, b = 0, c = 0;
      bool x = false, y = true;
      // Replies are consumed in order: "yes" gives a Yes and "No" gives b No. "maybe" is rejected
      // with "Invalid option keyword" and the next "y" gives c Yes. Then "y" makes x true, "n"
      // makes y false, and "ok" closes the imperial-metric message.
      string shown = host.Answer(() =>
      {
        a = Module1.acppShowCannotDetermineAutorouteAlertDialog();
        b = Module1.acppShowLineLockedAlertDialog();
        c = Module1.acppShowDestinationLineLockedAlertDialog();
        x = Module1.acppShowPlantXrefLocationWarningDialog();
        y = Module1.acppShowPlantXrefMovedWarningDialog();
        Module1.acppShowImperialMetricConnectionHasBeenMadeDlgDialog();
      }, "yes", "No", "maybe", "y", "y", "n", "ok");
      Assert.Equal(new[] { PnPTaskDialogResult.Yes, PnPTaskDialogResult.No, PnPTaskDialogResult.Yes }, new[] { a, b, c });
      Assert.True(x);
      Assert.False(y);
      Assert.Contains("Invalid option keyword", shown);
      Assert.Contains("imperial part", shown);
    }
  }

  [Fact]
  public void ContextMenuFlag_IsKeptInUIWrapper()
  {
    using (new Host())
    {
      // The flag is stored in UIWrapper, where both the IsContextMenuCall property and the
      // m_contextMenuCall field see it.
      Module1.acppSetContextMenuFlag(true);
      Assert.True(Module1.acppGetContextMenuFlag());
      Assert.True(UIWrapper.IsContextMenuCall);
      Module1.acppSetContextMenuFlag(false);
      Assert.False(UIWrapper.m_contextMenuCall);
    }
  }
}
