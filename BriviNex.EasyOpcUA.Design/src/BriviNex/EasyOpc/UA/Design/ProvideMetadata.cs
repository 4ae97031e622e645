using Microsoft.Windows.Design.Metadata;

// The WPF designer finds the attribute table of this design assembly through this attribute.
[assembly: ProvideMetadata(typeof(BriviNex.EasyOpc.UA.Design.Metadata))]
