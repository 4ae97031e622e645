/*
 * Resource dictionary holding the editor templates, loaded from its compiled XAML by
 * InitializeComponent.
 */
using System;
using System.Windows;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Provides XAML editor resources.
    /// </summary>
    [BaseLib.Testing.Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    public partial class EditorResources : ResourceDictionary
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public EditorResources()
        {
            // Each editor and selector above creates its own instance, so every construction loads
            // the XAML again.
            InitializeComponent();
        }
    }
}
