/*
 * Builds the grid cell content for a variable sequence component: a black, uniformly stretched
 * vector icon parsed from a resource path string and capped at 32 units high.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Ralsalor.Core.MarkerComponents;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using Ralsalor.Printing.GridReliant.Properties;
using Path = System.Windows.Shapes.Path;

namespace Ralsalor.Printing.GridReliant.Services.CellContentGenerators
{
    public class VariableSequenceCellContentGenerator : ICellContentGenerator
    {
        public bool IsSupported(IGridComponentSettings settings)
        {
            return settings is IVariableSequenceSettings;
        }

        /// <summary>
        /// The settings only matter to IsSupported, so every supported cell gets a new Path showing
        /// the same icon.
        /// </summary>
        public FrameworkElement GenerateContent(IGridComponentSettings settings)
        {
            return new Path
            {
                Stretch = Stretch.Uniform,
                MaxHeight = 32,
                Fill = Brushes.Black,
                Data = Geometry.Parse(Resources.EditVariableSequence)
            };
        }
    }
}
