/*
 * Implements a byte string in raw memory, and declares the native entry points it and its callers
 * depend on. The size is the int at offset 20 and the capacity is the int at offset 24. Offset 4
 * holds the text inline while the capacity is below 16; from 16 up it holds the address of a heap
 * block. Assign, Erase, Grow, Reallocate, SetSize and Tidy call one another to keep size, capacity
 * and terminator consistent. The Debug variants follow the same steps but allocate with
 * AllocateBuffer and release with free. Small helpers copy locale and time fields, bumping a
 * reference count or clearing the source.
 */
using std;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.Versioning;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.SymbolStore;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using System.Runtime;
using Microsoft.Win32.SafeHandles;

internal partial class Module
{
  /// <summary>
  /// These externs have no managed body; Unmanaged means native code supplies them, and PreserveSig
  /// passes their return values back unchanged.
  /// </summary>
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void LockitDestroy(_Lockit* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SpecialName]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe _Lockit* LockitConstruct(_Lockit* p0, int p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void ExceptionDestroy(exception* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void delete(void* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DeleteBuffer(void* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SpecialName]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe exception* ExceptionCopy(exception* p0, exception* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* AllocateBuffer(uint p0);

  /// <summary>
  /// Resolved from the C library at run time; it releases blocks from calloc and is the release
  /// used by DebugHeapFree and the FreeString helpers.
  /// </summary>
  [DllImport("libc")]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void free(void* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void ConnectionReleaseBuffer(SessionManagedNeoConnection* p0, sbyte* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int wctomb(sbyte* p0, ushort p1);

  [DllImport("libc")]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* calloc(uint p0, uint p1);

  /// <summary>
  /// Counts 16-bit units up to the first zero, for example {0x48, 0x69, 0} gives 2; p0 must be
  /// non-null and zero-terminated.
  /// </summary>
  public static unsafe uint wcslen(ushort* p0)
  {
    uint num = 0U;
    while (p0[num] != 0)
      ++num;
    return num;
  }

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe sbyte* setlocale(int p0, sbyte* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint mbstowcs(ushort* p0, sbyte* p1, uint p2);

  [DllImport("libc")]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint strlen(sbyte* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe sbyte* ConnectionExecute(SessionManagedNeoConnection* p0, sbyte* p1, sbyte* p2);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SpecialName]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe SessionManagedNeoConnection* ConnectionConstruct(SessionManagedNeoConnection* p0, sbyte* p1, int p2);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* @new(uint p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int __CxxQueryExceptionSize();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __CxxDetectRethrow(void* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void ConnectionDestroy(SessionManagedNeoConnection* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe sbyte* ConnectionQuery(SessionManagedNeoConnection* p0, sbyte* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe sbyte* ConnectionRequest(SessionManagedNeoConnection* p0, sbyte* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void StringThrowOutOfRange(_String_base* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* memcpy(void* p0, void* p1, uint p2);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* memmove(void* p0, void* p1, uint p2);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void StringThrowLength(_String_base* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* AllocateBuffer(uint p0, _DebugHeapTag_t* p1, sbyte* p2, int p3);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int CopyBuffer(void* p0, uint p1, void* p2);

  public static unsafe void AssignChar(sbyte* _Left, sbyte* _Right)
  {
    *_Left = *_Right;
  }

  /// <summary>
  /// memcpy needs non-overlapping regions, so StringErase shifts text inside one buffer with
  /// MoveChars (memmove) instead.
  /// </summary>
  public static unsafe sbyte* CopyChars(sbyte* _First1, sbyte* _First2, uint _Count)
  {
    return (sbyte*) Module.memcpy(_First1, _First2, _Count);
  }

  public static unsafe sbyte* MoveChars(sbyte* _First1, sbyte* _First2, uint _Count)
  {
    return (sbyte*) Module.memmove(_First1, _First2, _Count);
  }

  /// <summary>
  /// Writes nothing; copying this allocator just hands back the destination.
  /// </summary>
  [SpecialName]
  public static unsafe std.allocator* AllocatorCopy(std.allocator* p0, std.allocator* __unnamed000)
  {
    return p0;
  }

  /// <summary>
  /// Takes the message from a string embedded at byte offset 12 of the error object.
  /// </summary>
  public static unsafe sbyte* RuntimeErrorWhat(std.runtime_error* p0)
  {
    return Module.StringCStr((std.basic_string*) ((IntPtr) p0 + 12));
  }

  [SpecialName]
  public static unsafe _Timevec* TimevecAssign(_Timevec* p0, _Timevec* _Right)
  {
    Module.TimevecCopy(p0, _Right);
    return p0;
  }

  /// <summary>
  /// Moves rather than copies: the int goes to p0 and _Right is zeroed, so _Right = 7 leaves p0 = 7
  /// and _Right = 0.
  /// </summary>
  [SpecialName]
  public static unsafe _Timevec* TimevecCopy(_Timevec* p0, _Timevec* _Right)
  {
    *(int*) p0 = *(int*) _Right;
    *(int*) _Right = 0;
    return p0;
  }

  [SpecialName]
  public static unsafe _DebugHeapString* DebugHeapStringAssign(_DebugHeapString* p0, _DebugHeapString* _Right)
  {
    Module.DebugStringAssign((std.debug_basic_string*) p0, (std.debug_basic_string*) _Right);
    return p0;
  }

  /// <summary>
  /// Copies the first int field, then passes the copied value to LocaleAddRef.
  /// </summary>
  [SpecialName]
  public static unsafe locale* LocaleAssign(locale* p0, locale* _Right)
  {
    *(int*) p0 = *(int*) _Right;
    // p0 and _Right now share one implementation, so its count goes up by one.
    Module.LocaleAddRef(*(int*) p0);
    return p0;
  }

  /// <summary>
  /// The object's own address is returned as the text, so the message bytes start at offset 0 of
  /// NeoException.
  /// </summary>
  public static unsafe sbyte* NeoExceptionWhat(NeoException* p0)
  {
    return (sbyte*) p0;
  }

  /// <summary>
  /// Frees the heap block if there is one, then leaves an empty inline string.
  /// </summary>
  public static unsafe void StringDestroy(std.basic_string* p0)
  {
    Module.StringTidy(p0, true);
  }

  public static unsafe sbyte* StringCStr(std.basic_string* p0)
  {
    return Module.StringPtr(p0);
  }

  public static unsafe uint StringSize(std.basic_string* p0)
  {
    return (uint) *(int*) ((IntPtr) p0 + 20);
  }

  public static unsafe void DebugStringDestroy(std.debug_basic_string* p0)
  {
    Module.DebugStringTidy(p0, true);
  }

  /// <summary>
  /// AllocatorConstruct writes nothing, so this copy only returns p0.
  /// </summary>
  [SpecialName]
  public static unsafe std.debug_allocator* DebugAllocatorCopy(std.debug_allocator* p0, std.debug_allocator* p1)
  {
    Module.AllocatorConstruct((std.char_allocator*) p0, (std.char_allocator*) p1);
    return p0;
  }

  /// <summary>
  /// Copies up to _Count characters of _Right starting at _Roff; for example, "hello" with _Roff 1
  /// and _Count 3 clamps val1 from 4 to 3 and gives "ell".
  /// </summary>
  public static unsafe basic_string* StringAssign(basic_string* p0, basic_string* _Right, uint _Roff, uint _Count)
  {
    // _Roff equal to the size passes and yields an empty result.
    if (Module.StringSize(_Right) < _Roff)
      Module.StringThrowOutOfRange((_String_base*) p0);
    uint val1 = Module.StringSize(_Right) - _Roff;
    if (_Count < val1)
      val1 = _Count;
    // On self-assignment the source must not be copied, because StringGrow with _Trim can
    // reallocate or tidy the very buffer holding it. The tail is erased before the head so that
    // _Roff still indexes the right place.
    if (p0 == _Right)
    {
      Module.StringErase(p0, _Roff + val1, Module.StringNpos);
      Module.StringErase(p0, 0U, _Roff);
    }
    else if (Module.StringGrow(p0, val1, true))
    {
      // Reached only for val1 > 0; for 0, StringGrow with _Trim has already tidied the string to
      // empty.
      Module.CopyChars(Module.StringMutablePtr(p0), Module.StringPtr(_Right) + _Roff, val1);
      Module.StringSetSize(p0, val1);
    }
    return p0;
  }

  /// <summary>
  /// Capacity 15 means 15 characters plus terminator fit in the 16 inline bytes at offsets 4 to 19;
  /// from 16 up, offset 4 holds the heap address.
  /// </summary>
  public static unsafe sbyte* StringPtr(std.basic_string* p0)
  {
    return 16U <= (uint) *(int*) ((IntPtr) p0 + 24) ? (sbyte*) *(int*) ((IntPtr) p0 + 4) : (sbyte*) ((IntPtr) p0 + 4);
  }

  /// <summary>
  /// With _Built, a heap block of capacity + 1 bytes is released first; without it, only the fields
  /// are reset to inline capacity 15 and size 0.
  /// </summary>
  public static unsafe void StringTidy(std.basic_string* p0, [MarshalAs(UnmanagedType.U1)] bool _Built)
  {
    if (_Built)
    {
      if (16U <= (uint) *(int*) ((IntPtr) p0 + 24))
        Module.AllocatorDeallocate((std.char_allocator*) p0, Module.StringMutablePtr(p0), (uint) (*(int*) ((IntPtr) p0 + 24) + 1));
    }
    *(int*) ((IntPtr) p0 + 24) = 15;
    Module.StringSetSize(p0, 0U);
  }

  [SpecialName]
  public static unsafe std.string_val* StringValConstruct(std.string_val* p0, char_allocator* _Al)
  {
    Module.AllocatorConstruct((std.char_allocator*) p0, _Al);
    return p0;
  }

  [SpecialName]
  public static unsafe std.char_allocator* AllocatorConstruct(std.char_allocator* p0, char_allocator* __unnamed000)
  {
    return p0;
  }

  /// <summary>
  /// Same steps as StringAssign, applied to the debug string through its own size, grow, erase and
  /// pointer helpers.
  /// </summary>
  public static unsafe debug_basic_string* DebugStringAssign(debug_basic_string* p0, debug_basic_string* _Right, uint _Roff, uint _Count)
  {
    if (Module.DebugStringSize(_Right) < _Roff)
      Module.StringThrowOutOfRange((_String_base*) p0);
    uint val1 = Module.DebugStringSize(_Right) - _Roff;
    if (_Count < val1)
      val1 = _Count;
    if (p0 == _Right)
    {
      Module.DebugStringErase(p0, _Roff + val1, Module.DebugStringNpos);
      Module.DebugStringErase(p0, 0U, _Roff);
    }
    else if (Module.DebugStringGrow(p0, val1, true))
    {
      Module.CopyChars(Module.DebugStringMutablePtr(p0), Module.DebugStringPtr(_Right) + _Roff, val1);
      Module.DebugStringSetSize(p0, val1);
    }
    return p0;
  }

  public static unsafe sbyte* DebugStringPtr(std.debug_basic_string* p0)
  {
    return 16U <= (uint) *(int*) ((IntPtr) p0 + 24) ? (sbyte*) *(int*) ((IntPtr) p0 + 4) : (sbyte*) ((IntPtr) p0 + 4);
  }

  /// <summary>
  /// Same as StringTidy, but the block goes back through DebugAllocatorDeallocate, which calls
  /// free.
  /// </summary>
  public static unsafe void DebugStringTidy(std.debug_basic_string* p0, [MarshalAs(UnmanagedType.U1)] bool _Built)
  {
    if (_Built)
    {
      if (16U <= (uint) *(int*) ((IntPtr) p0 + 24))
        Module.DebugAllocatorDeallocate((std.debug_allocator*) p0, Module.DebugStringMutablePtr(p0), (uint) (*(int*) ((IntPtr) p0 + 24) + 1));
    }
    *(int*) ((IntPtr) p0 + 24) = 15;
    Module.DebugStringSetSize(p0, 0U);
  }

  [SpecialName]
  public static unsafe std.debug_string_val* DebugStringValConstruct(std.debug_string_val* p0, std.debug_allocator* _Al)
  {
    Module.DebugAllocatorCopy((std.debug_allocator*) p0, _Al);
    return p0;
  }

  /// <summary>
  /// For size 10, _Off 2 and _Count 3, the 5 characters after index 4 shift left to index 2 and the
  /// size becomes 7. _Count = StringNpos clamps to 10 − 2 = 8, which moves nothing and leaves size
  /// 2.
  /// </summary>
  public static unsafe basic_string* StringErase(basic_string* p0, uint _Off, uint _Count)
  {
    if ((uint) *(int*) ((IntPtr) p0 + 20) < _Off)
      Module.StringThrowOutOfRange((_String_base*) p0);
    // The subtraction cannot wrap here, because _Off is at most the size.
    if ((uint) (*(int*) ((IntPtr) p0 + 20) - (int) _Off) < _Count)
      _Count = (uint) *(int*) ((IntPtr) p0 + 20) - _Off;
    if (0U < _Count)
    {
      Module.MoveChars(Module.StringMutablePtr(p0) + _Off, Module.StringMutablePtr(p0) + _Off + _Count, (uint) *(int*) ((IntPtr) p0 + 20) - _Off - _Count);
      uint pnewsize = (uint) *(int*) ((IntPtr) p0 + 20) - _Count;
      // The new size is smaller, so there is no reallocation. For 0, StringGrow sets size 0 itself
      // and returns false, which skips this SetSize.
      if (Module.StringGrow(p0, pnewsize, false))
        Module.StringSetSize(p0, pnewsize);
    }
    return p0;
  }

  /// <summary>
  /// Returns whether _Newsize is nonzero, meaning the caller should now write characters. If more
  /// room is needed it reallocates, keeping the old text unless _Trim is set because the caller
  /// overwrites everything. With _Trim and a size below 16, it tidies back to inline storage; a
  /// zero size without _Trim just sets size 0.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool StringGrow(std.basic_string* p0, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
  {
    if (Module.StringMaxSize(p0) < _Newsize)
      Module.StringThrowLength((_String_base*) p0);
    if ((uint) *(int*) ((IntPtr) p0 + 24) < _Newsize)
    {
      uint pold;
      if (_Trim)
        pold = 0U;
      else
        pold = (uint) *(int*) ((IntPtr) p0 + 20);
      Module.StringReallocate(p0, _Newsize, pold);
    }
    else if (_Trim && _Newsize < 16U)
      Module.StringTidy(p0, true);
    else if (_Newsize == 0U)
      Module.StringSetSize(p0, 0U);
    return 0U < _Newsize;
  }

  public static unsafe sbyte* StringMutablePtr(std.basic_string* p0)
  {
    return 16U <= (uint) *(int*) ((IntPtr) p0 + 24) ? (sbyte*) *(int*) ((IntPtr) p0 + 4) : (sbyte*) ((IntPtr) p0 + 4);
  }

  public static unsafe void AllocatorDeallocate(std.char_allocator* p0, sbyte* p1, uint __unnamed001)
  {
    Module.delete(p1);
  }

  public static unsafe debug_basic_string* DebugStringErase(debug_basic_string* p0, uint _Off, uint _Count)
  {
    if ((uint) *(int*) ((IntPtr) p0 + 20) < _Off)
      Module.StringThrowOutOfRange((_String_base*) p0);
    if ((uint) (*(int*) ((IntPtr) p0 + 20) - (int) _Off) < _Count)
      _Count = (uint) *(int*) ((IntPtr) p0 + 20) - _Off;
    if (0U < _Count)
    {
      Module.MoveChars(Module.DebugStringMutablePtr(p0) + _Off, Module.DebugStringMutablePtr(p0) + _Off + _Count, (uint) *(int*) ((IntPtr) p0 + 20) - _Off - _Count);
      uint pnewsize = (uint) *(int*) ((IntPtr) p0 + 20) - _Count;
      if (Module.DebugStringGrow(p0, pnewsize, false))
        Module.DebugStringSetSize(p0, pnewsize);
    }
    return p0;
  }

  public static unsafe uint DebugStringSize(std.debug_basic_string* p0)
  {
    return (uint) *(int*) ((IntPtr) p0 + 20);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool DebugStringGrow(std.debug_basic_string* p0, uint _Newsize, [MarshalAs(UnmanagedType.U1)] bool _Trim)
  {
    if (Module.DebugStringMaxSize(p0) < _Newsize)
      Module.StringThrowLength((_String_base*) p0);
    if ((uint) *(int*) ((IntPtr) p0 + 24) < _Newsize)
    {
      uint pold;
      if (_Trim)
        pold = 0U;
      else
        pold = (uint) *(int*) ((IntPtr) p0 + 20);
      Module.DebugStringReallocate(p0, _Newsize, pold);
    }
    else if (_Trim && _Newsize < 16U)
      Module.DebugStringTidy(p0, true);
    else if (_Newsize == 0U)
      Module.DebugStringSetSize(p0, 0U);
    return 0U < _Newsize;
  }

  public static unsafe sbyte* DebugStringMutablePtr(std.debug_basic_string* p0)
  {
    return 16U <= (uint) *(int*) ((IntPtr) p0 + 24) ? (sbyte*) *(int*) ((IntPtr) p0 + 4) : (sbyte*) ((IntPtr) p0 + 4);
  }

  /// <summary>
  /// The size is ignored; DebugHeapFree passes the block to free and skips null.
  /// </summary>
  public static unsafe void DebugAllocatorDeallocate(std.debug_allocator* p0, sbyte* p1, uint __unnamed001)
  {
    Module.DebugHeapFree(p1);
  }

  /// <summary>
  /// One less than the allocator limit leaves room for the terminator, so uint.MaxValue gives
  /// 4294967294.
  /// </summary>
  public static unsafe uint StringMaxSize(std.basic_string* p0)
  {
    uint num1 = Module.AllocatorMaxSize((char_allocator*) p0);
    return num1 <= 1U ? 1U : num1 - 1U;
  }

  public static unsafe uint DebugStringMaxSize(std.debug_basic_string* p0)
  {
    uint num1 = Module.AllocatorMaxSize((char_allocator*) p0);
    return num1 <= 1U ? 1U : num1 - 1U;
  }

  public static unsafe sbyte* AllocatorAllocate(char_allocator* p0, uint _Count, void* __unnamed001)
  {
    return Module.Allocate(_Count, null);
  }

  /// <summary>
  /// num is fixed at uint.MaxValue, so the fallback of 1 is never taken.
  /// </summary>
  public static unsafe uint AllocatorMaxSize(std.char_allocator* p0)
  {
    uint num = uint.MaxValue;
    return 0U < num ? num : 1U;
  }

  public static unsafe void DebugHeapFree(void* p0)
  {
    if (p0 == null)
      return;
    Module.free(p0);
  }

  public static unsafe sbyte* Allocate(uint _Count, sbyte* __unnamed001)
  {
    return (sbyte*) Module.@new(_Count);
  }

  /// <summary>
  /// The count that StringErase and DebugStringErase clamp to whatever remains: erase to the end.
  /// </summary>
  public static readonly uint StringNpos = uint.MaxValue;
  /// <summary>
  /// Plays the same clamp-to-end role for DebugStringErase.
  /// </summary>
  public static readonly uint DebugStringNpos = uint.MaxValue;

  /// <summary>
  /// Assigns the whole of _Right.
  /// </summary>
  public static unsafe debug_basic_string* DebugStringAssign(std.debug_basic_string* p0, std.debug_basic_string* _Right)
  {
    return Module.DebugStringAssign(p0, _Right, 0U, Module.DebugStringNpos);
  }

  /// <summary>
  /// Takes one more reference on the shared locale implementation _Ptr points to. Its reference
  /// count is the int at byte offset 4.
  /// </summary>
  public static unsafe void LocaleAddRef(int _Ptr)
  {
    ++*(int*) ((IntPtr) _Ptr + 4);
  }

  /// <summary>
  /// Sets the size at offset 20 and writes the terminator after the last character.
  /// </summary>
  public static unsafe void StringSetSize(std.basic_string* p0, uint _Newsize)
  {
    *(int*) ((IntPtr) p0 + 20) = (int) _Newsize;
    // Index _Newsize stays inside the block whenever _Newsize is at most the capacity, since both
    // inline storage and heap blocks hold capacity + 1 bytes.
    Module.StringMutablePtr(p0)[_Newsize] = (sbyte) 0;
  }

  public static unsafe void DebugStringSetSize(std.debug_basic_string* p0, uint _Newsize)
  {
    *(int*) ((IntPtr) p0 + 20) = (int) _Newsize;
    Module.DebugStringMutablePtr(p0)[_Newsize] = (sbyte) 0;
  }

  /// <summary>
  /// Moves the text to a heap block of _Newsize + 1 bytes, keeping its first _Oldlen characters.
  /// _Newsize is above the old capacity of at least 15, so the new capacity marks a heap pointer.
  /// </summary>
  public static unsafe void StringReallocate(std.basic_string* p0, uint _Newsize, uint _Oldlen)
  {
    // One extra byte holds the terminator.
    sbyte* ptr = Module.Allocate(_Newsize + 1U, null);
    // The old text has to be copied before StringTidy, because the tidy frees the heap block that
    // StringPtr points at.
    if (0U < _Oldlen)
      Module.CopyChars(ptr, Module.StringPtr(p0), _Oldlen);
    // StringTidy leaves capacity 15, so the new pointer and capacity must be stored after it.
    Module.StringTidy(p0, true);
    *(int*) ((IntPtr) p0 + 4) = (int) ptr;
    *(int*) ((IntPtr) p0 + 24) = (int) _Newsize;
    // Runs only after the capacity is at least 16, so StringMutablePtr picks the new heap block
    // when writing the terminator.
    Module.StringSetSize(p0, _Oldlen);
  }

  /// <summary>
  /// Same as StringReallocate, with the block from the debug heap.
  /// </summary>
  public static unsafe void DebugStringReallocate(std.debug_basic_string* p0, uint _Newsize, uint _Oldlen)
  {
    sbyte* ptr = (sbyte*) Module.AllocateBuffer(_Newsize + 1U, null, null, 0);
    if (0U < _Oldlen)
      Module.CopyChars(ptr, Module.DebugStringPtr(p0), _Oldlen);
    Module.DebugStringTidy(p0, true);
    *(int*) ((IntPtr) p0 + 4) = (int) ptr;
    *(int*) ((IntPtr) p0 + 24) = (int) _Newsize;
    Module.DebugStringSetSize(p0, _Oldlen);
  }
}
