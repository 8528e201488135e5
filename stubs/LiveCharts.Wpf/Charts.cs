// Stand-in for the LiveCharts.Wpf chart library (a renderer, which no registry here serves):
// the chart keeps its axes, series and values and draws nothing.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LiveCharts
{
    public class ChartValues<T> : ObservableCollection<T>
    {
    }
}

namespace LiveCharts.Wpf
{
    public class AxesCollection : List<Axis>
    {
    }

    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty LabelsProperty =
            DependencyProperty.Register("Labels", typeof(IList<string>), typeof(Axis));

        public IList<string> Labels
        {
            get => (IList<string>)GetValue(LabelsProperty);
            set => SetValue(LabelsProperty, value);
        }
    }

    public class LineSeries : FrameworkElement
    {
        /// <summary>
        /// Values takes any IEnumerable in this stub, whereas LiveCharts types it as IChartValues.
        /// </summary>
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register("Values", typeof(IEnumerable), typeof(LineSeries));

        public IEnumerable Values
        {
            get => (IEnumerable)GetValue(ValuesProperty);
            set => SetValue(ValuesProperty, value);
        }
    }

    public class CartesianChart : Control
    {
        public AxesCollection AxisX { get; } = new AxesCollection();
        public AxesCollection AxisY { get; } = new AxesCollection();
        public List<LineSeries> Series { get; } = new List<LineSeries>();

        public CartesianChart()
        {
            // The parts are no children of the chart: hand them its DataContext so their bindings resolve.
            DataContextChanged += (s, e) =>
            {
                foreach (FrameworkElement part in AxisX.Concat(AxisY).Cast<FrameworkElement>().Concat(Series))
                    part.DataContext = e.NewValue;
            };
        }
    }
}
