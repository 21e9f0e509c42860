// Stand-in for the module's native half: the CRT/STL/ObjectARX helpers and the accessors of the
// Plant 3D native objects that Module1 calls. Memory is really allocated and freed (Marshal);
// accessors read and write the fields of the structs in NativeTypes.cs; destructors of containers
// that nothing here builds do nothing. Not Autodesk's code.
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;

internal partial class Module1
{
  #region memory, strings, STL

  /// <summary>
  /// Where the CRT's malloc returns null when memory runs out, this stub throws
  /// OutOfMemoryException instead.
  /// </summary>
  internal static unsafe void* malloc(ulong size) => Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer();
  internal static unsafe void free(void* p) => Marshal.FreeHGlobal((IntPtr)p);

  /// <summary>operator new: zeroed memory.</summary>
  internal static unsafe void* @new(ulong size)
  {
    // C++ operator new leaves the storage uninitialized; this stub zeroes every byte, so blocks
    // made here start with null pointers and zero fields.
    byte* p = (byte*)malloc(size);
    for (ulong i = 0; i < size; i++) p[i] = 0;
    return p;
  }

  internal static unsafe void delete(void* pointer)
  {
    if (pointer != null) free(pointer);
  }

  internal static unsafe void deleteArray(void* p) => delete(p);
  internal static void ThrowBadAlloc() => throw new OutOfMemoryException();

  internal static unsafe char* NewWideString(string text)
  {
    if (text == null) return null;
    char* s = (char*)malloc((ulong)(text.Length + 1) * 2);
    for (int i = 0; i < text.Length; i++) s[i] = text[i];
    s[text.Length] = '\0';
    return s;
  }

  static unsafe int WideLength(char* s)
  {
    int n = 0;
    while (s[n] != '\0') n++;
    return n;
  }

  internal static unsafe char* AcStringBuffer(AcString* s)
  {
    if (s->m_buffer == null) s->m_buffer = NewWideString(string.Empty);
    return s->m_buffer;
  }

  internal static unsafe AcString* AcStringAssign(AcString* s, AcString* src) => AcStringAssign(s, src->m_buffer);

  internal static unsafe AcString* AcStringAssign(AcString* s, char* src)
  {
    char* old = s->m_buffer;
    string text = src == null ? string.Empty : new string(src);
    s->m_buffer = NewWideString(text);
    s->m_length = text.Length;
    if (old != null) delete(old);
    return s;
  }

  internal static unsafe int AcStringCompare(AcString* s, char* other) =>
    string.CompareOrdinal(s->m_buffer == null ? string.Empty : new string(s->m_buffer), other == null ? string.Empty : new string(other));

  internal static unsafe void AcStringDestructor(AcString* s)
  {
    delete(s->m_buffer);
    s->m_buffer = null;
    s->m_length = 0;
  }

  /// <summary>Vector-deleting destructor of an AcString: destroys it, then frees it (flag bit 1).</summary>
  internal static unsafe void* AcStringDeletingDestructor(AcString* s, uint flags)
  {
    AcStringDestructor(s);
    if ((flags & 1u) != 0u) delete(s);
    return s;
  }

  internal static unsafe void WStringTidy(std.wstring* s, bool built, ulong newSize)
  {
    if (built) delete(s->m_ptr);
    s->m_ptr = null;
    s->m_size = 0;
  }

  internal static unsafe std.wstring* WStringAssign(std.wstring* s, std.wstring* right, ulong pos, ulong count)
  {
    ulong n = Math.Min(count, right->m_size - Math.Min(pos, right->m_size));
    char* old = s->m_ptr;
    s->m_ptr = NewWideString(right->m_ptr == null ? string.Empty : new string(right->m_ptr, (int)pos, (int)n));
    s->m_size = n;
    delete(old);
    return s;
  }

  internal static unsafe void WStringMoveAssign(std.wstring* s, std.wstring* right)
  {
    // Unlike std::wstring move assignment, this does not release the buffer s held before.
    s->m_ptr = right->m_ptr;
    s->m_size = right->m_size;
    right->m_ptr = null;
    right->m_size = 0;
  }

