// Namespaces that the library names only in using lines, with no type of theirs used.
namespace DotNetRoots.BoardAccess { }
namespace DotNetRoots.Plates { }
namespace DotNetRoots.Settings { }
namespace DotNetRoots.Read3Dfrom2D { }
namespace DotNetRoots.DStvGlobalLibrary { }
namespace DotNetRoots.OleDbInterface { }
namespace DotNetRoots.Advantage3.FileAccess { }
namespace DotNetRoots.Utilities.Files { }
namespace GemsReporting { }
namespace Readers { }
namespace DSCRootsCOMLib { }
