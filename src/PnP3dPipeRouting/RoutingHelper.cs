/*
 * Builds the matrix that aligns one port onto another. It starts from an attach matrix based on
 * both ports' normals. It then optionally adds a rotation about the attach port's axis, chosen by
 * whether that rotation brings the reference ports closer.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	public partial class RoutingHelper
	{
		public static Matrix3d CalculateAlignMatrix(Port port, Port referencePort, Port attachToPort, Port toReferencePort)
		{
			Vector3d normal = CalculateNormal(port, referencePort);
			Vector3d attachNormal = CalculateNormal(attachToPort, toReferencePort);
			Matrix3d result = CalculateAttachMatrix(port, normal, attachToPort, attachNormal);
			// Both reference ports must be non-null and not IsNull; otherwise the plain attach
			// matrix is returned.
			if (referencePort != null && !referencePort.IsNull && toReferencePort != null && !toReferencePort.IsNull)
			{
				Point3d position = referencePort.Position;
				position = position.TransformBy(result);
				double distance = position.DistanceTo(toReferencePort.Position);
				Matrix3d halfTurn = Matrix3d.Rotation(Module1.piValue4, attachToPort.Direction, attachToPort.Position);
				position = position.TransformBy(halfTurn);
				// The rotation is kept only if it strictly shortens the distance to
				// toReferencePort, so a tie keeps the unrotated result.
				if (position.DistanceTo(toReferencePort.Position) < distance)
				{
					result = result.PreMultiplyBy(halfTurn);
				}
			}
			return result;
		}
	}
}
