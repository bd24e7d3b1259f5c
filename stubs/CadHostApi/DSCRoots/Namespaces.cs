// Stands in for the host's list-generator global variable namespaces, which the product names only in using directives.
namespace DSCRoots.Bom.GlobalVariables.REL643 { }
namespace DSCRoots.Bom.GlobalVariables.Generation { }
namespace DSCRoots.Bom.GlobalVariables.Extraction { }