  /// <summary>Vector-deleting destructor of a port: frees its data, then the port.</summary>
  internal static unsafe void* PortDeletingDestructor(AcPp3dPort* p, uint flags)
  {
    delete(p->m_impl);
    p->m_impl = null;
    if ((flags & 1u) != 0u) delete(p);
    return p;
  }

  internal static unsafe void* ConnectionDeletingDestructor(AcPp3dConnection* p, uint flags)
  {
    PortDeletingDestructor(&p->m_port, 0u);
    if ((flags & 1u) != 0u) delete(p);
    return p;
  }

  internal static unsafe void* ReconnectInfoDeletingDestructor(AcPp3dReconnectInfo* p, uint flags) { if ((flags & 1u) != 0u) delete(p); return p; }
  internal static unsafe void* ObjectIdBufferDeletingDestructor(ObjectIdBuffer* p, uint flags) { if ((flags & 1u) != 0u) delete(p); return p; }
  internal static unsafe void* SubentPathDeletingDestructor(AcDbFullSubentPath* p, uint flags) { if ((flags & 1u) != 0u) delete(p); return p; }

  internal static unsafe void WritableObjectDestructor(WritableAcDbObject* o) { }
  internal static unsafe void ObjectHolderDestructor(ObjectHolder* h) { }
  internal static unsafe void ContainerDestructor(std.bp* c) { }
  internal static unsafe void ListDestructor(ListHolder* l) { }
  internal static unsafe void TreeDestructor(std.gj* t) { }
  internal static unsafe void TreeDestructor(std.gy* t) { }
  internal static unsafe void TreeDestructor(std.ia* t) { }
  internal static unsafe void NodeHolderDestructor(NodeHolder* h) { }
  internal static unsafe void SetDestructor(std.fi* s) { }
  internal static unsafe void XDataVectorDestructor(std.kf* v) { }
  internal static unsafe void XDataDestructor(AcPpDb3dXData* x) { }
  internal static unsafe void ValueDestructor(AQA_Value* v) { }
  internal static unsafe void CompassManagerStandardModeDestructor(AcPp3dCompassManagerStandardMode* m) { }
  internal static unsafe void CompassManagerAutoShowDestructor(void* p) { }
  internal static unsafe void ObjectDestructor(AcDbObject* o) { }
  internal static unsafe void ContainerBaseDestructor(std._Container_base12* c) { }
  internal static unsafe void OrphanAll(std._Container_base12* c) { }
  internal static unsafe void FittingAddCmdDestructor(AcPp3dFittingAddCmd* c) { }

  /// <summary>Moves [first, last) to dest (one pointer each) and returns the end of dest.</summary>
  internal static unsafe RangeEntry* UninitializedMove(RangeEntry* first, RangeEntry* last, RangeEntry* dest, std.fu* al, std._Nonscalar_ptr_iterator_tag tag)
  {
    for (; first != last; first++, dest++) *dest = *first;
    return dest;
  }

  internal static unsafe std.he* UninitializedMove(std.he* first, std.he* last, std.he* dest, std.hl* al, std._Nonscalar_ptr_iterator_tag tag)
  {
    for (; first != last; first++, dest++) *dest = *first;
    return dest;
  }

  /// <summary>Base AcDbEntity::subSetAttributes: no drawable flags of its own.</summary>
  internal static unsafe uint EntitySetAttributes(AcDbObject* o, AcGiDrawableTraits* t) => t->m_flags;

  /// <summary>
  /// The CRT's wcsncpy_s also returns EINVAL for a null pointer or a zero size, honours _TRUNCATE
  /// and calls the invalid-parameter handler on error; this stub does none of these.
  /// </summary>
  internal static unsafe int wcsncpy_s(char* dst, ulong dstSize, char* src, ulong count)
  {
    ulong n = 0;
    while (n < count && src[n] != '\0') n++;
    if (n >= dstSize)
    {
      dst[0] = '\0';
      return 34; // ERANGE
    }
    for (ulong i = 0; i < n; i++) dst[i] = src[i];
    dst[n] = '\0';
    return 0;
  }

