using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	public partial class RoutingHelper
	{
		public static Matrix3d CalculateAlignMatrix(Port port, Port referencePort, Port attachToPort, Port toReferencePort)
		{
			Vector3d vector3d1 = CalculateNormal(port, referencePort);
			Vector3d vector3d = CalculateNormal(attachToPort, toReferencePort);
			Matrix3d result = CalculateAttachMatrix(port, vector3d1, attachToPort, vector3d);
			if (referencePort != null && !referencePort.IsNull && toReferencePort != null && !toReferencePort.IsNull)
			{
				Point3d position = referencePort.Position;
				position = position.TransformBy(result);
				Point3d position2 = toReferencePort.Position;
				double num = position.DistanceTo(position2);
				Point3d position3 = attachToPort.Position;
				Vector3d direction = attachToPort.Direction;
				Matrix3d matrix3d2 = Matrix3d.Rotation(Module1.piValue4, direction, position3);
				position = position.TransformBy(matrix3d2);
				Point3d position4 = toReferencePort.Position;
				if (position.DistanceTo(position4) < num)
				{
					result = result.PreMultiplyBy(matrix3d2);
				}
			}
			return result;
		}
	}
}
