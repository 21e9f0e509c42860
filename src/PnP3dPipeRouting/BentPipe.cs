/*
 * Wraps a native bent-pipe object as a CutbackElbow subtype. Radius, L1, L2, size and angle-check
 * members forward to Module1 through the cast pointer. Appending does not use the bent pipe
 * itself; it goes through an elbow produced by CreateElbow.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PnP3dObjects;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	[Wrapper("AcPp3dBentPipe")]
	public class BentPipe : CutbackElbow
	{
		internal unsafe AcPp3dBentPipe* GetImpObj()
		{
			return (AcPp3dBentPipe*)(void*)base.UnmanagedObject;
		}

		protected internal BentPipe(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
			: base(unmanagedPointer, autoDelete)
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CopyParamsFrom(ParametricPart paramPart)
		{
			// The raw pointer is read from paramPart directly, so paramPart must not be null; a
			// null argument throws NullReferenceException before any native call is made.
			AcPp3dParametricPart* obj = (AcPp3dParametricPart*)(void*)paramPart.UnmanagedObject;
			return Module1.BentPipeCopyParamsFrom(GetImpObj(), obj);
		}

		public override unsafe double Radius
		{
			get
			{
				return Module1.BentPipeRadius(GetImpObj());
			}
			set
			{
				Module1.BentPipeSetRadius(GetImpObj(), value);
			}
		}

		public virtual unsafe double L1
		{
			get
			{
				return Module1.BentPipeL1(GetImpObj());
			}
			set
			{
				Module1.BentPipeSetL1(GetImpObj(), value);
			}
		}

		public virtual unsafe double L2
		{
			get
			{
				return Module1.BentPipeL2(GetImpObj());
			}
			set
			{
				Module1.BentPipeSetL2(GetImpObj(), value);
			}
		}

		public virtual unsafe string PartSizeLongDesc
		{
			get
			{
				// Each read copies the native text into a new managed string.
				return new string(Module1.BentPipePartSizeLongDesc(GetImpObj()));
			}
		}

		public virtual unsafe double ND
		{
			get
			{
				return Module1.BentPipeND(GetImpObj());
			}
		}

		public unsafe bool CheckMaxAngle
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.BentPipeCheckMaxAngle(GetImpObj());
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Module1.BentPipeSetCheckMaxAngle(GetImpObj(), value);
			}
		}

		public override Autodesk.AutoCAD.DatabaseServices.ObjectId Append(int lineGroupId)
		{
			// The elbow built here is what gets appended to the given line group. A null elbow
			// becomes UnableToAppendException rather than a null ObjectId.
			ElbowWrapper elbowWrapper = CreateElbow();
			if (elbowWrapper == null)
			{
				throw new UnableToAppendException();
			}
			return elbowWrapper.Append(lineGroupId);
		}

		public static void ClearSizeParamCache()
		{
			// This is static and works on no instance, so it clears the cache on the native side
			// for the whole class rather than for one pipe.
			Module1.BentPipeClearSizeParamCache();
		}
	}

}
