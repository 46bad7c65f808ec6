/*
 * Builds the ordered six-step wizard definitions for each campaign type and picks one by campaign
 * type ID. Each builder returns a new list, so a caller can mark steps complete without affecting
 * other callers. Every list starts with Basic Details and ends with Generate Link, Pixel Code
 * Setup, Test and Publish; only the second step varies. Images follow list position, numbered 1 to
 * 6, with a g suffix for the unselected image.
 */
using System.Collections.Generic;
using PMSLIB;
using PMSBL.Entity;

namespace PMSBL.Manager
{
    public class StepManager
    {
        #region POP UP PROFILER

        /// <summary>
        /// Creates the list of wizard steps
        /// </summary>
        public List<Step> GetPBPopUpProfilerStep()
        {
            // Step IDs come from the PBPopUpProfilerSteps enum, so they follow that enum's values
            // rather than list position; every step begins with CompletionStatus false.
            List<Step> oSteps = new List<Step>();
            // Basic Details on pnlCampaignCreation opens every wizard built here.
            oSteps.Add(new Step() { ID = (int)PBPopUpProfilerSteps.BasicDetails, Name = "Basic Details", SelectedUrl = "~/Images/1.gif", UnSelectedUrl = "~/Images/1g.gif", CompletionStatus = false, ControlName = "pnlCampaignCreation" });
            // The second step is Q-Setup on pnlContent; apart from the enum supplying IDs, these
            // six entries match GetPBPanelBuildingStep and GetPBRiverSamplingInternalStep exactly.
            oSteps.Add(new Step() { ID = (int)PBPopUpProfilerSteps.QSetup, Name = "Q-Setup", SelectedUrl = "~/Images/2.gif", UnSelectedUrl = "~/Images/2g.gif", CompletionStatus = false, ControlName = "pnlContent" });
            oSteps.Add(new Step() { ID = (int)PBPopUpProfilerSteps.GenerateLink, Name = "Generate Link", SelectedUrl = "~/Images/3.gif", UnSelectedUrl = "~/Images/3g.gif", CompletionStatus = false, ControlName = "pnlLinkGeneration" });
            // Pixel Code Setup on pnlPixelCode and Test on pnlTesting are the same in every wizard
            // here.
            oSteps.Add(new Step() { ID = (int)PBPopUpProfilerSteps.PixelCodeSetup, Name = "Pixel Code Setup", SelectedUrl = "~/Images/4.gif", UnSelectedUrl = "~/Images/4g.gif", CompletionStatus = false, ControlName = "pnlPixelCode" });
            oSteps.Add(new Step() { ID = (int)PBPopUpProfilerSteps.Test, Name = "Test", SelectedUrl = "~/Images/5.gif", UnSelectedUrl = "~/Images/5g.gif", CompletionStatus = false, ControlName = "pnlTesting" });
            // Publish is always last; since image numbers follow position, moving a step means its
            // images no longer match where it sits.
            oSteps.Add(new Step() { ID = (int)PBPopUpProfilerSteps.Publish, Name = "Publish", SelectedUrl = "~/Images/6.gif", UnSelectedUrl = "~/Images/6g.gif", CompletionStatus = false, ControlName = "pnlPublish" });
            return oSteps;
        }

        #endregion

        #region PANEL BUILDING

        /// <summary>
        /// Creates the list of wizard steps
        /// </summary>
        public List<Step> GetPBPanelBuildingStep()
        {
            // IDs are cast from PBPanelBuildingSteps; GetStepListByCampaignTypeId returns this
            // list for both PanelBuilding and PanelAugmentation.
            List<Step> oSteps = new List<Step>();
            oSteps.Add(new Step() { ID = (int)PBPanelBuildingSteps.BasicDetails, Name = "Basic Details", SelectedUrl = "~/Images/1.gif", UnSelectedUrl = "~/Images/1g.gif", CompletionStatus = false, ControlName = "pnlCampaignCreation" });
            oSteps.Add(new Step() { ID = (int)PBPanelBuildingSteps.QSetup, Name = "Q-Setup", SelectedUrl = "~/Images/2.gif", UnSelectedUrl = "~/Images/2g.gif", CompletionStatus = false, ControlName = "pnlContent" });
            oSteps.Add(new Step() { ID = (int)PBPanelBuildingSteps.GenerateLink, Name = "Generate Link", SelectedUrl = "~/Images/3.gif", UnSelectedUrl = "~/Images/3g.gif", CompletionStatus = false, ControlName = "pnlLinkGeneration" });
            oSteps.Add(new Step() { ID = (int)PBPanelBuildingSteps.PixelCodeSetup, Name = "Pixel Code Setup", SelectedUrl = "~/Images/4.gif", UnSelectedUrl = "~/Images/4g.gif", CompletionStatus = false, ControlName = "pnlPixelCode" });
            oSteps.Add(new Step() { ID = (int)PBPanelBuildingSteps.Test, Name = "Test", SelectedUrl = "~/Images/5.gif", UnSelectedUrl = "~/Images/5g.gif", CompletionStatus = false, ControlName = "pnlTesting" });
            oSteps.Add(new Step() { ID = (int)PBPanelBuildingSteps.Publish, Name = "Publish", SelectedUrl = "~/Images/6.gif", UnSelectedUrl = "~/Images/6g.gif", CompletionStatus = false, ControlName = "pnlPublish" });
            return oSteps;
        }

