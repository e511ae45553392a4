/*
 * Supplies a ribbon plot wizard entry that turns a controller node into the configuration text for
 * a time plot. The constructor builds three lookup tables keyed by controller type and loads an
 * embedded icon. The host sets and reads state through the interface members, then calls Context
 * with a node and a plot object. Context reads the controller type and block path from the node
 * and, for a known type, assembles a "!"-separated list of "Key:$Value" pairs. GetConfigData then
 * returns that text until SetConfigData replaces it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using WpfPlotwizard;
using BelneLia.LanroVex.Localization.WpfPlotWizards;
using BelneLia.LanroVex.Localization;

namespace WpfPLControllers
{
  /// <summary>
  /// The ProgId lets COM clients create this class by the name "WpfPLControllers.Summary".
  /// </summary>
  [ProgId("WpfPLControllers.Summary")]
  public class Summary : IRibbonPlotWizardType, IPlotWizardTemplate
  {
    /// <summary>
    /// Set by the WizardPlot setter or by Context; because both use "as", an object that is not an
    /// IHWizardPlot is stored as null.
    /// </summary>
    private IHWizardPlot _wizardPlot = null;

    private IHNode _context = null;
    /// <summary>
    /// Declared dynamic, so the Pot.T member chains used below are resolved at run time and a
    /// missing member fails only when called.
    /// </summary>
    private dynamic _mvarControlContext;
    private string _plotName = null;
    /// <summary>
    /// Held and handed back unchanged through CxsNode; no other code here reads it.
    /// </summary>
    private object _nodeCxs = null;

    // internal variables
    private System.Drawing.Image _imgBitmap = null;
    private PlotwizardHelper _help = new PlotwizardHelper();
    /// <summary>
    /// Stays false: the constructor and Context both set it to false and nothing else writes it.
    /// </summary>
    private bool _bHasInputDialog = false;
    private bool _bCheckDataOnly = false;
    /// <summary>
    /// Receives the last value passed to SetFieldData for either the summary field or the time
    /// field.
    /// </summary>
    private string _variableUnit = string.Empty;
    /// <summary>
    /// Empty until Context builds the plot configuration or SetConfigData stores one; GetConfigData
    /// returns whichever ran last.
    /// </summary>
    private string _currentConfigValue = string.Empty;

    /// <summary>
    /// The three dictionaries share the same seven case-sensitive keys, and arrays at one key have
    /// equal lengths, so index i in each describes the same plotted variable, e.g. PID index 2 is
    /// MANIPULAT_VAR, its "(OP)" axis name and the output group.
    /// </summary>
    private Dictionary<string, string[]> _VarNamesDic = null;
    private Dictionary<string, string[]> _sYAxisNameDic = null;
    private Dictionary<string, string[]> _sYAxisGroupDic = null;

    private string sTimePlot = "TimePlot";
    private string _sTitle = string.Empty;

    #region UNIQUE_ID

    /// <summary>
    /// Starts equal to _SummaryId but can be replaced through TagID, while _SummaryId stays fixed
    /// for field-name comparisons.
    /// </summary>
    private string _uniqueId = WpfPLControlsResource.Summary_ID;
    private readonly string _SummaryId = WpfPLControlsResource.Summary_ID;
    private readonly string _timeUnitFieldId = WpfPLControlsResource.Time;
    #endregion

    public Summary()
    {
      _bHasInputDialog = false;
      _currentConfigValue = string.Empty;
      // Must run before Context is called, since Context indexes all three dictionaries with the
      // controller type.
      SetVariables();


      // check the image
      if (_imgBitmap == null)
      {
        Assembly assem = Assembly.GetExecutingAssembly();
        // GetManifestResourceStream returns null when no resource has this exact name, and the
        // Bitmap constructor then throws, so a renamed icon makes construction fail.
        System.IO.Stream config = assem.GetManifestResourceStream("WpfPLControllers.Images.temp.ico");
        _imgBitmap = new System.Drawing.Bitmap(config);
      }
    }

    private void SetVariables()
    {
      _VarNamesDic = new Dictionary<string, string[]>() {
        {"PID", new string[]{"PROCESS_VAR","SET_POINT", "MANIPULAT_VAR"} },
        {"SPLITRANGE", new string[]{"PROCESS_VAR","MANIPULAT_VAR", "MANIPULAT_VAR_2"} },
        {"DEADTIME", new string[]{"PROCESS_VAR","MANIPULAT_VAR"} },
        {"LAG", new string[]{"PROCESS_VAR","MANIPULAT_VAR"} },
        {"RATIO", new string[]{"PROCESS_VAR","PROCESS_VAR_2","MANIPULAT_VAR"} },
        {"COMPARATOR", new string[]{"PROCESS_VAR","PROCESS_VAR_2","MANIPULAT_VAR"} },
        {"MULTIPLY", new string[]{"PROCESS_VAR","PROCESS_VAR_2","MANIPULAT_VAR"} }
      };

      _sYAxisNameDic = new Dictionary<string, string[]>()
      {
        {"PID", new string[]{ApwnResources.MMPID_Result_PID_ProcessVariable, ApwnResources.MMPID_Result_PID_SetPoint, ApwnResources.MMPID_Plot_Output + " (OP)"} },
        {"SPLITRANGE", new string[]{ApwnResources.MMPID_Result_PID_ProcessVariable, ApwnResources.MMPID_Plot_ControllerOutput + " 1 (OP1)", ApwnResources.MMPID_Plot_ControllerOutput + " 2 (OP2)"} },
        {"DEADTIME", new string[]{ApwnResources.MMPID_Result_PID_ProcessVariable, ApwnResources.MMPID_Result_PID_Output} },
        {"LAG", new string[]{ApwnResources.MMPID_Result_PID_ProcessVariable, ApwnResources.MMPID_Result_PID_Output} },
        {"RATIO", new string[]{ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable + " 1 (PV1)", ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable + " 2 (PV2)", ApwnResources.MMPID_Result_PID_Output} },
        {"COMPARATOR", new string[]{ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable + " 1 (PV1)", ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable + " 2 (PV2)", ApwnResources.MMPID_Result_PID_Output} },
        {"MULTIPLY", new string[]{ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable + " 1 (PV1)", ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable + " 2 (PV2)", ApwnResources.MMPID_Result_PID_Output} },
      };

      // Equal group strings place variables in one group: for PID the process variable and set
      // point share the ProcessVariable text while the output gets Plot_Output.
      _sYAxisGroupDic = new Dictionary<string, string[]>()
      {
        {"PID", new string[]{ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable, ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable, ApwnResources.MMPID_Plot_Output} },
        {"SPLITRANGE", new string[]{ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable, ApwnResources.MMPID_Plot_Output, ApwnResources.MMPID_Plot_Output} },
        {"DEADTIME", new string[]{ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable, ApwnResources.MMPID_Plot_Output} },
        {"LAG", new string[]{ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable, ApwnResources.MMPID_Plot_Output} },
        {"RATIO", new string[]{ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable, ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable, ApwnResources.MMPID_Plot_Output} },
        {"COMPARATOR", new string[]{ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable, ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable, ApwnResources.MMPID_Plot_Output} },
        {"MULTIPLY", new string[]{ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable, ApwnResources.MMOperatingSteps_Steps_Config_ProcessVariable, ApwnResources.MMPID_Plot_Output} },
      };
    }

    #region IRibbonPlotWizardType implementation

    public void SetCaption(ref string caption)
    {
      caption = WpfPLControlsResource.Summary_ID;
    }

    /// <summary>
    /// Default and minimum sizes are the same, 380 high by 300 wide, so the plot opens at its
    /// smallest allowed size.
    /// </summary>
    public void SetDefaultHeight(ref double defaultHeight)
    {
      defaultHeight = 380;
    }

    public void SetDefaultWidth(ref double defaultWidth)
    {
      defaultWidth = 300;
    }

    public void SetMinHeight(ref double minHeight)
    {
      minHeight = 380;
    }

    public void SetMinWidth(ref double minWidth)
    {
      minWidth = 300;
    }

    public string TooltipContentForRibbonItem
    {
      get { return WpfPLControlsResource.Summary_TooltipContent; }
    }

    public string TooltipHeaderForRibbonItem
    {
      // The header shows the same resource text as the caption.
      get { return WpfPLControlsResource.Summary_ID; }
    }

    string IRibbonPlotWizardType.TagID
    {
      get { return _uniqueId; }
      set { _uniqueId = value; }
    }

    string IRibbonPlotWizardType.Name
    {
      get { return _plotName; }
      set { _plotName = value; }
    }

    object IRibbonPlotWizardType.WizardPlot
    {
      get
      {
        return _wizardPlot;
      }
      set
      {
        _wizardPlot = value as IHWizardPlot;
      }
    }

    object IRibbonPlotWizardType.CxsNode
    {
      get { return _nodeCxs; }
      set { _nodeCxs = value; }
    }

    Image IRibbonPlotWizardType.ImageIcon
    {
      get
      {
        return _imgBitmap;
      }
    }

    bool IRibbonPlotWizardType.HasInputDialog
    {
      get { return _bHasInputDialog; }
    }

    string IRibbonPlotWizardType.HelpFile
    {
      get { return _help.GetHelpFileName(); }
    }

    long IRibbonPlotWizardType.HelpID
    {
      get { return _help.GetHelpID(); }
    }

    List<string> IRibbonPlotWizardType.SupportedDataFields
    {
      // A new empty list on each call, so the host is offered no data fields; SupportedStyleFields
      // does the same for style fields.
      get { return new List<string>(); }
    }

    List<string> IRibbonPlotWizardType.SupportedStyleFields
    {
      get { return new List<string>(); }
    }

    List<string> IRibbonPlotWizardType.FieldDataOptionList(string sFieldName)
    {
      // CompareTo returns 0 when the strings compare equal under the current culture; a null
      // sFieldName throws here because the call is made on it.
      if (sFieldName.CompareTo(_SummaryId) == 0)
      {
        List<string> options = new List<string>();
        // Copies each unit string from the dynamic ValidValues result into a new list; any other
        // field name gets null instead of an empty list.
        foreach (string option in _mvarControlContext.Pot.T.ValidValues("units"))
        {
          options.Add(option);
        }

        return options;
      }
      return null;
    }

    void IRibbonPlotWizardType.GetFieldData(string sFieldName, ref string sCurrentVal)
    {
      if (sFieldName.CompareTo(_SummaryId) == 0)
      {
        // For any other field name sCurrentVal keeps the value the caller passed in.
        sCurrentVal = _mvarControlContext.Pot.T.Units("CurrentUnits");
      }
    }

    void IRibbonPlotWizardType.SetFieldData(string sFieldName, string sValue)
    {
      // Both branches store into the same field, so a later time-field value overwrites an earlier
      // summary-field value.
      if (sFieldName.CompareTo(_SummaryId) == 0)
      {
        _variableUnit = sValue;
      }
      else if (sFieldName.CompareTo(_timeUnitFieldId) == 0)
      {
        _variableUnit = sValue;
      }
    }

    void IRibbonPlotWizardType.ShowInputDialog()
    {

    }

    RibbonControlType IRibbonPlotWizardType.GetFieldCtrlType(string sField)
    {
      return RibbonControlType.Default;
    }

    void IRibbonPlotWizardType.GetFieldStyle(string sFieldName, ref string sCurrentVal)
    {

    }

    void IRibbonPlotWizardType.SetFieldStyle(string sFieldName, string sValue)
    {

    }

    void IRibbonPlotWizardType.GetConfigData(ref string sConfigValue)
    {
      sConfigValue = _currentConfigValue;
    }

    void IRibbonPlotWizardType.SetConfigData(string sValue)
    {
      // Overwrites the configuration built by Context until Context runs again.
      _currentConfigValue = sValue;
    }

    public bool CheckDataOnly
    {
      get
      {
        return _bCheckDataOnly;
      }
      set
      {
        _bCheckDataOnly = value;
      }
    }

    void IRibbonPlotWizardType.Context(object HNode, ref object HWizardPlot, ref int ierror)
    {
      // ierror records how far setup got: 1 means a null argument, 2 means HNode is not an IHNode,
      // 3 means a node read threw or the node is not one of the seven controller types, 4 means the
      // title step threw, and 0 means success.
      ierror = 1;
      if (HWizardPlot == null || HNode == null)
        return;

      ierror = 2;
      // Earlier state is not rolled back on an early return: a return with ierror 3 has already
      // replaced _context and _wizardPlot.
      _context = HNode as IHNode;
      if (_context == null)
      {
        return;
      }

      ierror = 3;
      _wizardPlot = HWizardPlot as IHWizardPlot;
      _bHasInputDialog = false;

      // Node indexes 6 and 65 are read as the controller type and the block path; a type that is
      // not a key of the three dictionaries built in SetVariables has no summary plot.
      string controllerType = _context[6, System.Type.Missing];
      string blockPath = _context[65, System.Type.Missing];
      // Checking for null first avoids ContainsKey throwing on a null key.
      if (controllerType == null || !_VarNamesDic.ContainsKey(controllerType))
      {
        return;
      }

      ierror = 4;

      _sTitle = WpfPLControlsResource.ControllersTitle + controllerType;
      // Every "%ID%" in the combined title is replaced with the block path; a null block path
      // removes the placeholder.
      _sTitle = _sTitle.Replace("%ID%", blockPath);

      // For LAG the text starts
      // "Type:$TimePlot!VarPaths:$PROCESS_VAR!VarPaths:$MANIPULAT_VAR!PlotTitle:$" plus the title,
      // followed by two YAxisNames and two YAxisGroup pairs in dictionary order.
      StringBuilder builder = new StringBuilder("");
      builder.Append("Type:$").Append(sTimePlot);
      foreach (string vars in _VarNamesDic[controllerType])
      {
        builder.Append("!VarPaths:$").Append(vars);
      }
      builder.Append("!PlotTitle:$").Append(_sTitle);
      foreach (string name in _sYAxisNameDic[controllerType])
      {
        builder.Append("!YAxisNames:$").Append(name);
      }
      foreach (string group in _sYAxisGroupDic[controllerType])
      {
        builder.Append("!YAxisGroup:$").Append(group);
      }
      // PlotSettings is appended last, so its XML value runs from "$" to the end of the string.
      builder.Append("!BlockPath:$").Append(blockPath)
             .Append("!TabTitle:$").Append(_sTitle)
             .Append("!PlotSettings:$");
      // PID, SPLITRANGE and DEADTIME get separate Y axes; the other four types share one axis. The
      // verbatim XML keeps its line breaks and indentation.
      if (controllerType == "PID" || controllerType == "SPLITRANGE" || controllerType == "DEADTIME")
      {
        builder.Append(@"<Scpc ShowMultipleYAxes=""true"">
	                    <OtherSettings>
		                    <ShowTitle>true</ShowTitle>
                            <ShowLegend>true</ShowLegend>
	                    </OtherSettings>
                    </Scpc>");
      }
      else
      {
        builder.Append(@"<Scpc ShowMultipleYAxes=""false"">
	                    <OtherSettings>
		                    <ShowTitle>true</ShowTitle>
                            <ShowLegend>true</ShowLegend>
	                    </OtherSettings>
                    </Scpc>");
      }
      // Stored so that the next GetConfigData hands this text to the host.
      _currentConfigValue = builder.ToString();

      ierror = 0;
    }

    public void UpdateWizardData()
    {

    }

    #endregion IRibbonPlotWizardType implementation
  }
}
