// Stand-in for the host program's node and plot objects (not the host itself): a node that
// answers attribute values given to it, and a plot object that holds the values set on it.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BelneLia.LanroVex.Happ
{
    public interface IHNode
    {
        dynamic this[object attribute, object option] { get; }
    }

    public interface IHWizardPlot
    {
        void Clear();
        void SetValue(string name, string value);
    }

    public class HNode : IHNode
    {
        private readonly IDictionary<int, object> _values;

        public HNode(IDictionary<int, object> values)
        {
            _values = values;
        }

        public dynamic this[object attribute, object option]
        {
            get { return _values[(int)attribute]; }
        }
    }

    [Guid("25471305-53D0-4CDC-A7BB-2AD070019BAB")]
    public class HWizardPlot : IHWizardPlot
    {
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public void Clear()
        {
            Values.Clear();
        }

        public void SetValue(string name, string value)
        {
            Values[name] = value;
        }
    }
}