        #endregion

        #region PANEL BUILDING - CUSTOM PANELS

        /// <summary>
        /// Creates the list of wizard steps
        /// </summary>
        public List<Step> GetPBCustomPanelStep()
        {
            // IDs come from PBCustomPanelSteps, which names a ClientLink step where the other
            // wizards have Q-Setup or Prescreener URL.
            List<Step> oSteps = new List<Step>();
            oSteps.Add(new Step() { ID = (int)PBCustomPanelSteps.BasicDetails, Name = "Basic Details", SelectedUrl = "~/Images/1.gif", UnSelectedUrl = "~/Images/1g.gif", CompletionStatus = false, ControlName = "pnlCampaignCreation" });
            // The second step is Client Link shown through pnlClientLink, still with image 2
            // because images follow position.
            oSteps.Add(new Step() { ID = (int)PBCustomPanelSteps.ClientLink, Name = "Client Link", SelectedUrl = "~/Images/2.gif", UnSelectedUrl = "~/Images/2g.gif", CompletionStatus = false, ControlName = "pnlClientLink" });
            oSteps.Add(new Step() { ID = (int)PBCustomPanelSteps.GenerateLink, Name = "Generate Link", SelectedUrl = "~/Images/3.gif", UnSelectedUrl = "~/Images/3g.gif", CompletionStatus = false, ControlName = "pnlLinkGeneration" });
            oSteps.Add(new Step() { ID = (int)PBCustomPanelSteps.PixelCodeSetup, Name = "Pixel Code Setup", SelectedUrl = "~/Images/4.gif", UnSelectedUrl = "~/Images/4g.gif", CompletionStatus = false, ControlName = "pnlPixelCode" });
            oSteps.Add(new Step() { ID = (int)PBCustomPanelSteps.Test, Name = "Test", SelectedUrl = "~/Images/5.gif", UnSelectedUrl = "~/Images/5g.gif", CompletionStatus = false, ControlName = "pnlTesting" });
            // Steps 3 to 6 are identical across all five builders except for the enum supplying
            // their IDs.
            oSteps.Add(new Step() { ID = (int)PBCustomPanelSteps.Publish, Name = "Publish", SelectedUrl = "~/Images/6.gif", UnSelectedUrl = "~/Images/6g.gif", CompletionStatus = false, ControlName = "pnlPublish" });
            return oSteps;
        }

        #endregion

        #region RIVER SAMPLING WITHIN EXISTING PANEL

