// Stand-in for the module's native half: the CRT/STL/ObjectARX helpers and the accessors of the
// Plant 3D native objects that Module1 calls under their obfuscated names. Memory is really
// allocated and freed (Marshal); accessors read and write the fields of the structs in
// NativeTypes.cs; destructors of containers that nothing here builds do nothing. Not Autodesk's code.
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;

internal partial class Module1
{
  #region memory, strings, STL

  internal static unsafe void* bwe(ulong size) => Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer();
  internal static unsafe void bwf(void* p) => Marshal.FreeHGlobal((IntPtr)p);

  /// <summary>operator new: zeroed memory.</summary>
  internal static unsafe void* @new(ulong size)
  {
    byte* p = (byte*)bwe(size);
    for (ulong i = 0; i < size; i++) p[i] = 0;
    return p;
  }

  internal static unsafe void delete(void* pointer)
  {
    if (pointer != null) bwf(pointer);
  }

  internal static unsafe void bvq(void* p) => delete(p);
  internal static void bxw() => throw new OutOfMemoryException();

  internal static unsafe char* NewWideString(string text)
  {
    if (text == null) return null;
    char* s = (char*)bwe((ulong)(text.Length + 1) * 2);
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

  internal static unsafe char* bxh(AcString* s)
  {
    if (s->m_buffer == null) s->m_buffer = NewWideString(string.Empty);
    return s->m_buffer;
  }

  internal static unsafe AcString* bxi(AcString* s, AcString* src) => bxi(s, src->m_buffer);

  internal static unsafe AcString* bxi(AcString* s, char* src)
  {
    char* old = s->m_buffer;
    string text = src == null ? string.Empty : new string(src);
    s->m_buffer = NewWideString(text);
    s->m_length = text.Length;
    if (old != null) delete(old);
    return s;
  }

  internal static unsafe int byr(AcString* s, char* other) =>
    string.CompareOrdinal(s->m_buffer == null ? string.Empty : new string(s->m_buffer), other == null ? string.Empty : new string(other));

  internal static unsafe void bxg(AcString* s)
  {
    delete(s->m_buffer);
    s->m_buffer = null;
    s->m_length = 0;
  }

  /// <summary>Vector-deleting destructor of an AcString: destroys it, then frees it (flag bit 1).</summary>
  internal static unsafe void* bem(AcString* s, uint flags)
  {
    bxg(s);
    if ((flags & 1u) != 0u) delete(s);
    return s;
  }

  internal static unsafe void ays(std.aw* s, bool built, ulong newSize)
  {
    if (built) delete(s->m_ptr);
    s->m_ptr = null;
    s->m_size = 0;
  }

  internal static unsafe std.aw* ayr(std.aw* s, std.aw* right, ulong pos, ulong count)
  {
    ulong n = Math.Min(count, right->m_size - Math.Min(pos, right->m_size));
    char* old = s->m_ptr;
    s->m_ptr = NewWideString(right->m_ptr == null ? string.Empty : new string(right->m_ptr, (int)pos, (int)n));
    s->m_size = n;
    delete(old);
    return s;
  }

  internal static unsafe void bbl(std.aw* s, std.aw* right)
  {
    s->m_ptr = right->m_ptr;
    s->m_size = right->m_size;
    right->m_ptr = null;
    right->m_size = 0;
  }

  /// <summary>Vector-deleting destructor of a port: frees its data, then the port.</summary>
  internal static unsafe void* azy(AcPp3dPort* p, uint flags)
  {
    delete(p->m_impl);
    p->m_impl = null;
    if ((flags & 1u) != 0u) delete(p);
    return p;
  }

  internal static unsafe void* azz(AcPp3dConnection* p, uint flags)
  {
    azy(&p->m_port, 0u);
    if ((flags & 1u) != 0u) delete(p);
    return p;
  }

  internal static unsafe void* bhs(AcPp3dReconnectInfo* p, uint flags) { if ((flags & 1u) != 0u) delete(p); return p; }
  internal static unsafe void* bin(ax* p, uint flags) { if ((flags & 1u) != 0u) delete(p); return p; }
  internal static unsafe void* cmx(AcDbFullSubentPath* p, uint flags) { if ((flags & 1u) != 0u) delete(p); return p; }

  internal static unsafe void bai(WritableAcDbObject* o) { }
  internal static unsafe void bat(fc* h) { }
  internal static unsafe void bcs(std.bp* c) { }
  internal static unsafe void bdk(fp* l) { }
  internal static unsafe void bfi(std.gj* t) { }
  internal static unsafe void bfo(std.gy* t) { }
  internal static unsafe void bmc(std.ia* t) { }
  internal static unsafe void bgw(gp* h) { }
  internal static unsafe void bis(std.fi* s) { }
  internal static unsafe void bps(std.kf* v) { }
  internal static unsafe void bvu(AcPpDb3dXData* x) { }
  internal static unsafe void bzj(AQA_Value* v) { }
  internal static unsafe void bjo(AcPp3dCompassManagerStandardMode* m) { }
  internal static unsafe void ckz(void* p) { }
  internal static unsafe void clz(AcDbObject* o) { }
  internal static unsafe void cmc(std._Container_base12* c) { }
  internal static unsafe void cmd(std._Container_base12* c) { }
  internal static unsafe void cok(AcPp3dFittingAddCmd* c) { }

  /// <summary>Moves [first, last) to dest (one pointer each) and returns the end of dest.</summary>
  internal static unsafe fs* bdv(fs* first, fs* last, fs* dest, std.fu* al, std._Nonscalar_ptr_iterator_tag tag)
  {
    for (; first != last; first++, dest++) *dest = *first;
    return dest;
  }

  internal static unsafe std.he* bid(std.he* first, std.he* last, std.he* dest, std.hl* al, std._Nonscalar_ptr_iterator_tag tag)
  {
    for (; first != last; first++, dest++) *dest = *first;
    return dest;
  }

  /// <summary>Base AcDbEntity::subSetAttributes: no drawable flags of its own.</summary>
  internal static unsafe uint cma(AcDbObject* o, AcGiDrawableTraits* t) => t->m_flags;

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

  internal static unsafe AcRxClass* bwk() => ClassDesc(0);
  internal static unsafe AcRxClass* bwb() => ClassDesc(1);
  internal static unsafe AcRxClass* cbe() => ClassDesc(2);
  internal static unsafe AcRxClass* cea() => ClassDesc(3);
  internal static unsafe AcRxClass* cez() => ClassDesc(4);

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
    AcDbObject* opened = (AcDbObject*)@new((ulong)sizeof(AcDbObject));
    opened->m_handle = id.m_stub;
    *obj = opened;
    return Acad.ErrorStatus.eOk;
  }

  /// <summary>The drawing has no block table object of its own here: the table is the database's block records.</summary>
  internal static unsafe Acad.ErrorStatus bxk(AcDbDatabase* db, AcDbBlockTable** table, AcDb.OpenMode mode)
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
