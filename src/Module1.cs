/*
 * Connects managed code to native drawing and piping objects through static helpers in one partial
 * class. Most members are thin forwards: they release a buffer or pointer held in a holder struct,
 * open a database object with a fixed class descriptor, or compare and assign native strings. The
 * root helpers store a GCHandle in the first pointer slot of a native struct, so managed
 * equipment, update-callback and part-size objects can be reached from native memory. A root is
 * constructed, then assigned, then read, and freed once. Command entry points create and dispose
 * command objects or send equipment requests through UIWrapper. The validation setup registers
 * three piping rules, enables them and groups them, using text from an embedded string table.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.ProcessPower.P3D2ACP;
using Autodesk.ProcessPower.PipingValidation;
using Autodesk.ProcessPower.PnP3dCommonUIMgd;
using Autodesk.ProcessPower.PnP3dEquipment;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.PnP3dPipeSupport;
using Autodesk.ProcessPower.Validation;

internal partial class Module1
{
	/// <summary>
	/// Has an empty body, so neither pointer is released by this call.
	/// </summary>
	internal static unsafe void delete(void* pointer, void* place)
	{
	}

	/// <summary>
	/// The block comes from malloc, so it must be released through Free (free), not through delete
	/// or deleteArray.
	/// </summary>
	internal static unsafe void* Allocate(ulong size)
	{
		return malloc(size);
	}

	internal static unsafe void Free(void* pointer)
	{
		// A null pointer is skipped, so Free(null) does nothing.
		if (pointer != null)
		{
			free(pointer);
		}
	}

	/// <summary>
	/// Same forward as GetStringPointer and GetStringText: all three return AcStringBuffer(text).
	/// </summary>
	internal static unsafe char* GetStringBuffer(AcString* text)
	{
		return AcStringBuffer(text);
	}

	internal static unsafe AcString* AssignString(AcString* text, AcString* source)
	{
		return AcStringAssign(text, source);
	}

	internal static unsafe Acad.ErrorStatus GetBlockTable(AcDbDatabase* database, AcDbBlockTable** table, AcDb.OpenMode mode)
	{
		return DatabaseGetBlockTable(database, table, mode);
	}

	internal static void InitializePi1()
	{
		// Atan(1) is pi/4, so multiplying by 4 gives pi (about 3.14159). Each of pi1 through pi18
		// is set this way by its own initializer and reads 0 until that initializer runs.
		pi1 = Math.Atan(1d) * 4d;
	}

	internal static unsafe void DestroyPortHolder(PortBufferHolder* holder)
	{
		// The holder is reinterpreted as a PortBuffer, whose first slot holds the port pointer
		// that DeletePortPointer reads.
		DeletePortPointer((PortBuffer*)holder);
	}

	internal static unsafe void DestroyConnectionHolder(ConnectionBufferHolder* holder)
	{
		DeleteConnectionPointer((ConnectionBuffer*)holder);
	}

	internal static unsafe void AcPp3dInsertAdskConnectorFunc()
	{
		PlantInsertACPCmd plantInsertACPCmd = new PlantInsertACPCmd();
		// The finally block disposes the command even when run throws, so it is released on every
		// exit path.
		try
		{
			plantInsertACPCmd.run();
		}
		finally
		{
			if (plantInsertACPCmd != null)
			{
				plantInsertACPCmd.Dispose();
			}
		}
	}

	internal static unsafe void AcPp3dEditAdskConnectorFunc()
	{
		PlantEditACPCmd plantEditACPCmd = new PlantEditACPCmd();
		try
		{
			// Same create, run, dispose pattern as the insert command.
			plantEditACPCmd.run();
		}
		finally
		{
			if (plantEditACPCmd != null)
			{
				plantEditACPCmd.Dispose();
			}
		}
	}

	internal static unsafe void AcPp3dRoutePipeFromAdskConnectorFunc()
	{
		PlantRouteFromACPCmd plantRouteFromACPCmd = new PlantRouteFromACPCmd();
		try
		{
			// Same create, run, dispose pattern as the insert command.
			plantRouteFromACPCmd.run();
		}
		finally
		{
			if (plantRouteFromACPCmd != null)
			{
				plantRouteFromACPCmd.Dispose();
			}
		}
	}

	internal static unsafe void DestroyWString(std.wstring* text)
	{
		// Same tidy call that MoveAssignWString and DeleteWString make; the wstring struct itself
		// is not freed here.
		WStringTidy(text, true, 0ul);
	}

	internal static unsafe void DeletePortPointer(PortBuffer* holder)
	{
		// The holder's first pointer-sized slot is read as the owned port; a null slot means
		// nothing is owned and the call does nothing.
		AcPp3dPort* port = *(AcPp3dPort**)holder;
		if (port != null)
		{
			PortDeletingDestructor(port, 3u);
		}
	}

	internal static unsafe void DeleteConnectionPointer(ConnectionBuffer* holder)
	{
		// Same pattern as DeletePortPointer, applied to a connection held in the first slot.
		AcPp3dConnection* connection = *(AcPp3dConnection**)holder;
		if (connection != null)
		{
			ConnectionDeletingDestructor(connection, 3u);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DeletePortBuffer(PortBuffer* holder, AcPp3dPort* buffer, ulong count)
	{
		// Only the given buffer is destroyed; the holder's own slot is neither read nor cleared,
		// and the result is true on every path.
		if (buffer != null)
		{
			PortDeletingDestructor(buffer, 3u);
		}
		return true;
	}

	internal static unsafe Acad.ErrorStatus OpenPart(AcPpDb3dPart** obj, AcDbObjectId id, AcDb.OpenMode mode, [MarshalAs(UnmanagedType.U1)] bool openErased)
	{
		// Each Open helper passes its own class descriptor to acdbOpenObject, which uses it to
		// check the opened object's class. The out pointer is cast to AcDbObject** so that one
		// open routine can fill any of these types.
		return acdbOpenObject((AcDbObject**)obj, id, mode, openErased, PartDesc());
	}

	internal static unsafe Acad.ErrorStatus OpenBlockTableRecord(AcDbBlockTableRecord** obj, AcDbObjectId id, AcDb.OpenMode mode, [MarshalAs(UnmanagedType.U1)] bool openErased)
	{
		return acdbOpenObject((AcDbObject**)obj, id, mode, openErased, BlockTableRecordDesc());
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StringEquals(AcString* text, char* other)
	{
		// Zero from AcStringCompare means equal; StringNotEquals is the exact negation.
		return AcStringCompare(text, other) == 0;
	}

	internal static void InitializePi2()
	{
		pi2 = Math.Atan(1d) * 4d;
	}

	internal static unsafe void DestroyWritableObject(WritableAcDbObject* obj)
	{
		WritableObjectDestructor(obj);
	}

	internal static unsafe void DestroyObjectHolder(ObjectHolder* holder)
	{
		ObjectHolderDestructor(holder);
	}

	internal static unsafe char* GetStringPointer(AcString* text)
	{
		return AcStringBuffer(text);
	}

	internal static unsafe char* GetStringText(AcString* text)
	{
		return AcStringBuffer(text);
	}

	internal static void InitializePi3()
	{
		pi3 = Math.Atan(1d) * 4d;
	}

	internal static PnPTaskDialogResult acppShowCannotDetermineAutorouteAlertDialog()
	{
		return TaskDialogs.ShowCannotDetermineAutorouteAlertDialog(null);
	}

	internal static PnPTaskDialogResult acppShowLineLockedAlertDialog()
	{
		return TaskDialogs.ShowLineLockedAlertDialog(null);
	}

	internal static PnPTaskDialogResult acppShowDestinationLineLockedAlertDialog()
	{
		return TaskDialogs.ShowDestinationLineLockedAlertDialog(null);
	}

	internal static unsafe std.wstring* MoveAssignWString(std.wstring* text, std.wstring* right)
	{
		// Guards against self-move: if text and right were the same string, tidying first would
		// destroy the source before it is moved.
		if (text != right)
		{
			// Releases the target's old storage before it takes over right's contents.
			WStringTidy(text, true, 0ul);
			WStringMoveAssign(text, right);
		}
		return text;
	}

	internal static unsafe void FreeObjectIdArray(ObjectIdBuffer* holder)
	{
		// Reads the array pointer from the holder's first slot and releases it with deleteArray; a
		// null slot is skipped.
		AcDbObjectId* ids = *(AcDbObjectId**)holder;
		if (ids != null)
		{
			deleteArray((void*)ids);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FreeObjectIdBuffer(ObjectIdBuffer* holder, AcDbObjectId* buffer, ulong count)
	{
		if (buffer != null)
		{
			deleteArray((void*)buffer);
		}
		return true;
	}

	internal static unsafe AcString* AssignString(AcString* text, char* source)
	{
		return AcStringAssign(text, source);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StringNotEquals(AcString* text, char* other)
	{
		return AcStringCompare(text, other) != 0;
	}

	internal static void InitializePi4()
	{
		pi4 = Math.Atan(1d) * 4d;
	}

	internal static void InitializeHalfValue1()
	{
		halfPi1 = piValue1 * 0.5;
	}

	internal static void InitializeCopiedValue1()
	{
		piCopy1 = piValue1;
	}

	/// <summary>
	/// Reads piCopy1, so InitializeCopiedValue1 must run first; otherwise twoPi1 becomes 0 * 2 = 0.
	/// </summary>
	internal static void InitializeDoubledValue1()
	{
		twoPi1 = piCopy1 * 2d;
	}

	internal static void InitializeAliasValue1()
	{
		alias1 = aliasSource1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool isPlaceHolder(AcDbObjectId* id)
	{
		return isPartPlaceholder(id);
	}

	internal static unsafe void DestroyParamValue(AQA_ParamValue* value)
	{
		ValueDestructor((AQA_Value*)value);
	}

	internal static unsafe void DestroyContainer(ContainerHolder* container)
	{
		ContainerDestructor((std.bp*)container);
	}

	internal static unsafe std.wstring* AssignWString(std.wstring* text, std.wstring* right)
	{
		if (text != right)
		{
			// Offset 0 and count ulong.MaxValue copy right from its start to its end, so the whole
			// string is copied.
			WStringAssign(text, right, 0ul, ulong.MaxValue);
		}
		return text;
	}

	internal static unsafe void FreeIntArray(IntBuffer* holder)
	{
		int* values = *(int**)holder;
		if (values != null)
		{
			deleteArray((void*)values);
		}
	}

	internal static unsafe void DestroyList(ListHolder* list)
	{
		ListDestructor(list);
	}

	internal static unsafe RangeEntry* MoveRange(RangeEntry* first, RangeEntry* last, RangeEntry* destination, std.fu* allocator)
	{
		// The default tag value is passed only to select the matching UninitializedMove overload.
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		return UninitializedMove(first, last, destination, allocator, tag);
	}

	internal static unsafe Acad.ErrorStatus OpenSupport(AcPpDb3dSupport** obj, AcDbObjectId id, AcDb.OpenMode mode, [MarshalAs(UnmanagedType.U1)] bool openErased)
	{
		return acdbOpenObject((AcDbObject**)obj, id, mode, openErased, SupportDesc());
	}

	internal static void InitializePi5()
	{
		pi5 = Math.Atan(1d) * 4d;
	}

	internal static unsafe void acppInitPipingValidationRules()
	{
		// A null manager leaves every rule, setting and group unchanged.
		AcPpValidationManager instance = AcPpValidationManager.Instance;
		if (instance != null)
		{
			// Each guid is read once and reused for the registration checks, the enabled list and
			// the group, so all three places use the same strings.
			string disconnectedGuid = DisconnectedRule.ConstGuid();
			string propertyMismatchGuid = PropertyMismatchRule.ConstGuid();
			string placeholderGuid = PlaceholderRule.ConstGuid();
			// A rule is added only when its guid is missing, so running this again does not
			// register a rule twice.
			if (!instance.Rules.ContainsGuid(disconnectedGuid))
			{
				instance.Rules.Add(new DisconnectedRule());
			}
			if (!instance.Rules.ContainsGuid(propertyMismatchGuid))
			{
				instance.Rules.Add(new PropertyMismatchRule());
			}
			if (!instance.Rules.ContainsGuid(placeholderGuid))
			{
				instance.Rules.Add(new PlaceholderRule());
			}
			AcPpValidationSettings settings = instance.Settings;
			System.Collections.Specialized.StringCollection enabledRuleGuids = settings.EnabledRuleGuids;
			// A guid already in the enabled list is not added again.
			if (!enabledRuleGuids.Contains(disconnectedGuid))
			{
				settings.EnabledRuleGuids.Add(disconnectedGuid);
			}
			if (!enabledRuleGuids.Contains(propertyMismatchGuid))
			{
				settings.EnabledRuleGuids.Add(propertyMismatchGuid);
			}
			if (!enabledRuleGuids.Contains(placeholderGuid))
			{
				settings.EnabledRuleGuids.Add(placeholderGuid);
			}
			string groupGuid = "Piping.Group.Guid";
			// The group is created only when no group with this guid exists. An existing group is
			// left as it is, even if its rule list differs.
			if (!settings.RuleGroups.ContainsGuid(groupGuid))
			{
				AcPpValidationRuleGroup acPpValidationRuleGroup = new AcPpValidationRuleGroup();
				acPpValidationRuleGroup.Guid = groupGuid;
				// Description and name are looked up by numeric id in the embedded string table;
				// an id absent from it yields an empty string.
				acPpValidationRuleGroup.Description = LoadResourceString(173u);
				acPpValidationRuleGroup.Name = LoadResourceString(172u);
				// Rule guids are listed in the order disconnected, placeholder, property mismatch,
				// which differs from the registration order above.
				acPpValidationRuleGroup.RuleGuids.Add(disconnectedGuid);
				acPpValidationRuleGroup.RuleGuids.Add(placeholderGuid);
				acPpValidationRuleGroup.RuleGuids.Add(propertyMismatchGuid);
				settings.RuleGroups.Add(acPpValidationRuleGroup);
			}
		}
	}

	internal static unsafe void DeleteStringPointer(StringPointer* holder)
	{
		// Same first-slot read as the other pointer holders; a null string pointer is skipped.
		AcString* text = *(AcString**)holder;
		if (text != null)
		{
			AcStringDeletingDestructor(text, 3u);
		}
	}

	internal static unsafe Acad.ErrorStatus OpenBlockTable(AcDbBlockTable** obj, AcDbObjectId id, AcDb.OpenMode mode, [MarshalAs(UnmanagedType.U1)] bool openErased)
	{
		return acdbOpenObject((AcDbObject**)obj, id, mode, openErased, BlockTableDesc());
	}

	/// <summary>
	/// Empty body: the transparency struct keeps whatever its memory already holds.
	/// </summary>
	internal static unsafe void ConstructTransparency(AcCmTransparency* transparency)
	{
	}

	internal static void InitializePi6()
	{
		pi6 = Math.Atan(1d) * 4d;
	}

	internal static unsafe void DestroyTree(std.gj* tree)
	{
		TreeDestructor(tree);
	}

	internal static unsafe void DestroyTree(std.gy* tree)
	{
		TreeDestructor(tree);
	}

	internal static unsafe void FreeNodePointer(std.ha* holder)
	{
		// Deletes the node that the holder's first slot points to. The slot is not cleared, so a
		// second call would delete the same node again.
		delete(*(void**)holder);
	}

	/// <summary>
	/// An iterator here is a single pointer; copying source's first slot into result makes both
	/// refer to the same node.
	/// </summary>
	internal static unsafe std.hf* GetIterator(std.gz* source, std.hf* result)
	{
		*(void**)result = *(void**)source;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorsEqual(std.gg* left, std.gg* right)
	{
		// Two iterators are equal exactly when they hold the same node pointer.
		return *(void**)left == *(void**)right;
	}

	internal static unsafe void FreeNode(std.hc* allocator, std.hk* node)
	{
		delete((void*)node);
	}

	/// <summary>
	/// Only the node is stored in the iterator; the list argument is not recorded.
	/// </summary>
	internal static unsafe std.hh* MakeIterator(std.hh* iterator, std.hk* node, std.hd* list)
	{
		*(std.hk**)iterator = node;
		return iterator;
	}

	internal static unsafe void FreeBoolArray(BoolBuffer* holder)
	{
		bool* values = *(bool**)holder;
		if (values != null)
		{
			deleteArray((void*)values);
		}
	}

	internal static unsafe void FreeNozzleSubPartArray(NozzleSubPartBuffer* holder)
	{
		AcPpDb3dNozzleSubPart** subParts = *(AcPpDb3dNozzleSubPart***)holder;
		if (subParts != null)
		{
			deleteArray((void*)subParts);
		}
	}

	internal static unsafe void DeleteReconnectInfoPointer(ReconnectInfoPointer* holder)
	{
		AcPp3dReconnectInfo* info = *(AcPp3dReconnectInfo**)holder;
		if (info != null)
		{
			ReconnectInfoDeletingDestructor(info, 3u);
		}
	}

	internal static unsafe void DestroyRange(std.he* first, std.he* last, std.hl* allocator)
	{
	}

	internal static unsafe std.hk* AllocateNodes(ulong count, std.hk* unused)
	{
		void* memory = null;
		if (count != 0ul)
		{
			// The size check runs first, so @new is never called with a wrapped size.
			// ThrowBadAlloc is called both for an oversized count and for a null allocation.
			if (count > 288230376151711743ul || (memory = @new(count * 64ul)) == null)
			{
				ThrowBadAlloc();
				return null;
			}
		}
		return (std.hk*)memory;
	}

	internal static unsafe void DestroyNodeHolder(NodeHolder* holder)
	{
		NodeHolderDestructor(holder);
	}

	/// <summary>
	/// Same tag-dispatched move as MoveRange, for a different element type.
	/// </summary>
	internal static unsafe std.he* MoveNodes(std.he* first, std.he* last, std.he* destination, std.hl* allocator)
	{
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		return UninitializedMove(first, last, destination, allocator, tag);
	}

	internal static unsafe Acad.ErrorStatus OpenEquipment(AcPpDb3dEquipment** obj, AcDbObjectId id, AcDb.OpenMode mode, [MarshalAs(UnmanagedType.U1)] bool openErased)
	{
		return acdbOpenObject((AcDbObject**)obj, id, mode, openErased, EquipmentDesc());
	}

	internal static void InitializePi7()
	{
		pi7 = Math.Atan(1d) * 4d;
	}

	internal static void InitializePi8()
	{
		pi8 = Math.Atan(1d) * 4d;
	}

	internal static unsafe void DeleteObjectIdArrayPointer(ObjectIdBufferPointer* holder)
	{
		ObjectIdBuffer* array = *(ObjectIdBuffer**)holder;
		if (array != null)
		{
			ObjectIdBufferDeletingDestructor(array, 3u);
		}
	}

	internal static void InitializePi9()
	{
		pi9 = Math.Atan(1d) * 4d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool acppShowPlantXrefLocationWarningDialog()
	{
		return TaskDialogs.ShowPlantXrefLocationWarningDialog();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool acppShowPlantXrefMovedWarningDialog()
	{
		return TaskDialogs.ShowPlantXrefMovedWarningDialog();
	}

	internal static unsafe void acppShowImperialMetricConnectionHasBeenMadeDlgDialog()
	{
		TaskDialogs.ShowImperialMetricConnectionHasBeenMadeDlg();
	}

	internal static unsafe void DestroySet(std.fi* set)
	{
		SetDestructor(set);
	}

	internal static unsafe void* DeleteWString(std.wstring* text, uint flags)
	{
		WStringTidy(text, true, 0ul);
		// Bit 1 of flags also releases the string's memory. For example, flags 3 has bit 1 set, so
		// the string is tidied and deleted, while flags 2 only tidies it.
		if ((flags & 1u) != 0u)
		{
			delete((void*)text);
		}
		return (void*)text;
	}

	internal static void InitializePi10()
	{
		pi10 = Math.Atan(1d) * 4d;
	}

	internal static void InitializeHalfValue2()
	{
		halfPi2 = piValue2 * 0.5;
	}

	internal static void InitializeCopiedValue2()
	{
		piCopy2 = piValue2;
	}

	internal static void InitializeDoubledValue2()
	{
		twoPi2 = piCopy2 * 2d;
	}

	internal static void InitializeAliasValue2()
	{
		alias2 = aliasSource2;
	}

	internal static unsafe void DestroyShowMenuUtil(Autodesk.ProcessPower.PnP3dSpecUI.c.__l15.ShowMenuUtil* menuUtil)
	{
		// The holder's first slot is the menu handle passed to DestroyMenu; the slot is not
		// cleared afterward.
		DestroyMenu(*(HMENU__**)menuUtil);
	}

	internal static void InitializePi11()
	{
		pi11 = Math.Atan(1d) * 4d;
	}

	internal static unsafe void DestroyEntity(AcDbEntity* entity)
	{
		ObjectDestructor((AcDbObject*)entity);
	}

	internal static void InitializePi12()
	{
		pi12 = Math.Atan(1d) * 4d;
	}

	internal static unsafe void DestroyCompassManagerStandardMode(AcPp3dCompassManagerStandardMode* manager)
	{
		CompassManagerStandardModeDestructor(manager);
	}

	internal static unsafe uint DraggerSetAttributes(AcPp3dEquipmentNozzleMoveCmd.Dragger* dragger, AcGiDrawableTraits* traits)
	{
		// Whatever EntitySetAttributes returns, the constant 68 is ORed in, so those bits are
		// always set in the result.
		return EntitySetAttributes((AcDbObject*)dragger, traits) | 68u;
	}

	internal static unsafe int DraggerWorldDraw(AcPp3dEquipmentNozzleMoveCmd.Dragger* dragger, AcGiWorldDraw* worldDraw)
	{
		// Returns 1 without drawing anything; the viewport draw below has an empty body.
		return 1;
	}

	internal static unsafe void DraggerViewportDraw(AcPp3dEquipmentNozzleMoveCmd.Dragger* dragger, AcGiViewportDraw* viewportDraw)
	{
	}

	internal static unsafe int GetNozzleMoveCmdResult(AcPp3dEquipmentNozzleMoveCmd* command)
	{
		return 1;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe EquipmentTypeRoot* ConstructEquipmentTypeRoot(EquipmentTypeRoot* root)
	{
		// Allocates a normal handle with no target, so the root can be assigned later. The
		// handle's value is stored as a raw pointer in the root's first slot.
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(void**)root = handle.ToPointer();
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void DestroyEquipmentTypeRoot(EquipmentTypeRoot* root)
	{
		// Rebuilds the handle from the stored pointer, frees it and nulls the slot. After that, a
		// Get or Assign on this root converts a null pointer, which GCHandle rejects with
		// InvalidOperationException.
		GCHandle handle = (GCHandle)new IntPtr(*(void**)root);
		handle.Free();
		*(void**)root = null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe EquipmentTypeRoot* AssignEquipmentTypeRoot(EquipmentTypeRoot* root, EquipmentType equipmentType)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(void**)root);
		// Setting Target changes which object the handle keeps alive; the handle value, and so the
		// root's slot, stays the same.
		handle.Target = equipmentType;
		return root;
	}

	[SecuritySafeCritical]
	internal static unsafe EquipmentType GetEquipmentType(EquipmentTypeRoot* root)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(void**)root);
		// Returns null if nothing was assigned since construction; a target of another type makes
		// the cast throw InvalidCastException.
		return (EquipmentType)handle.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe UpdateParameterRoot* ConstructUpdateParameterRoot(UpdateParameterRoot* root)
	{
		// Same construction as the equipment type root: a normal handle with no target, whose
		// value is stored in the first slot.
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(void**)root = handle.ToPointer();
		return root;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void DestroyUpdateParameterRoot(UpdateParameterRoot* root)
	{
		// Frees the handle and nulls the slot, with the same rule as the equipment type root: free
		// once, then never read.
		GCHandle handle = (GCHandle)new IntPtr(*(void**)root);
		handle.Free();
		*(void**)root = null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe UpdateParameterRoot* AssignUpdateParameterRoot(UpdateParameterRoot* root, UpdateParameterDelegate callback)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(void**)root);
		// Replaces the callback the handle keeps alive without changing the stored handle.
		handle.Target = callback;
		return root;
	}

	[SecuritySafeCritical]
	internal static unsafe UpdateParameterDelegate GetUpdateParameterDelegate(UpdateParameterRoot* root)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(void**)root);
		// Null until a callback is assigned; a target of another type throws on the cast.
		return (UpdateParameterDelegate)handle.Target;
	}

	/// <summary>
	/// Same one-pointer iterator copy as the earlier GetIterator overload.
	/// </summary>
	internal static unsafe std.iv* GetIterator(std.im* source, std.iv* result)
	{
		*(void**)result = *(void**)source;
		return result;
	}

	internal static unsafe void DestroyTree(std.ia* tree)
	{
		TreeDestructor(tree);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorsEqual(std.hx* left, std.hx* right)
	{
		// Equality compares only the stored node pointers.
		return *(void**)left == *(void**)right;
	}

	internal static unsafe std.ik* GetIterator(std.ie* source, std.ik* result)
	{
		*(void**)result = *(void**)source;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorsEqual(std.hy* left, std.hy* right)
	{
		return *(void**)left == *(void**)right;
	}

	internal static unsafe void DestroyStringNode(std.iy* node)
	{
		AcStringDestructor((AcString*)node);
	}

	internal static unsafe void FreeNodePointer(std.io* holder)
	{
		delete(*(void**)holder);
	}

	internal static unsafe void FreeNodePointer(std.ig* holder)
	{
		delete(*(void**)holder);
	}

	internal static unsafe void FreeNode(std.iq* allocator, std.jc* node)
	{
		delete((void*)node);
	}

	internal static unsafe void FreeNode(std.ii* allocator, std.jf* node)
	{
		delete((void*)node);
	}

	/// <summary>
	/// As in the earlier MakeIterator, only the node pointer is written.
	/// </summary>
	internal static unsafe std.ib* MakeIterator(std.ib* iterator, std.jc* node, std.ir* list)
	{
		*(std.jc**)iterator = node;
		return iterator;
	}

	internal static unsafe std.il* MakeIterator(std.il* iterator, std.jf* node, std.ij* list)
	{
		*(std.jf**)iterator = node;
		return iterator;
	}

	internal static unsafe void FreeDoubleArray(DoubleBuffer* holder)
	{
		double* values = *(double**)holder;
		if (values != null)
		{
			deleteArray((void*)values);
		}
	}

	internal static unsafe void FreeDimDataArray(DimDataBuffer* holder)
	{
		AcDbDimData** dimData = *(AcDbDimData***)holder;
		if (dimData != null)
		{
			deleteArray((void*)dimData);
		}
	}

	internal static unsafe void ReleaseNodePointer(std.jg* allocator, std.jf** node)
	{
	}

	/// <summary>
	/// 48-byte nodes: 384307168202282325 * 48 = 2^64 - 16, the largest product below the wrap. For
	/// example, count 2 requests 96 bytes. A count of 0 returns null.
	/// </summary>
	internal static unsafe std.jc* AllocateNodes(ulong count, std.jc* unused)
	{
		void* memory = null;
		if (count != 0ul)
		{
			if (count > 384307168202282325ul || (memory = @new(count * 48ul)) == null)
			{
				ThrowBadAlloc();
				return null;
			}
		}
		return (std.jc*)memory;
	}

	/// <summary>
	/// 96-byte nodes: 192153584101141162 * 96 = 2^64 - 64. For example, count 3 requests 288 bytes;
	/// a count of 0 returns null.
	/// </summary>
	internal static unsafe std.jf* AllocateNodes(ulong count, std.jf* unused)
	{
		void* memory = null;
		if (count != 0ul)
		{
			if (count > 192153584101141162ul || (memory = @new(count * 96ul)) == null)
			{
				ThrowBadAlloc();
				return null;
			}
		}
		return (std.jf*)memory;
	}

	internal static unsafe void DestroyIteratorBase(std._Iterator_base12* iterator)
	{
	}

	internal static void InitializePi13()
	{
		pi13 = Math.Atan(1d) * 4d;
	}

	internal static unsafe void DestroyEmptyContainer(std.jr* container)
	{
	}

	internal static unsafe void DestroyContainerBase(std.jq* container)
	{
		ContainerBaseDestructor((std._Container_base12*)container);
	}

	internal static unsafe void FreeContainerProxy(std.jp* container)
	{
		// Orphans the iterators tied to the container before the proxy memory is deleted. The slot
		// is then nulled, so the container no longer points at the deleted memory.
		OrphanAll((std._Container_base12*)container);
		delete(*(void**)container);
		*(void**)container = null;
	}

	internal static void InitializePi14()
	{
		pi14 = Math.Atan(1d) * 4d;
	}

	internal static void InitializeHalfValue3()
	{
		halfPi3 = piValue3 * 0.5;
	}

	internal static void InitializeCopiedValue3()
	{
		piCopy3 = piValue3;
	}

	internal static void InitializeDoubledValue3()
	{
		twoPi3 = piCopy3 * 2d;
	}

	internal static void InitializeAliasValue3()
	{
		// Reads aliasSource3 as it is at call time, 0 unless something has assigned it.
		alias3 = aliasSource3;
	}

	internal static void InitializePi15()
	{
		pi15 = Math.Atan(1d) * 4d;
	}

	internal static unsafe void DestroyCompassManagerAutoShow(AcPp3dCompassManagerAutoShow* manager)
	{
		// Unlike the other destructor forwards, this passes the pointer stored in the manager's
		// first slot rather than the manager itself.
		CompassManagerAutoShowDestructor(*(void**)manager);
	}

	internal static void InvokeEquipmentCommand(string member)
	{
		// Initializes UIWrapper first; when no command type is available, the request is dropped
		// with no call and no error.
		UIWrapper.initialize();
		if (UIWrapper.equipmentUICommands != null)
		{
			try
			{
				// Calls the named public static method with no target and no arguments through
				// reflection. A missing method, or one that throws, raises an exception here,
				// which the empty catch swallows, so callers get no sign of failure.
				UIWrapper.equipmentUICommands.InvokeMember(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, null);
			}
			catch (Exception)
			{
			}
		}
	}

	internal static void createEquipmentUI()
	{
		Module1.InvokeEquipmentCommand("eqCreateUI");
	}

	internal static void modifyEquipmentUI()
	{
		UIWrapper.initialize();
		if (UIWrapper.equipmentUICommands != null)
		{
			// The modify UI is invoked only when the selection call returns true.
			if (UIWrapper.selectEquipmentForModify())
			{
				Module1.InvokeEquipmentCommand("eqModifyUI");
			}
		}
	}

	internal static void convertEquipment()
	{
		UIWrapper.initialize();
		if (UIWrapper.equipmentUICommands != null)
		{
			if (UIWrapper.selectEquipmentForConvert(false))
			{
				// Same gate as modify: the convert UI runs only after a successful selection made
				// with false.
				Module1.InvokeEquipmentCommand("eqConvertUI");
			}
		}
	}

	internal static void convertEquipmentCLI()
	{
		UIWrapper.initialize();
		if (UIWrapper.equipmentUICommands != null)
		{
			// Passes true where convertEquipment passes false. No UI method runs afterward, and
			// the selection result is not used.
			UIWrapper.selectEquipmentForConvert(true);
		}
	}

	internal static void equipmentAttach()
	{
		UIWrapper.initialize();
		if (UIWrapper.equipmentUICommands != null)
		{
			// Attach and detach call only their selection method on UIWrapper and invoke no
			// reflected command.
			UIWrapper.selectEquipmentForAttach();
		}
	}

	internal static void equipmentDetach()
	{
		UIWrapper.initialize();
		if (UIWrapper.equipmentUICommands != null)
		{
			UIWrapper.selectEquipmentForDetach();
		}
	}

	internal static void createModifyEquipmentCLI()
	{
		UIWrapper.initialize();
		if (UIWrapper.equipmentUICommands != null)
		{
			// The null check here is repeated inside InvokeEquipmentCommand, which also
			// initializes again.
			Module1.InvokeEquipmentCommand("eqCreateModifyCLI");
		}
	}

	internal static void createEquipmentCLI()
	{
		UIWrapper.initialize();
		if (UIWrapper.equipmentUICommands != null)
		{
			Module1.InvokeEquipmentCommand("eqCreateCLI");
		}
	}

	internal static void modifyEquipmentCLI()
	{
		UIWrapper.initialize();
		if (UIWrapper.equipmentUICommands != null)
		{
			Module1.InvokeEquipmentCommand("eqModifyCLI");
		}
	}

	internal static unsafe void acppSetContextMenuFlag([MarshalAs(UnmanagedType.U1)] bool bContextMenuCall)
	{
		UIWrapper.initialize();
		// The flag is stored on UIWrapper, so it holds until the next set; both setter and getter
		// initialize the wrapper before touching it.
		UIWrapper.m_contextMenuCall = bContextMenuCall;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool acppGetContextMenuFlag()
	{
		UIWrapper.initialize();
		return UIWrapper.m_contextMenuCall;
	}

	internal static unsafe void* DeleteXData(AcPpDb3dXData* xData, uint flags)
	{
		// The destructor always runs; bit 1 of flags also deletes the memory, as in DeleteWString.
		XDataDestructor(xData);
		if ((flags & 1u) != 0u)
		{
			delete((void*)xData);
		}
		return (void*)xData;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void DestroyPartSizeRoot(PartSizeRoot* root)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(void**)root);
		handle.Free();
		*(void**)root = null;
	}

	[SecuritySafeCritical]
	internal static unsafe PartSizeProperties GetPartSizeProperties(PartSizeRoot* root)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(void**)root);
		// Like the other roots: null if no target was set, and InvalidCastException for a target
		// of another type.
		return (PartSizeProperties)handle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe PartSizeProperties GetPartSizeProperties2(PartSizeRoot* root)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(void**)root);
		// Identical to GetPartSizeProperties; both read the same handle target.
		return (PartSizeProperties)handle.Target;
	}

	internal static unsafe void DestroyXDataVector(std.kf* vector)
	{
		XDataVectorDestructor(vector);
	}

	internal static unsafe void DeleteXDataPointer(std.kg* holder)
	{
		// Unlike DeleteXData, this always destroys and deletes a non-null pointer; the holder's
		// slot is not cleared.
		AcPpDb3dXData* xData = *(AcPpDb3dXData**)holder;
		if (xData != null)
		{
			XDataDestructor(xData);
			delete((void*)xData);
		}
	}

	internal static unsafe std.kb* MakeIntIterator(std.kb* iterator, int* value, std._Container_base0* vector)
	{
		*(int**)iterator = value;
		return iterator;
	}

	internal static unsafe void DeleteSubentPathPointer(SubentPathPointer* holder)
	{
		AcDbFullSubentPath* path = *(AcDbFullSubentPath**)holder;
		if (path != null)
		{
			// Same first-slot pattern as the other pointer holders; a null path is skipped.
			SubentPathDeletingDestructor(path, 3u);
		}
	}

	internal static unsafe int CopyName(NameBuffer* destination, char* source, ulong count)
	{
		// The 64 is the destination capacity in wide characters given to wcsncpy_s. It must hold
		// the copied text plus its terminator, so at most 63 characters fit. The return is zero on
		// success and an error code otherwise.
		return wcsncpy_s((char*)destination, 64ul, source, count);
	}

	internal static void InitializePi16()
	{
		pi16 = Math.Atan(1d) * 4d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool canFlipSupport(char* scriptName)
	{
		// The native name is copied into a managed string so SupportHelper can look it up.
		SupportInfo supportInfo = SupportHelper.FindSupportInfo(new string(scriptName));
		bool result;
		// A script with no registered info is treated as flippable; otherwise its own CanFlip
		// value decides.
		if (supportInfo == null)
		{
			result = true;
		}
		else
		{
			result = supportInfo.CanFlip;
		}
		return result;
	}

	internal static unsafe void DestroySupportAddCmd(AcPp3dSupportAddCmd* command)
	{
		// The support command is destroyed through the fitting-add command destructor by treating
		// the pointer as that type.
		FittingAddCmdDestructor((AcPp3dFittingAddCmd*)command);
	}

	internal static void InitializePi17()
	{
		pi17 = Math.Atan(1d) * 4d;
	}

	internal static void InitializePi18()
	{
		pi18 = Math.Atan(1d) * 4d;
	}

	internal static string LoadResourceString(uint id)
	{
		// The table is built once, on first use, and reused for every later id.
		if (s_strings == null)
		{
			System.Collections.Generic.Dictionary<uint, string> strings = new System.Collections.Generic.Dictionary<uint, string>();
			// GetManifestResourceStream returns null when the named resource is absent, which
			// makes the StreamReader constructor throw ArgumentNullException.
			using (System.IO.StreamReader reader = new System.IO.StreamReader(typeof(Module1).Assembly.GetManifestResourceStream("PnP3dPipeUI.strings.txt")))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					int tab = line.IndexOf('\t');
					// Each line is an id, a tab, then the text. Lines with no tab, or with a tab
					// at index 0, are skipped. For example, "12\tOpen" stores 12 -> "Open". A
					// non-numeric id makes uint.Parse throw, and a repeated id keeps the last
					// line's text.
					if (tab > 0)
					{
						strings[uint.Parse(line.Substring(0, tab))] = line.Substring(tab + 1);
					}
				}
			}
			// Assigned only after the whole resource is read, so a failure part-way leaves
			// s_strings null and the next call reads the resource again.
			s_strings = strings;
		}
		string text;
		// An id missing from the table yields an empty string, never null.
		return s_strings.TryGetValue(id, out text) ? text : string.Empty;
	}

	/// <summary>
	/// Id-to-text table filled from the embedded resource; null until LoadResourceString first
	/// completes.
	/// </summary>
	private static System.Collections.Generic.Dictionary<uint, string> s_strings;

	/// <summary>
	/// Each starts at 0 and holds pi only after its InitializePi method runs.
	/// </summary>
	internal static double pi1, pi2, pi3, pi4, pi5, pi6, pi7, pi8, pi9, pi10, pi11, pi12, pi13, pi14, pi15, pi16, pi17, pi18;
	/// <summary>
	/// With piValue1 = pi, halfPi1 becomes about 1.5708, and after InitializeCopiedValue1, twoPi1
	/// becomes about 6.2832; sets 2 and 3 work the same way.
	/// </summary>
	internal static double piValue1 = Math.PI, piValue2 = Math.PI, piValue3 = Math.PI, piValue4 = Math.PI;
	/// <summary>
	/// Nothing in this class assigns these, so each alias initializer copies the source's value at
	/// call time, 0 by default.
	/// </summary>
	internal static double aliasSource1, aliasSource2, aliasSource3;
	/// <summary>
	/// For each set, the copied value must be initialized before the doubled one, because twoPi
	/// reads piCopy, not piValue.
	/// </summary>
	internal static double halfPi1, piCopy1, twoPi1, alias1, halfPi2, piCopy2, twoPi2, alias2, halfPi3, piCopy3, twoPi3, alias3;
}
