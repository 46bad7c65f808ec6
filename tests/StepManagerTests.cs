/*
 * Checks the step lists that StepManager builds for each campaign type. Every listed type gets
 * steps numbered 1 to 6, and the second step has a name specific to its type. That second step
 * also shows the same selected image, and no step starts completed. Campaign type 0 gets null
 * rather than an empty list.
 */
using System.Linq;
using PMSBL.Manager;
using PMSLIB;
using Xunit;

namespace PMSBL.Tests
{
    public class StepManagerTests
    {
        [Theory]
        [InlineData(Constants.CampaignType.PanelBuilding, "Q-Setup")]
        [InlineData(Constants.CampaignType.PanelAugmentation, "Q-Setup")]
        [InlineData(Constants.CampaignType.RiverSamplingInternal, "Q-Setup")]
        [InlineData(Constants.CampaignType.RiverSamplingExternal, "Prescreener URL")]
        [InlineData(Constants.CampaignType.CustomPanels, "Client Link")]
        [InlineData(Constants.CampaignType.PopUpAProfiler, "Q-Setup")]
        public void EachCampaignTypeGetsSixNumberedStepsWithItsSecondStep(Constants.CampaignType type, string second)
        {
            var steps = new StepManager().GetStepListByCampaignTypeId((int)type);

            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, steps.Select(s => s.ID));
            Assert.Equal(second, steps[1].Name);
            Assert.Equal("~/Images/2.gif", steps[1].SelectedUrl);
            Assert.All(steps, s => Assert.False(s.CompletionStatus));
        }

        [Fact]
        public void AnUnknownCampaignTypeGivesNoSteps()
        {
            // Asserting Null means an empty list would fail this test, so callers of this path get
            // null, not an empty list.
            Assert.Null(new StepManager().GetStepListByCampaignTypeId(0));
        }
    }
}
