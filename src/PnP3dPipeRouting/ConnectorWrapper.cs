/*
 * Wraps a native joint as a Connector. The tolerance and last-port-override members reinterpret
 * the joint pointer as a route-path pointer and call route-path entry points. Spec, Connected and
 * JointName call joint entry points instead. HasConnection is static and works only on the four
 * wrappers the caller passes in.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PnP3dObjects;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	[Wrapper("AcPp3dJoint")]
	public class ConnectorWrapper : Connector
	{
		/// <summary>
		/// m_FirstPort and m_LastPort start as null in the constructor and are returned unchanged
		/// by FirstCreatedPort and LastCreatedPort.
		/// </summary>
		private Pair m_FirstPort;

		private Pair m_LastPort;

		internal unsafe AcPp3dJoint* GetImpObj()
		{
			return (AcPp3dJoint*)(void*)base.UnmanagedObject;
		}

		protected internal ConnectorWrapper(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
			: base(unmanagedPointer, autoDelete)
		{
			m_FirstPort = null;
			m_LastPort = null;
		}

		public override unsafe double SlopeTolerance
		{
			get
			{
				// The cast depends on the native joint being usable as an AcPp3dRoutePath; all
				// four overriding members make the same cast.
				return Module1.RoutePathSlopeTolerance((AcPp3dRoutePath*)GetImpObj());
			}
			set
			{
				Module1.RoutePathSetSlopeTolerance((AcPp3dRoutePath*)GetImpObj(), value);
			}
		}

		public override unsafe double OffsetTolerance
		{
			get
			{
				return Module1.RoutePathOffsetTolerance((AcPp3dRoutePath*)GetImpObj());
			}
			set
			{
				Module1.RoutePathSetOffsetTolerance((AcPp3dRoutePath*)GetImpObj(), value);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool GetOverrideLastPort()
		{
			return Module1.RoutePathOverrideLastPort((AcPp3dRoutePath*)GetImpObj());
		}

		public override unsafe void ClearOverrideLastPort()
		{
			Module1.RoutePathClearOverrideLastPort((AcPp3dRoutePath*)GetImpObj());
		}

		public virtual unsafe string Spec
		{
			get
			{
				// Each read copies the native text into a new managed string.
				return new string(Module1.JointSpec(GetImpObj()));
			}
		}

		public virtual unsafe bool Connected
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.JointConnected(GetImpObj());
			}
		}

		public virtual unsafe string JointName
		{
			get
			{
				return new string(Module1.JointName(GetImpObj()));
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool HasConnection(PartSizeProperties part1, Autodesk.ProcessPower.PnP3dObjects.Port port1, PartSizeProperties part2, Autodesk.ProcessPower.PnP3dObjects.Port port2)
		{
			// Each argument's UnmanagedObject is read directly, so all four must be non-null; a
			// null one throws NullReferenceException before the native check runs.
			return Module1.PortsConnected((AcPp3dPartSizeProperties*)(void*)part1.UnmanagedObject, (AcPp3dPort*)(void*)port1.UnmanagedObject, (AcPp3dPartSizeProperties*)(void*)part2.UnmanagedObject, (AcPp3dPort*)(void*)port2.UnmanagedObject);
		}

		public Pair FirstCreatedPort
		{
			get
			{
				return m_FirstPort;
			}
		}

		public Pair LastCreatedPort
		{
			get
			{
				return m_LastPort;
			}
		}
	}

}
