/*
 * Gives PSStaticContent the base parent-child entity behaviour without adding any members.
 */
namespace PMSBL.Manager
{
    using PMSBL.Entity;

    public class PSStaticContentManager : BaseParentChildEntity<PSStaticContent>
    {
    }
}
