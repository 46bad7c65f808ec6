namespace PMSLIB
{
    public static class Constants
    {
        /// <summary>
        /// Campaign types, numbered from 1 as the CampaignTypeId values StepManager compares them with.
        /// </summary>
        public enum CampaignType
        {
            PanelBuilding = 1,
            RiverSamplingInternal = 2,
            RiverSamplingExternal = 3,
            CustomPanels = 4,
            PanelAugmentation = 5,
            PopUpAProfiler = 6
        }
    }

    // Wizard steps: numbered 1 to 6, the same as the step images (1.gif to 6.gif) StepManager pairs them with.

    public enum PBPopUpProfilerSteps
    {
        BasicDetails = 1,
        QSetup = 2,
        GenerateLink = 3,
        PixelCodeSetup = 4,
        Test = 5,
        Publish = 6
    }

    public enum PBPanelBuildingSteps
    {
        BasicDetails = 1,
        QSetup = 2,
        GenerateLink = 3,
        PixelCodeSetup = 4,
        Test = 5,
        Publish = 6
    }

    public enum PBRiverSamplingInternalSteps
    {
        BasicDetails = 1,
        QSetup = 2,
        GenerateLink = 3,
        PixelCodeSetup = 4,
        Test = 5,
        Publish = 6
    }

    public enum PBRiverSamplingExternalSteps
    {
        BasicDetails = 1,
        PrescreenerURL = 2,
        GenerateLink = 3,
        PixelCodeSetup = 4,
        Test = 5,
        Publish = 6
    }

    public enum PBCustomPanelSteps
    {
        BasicDetails = 1,
        ClientLink = 2,
        GenerateLink = 3,
        PixelCodeSetup = 4,
        Test = 5,
        Publish = 6
    }
}
