// The part's tests check rules of its internal helpers (BomUtils).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TorviTo.Tests")]
