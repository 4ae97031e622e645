// The test classes drive modal WinForms dialogs through the one, process-wide Application.OpenForms list; run in
// parallel, one class's driver can press another class's dialog. So the classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
