using System.Runtime.CompilerServices;

// The tests and the host's manager commands run the library's non-WPF logic, the licence wrapper among it, under Mono.
[assembly: InternalsVisibleTo("ControlLibrary.Tests")]
[assembly: InternalsVisibleTo("Host")]
