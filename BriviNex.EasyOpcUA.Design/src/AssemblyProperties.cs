/// <summary>
/// Shared version strings feeding assembly attributes and full assembly names.
/// </summary>
internal static class AssemblyProperties
{
    public const string AssemblyBranch = "2018.3";
    public const string AssemblyVersion = "5.54.1311.1";
    public const string AssemblyFileVersion = "5.54.1311.1";
}
