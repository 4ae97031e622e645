using System.Collections.ObjectModel;
using System.Windows.Data;
using BriviNex.BaseLib.Testing;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Collection of <see cref="IValueConverter"/> instances.
    /// </summary>
    [Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    public sealed class ValueConverterCollection : Collection<IValueConverter>
    {
    }
}
