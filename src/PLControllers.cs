/*
 * Builds a ribbon plot-wizard manager that parses an embedded text resource into plot type
 * definitions and maps supported tag ids to handler objects. SetContext stores the node and wizard
 * that later calls use; `_hnode` stays null until it runs. SupportedPlotTypes loads each type's
 * defaults into a scratch wizard and keeps the tag ids whose handler accepts the context.
 * GetPlotType returns a handler and loads that type's defaults into the caller's wizard.
 */
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using WpfPlotWizardsHelper;

namespace WpfPLControllers
{
    [ProgId("WpfPLControllers.RibbonPlotWizardMgr")]
    public partial class RibbonPlotWizardMgr : IRibbonPlotWizardMgr
    {
        #region Members

        private IHNode _hnode;
        private IHWizardPlot _wizardPlot;

        private Assembly _asm;
        /// <summary>
        /// Only "Summary" gets a handler, so only a parsed type whose TagId is "Summary" can ever
        /// be reported as having data.
        /// </summary>
        private static string[] supportedTypes = { "Summary"};
        /// <summary>
        /// Static, so all instances share one list, and each constructor clears and reparses it in
        /// Initialize.
        /// </summary>
        private static List<PWRPlotType> _lspwrTypes = new List<PWRPlotType>();
        private Dictionary<string, IRibbonPlotWizardType> _dicTagIdToPlotType;
        private IHWizardPlot _tempWizard;
        private PWRParser _pwrParser;

        #endregion Members

        #region Constructors

        public RibbonPlotWizardMgr()
        {
            _pwrParser = new PWRParser();
            // A COM-created scratch wizard kept apart from `_wizardPlot`, so probing types in
            // SupportedPlotTypes leaves the caller's wizard untouched.
            _tempWizard = (IHWizardPlot)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("25471305-53D0-4CDC-A7BB-2AD070019BAB")));
            Initialize();
        }

        #endregion Constructors

        #region Implementing IRibbonPlotWizardMgr

        /// <summary>
        /// Returns the count of all parsed types, not how many were added: with 3 parsed types of
        /// which 1 has data, it returns 3 and lsTagIds holds one id.
        /// </summary>
        long IRibbonPlotWizardMgr.SupportedPlotTypes(ref List<string> lsTagIds)
        {
            lsTagIds.Clear();

            for (int i = 0; i < _lspwrTypes.Count; ++i)
            {
                PWRPlotType pwrPlotType = _lspwrTypes[i];
                IRibbonPlotWizardType iplotType = null;
                // The scratch wizard is reused for every type, so it is cleared before each type's
                // defaults are written.
                _tempWizard.Clear();
                _pwrParser.FillDefaultPlotVal(pwrPlotType, ref _hnode, ref _tempWizard);
                if (DoesPlotTypeHaveData(pwrPlotType.TagId, ref iplotType, ref _tempWizard))
                {
                    lsTagIds.Add(pwrPlotType.TagId);
                }
            }
            return _lspwrTypes.Count;
        }

        /// <summary>
        /// Returns 0 on every path; an unknown tag leaves plwType as it was.
        /// </summary>
        long IRibbonPlotWizardMgr.GetPlotType(string sTagId, ref IRibbonPlotWizardType plwType)
        {
            if (_dicTagIdToPlotType.ContainsKey(sTagId))
            {
                plwType = _dicTagIdToPlotType[sTagId];

                if (plwType == null)
                {
                    return 0;
                }

                PWRPlotType pwrPlotType = null;
                // Looks up the parsed definition for the tag, whose defaults are then written into
                // the context wizard from SetContext.
                _pwrParser.FindPlotType(sTagId, ref _lspwrTypes, ref pwrPlotType);
                _pwrParser.FillDefaultPlotVal(pwrPlotType, ref _hnode, ref _wizardPlot);
            }
            return 0;
        }

        void IRibbonPlotWizardMgr.SetContext(object oNode, ref object oWizard)
        {
            _hnode = oNode as IHNode;
            _wizardPlot = oWizard as IHWizardPlot;
        }

        void IRibbonPlotWizardMgr.ShowInputDialog(string sPlotName)
        {
        }

        #endregion Implementing IRibbonPlotWizardMgr

        #region Private Methods

        private void InitializeWizardPlot()
        {
        }

        private void Initialize()
        {
            _asm = Assembly.GetExecutingAssembly();
            using (var reader = new StreamReader(_asm.
                GetManifestResourceStream("WpfPLControllers.Text.Controlerspwr.txt")))
            {
                _lspwrTypes.Clear();
                _pwrParser.ParsePwrFile(reader, ref _lspwrTypes);
            }


            _dicTagIdToPlotType = new Dictionary<string, IRibbonPlotWizardType>();
            foreach (string aType in supportedTypes)
            {
                if (aType == "Summary")
                {
                    _dicTagIdToPlotType.Add(aType, new Summary());
                }
            }
        }

        private bool DoesPlotTypeHaveData(string sTagId, ref IRibbonPlotWizardType iplotType, ref IHWizardPlot iWizardPlot)
        {
            int nRet = 0;
            if (_dicTagIdToPlotType.ContainsKey(sTagId))
            {
                iplotType = _dicTagIdToPlotType[sTagId];

                if (iplotType == null)
                {
                    return false;
                }

                object oWizardPlot = iWizardPlot;
                // The handler reports through nRet; only 0 counts as having data.
                iplotType.Context(_hnode, ref oWizardPlot, ref nRet);
                if (nRet == 0)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Private Methods
    }

    /// <summary>
    /// Ties the manager's ProgId string to its type for this module.
    /// </summary>
    [RibbonPlotWizardMgrAttribute("WpfPLControllers.RibbonPlotWizardMgr", typeof(RibbonPlotWizardMgr))]
    public class ControlersPlotWizardModule : PlotModuleBase
    {
        public ControlersPlotWizardModule()
        {

        }
    }

}
