// Does the host program's part: loads the module, creates its manager and drives it for one
// node, given as a controller type and a block path (no arguments: no node is selected).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The module is loaded from the executable's own folder, and First throws
            // InvalidOperationException if no type in it derives from PlotModuleBase.
            Assembly module = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WpfPLControllers.dll"));
            Type moduleType = module.GetTypes().First(t => t.IsSubclassOf(typeof(PlotModuleBase)));
            // The manager's type comes from the RibbonPlotWizardMgrAttribute on the module class;
            // without that attribute GetCustomAttribute returns null and this line throws.
            var mgr = (IRibbonPlotWizardMgr)Activator.CreateInstance(moduleType.GetCustomAttribute<RibbonPlotWizardMgrAttribute>().ManagerType);

            // args[0] goes under key 6 as the controller type and args[1] under key 65 as the
            // block path; with fewer than two arguments the node is null, which lists no plot
            // types.
            object node = args.Length < 2 ? null : new HNode(new Dictionary<int, object> { { 6, args[0] }, { 65, args[1] } });
            object wizard = new HWizardPlot();
            // The same wizard variable is passed by ref to SetContext and to each plot type's
            // Context, and is cast to HWizardPlot at 46, which throws if something else was put
            // there.
            mgr.SetContext(node, ref wizard);

            var tagIds = new List<string>();
            Console.WriteLine("Plot types: " + mgr.SupportedPlotTypes(ref tagIds) + ", listed: " + string.Join(", ", tagIds));
            foreach (string tagId in tagIds)
            {
                IRibbonPlotWizardType plotType = null;
                mgr.GetPlotType(tagId, ref plotType);
                // Each plot type must also implement IPlotWizardTemplate, or this cast throws
                // InvalidCastException.
                var template = (IPlotWizardTemplate)plotType;
                string caption = null, config = null;
                double height = 0, width = 0, minHeight = 0, minWidth = 0;
                // Starting at -1 shows in the output whether Context ever set ierror.
                int ierror = -1;
                template.SetCaption(ref caption);
                template.SetDefaultHeight(ref height);
                template.SetDefaultWidth(ref width);
                template.SetMinHeight(ref minHeight);
                template.SetMinWidth(ref minWidth);
                plotType.Context(node, ref wizard, ref ierror);
                plotType.GetConfigData(ref config);
                Console.WriteLine("[" + tagId + "] caption: " + caption);
                Console.WriteLine("tooltip: " + template.TooltipHeaderForRibbonItem + ": " + template.TooltipContentForRibbonItem);
                Console.WriteLine("size: " + height + " x " + width + ", at least " + minHeight + " x " + minWidth);
                Console.WriteLine("defaults: " + string.Join(", ", ((HWizardPlot)wizard).Values.Select(v => v.Key + "=" + v.Value)));
                Console.WriteLine("ierror: " + ierror);
                Console.WriteLine("config: " + config);
            }
        }
    }
}
