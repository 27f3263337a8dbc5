using System.Runtime.CompilerServices;

// The tests press the keys of the entry boxes.
[assembly: InternalsVisibleTo("SYLAVIO.Tests")]
