// Stand-in for the host program's plot-wizard helper library: it reads a module's list of plot
// types and sets their default values on a plot object. The help lookup is a plain stand-in.
using System.Collections.Generic;
using System.IO;
using BelneLia.LanroVex.Happ;

namespace WpfPlotWizardsHelper
{
    public class PWRPlotType
    {
        public PWRPlotType(string tagId)
        {
            TagId = tagId;
        }

        public string TagId { get; }
        public Dictionary<string, string> DefaultValues { get; } = new Dictionary<string, string>();
    }

    public class PWRParser
    {
        /// <summary>
        /// Reads "[TagId]" lines, each followed by its "Name=Value" defaults; blank lines and lines
        /// starting with '#' are skipped.
        /// </summary>
        public void ParsePwrFile(StreamReader reader, ref List<PWRPlotType> plotTypes)
        {
            PWRPlotType plotType = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    plotType = new PWRPlotType(line.Substring(1, line.Length - 2));
                    plotTypes.Add(plotType);
                }
                else if (plotType == null || equals < 0)
                {
                    throw new InvalidDataException("Not a plot type's default value: " + line);
                }
                else
                {
                    plotType.DefaultValues[line.Substring(0, equals)] = line.Substring(equals + 1);
                }
            }
        }

        public void FindPlotType(string tagId, ref List<PWRPlotType> plotTypes, ref PWRPlotType found)
        {
            found = plotTypes.Find(p => p.TagId == tagId) ?? found;
        }

        public void FillDefaultPlotVal(PWRPlotType plotType, ref IHNode node, ref IHWizardPlot wizardPlot)
        {
            if (plotType == null || wizardPlot == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string> value in plotType.DefaultValues)
            {
                wizardPlot.SetValue(value.Key, value.Value);
            }
        }
    }
}

namespace WpfPlotwizard
{
    public class PlotwizardHelper
    {
        public string GetHelpFileName()
        {
            return string.Empty;
        }

        public long GetHelpID()
        {
            return 0;
        }
    }
}