  /// <summary>
  /// Win32 DestroyMenu frees the menu; this stub frees nothing and reports success for any non-null
  /// handle.
  /// </summary>
  internal static unsafe int DestroyMenu(HMENU__* hMenu) => hMenu == null ? 0 : 1;

  #endregion

  #region AutoCAD database

  static readonly string[] s_classNames = { "AcPpDb3dPart", "AcDbBlockTableRecord", "AcPpDb3dSupport", "AcDbBlockTable", "AcPpDb3dEquipment" };
  static unsafe AcRxClass* s_classes;

  static unsafe AcRxClass* ClassDesc(int index)
  {
    if (s_classes == null)
    {
      AcRxClass* c = (AcRxClass*)@new((ulong)(sizeof(AcRxClass) * s_classNames.Length));
      for (int i = 0; i < s_classNames.Length; i++) c[i].m_name = (IntPtr)NewWideString(s_classNames[i]);
      s_classes = c;
    }
    return s_classes + index;
  }

  internal static unsafe AcRxClass* PartDesc() => ClassDesc(0);
  internal static unsafe AcRxClass* BlockTableRecordDesc() => ClassDesc(1);
  internal static unsafe AcRxClass* SupportDesc() => ClassDesc(2);
  internal static unsafe AcRxClass* BlockTableDesc() => ClassDesc(3);
  internal static unsafe AcRxClass* EquipmentDesc() => ClassDesc(4);

  static bool IsKindOf(DBObject o, string className)
  {
    switch (className)
    {
      case "AcPpDb3dPart": return o["PnPClassName"] != null;
      case "AcDbBlockTableRecord": return o is BlockTableRecord;
      case "AcPpDb3dSupport": return o is Autodesk.ProcessPower.PnP3dObjects.Support;
      case "AcPpDb3dEquipment": return o.GetType().Name.Contains("Equipment");
      default: return false;
    }
  }

  /// <summary>Opens the object of the working drawing with that id when it is of the class.</summary>
  internal static unsafe Acad.ErrorStatus acdbOpenObject(AcDbObject** obj, AcDbObjectId id, AcDb.OpenMode mode, bool openErased, AcRxClass* cls)
  {
    *obj = null;
    if (id.m_stub == 0) return Acad.ErrorStatus.eNullObjectId;
    DBObject o = new ObjectId(new IntPtr(id.m_stub)).GetObject();
    if (o == null) return Acad.ErrorStatus.eWasErased;
    if (!IsKindOf(o, new string((char*)cls->m_name))) return Acad.ErrorStatus.eWrongObjectType;
    // ObjectARX's acdbOpenObject hands back the database object itself and honours mode and
    // openErased; this stub ignores both and allocates a new block holding only the id on each
    // call.
    AcDbObject* opened = (AcDbObject*)@new((ulong)sizeof(AcDbObject));
    opened->m_handle = id.m_stub;
    *obj = opened;
    return Acad.ErrorStatus.eOk;
  }

  /// <summary>The drawing has no block table object of its own here: the table is the database's block records.</summary>
  internal static unsafe Acad.ErrorStatus DatabaseGetBlockTable(AcDbDatabase* db, AcDbBlockTable** table, AcDb.OpenMode mode)
  {
    *table = (AcDbBlockTable*)@new((ulong)sizeof(AcDbBlockTable));
    return Acad.ErrorStatus.eOk;
  }

  #endregion

  #region unit

  internal static Autodesk.ProcessPower.PartsRepository.Units AcPp3dGetCurrentLinearUnit() =>
    Autodesk.ProcessPower.AcPp3dCommonUi.AcPp3dUtils.AcPp3dGetCurrentLinearUnit();

  #endregion
}
