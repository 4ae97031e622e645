using System.Reflection;

[assembly: AssemblyVersion(AssemblyProperties.AssemblyVersion)]
[assembly: System.Reflection.AssemblyFileVersion(AssemblyProperties.AssemblyFileVersion)]
