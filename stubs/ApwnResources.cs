// Stand-in for the host program's localized labels: plain English ones.
namespace BelneLia.LanroVex.Localization.WpfPlotWizards
{
    public static class ApwnResources
    {
        public const string MMPID_Result_PID_ProcessVariable = "Process variable (PV)";
        public const string MMPID_Result_PID_SetPoint = "Set point (SP)";
        public const string MMPID_Result_PID_Output = "Output (OP)";
        public const string MMPID_Plot_Output = "Output";
        public const string MMPID_Plot_ControllerOutput = "Controller output";
        public const string MMOperatingSteps_Steps_Config_ProcessVariable = "Process variable";
    }
}
