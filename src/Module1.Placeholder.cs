using System;
using System.Runtime.InteropServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnP3dPlaceholderUtil;

internal partial class Module1
{
    internal static double pi;

    /// <summary>
    /// Checks only the placeholder flag, against the current Piping data links manager.
    /// </summary>
    internal static unsafe bool isPartPlaceholder(AcDbObjectId* objId)
    {
        return isPartPlaceholder(objId, null, false);
    }

    // Whether the part's row in dlm (the current Piping one when null) comes from a placeholder spec,
    // or with bCustomPart from a custom parts spec.
    internal static unsafe bool isPartPlaceholder(AcDbObjectId* objId, AcPpDataLinksManager* dlm, bool bCustomPart)
    {
        // A given native manager is mapped to its managed peer through the GCHandle held in
        // m_peer.
        DataLinksManager linksManager = (dlm != null) ? (DataLinksManager)GCHandle.FromIntPtr(dlm->m_peer).Target : PlantApplication.ProjectPart("Piping")?.DataLinksManager;
        if (linksManager == null)
            return false;

        PnPRow row = linksManager.GetRow(linksManager.FindRowId(PlaceholderType.AcDbObjectIdToObjectId(objId)));
        return PlaceholderType.RowContains(row, "Placeholder") || (bCustomPart && PlaceholderType.RowContains(row, "Custom"));
    }

    internal static void InitializePi()
    {
        // Atan(1) is π/4, so four times it is π, about 3.14159.
        pi = Math.Atan(1.0) * 4.0;
    }
}
