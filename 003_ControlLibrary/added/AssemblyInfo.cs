using System.Runtime.CompilerServices;

// The tests run the library's non-WPF logic, the licence wrapper among it, under Mono.
[assembly: InternalsVisibleTo("ControlLibrary.Tests")]
