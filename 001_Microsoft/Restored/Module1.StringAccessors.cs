/// <summary>
/// The std::wstring members the descriptors call (size, operator[], clear, push_back) and the
/// read-only accessor of ParamCoordinator. They work
/// on the Visual C++ 2008 32-bit layout the rest of Module1 uses: +4 the characters in place while the
/// capacity is under 8, else a 32-bit pointer to them; +20 the length; +24 the capacity.
/// </summary>
internal partial class Module1
{
    private const uint WstrBufSize = 8;

    private static unsafe char* WstrChars(std.basic_string* s)
    {
        return *(uint*)((nint)s + 24) < WstrBufSize ? (char*)((nint)s + 4) : (char*)*(int*)((nint)s + 4);
    }

    /// <summary>size(): the length at +20.</summary>
    internal static unsafe uint WstrSize(std.basic_string* s)
    {
        return *(uint*)((nint)s + 20);
    }

    /// <summary>operator[](off): an index past the length is an invalid parameter, as in the checked library.</summary>
    internal static unsafe char* WstrAt(std.basic_string* s, uint off)
    {
        if (WstrSize(s) < off)
        {
            _invalid_parameter_noinfo();
        }
        return WstrChars(s) + off;
    }

    /// <summary>clear(): length 0 and a terminating null; the storage is kept.</summary>
    internal static unsafe std.basic_string* WstrClear(std.basic_string* s)
    {
        *(uint*)((nint)s + 20) = 0;
        *WstrChars(s) = '\0';
        return s;
    }

    /// <summary>push_back(ch). When the capacity is used up the storage grows as the library's _Copy
    /// does (new capacity = length | 7, or one and a half times the old one), through operator new.</summary>
    internal static unsafe void WstrPushBack(std.basic_string* s, char ch)
    {
        uint size = WstrSize(s);
        uint res = *(uint*)((nint)s + 24);
        if (res < size + 1)
        {
            uint newRes = (size + 1) | (WstrBufSize - 1);
            if (newRes / 3 < res / 2)
            {
                newRes = res + res / 2;
            }
            char* old = WstrChars(s);
            char* grown = (char*)@new((newRes + 1) * 2);
            for (uint i = 0; i < size; i++)
            {
                grown[i] = old[i];
            }
            if (res >= WstrBufSize)
            {
                delete(old);
            }
            *(int*)((nint)s + 4) = (int)grown;
            *(uint*)((nint)s + 24) = newRes;
        }
        char* chars = WstrChars(s);
        chars[size] = ch;
        chars[size + 1] = '\0';
        *(uint*)((nint)s + 20) = size + 1;
    }

    /// <summary>
    /// ParamCoordinator's read-only flag. Its accessor was lost; the flag is taken as the byte after the
    /// changed flag (+41), the free byte between the flags at +40 and +52 the other accessors use.
    /// </summary>
    internal static unsafe bool GetIsReadOnly(ParamCoordinator* coordinator)
    {
        return *(byte*)((nint)coordinator + 41) != 0;
    }
}
