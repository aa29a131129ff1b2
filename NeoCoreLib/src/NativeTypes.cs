// The native C++ types that Module.cs and NeoSession.Conversions.cs use only through pointers. Their fields are
// reached by byte offsets, so each is a plain value type with no members.
namespace std
{
  public struct a { }
  public struct b { }
  public struct d { }
  public struct e { }
  public struct f { }
  public struct g { }
  public struct h { }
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