        /// <summary>
        /// Creates the list of wizard steps
        /// </summary>
        public List<Step> GetPBRiverSamplingInternalStep()
        {
            // IDs come from PBRiverSamplingInternalSteps; the entries otherwise repeat the
            // panel-building wizard.
            List<Step> oSteps = new List<Step>();
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingInternalSteps.BasicDetails, Name = "Basic Details", SelectedUrl = "~/Images/1.gif", UnSelectedUrl = "~/Images/1g.gif", CompletionStatus = false, ControlName = "pnlCampaignCreation" });
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingInternalSteps.QSetup, Name = "Q-Setup", SelectedUrl = "~/Images/2.gif", UnSelectedUrl = "~/Images/2g.gif", CompletionStatus = false, ControlName = "pnlContent" });
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingInternalSteps.GenerateLink, Name = "Generate Link", SelectedUrl = "~/Images/3.gif", UnSelectedUrl = "~/Images/3g.gif", CompletionStatus = false, ControlName = "pnlLinkGeneration" });
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingInternalSteps.PixelCodeSetup, Name = "Pixel Code Setup", SelectedUrl = "~/Images/4.gif", UnSelectedUrl = "~/Images/4g.gif", CompletionStatus = false, ControlName = "pnlPixelCode" });
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingInternalSteps.Test, Name = "Test", SelectedUrl = "~/Images/5.gif", UnSelectedUrl = "~/Images/5g.gif", CompletionStatus = false, ControlName = "pnlTesting" });
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingInternalSteps.Publish, Name = "Publish", SelectedUrl = "~/Images/6.gif", UnSelectedUrl = "~/Images/6g.gif", CompletionStatus = false, ControlName = "pnlPublish" });
            return oSteps;
        }

        #endregion

        #region RIVER SAMPLING OTHER PORTALS/PANELS

        /// <summary>
        /// Creates the list of wizard steps
        /// </summary>
        public List<Step> GetPBRiverSamplingExternalStep()
        {
            // IDs come from PBRiverSamplingExternalSteps.
            List<Step> oSteps = new List<Step>();
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingExternalSteps.BasicDetails, Name = "Basic Details", SelectedUrl = "~/Images/1.gif", UnSelectedUrl = "~/Images/1g.gif", CompletionStatus = false, ControlName = "pnlCampaignCreation" });
            // Here the second step is Prescreener URL on pnlPreScreenUrl in place of Q-Setup,
            // still using image 2.
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingExternalSteps.PrescreenerURL, Name = "Prescreener URL", SelectedUrl = "~/Images/2.gif", UnSelectedUrl = "~/Images/2g.gif", CompletionStatus = false, ControlName = "pnlPreScreenUrl" });
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingExternalSteps.GenerateLink, Name = "Generate Link", SelectedUrl = "~/Images/3.gif", UnSelectedUrl = "~/Images/3g.gif", CompletionStatus = false, ControlName = "pnlLinkGeneration" });
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingExternalSteps.PixelCodeSetup, Name = "Pixel Code Setup", SelectedUrl = "~/Images/4.gif", UnSelectedUrl = "~/Images/4g.gif", CompletionStatus = false, ControlName = "pnlPixelCode" });
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingExternalSteps.Test, Name = "Test", SelectedUrl = "~/Images/5.gif", UnSelectedUrl = "~/Images/5g.gif", CompletionStatus = false, ControlName = "pnlTesting" });
            oSteps.Add(new Step() { ID = (int)PBRiverSamplingExternalSteps.Publish, Name = "Publish", SelectedUrl = "~/Images/6.gif", UnSelectedUrl = "~/Images/6g.gif", CompletionStatus = false, ControlName = "pnlPublish" });
            return oSteps;
        }

        #endregion

        /// <summary>
        /// Gets list of steps by CampaignTypeId
        /// </summary>
        public List<Step> GetStepListByCampaignTypeId(int CampaignTypeId)
        {
            // Compares against the CampaignType constants in order and the first match wins; for
            // example, PanelAugmentation fails the first four tests and gets the same six
            // panel-building steps as PanelBuilding.
            if (CampaignTypeId == (int)Constants.CampaignType.PanelBuilding)
            {
                return GetPBPanelBuildingStep();
            }
            else if (CampaignTypeId == (int)Constants.CampaignType.RiverSamplingInternal)
            {
                return GetPBRiverSamplingInternalStep();
            }
            else if (CampaignTypeId == (int)Constants.CampaignType.RiverSamplingExternal)
            {
                // External river sampling gets the wizard with a Prescreener URL step.
                return GetPBRiverSamplingExternalStep();
            }
            else if (CampaignTypeId == (int)Constants.CampaignType.CustomPanels)
            {
                // Custom panels get the wizard with a Client Link step.
                return GetPBCustomPanelStep();
            }
            else if (CampaignTypeId == (int)Constants.CampaignType.PanelAugmentation)
            {
                // Panel augmentation has no wizard of its own and reuses the panel-building steps.
                return GetPBPanelBuildingStep();
            }
            else if (CampaignTypeId == (int)Constants.CampaignType.PopUpAProfiler)
            {
                // Any other ID, such as 0 or an unlisted value, falls through to null, so callers
                // must check before iterating.
                return GetPBPopUpProfilerStep();
            }
            else
                return null;
        }
    }
}
