/*
 * Asks for a distance on the active document's command line, with a default prompt and an optional
 * base point. The answer is stored in the parameter as invariant-culture text; any status other
 * than OK leaves the parameter unchanged.
 */
using System.Globalization;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnP3dPipeSupportsUtil
{
    public partial struct PipeSupportUtils
    {
        public static void GetDistance(ParameterInfo pi, string prompt, Point3d basePt, bool useBasePt)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptDoubleResult res = ed.GetDistance(prompt ?? "\nSpecify distance: ", useBasePt ? basePt : (Point3d?)null);
            if (res.Status == PromptStatus.OK)
                pi.Value = res.Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
