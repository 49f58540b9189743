using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("MicroLecturer.Tests")]
