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
			IntPtr unmanagedObject = base.UnmanagedObject;
			return (AcPp3dBentPipe*)(void*)unmanagedObject;
		}

		protected internal BentPipe(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
			: base(unmanagedPointer, autoDelete)
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CopyParamsFrom(ParametricPart paramPart)
		{
			AcPp3dParametricPart* obj = (AcPp3dParametricPart*)(void*)paramPart.UnmanagedObject;
			return Module1.ccp(GetImpObj(), obj);
		}

		public override unsafe double Radius
		{
			get
			{
				return Module1.cvn(GetImpObj());
			}
			set
			{
				Module1.cck(GetImpObj(), value);
			}
		}

		public virtual unsafe double L1
		{
			get
			{
				return Module1.cvo(GetImpObj());
			}
			set
			{
				Module1.ccl(GetImpObj(), value);
			}
		}

		public virtual unsafe double L2
		{
			get
			{
				return Module1.cvp(GetImpObj());
			}
			set
			{
				Module1.ccm(GetImpObj(), value);
			}
		}

		public virtual unsafe string PartSizeLongDesc
		{
			get
			{
				return new string(Module1.cvq(GetImpObj()));
			}
		}

		public virtual unsafe double ND
		{
			get
			{
				return Module1.cvr(GetImpObj());
			}
		}

		public unsafe bool CheckMaxAngle
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.cvs(GetImpObj());
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				Module1.ccq(GetImpObj(), value);
			}
		}

		public override Autodesk.AutoCAD.DatabaseServices.ObjectId Append(int lineGroupId)
		{
			ElbowWrapper elbowWrapper = CreateElbow();
			if (elbowWrapper == null)
			{
				throw new UnableToAppendException();
			}
			return elbowWrapper.Append(lineGroupId);
		}

		public static void ClearSizeParamCache()
		{
			Module1.cvt();
		}
	}

}
