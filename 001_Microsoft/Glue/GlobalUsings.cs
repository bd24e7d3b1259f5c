// Module1's calls into the native libraries and the CRT start-up support are unqualified (they were
// global functions in C++); these bring the stand-in declarations (stubs/NativeGlue) into scope.
global using static Crt;
global using static StdLib;
global using static Mfc;
global using static Win32;
global using static EntPropNativeCode;
