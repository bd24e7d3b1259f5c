// Namespaces that the part's files name only in using directives (of the shared library and of the host);
// nothing in them is used, so empty declarations are enough.
namespace DotNetRoots.AstorUtilities { }
namespace DotNetRoots.Utilities { }
namespace DotNetRoots.ExtractIFC { }
namespace DotNetRoots.Db.Entities { }
namespace DotNetRoots.DBDefinitionNames { }
namespace DotNetRoots.Convertors { }
namespace AST_DotNetRoots { }
namespace ASTDotNetUI { }
namespace DSCRoots.Bom.GlobalVariables.REL643 { }
namespace DSCRoots.Bom.GlobalVariables.Generation { }
namespace DSCRoots.Bom.GlobalVariables.Extraction { }
