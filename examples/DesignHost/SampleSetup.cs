using OpcServers;

namespace DesignHost
{
    /// <summary>
    /// What the example registers at start, one method per area, called from <see cref="Program"/>.
    /// </summary>
    internal static class SampleSetup
    {
        /// <summary>
        /// The server class of the stand-in OPC server that the sample component names.
        /// </summary>
        public const string SampleServerClass = "Sample.OpcServer.1";

        /// <summary>
        /// The stand-in OPC server of this computer that the sample component names; registered on first use,
        /// so each area fills its own part of the same server.
        /// </summary>
        public static OpcServer SampleServer()
        {
            OpcServer server = ServerRegistry.Find(null, SampleServerClass, null);
            if (server == null)
                ServerRegistry.Register(server = new OpcServer(SampleServerClass));
            return server;
        }

        /// <summary>
        /// Fills the alarms-and-events address space of the sample server: event categories with their
        /// attributes and conditions, and a tree of areas and sources.
        /// </summary>
        public static void SetUpAlarmsAndEvents()
        {
            var ae = SampleServer().AE;
            ae.AddCategory(1, "Operator message").AddAttribute(1, "Operator").AddAttribute(2, "Message text");
            ae.AddCategory(2, "Level").AddAttribute(10, "Current value").AddAttribute(11, "Limit")
                .AddCondition("HighAlarm").AddCondition("HighHighAlarm").AddCondition("LowAlarm");
            ae.AddCategory(3, "Deviation").AddAttribute(20, "Setpoint").AddAttribute(21, "Deviation")
                .AddCondition("DeviationAlarm");

            var plant = ae.RootArea.AddArea("Plant");
            var tank1 = plant.AddArea("Tank1");
            tank1.AddSource("Level");
            tank1.AddSource("Temperature");
            plant.AddArea("Tank2").AddSource("Level");
            plant.AddSource("Pump1");
            ae.RootArea.AddArea("Utilities").AddSource("Compressor");
        }

        /// <summary>
        /// Fills the data-access address space of the sample server: branches and items with their properties,
        /// a branch that is an item too, and an item the server lists without a name.
        /// </summary>
        public static void SetUpDataAccess()
        {
            var root = SampleServer().DA.Root;
            var tank1 = root.AddBranch("Plant").AddBranch("Tank1");
            tank1.AddItem("Level").AddProperty(1, "Item Canonical DataType").AddProperty(2, "Item Value")
                .AddProperty(101, "Item Description").AddProperty(102, "High EU").AddProperty(103, "Low EU");
            tank1.AddItem("Temperature").AddProperty(1, "Item Canonical DataType").AddProperty(2, "Item Value")
                .AddProperty(100, "EU Units");
            root.AddBranch("Simulation", isItem: true).AddProperty(101, "Item Description")
                .AddItem("Random").AddProperty(1, "Item Canonical DataType").AddProperty(2, "Item Value");
            root.AddItem("Counter").AddProperty(1, "Item Canonical DataType").AddProperty(2, "Item Value");
            root.AddItem("").AddProperty(2, "Item Value");
        }
    }
}
