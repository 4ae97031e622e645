// Stand-in for the running Visual Studio (the development environment the designer runs in): it answers the one
// lookup of the environment's automation object (DTE). Visual Studio serves that object to every application
// domain of its process through the Running Object Table; this stand-in keeps its open solution (projects and
// their references) in the process environment, so every domain sees it and the changes made from any domain.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using EnvDTE;

namespace DevEnv
{
    /// <summary>
    /// The lookup of the running development environment.
    /// </summary>
    public static class RunningDevEnv
    {
        private const string VariableName = "BRIVINEX_DEVENV_SOLUTION";

        /// <summary>
        /// Starts the environment with the solution open (or stores the solution's changes); null stops it.
        /// </summary>
        public static void Register(DevEnvSolution solution)
        {
            string value = null;
            if (solution != null)
            {
                using (var stream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(stream, solution);
                    value = Convert.ToBase64String(stream.ToArray());
                }
            }
            Environment.SetEnvironmentVariable(VariableName, value);
        }

        /// <summary>Gets the automation object of the running environment, or null when none runs.</summary>
        public static DTE GetDte()
        {
            var value = Environment.GetEnvironmentVariable(VariableName);
            if (string.IsNullOrEmpty(value))
                return null;
            using (var stream = new MemoryStream(Convert.FromBase64String(value)))
                return new DevEnvDte((DevEnvSolution)new BinaryFormatter().Deserialize(stream));
        }
    }
}
