using Autodesk.ProcessPower.ACPUtils;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnP3dPipeSupportsUtil
{
    public partial struct PipeSupportUtils
    {
        public static void GetDistance(ParameterInfo pi) 
        {
            Point3d basePt = new Point3d(0.0, 0.0, 0.0);
            GetDistance(pi, null, basePt, false);
        }
        public static void GetDistance(ParameterInfo pi, string prompt)
        {
            Point3d basePt = new Point3d(0.0, 0.0, 0.0);
            GetDistance(pi, prompt, basePt, false);
        }

        public static void GetDistance(ParameterInfo pi, string prompt, Point3d basePt)
        {
            GetDistance(pi, prompt, basePt, true);
        }
    }
}
