// Namespaces of the product's shared library that the parts name only in using directives.
namespace DotNetRoots.AstorUtilities { }
namespace DotNetRoots.Utilities { }
namespace DotNetRoots.ExtractIFC { }
namespace DotNetRoots.Db.Entities { }
namespace DotNetRoots.DBDefinitionNames { }
namespace DotNetRoots.Convertors { }
namespace AST_DotNetRoots { }
namespace ASTDotNetUI { }
