using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	public partial class RoutingHelper
	{
		public static Vector3d CalculateNormal(Port port, Port referencePort)
		{
			throw new System.NotImplementedException();
		}

		public static Matrix3d CalculateAttachMatrix(Port port, Vector3d normal, Port attachToPort, Vector3d attachNormal)
		{
			throw new System.NotImplementedException();
		}
	}
}
