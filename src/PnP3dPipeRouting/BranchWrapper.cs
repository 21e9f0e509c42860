/*
 * Wraps a native branch part as an AutoCAD Entity. The enum properties translate native enum
 * values case by case into managed mirrors and throw on any value they do not map. The port
 * properties allocate a native port block, pass it to PortAssign and hand the result to a new
 * managed Port wrapper that owns it. CurrentBranch is the only setter, and it reports a native
 * refusal as an exception.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PnP3dObjects;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
	[Wrapper("AcPp3dBranchPart")]
	public class BranchWrapper : Autodesk.AutoCAD.DatabaseServices.Entity
	{
		/// <summary>
		/// PartType translates the native enum through explicit cases, not a cast, so adding a
		/// member here needs a matching case in that switch.
		/// </summary>
		public enum EPartType
		{
			ePartPipe = 0,
			ePartElbow = 1,
			ePartElbowStraightSide = 2,
			ePartTee = 3,
			ePartEccReducer = 4,
			ePartBlindFlange = 5,
			ePartAsset = 6
		}

		/// <summary>
		/// Mirrors AcPp3dBranchItem.EBranchType through BranchType's switch. eBranchNone is an
		/// ordinary mapped value, not an error.
		/// </summary>
		public enum EBranchType
		{
			eBranchAsset = 0,
			eBranchOlet = 1,
			eBranchStubin = 2,
			eBranchAssetOlet = 3,
			eBranchNone = 4
		}

		/// <summary>
		/// Backing field for LastCreatedId; it starts as ObjectId.Null in the constructor.
		/// </summary>
		private Autodesk.AutoCAD.DatabaseServices.ObjectId m_LastId;

		internal unsafe AcPp3dBranchPart* GetImpObj()
		{
			return (AcPp3dBranchPart*)(void*)base.UnmanagedObject;
		}

		protected internal BranchWrapper(IntPtr unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
			: base(unmanagedPointer, autoDelete)
		{
			m_LastId = Autodesk.AutoCAD.DatabaseServices.ObjectId.Null;
		}

		public unsafe EPartType PartType
		{
			get
			{
				// Any native value without a case falls to default and throws a bare
				// System.Exception.
				switch (Module1.BranchPartType(GetImpObj()))
				{
				case AcPp3dBranchPart.EPartType.ePartPipe:
					return EPartType.ePartPipe;
				case AcPp3dBranchPart.EPartType.ePartElbow:
					return EPartType.ePartElbow;
				case AcPp3dBranchPart.EPartType.ePartElbowStraightSide:
					return EPartType.ePartElbowStraightSide;
				case AcPp3dBranchPart.EPartType.ePartTee:
					return EPartType.ePartTee;
				case AcPp3dBranchPart.EPartType.ePartEccReducer:
					return EPartType.ePartEccReducer;
				case AcPp3dBranchPart.EPartType.ePartBlindFlange:
					return EPartType.ePartBlindFlange;
				case AcPp3dBranchPart.EPartType.ePartAsset:
					return EPartType.ePartAsset;
				default:
					throw new System.Exception();
				}
			}
		}

		public unsafe Autodesk.ProcessPower.PnP3dObjects.Port PartPort
		{
			get
			{
				// Allocates an 8-byte native block for the port. Because the wrapper below is
				// created with autoDelete true, the block's ownership passes to the returned Port.
				AcPp3dPort* ptr = (AcPp3dPort*)Module1.@new(8uL);
				bool flag = false;
				AcPp3dPort* ptr2;
				try
				{
					// If allocation fails, ptr2 is null and the wrapper below is created over a
					// null pointer.
					if (ptr != null)
					{
						*(long*)ptr = 0L;
						ptr2 = Module1.PortAssign(ptr, Module1.BranchPartPort(GetImpObj()));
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
					// flag is set only after PortAssign returns, so the block is freed here only
					// when BranchPartPort or PortAssign threw.
					if (!flag)
					{
						Module1.delete(ptr);
					}
				}
				return (Autodesk.ProcessPower.PnP3dObjects.Port)Create(typeof(Autodesk.ProcessPower.PnP3dObjects.Port), new IntPtr(ptr2), true);
			}
		}

		public unsafe double PartOuterDiameter
		{
			get
			{
				return Module1.BranchPartOuterDiameter(GetImpObj());
			}
		}

		public unsafe int BranchCount
		{
			get
			{
				return Module1.BranchPartBranchCount(GetImpObj());
			}
		}

		public unsafe int CurrentBranch
		{
			get
			{
				return Module1.BranchPartCurrentBranch(GetImpObj());
			}
			set
			{
				// A false native result surfaces as a bare System.Exception; the value is not
				// checked against BranchCount on the managed side.
				if (!Module1.BranchPartSetCurrentBranch(GetImpObj(), value))
				{
					throw new System.Exception();
				}
			}
		}

		public unsafe EBranchType BranchType
		{
			get
			{
				switch (Module1.BranchPartBranchType(GetImpObj()))
				{
				case AcPp3dBranchItem.EBranchType.eBranchAsset:
					return EBranchType.eBranchAsset;
				case AcPp3dBranchItem.EBranchType.eBranchOlet:
					return EBranchType.eBranchOlet;
				case AcPp3dBranchItem.EBranchType.eBranchStubin:
					return EBranchType.eBranchStubin;
				case AcPp3dBranchItem.EBranchType.eBranchAssetOlet:
					return EBranchType.eBranchAssetOlet;
				case AcPp3dBranchItem.EBranchType.eBranchNone:
					return EBranchType.eBranchNone;
				default:
					throw new System.Exception();
				}
			}
		}

		public unsafe Autodesk.ProcessPower.PnP3dObjects.Port BranchEndPort
		{
			get
			{
				// Uses the same allocate, zero, assign and wrap sequence as PartPort, with the
				// port taken from BranchPartBranchEndPort.
				AcPp3dPort* ptr = (AcPp3dPort*)Module1.@new(8uL);
				bool flag = false;
				AcPp3dPort* ptr2;
				try
				{
					if (ptr != null)
					{
						*(long*)ptr = 0L;
						ptr2 = Module1.PortAssign(ptr, Module1.BranchPartBranchEndPort(GetImpObj()));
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

		public unsafe Autodesk.ProcessPower.PnP3dObjects.Port BranchDynamicPort
		{
			get
			{
				// Uses the same sequence as PartPort, with the port taken from
				// BranchPartBranchDynamicPort.
				AcPp3dPort* ptr = (AcPp3dPort*)Module1.@new(8uL);
				bool flag = false;
				AcPp3dPort* ptr2;
				try
				{
					if (ptr != null)
					{
						*(long*)ptr = 0L;
						ptr2 = Module1.PortAssign(ptr, Module1.BranchPartBranchDynamicPort(GetImpObj()));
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

		public unsafe bool CanRotate
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return Module1.BranchPartCanRotate(GetImpObj());
			}
		}

		public Autodesk.AutoCAD.DatabaseServices.ObjectId LastCreatedId
		{
			get
			{
				return m_LastId;
			}
		}
	}

}
