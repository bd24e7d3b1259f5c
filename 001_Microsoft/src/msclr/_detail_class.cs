/*
 * Holds two static strings: _safe_true refers to dummy_string and _safe_false is null, so only a
 * null check tells them apart.
 */
namespace msclr
{
    internal struct _detail_class {
        static public string _safe_true = _detail_class.dummy_struct.dummy_string;
        static public string _safe_false = null;

        public struct dummy_struct {
            public static readonly string dummy_string = "";
        }
    };
}
