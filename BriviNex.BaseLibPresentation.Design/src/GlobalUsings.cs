// `Contracts.` in the attributes of this assembly's files names System.Diagnostics.Contracts.
global using Contracts = System.Diagnostics.Contracts;
