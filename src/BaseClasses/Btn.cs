/*
 * RadioButton subclass whose static constructor makes WPF look up a default style keyed to Btn
 * rather than RadioButton.
 */
using System.Windows;
using System.Windows.Controls;

namespace Turnierverwaltung.BaseClasses
{
    public class Btn : RadioButton
    {
        static Btn()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Btn), new FrameworkPropertyMetadata(typeof(Btn)));
        }
    }
}
