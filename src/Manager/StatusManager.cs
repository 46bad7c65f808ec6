/*
 * Exposes the generic base-class operations for Status entities unchanged.
 */
namespace PMSBL.Manager
{
    public class StatusManager : BaseParentChildEntity<Entity.Status>
    {
        public StatusManager()
        { }
    }
}
