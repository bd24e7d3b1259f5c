#region

using System;
using System.Reflection;
using System.Runtime.InteropServices;

#endregion

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyDescription(" ")]
[assembly: AssemblyConfiguration(" ")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]

[assembly: Guid("d6e7b523-2fbb-4c7e-aceb-f91b47bec7e9")]
[assembly: AssemblyTitle("ControlBarContainerCLRx86")]
[assembly: AssemblyProduct("ControlBarContainerCLRx86")]

[assembly: AssemblyVersion("1.0.4512.5973")]
