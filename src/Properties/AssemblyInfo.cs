using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("ESTARTWidget")]
[assembly: AssemblyCompany("INSIGHT")]
[assembly: AssemblyProduct("ESTARTWidget")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
