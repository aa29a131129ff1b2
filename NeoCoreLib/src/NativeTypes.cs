// The native C++ types that Module.cs and NeoSession.Conversions.cs use only through pointers. Their fields are
// reached by byte offsets, so each is a plain value type with no members.
namespace std
{
  public struct allocator { }
  public struct basic_string { }
  public struct char_allocator { }
  public struct debug_allocator { }
  public struct debug_basic_string { }
  public struct string_val { }
  public struct debug_string_val { }
  public struct runtime_error { }
}

public struct _Lockit { }
public struct exception { }
public struct _s__ThrowInfo { }
public struct SessionManagedNeoConnection { }
public struct _String_base { }
public struct _DebugHeapTag_t { }
public struct _Timevec { }
public struct _DebugHeapString { }
public struct locale { }
public struct NeoException { }
