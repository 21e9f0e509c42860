using Autodesk.ProcessPower.ACPUtils;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnP3dPipeSupportsUtil
{
    public partial struct PipeSupportUtils
    {
        public static void GetDistance(ParameterInfo pi, string prompt, Point3d basePt, bool useBasePt)
        {
            throw new System.NotImplementedException();
        }
    }
}
