/*
 * Binds the generic base class to User and adds no members.
 */
using PMSBL.Entity;

namespace PMSBL.Manager
{
    public class UserManager : BaseParentChildEntity<User>
    {
    }
}
