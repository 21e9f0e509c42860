/*
 * Short overloads of GetDistance fill in defaults and forward to the four-argument form.
 */
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnP3dPipeSupportsUtil
{
    public partial struct PipeSupportUtils
    {
        public static void GetDistance(ParameterInfo pi) 
        {
            GetDistance(pi, null, Point3d.Origin, false);
        }
        public static void GetDistance(ParameterInfo pi, string prompt)
        {
            GetDistance(pi, prompt, Point3d.Origin, false);
        }

        public static void GetDistance(ParameterInfo pi, string prompt, Point3d basePt)
        {
            // Passing true marks basePt as given by the caller; the other overloads pass Origin
            // with false, so a real base point at the origin is still told apart.
            GetDistance(pi, prompt, basePt, true);
        }
    }
}
