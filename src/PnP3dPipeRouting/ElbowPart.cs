/*
 * Wraps a native elbow spec. The read-only geometry queries forward to Module1. The port getters
 * return native port copies wrapped as owned Port objects. The two factory methods create native
 * elbows and wrap them with autoDelete true, so the managed wrapper owns each result, and
 * CreateElbow also hands this spec's PartSizeProperties to the new elbow.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PnP3dObjects;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	[Wrapper("AcPp3dElbowSpec")]
	public partial class ElbowPart : DisposableWrapper
	{
		internal unsafe AcPp3dElbowSpec* GetImpObj()
		{
			return (AcPp3dElbowSpec*)(void*)base.UnmanagedObject;
		}

		protected internal ElbowPart(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
			: base(unmanagedPointer, autoDelete)
		{
		}

		public unsafe double Angle
		{
			get
			{
				return Module1.ElbowSpecAngle(GetImpObj());
			}
		}

		public unsafe double OuterDiameter
		{
			get
			{
				return Module1.ElbowSpecOuterDiameter(GetImpObj());
			}
		}

		public unsafe Autodesk.ProcessPower.PnP3dObjects.Port StartPort
		{
			get
			{
				// The sequence is allocate, zero, PortAssign, then wrap. The finally frees the
				// 8-byte block only if ElbowSpecStartPort or PortAssign threw before flag was set.
				// A failed allocation produces a wrapper over a null pointer.
				AcPp3dPort* ptr = (AcPp3dPort*)Module1.@new(8uL);
				bool flag = false;
				AcPp3dPort* ptr2;
				try
				{
					if (ptr != null)
					{
						*(long*)ptr = 0L;
						ptr2 = Module1.PortAssign(ptr, Module1.ElbowSpecStartPort(GetImpObj()));
						flag = true;
					}
					else
					{
						ptr2 = null;
						flag = true;
					}
				}
				finally
				{
					if (!flag)
					{
						Module1.delete(ptr);
					}
				}
				return (Autodesk.ProcessPower.PnP3dObjects.Port)Create(typeof(Autodesk.ProcessPower.PnP3dObjects.Port), new IntPtr(ptr2), true);
			}
		}

		public unsafe Autodesk.ProcessPower.PnP3dObjects.Port EndPort
		{
			get
			{
				// Uses the same sequence as StartPort, with the port taken from ElbowSpecEndPort.
				AcPp3dPort* ptr = (AcPp3dPort*)Module1.@new(8uL);
				bool flag = false;
				AcPp3dPort* ptr2;
				try
				{
					if (ptr != null)
					{
						*(long*)ptr = 0L;
						ptr2 = Module1.PortAssign(ptr, Module1.ElbowSpecEndPort(GetImpObj()));
						flag = true;
					}
					else
					{
						ptr2 = null;
						flag = true;
					}
				}
				finally
				{
					if (!flag)
					{
						Module1.delete(ptr);
					}
				}
				return (Autodesk.ProcessPower.PnP3dObjects.Port)Create(typeof(Autodesk.ProcessPower.PnP3dObjects.Port), new IntPtr(ptr2), true);
			}
		}

		public unsafe double Radius
		{
			get
			{
				return Module1.ElbowSpecRadius(GetImpObj());
			}
		}

		public virtual unsafe bool CanCutback
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.ElbowSpecCanCutback(GetImpObj());
			}
		}

		public unsafe bool Asymmetric
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.ElbowSpecAsymmetric(GetImpObj());
			}
		}

		public unsafe ElbowWrapper CreateElbow()
		{
			AcPp3dElbowWrapper* ptr = Module1.ElbowSpecCreateElbow(GetImpObj());
			// A null native result is returned as null instead of being wrapped, so callers must
			// check for null.
			if (ptr == null)
			{
				return null;
			}
			ElbowWrapper elbowWrapper = new ElbowWrapper(new IntPtr(ptr), true);
			// The new wrapper is given this spec's PartSizeProperties before the caller receives
			// it.
			elbowWrapper.PartSizeProperties = PartSizeProperties;
			return elbowWrapper;
		}

		public unsafe CutbackElbow CreateCutbackElbow(double angle)
		{
			// The native pointer is wrapped as returned, with autoDelete true, and no size
			// properties are assigned to it.
			return new CutbackElbow(new IntPtr(Module1.ElbowSpecCreateCutbackElbow(GetImpObj(), angle)), true);
		}
	}

}
