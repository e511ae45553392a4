// Stand-in for the host program's plot-wizard contracts, by which it drives a module's manager
// and plot types.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace BelneLia.LanroVex.Infrastructure
{
    public enum RibbonControlType
    {
        Default
    }

    public interface IRibbonPlotWizardMgr
    {
        long SupportedPlotTypes(ref List<string> lsTagIds);
        long GetPlotType(string sTagId, ref IRibbonPlotWizardType plwType);
        void SetContext(object oNode, ref object oWizard);
        void ShowInputDialog(string sPlotName);
    }

    public interface IRibbonPlotWizardType
    {
        string TagID { get; set; }
        string Name { get; set; }
        object WizardPlot { get; set; }
        object CxsNode { get; set; }
        Image ImageIcon { get; }
        bool HasInputDialog { get; }
        string HelpFile { get; }
        long HelpID { get; }
        List<string> SupportedDataFields { get; }
        List<string> SupportedStyleFields { get; }
        List<string> FieldDataOptionList(string sFieldName);
        void GetFieldData(string sFieldName, ref string sCurrentVal);
        void SetFieldData(string sFieldName, string sValue);
        void ShowInputDialog();
        RibbonControlType GetFieldCtrlType(string sField);
        void GetFieldStyle(string sFieldName, ref string sCurrentVal);
        void SetFieldStyle(string sFieldName, string sValue);
        void GetConfigData(ref string sConfigValue);
        void SetConfigData(string sValue);
        void Context(object HNode, ref object HWizardPlot, ref int ierror);
    }

    public interface IPlotWizardTemplate
    {
        void SetCaption(ref string caption);
        void SetDefaultHeight(ref double defaultHeight);
        void SetDefaultWidth(ref double defaultWidth);
        void SetMinHeight(ref double minHeight);
        void SetMinWidth(ref double minWidth);
        string TooltipContentForRibbonItem { get; }
        string TooltipHeaderForRibbonItem { get; }
    }

    /// <summary>
    /// The host looks for the classes derived from this one and creates the manager that their
    /// RibbonPlotWizardMgrAttribute names.
    /// </summary>
    public abstract class PlotModuleBase
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RibbonPlotWizardMgrAttribute : Attribute
    {
        public RibbonPlotWizardMgrAttribute(string progId, Type managerType)
        {
            ProgId = progId;
            ManagerType = managerType;
        }

        public string ProgId { get; }
        public Type ManagerType { get; }
    }
}
