/*
 * Checks that the error dialog shows its title, text, column header, rows and button text through
 * its private controls and is disposed when closed, that spec-check results group items by family,
 * spec and description with null arguments ignored, and that disposing a check value item empties
 * its native part pointer.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PnP3dSpecUI;
using Xunit;

public unsafe class ErrorDlgSpecCheckTests
{
  /// <summary>
  /// Reads a private instance field by name through reflection; a misspelled name gives a null
  /// FieldInfo, so GetValue throws.
  /// </summary>
  static T Field<T>(AcPp3dErrorDlg d, string name) =>
    (T)typeof(AcPp3dErrorDlg).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d);

  [Fact]
  public void ErrorDlg_ShowsTextsAndRowsAndCloses()
  {
    AcPp3dErrorDlg dlg = new AcPp3dErrorDlg();
    dlg.SetWindowTitle("Route");
    dlg.SetText("Parts failed");
    dlg.SetIcon(System.Drawing.SystemIcons.Error.ToBitmap());
    dlg.SetGridColumnName("Problem");
    dlg.SetButtonText("OK");
    dlg.AddErrorMessage("No spec");
    dlg.AddErrorMessage("No port");
    dlg.Show();
    DataGridView grid = Field<DataGridView>(dlg, "GridView");
    Assert.Equal("Route", dlg.Text);
    Assert.Equal("Parts failed", Field<Label>(dlg, "LabelText").Text);
    Assert.Equal("Problem", grid.Columns[0].HeaderText);
    Assert.Equal(2, grid.Rows.Count);
    Assert.Equal("No port", grid.Rows[1].Cells[0].Value);
    Button close = Field<Button>(dlg, "BtnClose");
    Assert.Equal("OK", close.Text);
    // Clicking the close button disposes the dialog.
    close.PerformClick();
    Assert.True(dlg.IsDisposed);
  }

  static PnP3dSpecCheckValueItem Item() => new PnP3dSpecCheckValueItem(new ObjectId(), null, null);

  [Fact]
  public void UpdateCheckResults_GroupsItemsByFamilySpecAndDescription()
  {
    var results = new Dictionary<PnP3dSpecCheckKey, PnP3dSpecCheckValue>();
    PnP3dSpecCheckValueItem a = Item(), b = Item();
    // A null and an empty description share one key, so a and b group together; the first call's
    // true flag and FromSpec type are kept although b's call passes false and FromPart, and the
    // Pipe call makes a second group.
    PnP3dSpecCheckUpdateUtilMgd.UpdateCheckResults(ref results, "F1", "CS150", null, LongDescType.FromSpec, a, true);
    PnP3dSpecCheckUpdateUtilMgd.UpdateCheckResults(ref results, "F1", "CS150", "", LongDescType.FromPart, b, false);
    PnP3dSpecCheckUpdateUtilMgd.UpdateCheckResults(ref results, "F1", "CS150", "Pipe", LongDescType.FromPart, a, false);
    Assert.Equal(2, results.Count);
    PnP3dSpecCheckValue v = results[new PnP3dSpecCheckKey("F1", "CS150", "")];
    Assert.Equal(new object[] { a, b }, v.Items.ToArray());
    Assert.True(v.IsUpdatePartsEnabled);
    Assert.Same(LongDescType.FromSpec, v.DescriptionType);
    Assert.False(results[new PnP3dSpecCheckKey("F1", "CS150", "Pipe")].IsUpdatePartsEnabled);
  }

  [Fact]
  public void UpdateCheckResults_NullArgumentsDoNothing()
  {
    Dictionary<PnP3dSpecCheckKey, PnP3dSpecCheckValue> none = null, results = new Dictionary<PnP3dSpecCheckKey, PnP3dSpecCheckValue>();
    // A null dictionary, family or spec changes nothing and throws nothing.
    PnP3dSpecCheckUpdateUtilMgd.UpdateCheckResults(ref none, "F1", "CS150", "", LongDescType.FromSpec, Item(), true);
    PnP3dSpecCheckUpdateUtilMgd.UpdateCheckResults(ref results, null, "CS150", "", LongDescType.FromSpec, Item(), true);
    PnP3dSpecCheckUpdateUtilMgd.UpdateCheckResults(ref results, "F1", null, "", LongDescType.FromSpec, Item(), true);
    Assert.Null(none);
    Assert.Empty(results);
  }

  [Fact]
  public void DisposingValueItem_ReleasesNativePartOnce()
  {
    // The part memory comes from Module1.@new; the item's Dispose empties the pointer, and
    // disposing the pointer afterwards leaves it empty.
    var ptr = new AcPp3dSpecPartMgdSharedPtr((AcPp3dSpecPart*)Module1.@new((ulong)sizeof(AcPp3dSpecPart)));
    new PnP3dSpecCheckValueItem(new ObjectId(), ptr, null).Dispose();
    Assert.True(ptr.GetPart() == null);
    ptr.Dispose();
    Assert.True(ptr.GetPart() == null);
  }
}
