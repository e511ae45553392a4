/*
 * Tests the controllers module through the contracts the host uses. Each test creates the manager
 * from the type named on ControlersPlotWizardModule's attribute and gives it a node and a fresh
 * HWizardPlot through SetContext, then asks it for plot types. The tests check that a PID node
 * lists Summary while a null or PUMP node lists nothing. They also check that GetPlotType writes
 * defaults onto the plot object and keeps the reference for an unknown tag, that Context builds a
 * block's configuration string, and which codes Context leaves in ierror.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using Xunit;

namespace WpfPLControllers.Tests
{
    public class ManagerTests
    {
        /// <summary>
        /// Key 6 carries the controller type and key 65 the block path; the expected configuration
        /// at 373 shows both read back as LAG and B2.
        /// </summary>
        private static HNode Node(string controllerType, string blockPath)
        {
            return new HNode(new Dictionary<int, object> { { 6, controllerType }, { 65, blockPath } });
        }

        /// <summary>Creates the manager as the host does, from the module's attribute.</summary>
        private static IRibbonPlotWizardMgr Manager(object node, object wizard)
        {
            Type managerType = typeof(ControlersPlotWizardModule).GetCustomAttribute<RibbonPlotWizardMgrAttribute>().ManagerType;
            var mgr = (IRibbonPlotWizardMgr)Activator.CreateInstance(managerType);
            // Every helper calls SetContext before returning the manager, so later calls in a test
            // run against that node and plot object.
            mgr.SetContext(node, ref wizard);
            return mgr;
        }

        private static string Config(string controllerType, string blockPath)
        {
            object node = Node(controllerType, blockPath), wizard = new HWizardPlot();
            IRibbonPlotWizardType plotType = null;
            Manager(node, wizard).GetPlotType("Summary", ref plotType);
            int ierror = -1;
            string config = null;
            plotType.Context(node, ref wizard, ref ierror);
            plotType.GetConfigData(ref config);
            // Asserting 0 here keeps a configuration from a failed Context from being compared.
            Assert.Equal(0, ierror);
            // Collapses each run of whitespace to one space, so the expected string at 373 does
            // not depend on the line breaks or indentation of the XML.
            return Regex.Replace(config, @"\s+", " ");
        }

        [Fact]
        public void ListsSummaryForAControllerNodeAndNothingForAnyOtherNode()
        {
            var tagIds = new List<string>();
            // SupportedPlotTypes returns the count of listed tags, 1 here, and fills the list it
            // is given.
            Assert.Equal(1, Manager(Node("PID", "B1"), new HWizardPlot()).SupportedPlotTypes(ref tagIds));
            Assert.Equal(new[] { "Summary" }, tagIds);

            // tagIds still holds "Summary" from the call above, so asserting Empty shows the
            // manager clears the list rather than appending to it.
            Manager(null, new HWizardPlot()).SupportedPlotTypes(ref tagIds);
            Assert.Empty(tagIds);

            Manager(Node("PUMP", "B3"), new HWizardPlot()).SupportedPlotTypes(ref tagIds);
            Assert.Empty(tagIds);
        }

        [Fact]
        public void GetPlotTypeHandsBackSummaryWithItsDefaultsAndLeavesAnUnknownTag()
        {
            var wizard = new HWizardPlot();
            IRibbonPlotWizardMgr mgr = Manager(Node("LAG", "B2"), wizard);
            IRibbonPlotWizardType plotType = null;

            mgr.GetPlotType("Summary", ref plotType);
            Assert.Equal("Summary", plotType.TagID);
            // GetPlotType takes no plot object, so these defaults land on the wizard handed to
            // SetContext.
            Assert.Equal("TimePlot", wizard.Values["PlotType"]);
            Assert.Equal("true", wizard.Values["ShowLegend"]);

            IRibbonPlotWizardType given = plotType;
            // An unknown tag leaves the reference as it was rather than setting it to null.
            mgr.GetPlotType("Unknown", ref plotType);
            Assert.Same(given, plotType);
        }

        [Fact]
        public void ContextBuildsTheConfigurationOfTheBlock()
        {
            Assert.Equal("Type:$TimePlot!VarPaths:$PROCESS_VAR!VarPaths:$MANIPULAT_VAR!PlotTitle:$Controller B2 - LAG"
                + "!YAxisNames:$Process variable (PV)!YAxisNames:$Output (OP)!YAxisGroup:$Process variable!YAxisGroup:$Output"
                + "!BlockPath:$B2!TabTitle:$Controller B2 - LAG!PlotSettings:$<Scpc ShowMultipleYAxes=\"false\"> <OtherSettings>"
                + " <ShowTitle>true</ShowTitle> <ShowLegend>true</ShowLegend> </OtherSettings> </Scpc>", Config("LAG", "B2"));
            // For a PID node the settings ask for multiple Y axes, where the LAG node's settings
            // ask for none.
            Assert.Contains("<Scpc ShowMultipleYAxes=\"true\">", Config("PID", "B1"));
        }

        [Fact]
        public void ContextRecordsWhyItStopped()
        {
            object wizard = new HWizardPlot(), noWizard = null;
            IRibbonPlotWizardType plotType = null;
            Manager(null, wizard).GetPlotType("Summary", ref plotType);
            int ierror = -1;

            // A null node gives 1, and so does a null plot object at 390, while an object that is
            // not a node gives 2 at 392.
            plotType.Context(null, ref wizard, ref ierror);
            Assert.Equal(1, ierror);
            plotType.Context(Node("PID", "B1"), ref noWizard, ref ierror);
            Assert.Equal(1, ierror);
            plotType.Context("not a node", ref wizard, ref ierror);
            Assert.Equal(2, ierror);
        }
    }
}
