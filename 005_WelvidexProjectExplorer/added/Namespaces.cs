// Namespaces that the part's files name only in using lines; none of their types is used.
namespace GCSNetLibI7 { }
namespace DotNetRoots.Utilities { }
namespace Welvidex.Diagnostics.DataLogger { }
namespace Welvidex.Diagnostics.Exception { }
