/*
 * CalculateNormal picks a port's side vector, pointing toward a reference port when that port lies
 * off the port's axis. CalculateAttachMatrix maps one port's frame onto another's, with the target
 * direction reversed so the two ports face each other.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	public partial class RoutingHelper
	{
		public static Vector3d CalculateNormal(Port port, Port referencePort)
		{
			Vector3d direction = port.Direction.GetNormal();
			if (referencePort != null && !referencePort.IsNull)
			{
				Vector3d toReference = referencePort.Position - port.Position;
				// This drops the part along the axis. With direction (1,0,0) and offset (3,4,0),
				// it leaves (0,4,0) and a normal of (0,1,0).
				toReference -= direction * toReference.DotProduct(direction);
				if (!toReference.IsZeroLength())
				{
					return toReference.GetNormal();
				}
			}
			return direction.GetPerpendicularVector();
		}

		public static Matrix3d CalculateAttachMatrix(Port port, Vector3d normal, Port attachToPort, Vector3d attachNormal)
		{
			Vector3d direction = port.Direction.GetNormal();
			Vector3d attachDirection = -attachToPort.Direction.GetNormal();
			return Matrix3d.AlignCoordinateSystem(port.Position, direction, normal, direction.CrossProduct(normal), attachToPort.Position, attachDirection, attachNormal, attachDirection.CrossProduct(attachNormal));
		}
	}
}
